// Stand-in for TextMesh Pro (not its code): a text is a UI Graphic holding a string, a font and layout flags.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object { }

    public enum TextAlignmentOptions { Left = 257, Center = 258, Right = 260 }

    public class TMP_Text : Graphic
    {
        public string text = string.Empty;
        public TMP_FontAsset font;
        public TextAlignmentOptions alignment = TextAlignmentOptions.Right;
        public float characterSpacing;
        public bool enableWordWrapping;
        public bool enableAutoSizing;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
