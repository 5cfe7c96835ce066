// Part of the plain stand-in of the Unity engine: the UI classes. They keep what is set and give it back.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public void Select() { }
    }

    /// <summary>The host types into it by setting text.</summary>
    public class InputField : Selectable
    {
        public string text = "";
        public void ActivateInputField() { }
    }
}

// Imported by scripts that use nothing from them; C# needs a type for a namespace to exist.
namespace UnityEngine.EventSystems { internal static class Marker { } }

namespace UnityEngine.Sprites { internal static class Marker { } }
