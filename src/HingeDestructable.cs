/// <summary>
/// A DestructibleBase subclass that adds no members of its own.
/// </summary>
public class HingeDestructable : DestructibleBase
{
}
