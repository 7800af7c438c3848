// A plain stand-in for the Unity engine: the UI's texts and images, which are only shown as events.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string shown = "";

        public string text
        {
            get => shown;
            set
            {
                if (value == shown) return;
                shown = value;
                Engine.Event($"text {name}: {value}");
            }
        }
    }

    /// <summary>
    /// Unlike Unity's Image, this stub has no sprite or colour.
    /// </summary>
    public class Image : Behaviour
    {
    }
}
