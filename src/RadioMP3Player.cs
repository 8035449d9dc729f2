/*
 * Shows a scrolling column of song names: five cells hold the songs from two before to two after
 * the current one, wrapping around the list. PrevSong and NextSong move the current index and
 * start MoveAllSong, which offsets the cells by one spacing, refills their texts through SetSong,
 * and slides them and an extra cell back over TimeBetweenSongChange seconds. isMoving blocks a new
 * move until the slide ends. LoadText must fill SongNames before any navigation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RadioMP3Player : MonoBehaviour
{
    /// <summary>
    /// SetSong writes to indices 0 to 4, so at least five cells are needed.
    /// </summary>
    public RectTransform[] SongNameCells;
    public RectTransform AuxiliarySongNameCells;
    public float TimeBetweenSongChange = 1f;

    private string[] SongNames;
    private int ActualSong = 0;

    public float PivotBetweenSongNames = 0;
    public float YPositionOfFirst = 0;

    private bool isMoving = false;

    public bool IsMoving { get { return isMoving; } }

    private void Awake()
    {
        // The extra cell is placed relative to this y value of the first cell.
        YPositionOfFirst = SongNameCells[0].localPosition.y;
    }

    void Update ()
	{
    }

    public void ClearList()
    {

    }

    public void PrevSong()
    {
        if (IsMoving) return;

        ActualSong = GetNumberSongFromActualPosition(-1);

        StartCoroutine(MoveAllSong(true));
    }

    public void NextSong()
    {
        if (IsMoving)return;

        ActualSong = GetNumberSongFromActualPosition(+1);

        StartCoroutine(MoveAllSong(false));
    }

    IEnumerator MoveAllSong(bool DirectionUP)
    {
        isMoving = true;

        // Speed in units per second, e.g. a pivot of 30 over 0.5 s gives 60 per second, so the
        // summed per-frame moves cover one pivot; the last frame moves only the time left.
        float step = (DirectionUP ? PivotBetweenSongNames : -PivotBetweenSongNames) * (1 / TimeBetweenSongChange);
        float PivotTime = 0;

        if (DirectionUP)
        {
            // Moving up, the extra cell goes one spacing above the first cell and shows the song
            // three ahead.
            AuxiliarySongNameCells.localPosition = new Vector3(AuxiliarySongNameCells.localPosition.x, YPositionOfFirst + PivotBetweenSongNames);

            AuxiliarySongNameCells.gameObject.GetComponent<Text>().text = GetSongNameFromActualPosition(+3);

            for (int i = 0; i < SongNameCells.Length; i++)
            {
                // step times TimeBetweenSongChange equals one spacing, so each cell first jumps
                // one spacing away and the loop below brings it back.
                SongNameCells[i].localPosition = new Vector2(SongNameCells[i].localPosition.x, SongNameCells[i].localPosition.y - (step * TimeBetweenSongChange));
            }
        }
        else
        {
            // Moving down, the extra cell goes six spacings below the first cell and shows the
            // song three behind.
            AuxiliarySongNameCells.localPosition = new Vector3(AuxiliarySongNameCells.localPosition.x, YPositionOfFirst - 6 * PivotBetweenSongNames);
            AuxiliarySongNameCells.gameObject.GetComponent<Text>().text = GetSongNameFromActualPosition(-3);

            for (int i = 0; i < SongNameCells.Length; i++)
            {
                SongNameCells[i].localPosition = new Vector2(SongNameCells[i].localPosition.x, SongNameCells[i].localPosition.y - (step * TimeBetweenSongChange));
            }
        }

        // The texts change after the jump, so the new names slide into place.
        SetSong(ActualSong);
        while (PivotTime < TimeBetweenSongChange)
        {
            // The final frame moves only the time left, so the cells end exactly one spacing from
            // where they started the slide.
            float delta = Mathf.Min(Time.deltaTime, TimeBetweenSongChange - PivotTime);
            for (int i = 0; i < SongNameCells.Length; i++)
            {
                SongNameCells[i].localPosition = new Vector2(SongNameCells[i].localPosition.x, SongNameCells[i].localPosition.y + (step * delta));            
            }
            AuxiliarySongNameCells.localPosition = new Vector2(AuxiliarySongNameCells.localPosition.x, AuxiliarySongNameCells.localPosition.y + (step * delta));
            PivotTime += Time.deltaTime;
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        // The move is released only after the end of the frame that follows the last slide step.
        isMoving = false;
    }

    /// <summary>
    /// Wraps in both directions; with 10 songs and ActualSong 1, pivot -3 gives -2, then 8, and
    /// ActualSong 9 with pivot 3 gives 12, then 2. SongNames must be loaded and non-empty.
    /// </summary>
    public string GetSongNameFromActualPosition(int pivot = 0)
    {
        int songNumber = ActualSong + pivot;
        while (songNumber < 0) songNumber += SongNames.Length;

        if (songNumber >= SongNames.Length)  songNumber %= SongNames.Length;

        return SongNames[songNumber];
    }

    public int GetNumberSongFromActualPosition(int pivot = 0)
    {
        int songNumber = ActualSong + pivot;
        while (songNumber < 0) songNumber += SongNames.Length;

        if (songNumber >= SongNames.Length) songNumber %= SongNames.Length;

        return songNumber;
    }

    public void SetSong(int number)
    {
        gameObject.SetActive(true);

        ActualSong = number;

        // Offsets -2 to 2 map to cells 0 to 4, so cell 2 holds the current song.
        for (int i = -2; i < 3; i++)
        {
            SongNameCells[i + 2].GetComponent<Text>().text = GetSongNameFromActualPosition(i);
        }
    }

    public void LoadText(string[] Names)
    {
        ClearList();

        SongNames = new string[Names.Length];


        for (int i = 0; i < Names.Length; i++)
        {
            // Keeps only the text after the last backslash, for example "dir\\a.mp3" gives "a.mp3"
            // with its extension.
            SongNames[i] = Names[i].Split('\\')[Names[i].Split('\\').Length - 1];
        }
    }
}
