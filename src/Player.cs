/// <summary>
/// The player's own place: the stand the camera is locked to when a game starts.
/// </summary>
public class Player : WorkStand
{
	public static Player Me { get; private set; }

	public override void Awake()
	{
		base.Awake();
		Me = this;
	}
}
