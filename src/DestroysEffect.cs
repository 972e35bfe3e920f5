/*
 * Recycles this object one second after each time it is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class DestroysEffect : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("Hide", 1f);
    }

    private void Hide()
    {
        gameObject.Recycle();
    }
}
