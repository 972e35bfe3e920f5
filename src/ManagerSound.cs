/*
 * Plays the win, game-over and ball-break clips on request, and HideBgSound switches the
 * AudioSource on its own GameObject on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerSound : MonoBehaviour {

	public static ManagerSound Ins;
	public bool isVolum;
	public bool isMusic;

	public AudioSource SoundWin;
	public AudioSource SoundGameOver;
	public AudioSource SoundBallBreak;

	void Awake () {



		// A second copy destroys itself, so only the first instance survives scene loads and stays
		// in Ins.
		if(Ins)
		{
			DestroyImmediate(gameObject);



		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Ins = this;
		}
	}

	public void PlaySoundGameOver(){
		SoundGameOver.Play ();
	}
	public void PlaySoundBallBreak(){
		SoundBallBreak.Play ();
	}
	public void PlaySoundWin(){
		SoundWin.Play ();
	}
	public void HideBgSound(bool _enabled){
		GetComponent<AudioSource> ().enabled = _enabled;
	}
}
