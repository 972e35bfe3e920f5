/*
 * Ends the game when any object tagged Ball stays in this trigger, unless it is the ball currently
 * flying.
 */
using UnityEngine;

public class LineGameOver : MonoBehaviour {
	
	void OnTriggerStay2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Ball") {
			if (ManagerController.Instance.FlyingBall == null) {
						ManagerController.Instance.GameOver ();
				} else if (ManagerController.Instance.FlyingBall.gameObject != coll.gameObject) {
						ManagerController.Instance.GameOver ();
				}
		}

	}
}
