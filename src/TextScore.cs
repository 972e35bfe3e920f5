using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The value a jar adds, shown on the text that Jar spawns.
/// </summary>
public class TextScore : MonoBehaviour
{
    public void SetText(int score)
    {
        GetComponent<Text>().text = "+" + score;
    }
}
