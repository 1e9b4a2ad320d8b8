// A stand-in for the Unity engine's UI: the widgets keep what the game writes into them.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = Color.white;

        /// <summary>
        /// The object must be made with a RectTransform.
        /// </summary>
        public RectTransform rectTransform { get { return (RectTransform) transform; } }
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Button : Component
    {
    }
}
