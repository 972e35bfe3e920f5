/*
 * Gives an effect object a DeleteBall method that destroys its GameObject outright.
 */
using UnityEngine;

public class BrustFire : MonoBehaviour
{
    public void DeleteBall()
    {
        Object.Destroy(gameObject);
    }
}
