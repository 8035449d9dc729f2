/*
 * Delegate type receiving a RadioStation and an AudioClip, returning nothing.
 */
using UnityEngine;

public delegate void RadioTrackChangeAction(RadioStation station, AudioClip clip);
