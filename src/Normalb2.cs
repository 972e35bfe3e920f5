/*
 * DeleteNormal passes this component's GameObject to the Recycle extension.
 */
using UnityEngine;

public class Normalb2 : MonoBehaviour {

	public void DeleteNormal(){
		gameObject.Recycle ();
	}





}
