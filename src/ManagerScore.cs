using UnityEngine;
using UnityEngine.UI;

public class ManagerScore : MonoBehaviour {
	public Text TxtScore;
	public Text TxtHiScore;

	// Update is called once per frame
	void Update () {
		// No null check, so a controller instance must exist before the first frame.
		TxtScore.text = ManagerController.Instance.ScoreGame.ToString ();
		TxtHiScore.text = ManagerController.Instance.HightScore.ToString ();
	}
}
