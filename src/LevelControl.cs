using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level list of SelectLevel. Scores and stars are kept in PlayerPrefs, one entry per level
/// and one past the last; a level is open when its star entry is 0 or more.
/// </summary>
public class LevelControl : MonoBehaviour
{
    public static LevelControl levelControl;
    public static int NumLevel = 44;
    public Sprite LevelOn;
    public Sprite StarOn;
    public Sprite StarOff;
    public GameObject ItemLevelPrefab;

    private void Awake()
    {
        levelControl = this;
    }

    /// <summary>
    /// One item for each open level, with its stars.
    /// </summary>
    private void Start()
    {
        List<int> listStar = GetStar();
        for (int i = 0; i < NumLevel; i++)
        {
            if (listStar[i] >= 0)
            {
                GameObject item = Instantiate(ItemLevelPrefab);
                item.transform.SetParent(transform);
                item.GetComponent<ItemLevel>().SetLevel(i, listStar[i]);
            }
        }
    }

    public static List<int> GetListScore()
    {
        return GetList("Score", 0);
    }

    public static void SetListScore(List<int> list)
    {
        SetList("Score", list);
    }

    /// <summary>
    /// Level 1 is open from the start; the others stay at -1 until a win opens them.
    /// </summary>
    public static List<int> GetStar()
    {
        return GetList("Star", -1);
    }

    public static void SetListStar(List<int> list)
    {
        SetList("Star", list);
    }

    private static List<int> GetList(string key, int closed)
    {
        List<int> list = new List<int>();
        for (int i = 0; i <= NumLevel; i++)
        {
            list.Add(PlayerPrefs.GetInt(key + (i + 1), i == 0 ? 0 : closed));
        }
        return list;
    }

    private static void SetList(string key, List<int> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            PlayerPrefs.SetInt(key + (i + 1), list[i]);
        }
    }
}
