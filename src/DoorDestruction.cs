/// <summary>
/// A destructible with no behaviour beyond DestructibleBase's HP and state reporting.
/// </summary>
public class DoorDestruction : DestructibleBase
{
}
