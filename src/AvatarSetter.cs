using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws an AvatarData from layered images: head in the skin colour, hair, lips or beard, torso and
/// glasses. The Update methods redraw one layer after the profile editor changes the data in place.
/// </summary>
public class AvatarSetter : MonoBehaviour
{
    [SerializeField] private Image imgHead;
    [SerializeField] private Image imgHair;
    [SerializeField] private Image imgLips;
    [SerializeField] private Image imgTorso;
    [SerializeField] private Image imgGlasses;
    /// <summary>
    /// Frame shown only on the slot drawn with InitPlayer.
    /// </summary>
    [SerializeField] private Image imgPlayerFrame;

    private AvatarData data;

    public RectTransform rectTransform
    {
        get
        {
            return (RectTransform)transform;
        }
    }

    /// <summary>
    /// Keeps a reference to data, so later Update calls show the changes made to it.
    /// </summary>
    public void Init(AvatarData data)
    {
        this.data = data;
        imgPlayerFrame.enabled = false;
        UpdateGender();
        UpdateHair();
        UpdateLips();
        UpdateTorso();
        UpdateGlasses();
    }

    /// <summary>
    /// Same as Init, for the local player's slot, which is marked with the player frame.
    /// </summary>
    public void InitPlayer(AvatarData data)
    {
        Init(data);
        imgPlayerFrame.enabled = true;
    }

    /// <summary>
    /// The head sprite depends on the gender and carries the skin colour, so a skin colour change
    /// also calls this.
    /// </summary>
    public void UpdateGender()
    {
        imgHead.sprite = Singleton<ResourcesManager>.Instance.GetAvatarHead(data.isFemale);
        imgHead.color = AvatarData.COLOR_SKINS[data.idxColorSkin];
    }

    public void UpdateHair()
    {
        imgHair.sprite = Singleton<ResourcesManager>.Instance.GetAvatarHair(data.idxHair);
        imgHair.color = AvatarData.COLOR_HAIR[data.idxColorHair];
    }

    /// <summary>
    /// Styles 0-2 are beards, coloured from the hair palette; 3-5 are lips, from the lips palette.
    /// </summary>
    public void UpdateLips()
    {
        imgLips.sprite = Singleton<ResourcesManager>.Instance.GetAvatarLips(data.idxLips);
        if (data.isFemale)
        {
            imgLips.color = AvatarData.COLOR_LIPS[data.idxColorLips];
        }
        else
        {
            imgLips.color = AvatarData.COLOR_HAIR[data.idxColorLips];
        }
    }

    public void UpdateTorso()
    {
        imgTorso.sprite = Singleton<ResourcesManager>.Instance.GetAvatarTorso(data.idxTorso);
        imgTorso.color = AvatarData.COLOR_TORSO[data.idxColorTorso];
    }

    /// <summary>
    /// idxGlasses -1 means no glasses and hides the layer.
    /// </summary>
    public void UpdateGlasses()
    {
        if (data.idxGlasses >= 0)
        {
            imgGlasses.enabled = true;
            imgGlasses.sprite = Singleton<ResourcesManager>.Instance.GetAvatarGlasses(data.idxGlasses);
        }
        else
        {
            imgGlasses.enabled = false;
        }
    }
}
