// Stand-in for Master Audio (DarkTonic.MasterAudio): there is no audio device, so playing a sound logs its name.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static float MasterVolumeLevel { get; set; } = 1f;

        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null) =>
            Debug.Log("MasterAudio: play " + sType);

        public static void PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null) =>
            Debug.Log("MasterAudio: play " + sType + " at " + (sourceTrans != null ? sourceTrans.name : "nowhere"));
    }
}
