// Stand-in for the Unity engine's UI, scene and event-system parts that the scripts call.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// A copy gets its own listeners.
        /// </summary>
        internal override Component Copy()
        {
            Button b = (Button)base.Copy();
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the current frame or command.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        /// <summary>
        /// False: the start presses only on the play field and clicks buttons by name.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
