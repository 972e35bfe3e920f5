/*
 * Runs the in-game pause, game-over and win panels. Showing a panel darkens the screen, fills its
 * texts from ManagerController.Instance and slides it in with DOTween. isClick stays false until
 * that slide ends, so every button handler except pause ignores presses during the animation.
 * Home, Replay and Next set Time.timeScale to 1 before loading a scene, while Resume only hides
 * the pause panel and sets _isPlaying back to true.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManagerTopBar : MonoBehaviour
{
	public static ManagerTopBar Ins;

	public Button btnPause;
	public Button btnPause_Home;
	public Button btnPause_Replay;
	public Button btnPause_Resume;
	public Button BtnGameOver_Home;
	public Button BtnGameOver_RePlay;
	public Button BtnWin_Home;
	public Button BtnWin_Replay;
	public Button BtnWin_Next;

	public GameObject imgBalck;



	public Text txtLevel;
	public Text txtScore;
	public Text TextLevelGame;

	public Text WinLevel;
	public Text WinScore;
    

	public Sprite _star;
	public List<Image> lsStar;


	public GameObject PauseGame;
	public GameObject GameOver;
	public GameObject Win;

	bool isClick;
	bool isPause;
	void Awake ()
	{
		Ins = this;
	}

	void Start ()
	{
		TextLevelGame.text = ManagerController.Instance.GameLevel.ToString ();
		btnPause.onClick.AddListener (btnPauseOnClick);
		btnPause_Home.onClick.AddListener (btnPause_HomeOnClick);
		btnPause_Replay.onClick.AddListener (btnPause_ReplayOnClick);
		btnPause_Resume.onClick.AddListener (btnPause_ResumeOnClick);
        
		//gameOver
		BtnGameOver_Home.onClick.AddListener (btnPause_HomeOnClick);
		BtnGameOver_RePlay.onClick.AddListener (btnPause_ReplayOnClick);
        
       
		// Win
		BtnWin_Home.onClick.AddListener (btnPause_HomeOnClick);
		BtnWin_Replay.onClick.AddListener (btnPause_ReplayOnClick);
		BtnWin_Next.onClick.AddListener (BtnWin_NextOnClick);

	}

	public void BtnWin_NextOnClick ()
	{
		if (isClick) {
			Time.timeScale = 1;
			// Reads the saved level, default 1, and advances it while it is below
			// LevelControl.NumLevel; e.g. n = 3 with 10 levels stores 4 and reloads GamePlay,
			// while n = 10 goes to Home.
			int n = PlayerPrefs.GetInt ("LevelGame", 1);
			if (n < LevelControl.NumLevel) {
				PlayerPrefs.SetInt ("LevelGame", n + 1);
				SceneManager.LoadScene ("GamePlay");
			} else {
				SceneManager.LoadScene ("Home");
			}
		}
	}

	public void ShowWin (int star)
	{
		API.ShowFull ();
		isClick = false;
		Win.SetActive (true);
		imgBalck.SetActive (true);
		// Sets the first star entries of lsStar to the lit sprite; later entries keep whatever
		// sprite they had.
		for (int i = 0; i < star; i++) {
			lsStar [i].sprite = _star;
		}
		WinScore.text = ManagerController.Instance.ScoreGame.ToString ();
		WinLevel.text = ManagerController.Instance.GameLevel.ToString ();
		MoveGameObject (Win);
	}

	public void BtnGameOver_ResumeOnClick ()
	{
		if (isClick) {
			imgBalck.SetActive (false);
			Time.timeScale = 1;
			SceneManager.LoadScene ("GamePlay");
		}
	}

	public void ShowGameOver ()
	{
		API.ShowFull ();
		isClick = false;
		GameOver.SetActive (true);
		imgBalck.SetActive (true);
		txtScore.text = ManagerController.Instance.ScoreGame.ToString ();
		txtLevel.text = ManagerController.Instance.GameLevel.ToString ();

		int n = GameOver.transform.childCount;
		for (int i = 0; i < n; i++) {
			// From() makes each child Image fade in from transparent to its current colour over
			// 0.5 seconds.
			GameOver.transform.GetChild (i).GetComponent<Image> ().DOColor (
				new Color (255, 255, 255, 0f), 0.5f).From ();
		}
		MoveGameObject (GameOver);
	}

	public void btnPauseOnClick ()
	{
		// isPause blocks a second pause while the panel is open; only Resume clears it.
		if (isPause == false) {
			API.ShowFullWithX1 ();
			ManagerController.Instance._isPlaying = false;
			isPause = true;
			isClick = false;
			PauseGame.SetActive (true);
			imgBalck.SetActive (true);
			int n = PauseGame.transform.childCount;
			for (int i = 0; i < n; i++) {
				PauseGame.transform.GetChild (i).GetComponent<Image> ().DOColor (
					new Color (255, 255, 255, 0f), 0.5f).From ();
			}
			MoveGameObject (PauseGame);
		}
	}

	void MoveGameObject (GameObject obj)
	{
		Vector3 V = obj.transform.position;
		// Arrive from 4 units above in 0.4 s, rise 1 unit over 0.7 s, then return to the saved
		// start V over 1.2 s, so buttons unlock about 2.3 s after the panel appears.
		obj.transform.DOMove (obj.transform.position + new Vector3 (0, 4f, 0), 0.4f).From ().OnComplete (() => {
			obj.transform.DOMove (obj.transform.position + new Vector3 (0, 1f, 0), 0.7f).OnComplete (() => {
				obj.transform.DOMove (V, 1.2f).OnComplete (() => {
					isClick = true;
				});
			});
		});
	}

	public void btnPause_HomeOnClick ()
	{
		if (isClick) {
            
			Time.timeScale = 1;
			API.ShowFull ();
			SceneManager.LoadScene ("Home");
		}
        
	}

	public void btnPause_ReplayOnClick ()
	{
		if (isClick) {
			Time.timeScale = 1;
			SceneManager.LoadScene ("GamePlay");

		}
        
	}

	public void btnPause_ResumeOnClick ()
	{
		if (isClick) {
			imgBalck.SetActive (false);
			PauseGame.SetActive (false);
			isPause = false;
			ManagerController.Instance._isPlaying = true;
		}
	}
}
