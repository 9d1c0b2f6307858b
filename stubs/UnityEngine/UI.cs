// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button, Toggle) and the namespace
// UnityEngine.EventSystems: plain components that keep what the game sets on them.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite, overrideSprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Toggle : MonoBehaviour
    {
        /// <summary>
        /// Setting this fires nothing, unlike Unity's isOn setter.
        /// </summary>
        public bool isOn = true;
        // What the scene wires to the toggle: called when the user flips it.
        public Action onValueChanged;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
