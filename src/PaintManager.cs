/*
 * GetPaintManagerSave builds a new EmptySave every time it is read.
 */
using LanleTix;

public class PaintManager : Singleton<PaintManager>
{
	public ISaveable GetPaintManagerSave => new EmptySave();
}
