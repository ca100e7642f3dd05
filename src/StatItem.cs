/*
 * Fills one stat row with its label and value; the image is shown on every row except the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatItem : MonoBehaviour 
{
	[SerializeField] Image img = null;
	[SerializeField] Text textDesc = null;
	[SerializeField] Text textValue = null;

	public void Init(bool last, string textDesc, string textValue)
	{
		img.enabled = !last;
		this.textDesc.text = textDesc;
		this.textValue.text = textValue;
	}
}
