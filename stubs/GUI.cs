// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, ScaleMode), its GUIElement and GUIText, and
// the UnityEngine.UI Text and Button. Nothing is rendered: what OnGUI draws is recorded in Engine.Drawn.
namespace UnityEngine
{
    public enum ScaleMode { StretchToFill }

    public class GUIStyle { }

    public static class GUI
    {
        public static int depth;

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Engine.Drawn.Add((position, image.name));
            return Engine.click is Vector2 point && position.Contains(point);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) =>
            Engine.Drawn.Add((position, image.name));
    }

    public class GUIElement : Behaviour
    {
        /// <summary>The rect that the element covers on screen, as the scene places it.</summary>
        public Rect screenRect;
        public Rect GetScreenRect() => screenRect;
    }

    public class GUIText : GUIElement
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
