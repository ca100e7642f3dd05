// Stand-in for I2 Localization's Localize component (I2.Loc): shows its term's translation, with the
// parameters of a LocalizationParamsManager on the same object filled in, in the Text of its GameObject.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    /// <summary>Puts the translation of its term into the label on the same GameObject.</summary>
    public class Localize : MonoBehaviour
    {
        /// <summary>The term, as set in the scene or by SetTerm. Empty means the label's own text is the term.</summary>
        public string mTerm = string.Empty;

        private string labelTerm;

        void OnEnable()
        {
            OnLocalize();
        }

        /// <summary>Changes the term and shows its translation.</summary>
        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        /// <summary>Shows the translation of the term with the parameters filled in.</summary>
        internal void OnLocalize()
        {
            Text label = GetComponent<Text>();
            // The scene puts the Localize on its label; a bare object gets one here.
            if (label == null) label = gameObject.AddComponent<Text>();
            string term = mTerm;
            if (string.IsNullOrEmpty(term))
            {
                if (string.IsNullOrEmpty(labelTerm)) labelTerm = label.text;
                term = labelTerm;
            }
            if (string.IsNullOrEmpty(term)) return;
            string text = LocalizationManager.GetTranslation(term);
            LocalizationParamsManager parameters = GetComponent<LocalizationParamsManager>();
            if (parameters != null) text = parameters.ApplyParameters(text);
            label.text = text;
        }
    }
}
