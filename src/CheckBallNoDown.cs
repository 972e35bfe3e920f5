/*
 * Sets ManagerController.Instance.IsMoveDown2 to false when a collider tagged Top enters this
 * trigger.
 */
using UnityEngine;

public class CheckBallNoDown : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Top")
        {
            ManagerController.Instance.IsMoveDown2 = false;
        }
    }
}
