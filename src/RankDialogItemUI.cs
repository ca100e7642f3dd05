/*
 * One row in RankDialog's unlock list, showing the text passed to Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankDialogItemUI : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private Text textDesc;

    public void Init(string text)
    {
        textDesc.text = text;
    }
}
