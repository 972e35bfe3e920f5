/*
 * Shows a level popup with the level number and its star rating, hides itself on Exit and loads
 * the GamePlay scene on Go; Awake exposes the instance through Ins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerPopup : MonoBehaviour {

	public static ManagerPopup Ins;
	public Button BtnExit;
	public Button BtnGo;

	public Text LevelGame;

	public Image Star1;
	public Image Star2;
	public Image Star3;

	public Sprite starOff;
	public Sprite starOn;

	void Awake () {
		Ins = this;

	}
	void Start(){

		BtnExit.onClick.AddListener (BtnExitOnClick);
		BtnGo.onClick.AddListener (BtnGoOnClick);

	}
	public void ShowPopup(int level, int star){
		LevelGame.text = level.ToString ();
		// Stars light left to right, e.g. 2 gives on, on, off; a value outside 0 to 3 leaves all
		// three sprites unchanged.
		switch (star) {
		case 0:
			Star1.sprite = starOff;
			Star2.sprite = starOff;
			Star3.sprite = starOff;
			break;
		case 1:
			Star1.sprite = starOn;
			Star2.sprite = starOff;
			Star3.sprite = starOff;
			break;
		case 2:
			Star1.sprite = starOn;
			Star2.sprite = starOn;
			Star3.sprite = starOff;
			break;

		case 3:
			Star1.sprite = starOn;
			Star2.sprite = starOn;
			Star3.sprite = starOn;
			break;
		}

	}


	public void BtnExitOnClick(){
		gameObject.SetActive (false);
	}
	public void BtnGoOnClick(){
		SceneManager.LoadScene ("GamePlay");
	}
}
