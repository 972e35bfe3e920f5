/*
 * Sets up one level button: number text, background sprite, star icons and click handler, using
 * sprites from LevelControl.levelControl. A click stores the level in PlayerPrefs under LevelGame
 * and asks ManagerSelectLevel.Ins to show its popup with the stored star count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLevel : MonoBehaviour
{
    public int LevelGame;
    private int _star;

    /// <summary>
    /// The incoming level is zero-based and shown one-based, so 0 becomes Level1 with text 1. Child
    /// 0 holds the number text and children 1 to 3 the stars. All four are switched on first, then
    /// a star count of 0 hides the three star icons.
    /// </summary>
    public void SetLevel(int level, int star)
    {
        LevelGame = level + 1;
        name = "Level" + LevelGame;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(3).gameObject.SetActive(true);
        GetComponent<Image>().sprite = LevelControl.levelControl.LevelOn;
        _star = star;
        // Counts 1 to 3 light that many stars from the left. Any other value keeps the star
        // sprites already set.
        switch (star)
        {
            case 0:
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).gameObject.SetActive(false);
                transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 1:
                transform.GetChild(1).GetComponent<Image>().sprite = LevelControl.levelControl.StarOn;
                transform.GetChild(2).GetComponent<Image>().sprite = LevelControl.levelControl.StarOff;
                transform.GetChild(3).GetComponent<Image>().sprite = LevelControl.levelControl.StarOff;
                break;
            case 2:
                transform.GetChild(1).GetComponent<Image>().sprite = LevelControl.levelControl.StarOn;
                transform.GetChild(2).GetComponent<Image>().sprite = LevelControl.levelControl.StarOn;
                transform.GetChild(3).GetComponent<Image>().sprite = LevelControl.levelControl.StarOff;
                break;
            case 3:
                transform.GetChild(1).GetComponent<Image>().sprite = LevelControl.levelControl.StarOn;
                transform.GetChild(2).GetComponent<Image>().sprite = LevelControl.levelControl.StarOn;
                transform.GetChild(3).GetComponent<Image>().sprite = LevelControl.levelControl.StarOn;
                break;
        }
        transform.GetChild(0).gameObject.GetComponent<Text>().text = LevelGame.ToString();
        GetComponent<Button>().onClick.AddListener(OnClickLevel);
    }

    public void OnClickLevel()
    {
        PlayerPrefs.SetInt("LevelGame", LevelGame);
        ManagerSelectLevel.Ins.ShowPopup(LevelGame, _star);
    }
}
