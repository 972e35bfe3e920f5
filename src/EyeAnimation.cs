/*
 * Blinks by showing eye2 instead of eye1 for 0.4 seconds, first after 3 seconds and then every 6
 * seconds.
 */
using UnityEngine;

public class EyeAnimation : MonoBehaviour
{
    public GameObject eye1;
    public GameObject eye2;

    private void Start()
    {
        InvokeRepeating("HideEye1", 3f, 6f);
    }

    private void HideEye1()
    {
        eye1.SetActive(false);
        eye2.SetActive(true);
        Invoke("HideEye2", 0.4f);
    }

    private void HideEye2()
    {
        eye1.SetActive(true);
        eye2.SetActive(false);
    }
}
