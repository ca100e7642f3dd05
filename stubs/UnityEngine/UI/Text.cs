// Stand-in for Unity's UI Text (UnityEngine.UI): the string it shows and its alignment. The host's
// `show` command reads the text of the active ones.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string m_Text = "";

        public TextAnchor alignment = TextAnchor.UpperLeft;

        /// <summary>Null is kept as an empty string, as in Unity.</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
