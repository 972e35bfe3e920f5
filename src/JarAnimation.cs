/*
 * Gives a Hide method that deactivates this GameObject.
 */
using UnityEngine;

public class JarAnimation : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
