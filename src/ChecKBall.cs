/*
 * Sets the manager's falling speed each frame. It uses the default speed while a 6.8-unit ray cast
 * right from (-3.4, 3.5) hits any collider, and SetSpeedFallingDown otherwise. A Ball staying in
 * this trigger also forces the default speed.
 */
using UnityEngine;

public class ChecKBall : MonoBehaviour
{
    private void Start()
    {
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Ball")
        {
            ManagerController.Instance.SetSpeedFallingDownDefault();
        }
    }

    private void Update()
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(-3.4f, 3.5f), Vector2.right, 6.8f);
        if (hits.Length > 0)
        {
            ManagerController.Instance.SetSpeedFallingDownDefault();
        }
        else
        {
            ManagerController.Instance.SetSpeedFallingDown();
        }
    }
}
