/*
 * Passes Unity's became-visible and became-invisible callbacks for this object's renderer on to
 * two inspector events.
 */
using UnityEngine;
using UnityEngine.Events;

public class RendererAppearEventTrigger : MonoBehaviour
{
    public UnityEvent OnVisible;
    public UnityEvent OnInvisible;

    private void OnBecameVisible()
    {
        OnVisible.Invoke();
    }

    private void OnBecameInvisible()
    {
        OnInvisible.Invoke();
    }
}
