/*
 * Drives the level selection screen. Back returns to the Home scene, Spin and Pre both show the
 * magic wheel and Exit hides it again. ShowPopup first activates the popup object, then passes the
 * level and star count on to ManagerPopup.Ins, which sets the text and star sprites.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


public class ManagerSelectLevel : MonoBehaviour {

	public static ManagerSelectLevel Ins;
	public GameObject Popup;
	public GameObject MagicWheel;

	public Button BtnBack;
	public Button BtnSpin;
	public Button BtnExit;

	public Button BtnPre;

	int _rotate;
	int ValueRotate;
	void Awake () {
		Ins = this;
	}
	void Start () {
		BtnBack.onClick.AddListener (BtnBackOnClick);
		BtnPre.onClick.AddListener (BtnPreOnClick);
		BtnSpin.onClick.AddListener (BtnSpinOnClick);
		BtnExit.onClick.AddListener (BtnExitOnClick);

	}

	public void BtnSpinOnClick(){
		MagicWheel.SetActive (true);
	}
	public void BtnExitOnClick(){
		MagicWheel.SetActive (false);
	}
	public void ShowPopup(int Level, int star){
		Popup.SetActive (true);
		ManagerPopup.Ins.ShowPopup (Level, star);

	}
	public void BtnBackOnClick(){
		SceneManager.LoadScene ("Home");

	}

	public void BtnPreOnClick(){
		MagicWheel.SetActive (true);
	}
}
