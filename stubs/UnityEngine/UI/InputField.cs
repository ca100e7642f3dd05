// Stand-in for Unity's UI InputField (UnityEngine.UI): a Selectable holding the typed text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string m_Text = "";

        /// <summary>Null is kept as an empty string, as in Unity.</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
