/*
 * Scales this object horizontally by a fraction and lights up to three star icons. Awake publishes
 * the instance as Ins so other code can call SetStar.
 */
using UnityEngine;
using UnityEngine.UI;

public class DieuHuong : MonoBehaviour
{
    public static DieuHuong Ins;
    public Sprite starOn;
    public Sprite starOff;
    public Image Star1;
    public Image Star2;
    public Image Star3;

    private void Awake()
    {
        Ins = this;
    }

    /// <summary>
    /// Values above 1 are capped at 1. The x scale follows the fraction, and stars light at 0.35,
    /// 0.75 and 0.85. For example, 0.8 gives scale 0.8 with two stars on, and 0.9 lights all three.
    /// </summary>
    public void SetStar(float _star)
    {
        if (_star > 1f)
        {
            _star = 1f;
        }
        transform.localScale = new Vector3(_star, 1f, 1f);
        if (_star < 0.35f)
        {
            Star1.sprite = starOff;
            Star2.sprite = starOff;
            Star3.sprite = starOff;
        }
        else if (_star >= 0.35f && _star < 0.75f)
        {
            Star1.sprite = starOn;
            Star2.sprite = starOff;
            Star3.sprite = starOff;
        }
        else if (_star >= 0.75f && _star < 0.85f)
        {
            Star1.sprite = starOn;
            Star2.sprite = starOn;
            Star3.sprite = starOff;
        }
        else
        {
            Star1.sprite = starOn;
            Star2.sprite = starOn;
            Star3.sprite = starOn;
        }
    }
}
