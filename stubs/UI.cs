// Stand-in for the Unity engine's UI: a label and an image that hold what they would show.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public Color color;
    }
}
