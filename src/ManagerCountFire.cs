using UnityEngine;
using UnityEngine.UI;

public class ManagerCountFire : MonoBehaviour {

	public Text countFire;


	// Update is called once per frame
	void Update () {
		// Until a controller instance exists, the counter text is left unchanged.
		if(ManagerController.Instance != null)


		{


			countFire.text = ManagerController.Instance.NumberCountFire.ToString ();

		}

		  
	}
}
