/*
 * Runs the home menu. Start shows a banner, wires the button handlers, slides buttons in, and
 * matches the sound and music icons to ManagerSound.Ins. Each toggle flips a local flag, swaps the
 * icon, applies the audio change and writes the flag back to ManagerSound.Ins, so the manager
 * holds the current choice. A true flag means muted.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeControl : MonoBehaviour
{
    public Button BtnPlay;

    public Button BtnSound;

    public Button BtnMusic;

    public Button BtnMoreGame;

    public Button BtnExit;

    public Button BtnShare;

    public Button BtnSound2;

    public Sprite SoundOn;

    public Sprite SoundOff;

    public Sprite MusicOn;

    public Sprite MusicOff;

    private bool isVolum;

    private bool isMusic;

    private void Start()
    {
        API.ShowBanner();
        BtnPlay.onClick.AddListener(BtnPlayOnClick);
        BtnSound2.onClick.AddListener(BtnSoundOnClick);
        BtnMusic.onClick.AddListener(BtnMusicOnclick);
        BtnShare.onClick.AddListener(BtnShareOnClick);
        BtnExit.onClick.AddListener(BtnExitOnClick);
        // From() tweens each button from the given position to its placed position over one
        // second.
        BtnPlay.transform.DOMove(new Vector3(-8f, 6f, 0f), 1f).From();
        BtnExit.transform.DOMove(new Vector3(8f, 0f), 1f).From();
        BtnShare.transform.DOMove(new Vector3(8f, 0f), 1f).From();
        BtnSound2.transform.DOMove(new Vector3(8f, 0f), 1f).From();
        SetDefault();
    }

    public void BtnExitOnClick()
    {
        Application.Quit();
    }

    /// <summary>
    /// The local flags start from ManagerSound.Ins. A true flag shows the Off sprite, and false
    /// leaves the sprite as placed in the scene.
    /// </summary>
    private void SetDefault()
    {
        isVolum = ManagerSound.Ins.isVolum;
        isMusic = ManagerSound.Ins.isMusic;
        if (isVolum)
        {
            BtnSound2.GetComponent<Image>().sprite = SoundOff;
        }
        if (isMusic)
        {
            BtnMusic.GetComponent<Image>().sprite = MusicOff;
        }
    }

    public void BtnShareOnClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.puzzlegame");
    }

    public void BtnPlayOnClick()
    {
        // Loads a scene by name, so SelectLevel must be in the build's scene list.
        SceneManager.LoadScene("SelectLevel");
    }

    /// <summary>
    /// Muting pauses the AudioListener and sets its volume to 0. Unmuting reverses both and sets
    /// volume to 1.
    /// </summary>
    public void BtnSoundOnClick()
    {
        if (!isVolum)
        {
            BtnSound2.GetComponent<Image>().sprite = SoundOff;
            isVolum = true;
            AudioListener.pause = true;
            AudioListener.volume = 0f;
        }
        else
        {
            BtnSound2.GetComponent<Image>().sprite = SoundOn;
            isVolum = false;
            AudioListener.pause = false;
            AudioListener.volume = 1f;
        }
        ManagerSound.Ins.isVolum = isVolum;
    }

    /// <summary>
    /// HideBgSound gets the inverse of the new flag. For example, turning music off passes false.
    /// </summary>
    public void BtnMusicOnclick()
    {
        if (!isMusic)
        {
            BtnMusic.GetComponent<Image>().sprite = MusicOff;
            isMusic = true;
            ManagerSound.Ins.HideBgSound(!isMusic);
        }
        else
        {
            BtnMusic.GetComponent<Image>().sprite = MusicOn;
            isMusic = false;
            ManagerSound.Ins.HideBgSound(!isMusic);
        }
        ManagerSound.Ins.isMusic = isMusic;
    }
}
