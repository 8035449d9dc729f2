/*
 * Holds a RadioVolumeWhileLoading reference; its OnEnable body is empty.
 */
using UnityEngine;

public class RadioVolumeWhileLoadingTrigger : MonoBehaviour
{
    public RadioVolumeWhileLoading radio;
    private void OnEnable()
    {
    }
}
