// Stand-in for Unity's Cinematic Image Effects (UnityStandardAssets.CinematicEffects): a DepthOfField that renders nothing.
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public float nearRadius, radius, farRadius;
        public Transform focusTransform;
    }
}
