using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Radio))]
public class RadioVolumeWhileLoading : MonoBehaviour
{
    private AudioSource  uAudio; // odtwarzacz ze streamami
    private AudioSource Local; // odtwarzacz lokalny
    public static RadioVolumeWhileLoading Me;
    // Use this for initialization
    void Awake()
    {
        Me = this;
    }

    void Start ()
    {
        uAudio = GetComponent<Radio>().uAudioSpeaker;
        Local = GetComponent<Radio>().LocalSpeaker;
        Increase();
    }

    /// <summary>
    /// Ustawia wolumen radia na obecny po odczycie prefsow
    /// W praktyce jest to wyciszenie radia zaraz po zaladowaniu sceny sceny
    /// aby nie grac w menu glownym
    /// </summary>
    public void Decrease()
    {
        StartCoroutine(ChangeVolume(false));
    }

    /// <summary>
    /// Podglosnie radio z cicha do obecnego w prefsach
    /// </summary>
    public void Increase()
    {
        StartCoroutine(ChangeVolume(true));
    }

    /// <summary>
    /// Fades both sources over one second of unscaled time, so it also runs while time is paused.
    /// </summary>
    IEnumerator ChangeVolume(bool increase)
    {
        float target;
        float startValue;
        if (increase)
        {
            target = PlayerPrefs.GetFloat("musicVol", 1.0f);
            startValue = 0.0f;
        }
        else
        {
            startValue = PlayerPrefs.GetFloat("musicVol", 1.0f);
            target = 0.0f;
        }
        float time = 0.0f;
        // Lerp clamps, so the last step, where time exceeds 1, already gives the target.
        while (time < 1.0f)
        {
            time += Time.unscaledDeltaTime;
            uAudio.volume = Mathf.Lerp(startValue, target, time);
            Local.volume = Mathf.Lerp(startValue, target, time);
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Reapplied after two frames so the target value is the one left in place.
        uAudio.volume = target;
        Local.volume = target;
        if (target == 0.0f && increase) //Jezeli roznice sa spowodowane zla wartoscia prefsa z radiem
        {
            Debug.LogError("Wrong values");
        }
    }
}
