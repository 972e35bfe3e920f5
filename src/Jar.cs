/*
 * Awards a jar's score when a Ball hits it. The jarType picks the points, switches on EffectJar,
 * and shows the value on a spawned TextBonus. The points are then added through
 * ManagerController.Instance.AddScore.
 */
using UnityEngine;

public class Jar : MonoBehaviour
{
    public GameObject EffectJar;
    public GameObject TextBonus;
    public jarType _jar;
    private int _score;
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ball")
        {
            // The text object is spawned before the switch. Each case then sets the number it
            // shows.
            TextScore textScore = CreateTextBonus(300);
            switch (_jar)
            {
                // Points by jar: jar1 300, jar2 200, jar3 100, jar4 200, jar5 300.
                case jarType.jar1:
                    EffectJar.SetActive(true);
                    _score = 300;
                    textScore.SetText(300);
                    break;
                case jarType.jar2:
                    EffectJar.SetActive(true);
                    textScore.SetText(200);
                    _score = 200;
                    break;
                case jarType.jar3:
                    EffectJar.SetActive(true);
                    textScore.SetText(100);
                    _score = 100;
                    break;
                case jarType.jar4:
                    EffectJar.SetActive(true);
                    textScore.SetText(200);
                    _score = 200;
                    break;    
                case jarType.jar5:
                    EffectJar.SetActive(true);
                    textScore.SetText(300);
                    _score = 300;
                    break;
            }
            // AddScore gets the amount the switch stored, for example 100 for jar3.
            ManagerController.Instance.AddScore(_score);
        }
    }

    /// <summary>
    /// Spawns TextBonus at the jar with no rotation and returns its TextScore component.
    /// </summary>
    public TextScore CreateTextBonus(int Score)
    {
        return TextBonus.Spawn(transform.position, Quaternion.identity).GetComponent<TextScore>();
    }

    public enum jarType
    {
        jar1,
        jar2,
        jar3,
        jar4,
        jar5,
    }
}
