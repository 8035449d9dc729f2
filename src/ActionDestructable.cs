/// <summary>
/// Breaks on demand: SetBreak sets HP to zero, then reports the state change.
/// </summary>
public class ActionDestructable : DestructibleBase
{
	public void SetBreak()
	{
		CurrentHP = 0f;
		UpdateState();
	}
}
