using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part that the player drives: typed commands become clicks, presses and waits,
/// and the screen is written as text.
/// </summary>
public static class Commands
{
    public static bool Quit;

    /// <summary>
    /// Registers the scenes, loads Home and runs its first frame.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Application.quitting += () => Quit = true;
        Engine.LoadScene("Home");
        Engine.Frame();
    }

    /// <summary>
    /// click NAME, press X Y, release, wait SECONDS, show or quit; false when not understood.
    /// </summary>
    public static bool Do(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        switch (words.Length == 0 ? "" : words[0])
        {
            case "click":
                Button button = words.Length < 2 ? null : Engine.All().Where(g => g.activeInHierarchy && g.name == words[1]).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                {
                    return false;
                }
                button.onClick.Invoke();
                Engine.Flush();
                Engine.Frame();
                return true;
            case "press":
                if (numbers.Length < 2 || float.IsNaN(numbers[0]) || float.IsNaN(numbers[1]))
                {
                    return false;
                }
                Engine.Press(numbers[0], numbers[1]);
                return true;
            case "release":
                Engine.Release();
                return true;
            case "wait":
                if (numbers.Length < 1 || float.IsNaN(numbers[0]))
                {
                    return false;
                }
                Engine.Run(numbers[0]);
                return true;
            case "show":
                return true;
            case "quit":
                Quit = true;
                return true;
        }
        return false;
    }

    /// <summary>
    /// The scene, its visible buttons, texts, open panels and images with their sprites, sound and
    /// music, and in GamePlay the ceiling's height, the visible effects and the grid of ball IDs
    /// (0-9, A-C; odd rows set half a cell right) with the two queued balls.
    /// </summary>
    public static string Screen()
    {
        var visible = Engine.All().Where(g => g.activeInHierarchy).ToList();
        StringBuilder s = new StringBuilder("== " + Engine.sceneName + " ==\n");
        s.Append("buttons: " + string.Join(" ", visible.Where(g => g.GetComponent<Button>() != null).Select(g => g.name)) + "\n");
        s.Append("texts: " + string.Join("  ", visible.Where(g => g.GetComponent<Text>() != null).Select(g => g.name + "=" + g.GetComponent<Text>().text)) + "\n");
        s.Append("panels: " + string.Join(" ", visible.Where(g => Scenes.Panels.Contains(g.name)).Select(g => g.name)) + "\n");
        s.Append("images: " + string.Join(" ", visible.Where(g => g.GetComponent<Image>() != null).Select(g => g.name + "=" + g.GetComponent<Image>().sprite.name)) + "\n");
        s.Append("sound: " + (AudioListener.pause ? "off" : "on") + " music: " + (ManagerSound.Ins.GetComponent<AudioSource>().enabled ? "on" : "off") + "\n");
        ManagerController mc = ManagerController.Instance;
        if (Engine.sceneName == "GamePlay" && mc != null && mc._firstBall != null)
        {
            s.Append("ceiling: " + mc.May.position.y.ToString("0.00", CultureInfo.InvariantCulture) + "  effects: " + string.Join(" ", visible.Where(g => Scenes.Effects.Contains(g.name)).Select(g => g.name)) + "\n");
            const string ids = "0123456789ABC";
            int last = Enumerable.Range(0, ManagerController.NumRow).LastOrDefault(i => Enumerable.Range(0, ManagerController.NumColl).Any(j => mc.Balls[i, j] != null));
            for (int i = 0; i <= last; i++)
            {
                s.Append((i % 2 == 1 ? "  " : " ") + i.ToString("00") + " " + string.Join(" ", Enumerable.Range(0, ManagerController.NumColl).Select(j => mc.Balls[i, j] == null ? '.' : ids[mc.Balls[i, j].ID])) + "\n");
            }
            s.Append("queued: " + ids[mc._firstBall.ID] + " next " + ids[mc._secondBall.ID] + "\n");
        }
        return s.ToString();
    }
}
