// Stand-in for UnityEngine.UI.Text (Unity UI): keeps a label's text and size, and measures it plainly.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; set; } = 14;

        /// <summary>The widest line: an ASCII character is half the font size wide, any other a full one.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float w = 0;
                foreach (string line in Lines())
                    w = Math.Max(w, Width(line));
                return w;
            }
        }

        /// <summary>Lines, wrapped at the rect's width, times 1.2 font sizes.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float rw = rectTransform != null ? rectTransform.rect.width : 0;
                int n = 0;
                foreach (string line in Lines())
                    n += rw > 0 ? Math.Max(1, (int)Math.Ceiling(Width(line) / rw)) : 1;
                return n * fontSize * 1.2f;
            }
        }

        string[] Lines()
        {
            return Regex.Replace(m_Text, "<[^>]*>", "").Split('\n');
        }

        float Width(string s)
        {
            float w = 0;
            foreach (char c in s)
                w += c < 128 ? 0.5f : 1f;
            return w * fontSize;
        }
    }
}
