// Stand-in for TextMeshPro: a text component holding what the plugin sets.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public Color color;
        public FontStyles fontStyle;
        public float fontSize;
        public Vector4 margin;
        public bool raycastTarget = true;
        public TextAlignmentOptions alignment;
    }

    public enum FontStyles
    {
        Normal,
        Bold
    }

    public enum TextAlignmentOptions
    {
        TopLeft,
        BottomLeft
    }
}
