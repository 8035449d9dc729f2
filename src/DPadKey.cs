/*
 * The four directions of a game pad's D-pad.
 */
namespace Game.XInput
{
	public enum DPadKey { Up, Down, Left, Right }
}
