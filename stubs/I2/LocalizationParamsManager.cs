// Stand-in for I2 Localization's LocalizationParamsManager (I2.Loc): named parameters that fill the "{[NAME]}"
// places in the text of the Localize on the same GameObject.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>Parameter values for the Localize next to it.</summary>
    public class LocalizationParamsManager : MonoBehaviour
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        /// <summary>Sets a parameter; with localize the text is shown again with the new value.</summary>
        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            parameters[ParamName] = ParamValue;
            if (localize)
            {
                Localize loc = GetComponent<Localize>();
                // The scene puts a Localize beside its parameters; a bare object gets one here.
                if (loc == null) loc = gameObject.AddComponent<Localize>();
                loc.OnLocalize();
            }
        }

        /// <summary>The text with every "{[NAME]}" replaced by that parameter's value.</summary>
        internal string ApplyParameters(string text)
        {
            if (text == null) return null;
            foreach (KeyValuePair<string, string> p in parameters)
            {
                text = text.Replace("{[" + p.Key + "]}", p.Value ?? string.Empty);
            }
            return text;
        }
    }
}
