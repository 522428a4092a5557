// Stand-in for the Unity engine: the UI, TextMesh Pro, event-system and event types the scripts use.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.Events
{
    // Only here because the scripts import the namespace.
    public class UnityEvent { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        /// <summary>
        /// TMP also defines LowerCase 8, UpperCase 16, SmallCaps 32 and further flags; this stub
        /// has only these five.
        /// </summary>
        Normal = 0, Bold = 1, Italic = 2, Underline = 4, Strikethrough = 64
    }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36f;
        public FontStyles fontStyle;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
