/*
 * Lets the player edit an avatar and a name. Each change is written into avatarData, taken from
 * PlayerData, and the avatar is redrawn through AvatarSetter. Init must run first: it reads the
 * first-time flag, loads the avatar and builds four ProfileDialogToggleButton cyclers whose
 * indices mirror avatarData's hair, lips, glasses and torso fields. A part click steps its cycler,
 * copies the index back, refreshes the avatar and switches the colour tab held in colorIdx.
 * SetColors fills the palette for that tab, and OnColorClicked writes the chosen swatch into the
 * tab's colour field. Closing clears the first-time flag, so renaming on later opens needs a
 * rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;

public class ProfileDialog : Dialog
{
    [SerializeField] private AvatarSetter avatar;

    [SerializeField] private InputField inputPlayerName;

    /// <summary>
    /// The hair and lips cyclers hold three male entries (0-2) followed by three female ones (3-5),
    /// which is why the gender handlers keep indices inside those ranges; the glasses cycler uses
    /// index 3 for no glasses.
    /// </summary>
    private ProfileDialogToggleButton btnHair;
    private ProfileDialogToggleButton btnLips;
    private ProfileDialogToggleButton btnTorso;
    private ProfileDialogToggleButton btnGlasses;

    [SerializeField] private Text textHair;

    [SerializeField] private Image btnMale;
    [SerializeField] private Text btnMaleText;
    [SerializeField] private Image btnFemale;
    [SerializeField] private Text btnFemaleText;

    [SerializeField] private Text textTorso;
    [SerializeField] private Text textLips;
    [SerializeField] private Text textGlasses;

    [SerializeField] private Image[] imgColors;
    [SerializeField] private GameObject goColors;
    [SerializeField] private Text textColorTitle;

    private AvatarData avatarData;

    /// <summary>
    /// Selected colour tab: 0 skin, 1 hair, 2 torso, 3 lips (beard for a male avatar), and -1 hides
    /// the palette while glasses are edited. The part handlers and tab buttons set it; SetColors
    /// and OnColorClicked read it.
    /// </summary>
    private int colorIdx;
    [SerializeField] private Image[] imgColorSelectBtns;
    [SerializeField] private Text[] textColorSelectBtns;

    [SerializeField] private GameObject goVideoIcon;

    [SerializeField] private Text textTitle;

    /// <summary>
    /// Read in Init from ObscuredPrefs with a default of true, so a player who has never closed the
    /// dialog sees the create title and renames without an ad.
    /// </summary>
    private bool isFirstTime;

    public void Init()
    {
        isFirstTime = ObscuredPrefs.GetBool(PlayerData.KEY_FIRSTTIME_PROFILE, true);

        // The video icon is visible exactly when OnRenameClicked will require a rewarded ad.
        goVideoIcon.SetActive(!isFirstTime);

        if (isFirstTime)
        {
            textTitle.text = LocalizationManager.GetTranslation("Profile.Title.Create");
        }
        else
        {
            textTitle.text = LocalizationManager.GetTranslation("Profile.Title.My");
        }

        avatarData = Singleton<PlayerData>.Instance.PlayerAvatar;

        avatar.Init(avatarData);

        inputPlayerName.text = avatarData.playerName;

        // Every open starts on the skin tab.
        colorIdx = 0;

        SetGenderButtons();
       
        // Hair labels 0-2 format the hair text with M1-M3 and labels 3-5 with F1-F3, matching the
        // male and female ranges used in OnHairClicked.
        btnHair = new ProfileDialogToggleButton((new string[] { String.Format(LocalizationManager.GetTranslation("Profile.Hair"), "M1"),  String.Format(LocalizationManager.GetTranslation("Profile.Hair"), "M2"), String.Format(LocalizationManager.GetTranslation("Profile.Hair"), "M3"),
                        String.Format(LocalizationManager.GetTranslation("Profile.Hair"),"F1") , String.Format(LocalizationManager.GetTranslation("Profile.Hair"), "F2"), String.Format(LocalizationManager.GetTranslation("Profile.Hair"), "F3") }), avatarData.idxHair, textHair);

        // Same layout as hair: indices 0-2 are beard styles and 3-5 are lip styles.
        btnLips = new ProfileDialogToggleButton((new string[] { String.Format(LocalizationManager.GetTranslation("Profile.Beard"),"1"),  String.Format(LocalizationManager.GetTranslation("Profile.Beard"), "2"), String.Format(LocalizationManager.GetTranslation("Profile.Beard"), "3"),
                        String.Format(LocalizationManager.GetTranslation("Profile.Lips"), "1") , String.Format(LocalizationManager.GetTranslation("Profile.Lips"), "2"), String.Format(LocalizationManager.GetTranslation("Profile.Lips"), "3") }), avatarData.idxLips, textLips);

        // avatarData stores -1 for no glasses, but the cycler needs a valid array slot, so -1 maps
        // to index 3, the none label; OnGlassesClicked maps it back.
        btnGlasses = new ProfileDialogToggleButton((new string[] { String.Format(LocalizationManager.GetTranslation("Profile.Glasses"), "1"),  String.Format(LocalizationManager.GetTranslation("Profile.Glasses"), "2"), String.Format(LocalizationManager.GetTranslation("Profile.Glasses"), ("3")),
                        LocalizationManager.GetTranslation("Profile.None") }), avatarData.idxGlasses>=0?avatarData.idxGlasses:3, textGlasses);

        btnTorso = new ProfileDialogToggleButton((new string[] { String.Format(LocalizationManager.GetTranslation("Profile.Torso"), "1"),  String.Format(LocalizationManager.GetTranslation("Profile.Torso"), "2"), String.Format(LocalizationManager.GetTranslation("Profile.Torso"), "3"),
                        String.Format(LocalizationManager.GetTranslation("Profile.Torso"), "4") }), avatarData.idxTorso, textTorso);

        // Runs after colorIdx is reset so that the palette matches the skin tab.
        SetColors();
    }

    /// <summary>
    /// Shows the selected gender's button and label at full alpha and dims the other one to 0.3.
    /// </summary>
    private void SetGenderButtons()
    {
        if (avatarData.isFemale)
        {
            Util.SetButtonAlpha(0.3f, btnMaleText, btnMale );

            Util.SetButtonAlpha(1f, btnFemaleText, btnFemale);
        }
        else
        {
            Util.SetButtonAlpha(1f, btnMaleText, btnMale );

            Util.SetButtonAlpha(0.3f, btnFemaleText, btnFemale);
        }
    }

    /// <summary>
    /// Highlights the tab whose position equals colorIdx and dims the rest, then recolours the
    /// swatches from that tab's table. Swatches index AvatarData's colour arrays by position, so
    /// each array needs at least imgColors.Length entries. A male avatar's lips tab shows hair
    /// colours because beard and hair share one colour (see OnColorClicked). With colorIdx -1 no
    /// tab matches, so all tabs are dimmed and the palette is hidden.
    /// </summary>
    private void SetColors()
    {
        for (int i=0; i< imgColorSelectBtns.Length; i++)
        {
            if(colorIdx == i)
            {
                Util.SetButtonAlpha(1f, textColorSelectBtns[i],  imgColorSelectBtns[i]);
            }
            else
            {
                Util.SetButtonAlpha(0.3f, textColorSelectBtns[i],  imgColorSelectBtns[i]);
            }
        }

        if (colorIdx == 0)
        {
            //Skin color
            goColors.SetActive(true);

            textColorTitle.text = LocalizationManager.GetTranslation("Profile.Set.Skin");

            for (int i = 0; i < imgColors.Length; i++)
            {
                imgColors[i].color = AvatarData.COLOR_SKINS[i];
            }
        }
        else if (colorIdx == 1)
        {
            //Hair color
            goColors.SetActive(true);

            if (avatarData.isFemale)
            {
                textColorTitle.text = LocalizationManager.GetTranslation("Profile.Set.Hair");
            }
            else
            {
                textColorTitle.text = LocalizationManager.GetTranslation("Profile.Set.HandBeard");
            }

            for (int i = 0; i < imgColors.Length; i++)
            {
                imgColors[i].color = AvatarData.COLOR_HAIR[i];
            }
        }
        else if (colorIdx == 2)
        {
            //Torso color
            goColors.SetActive(true);

            textColorTitle.text = LocalizationManager.GetTranslation("Profile.Set.Torso");

            for (int i = 0; i < imgColors.Length; i++)
            {
                imgColors[i].color = AvatarData.COLOR_TORSO[i];
            }
        }
        else if (colorIdx == 3)
        {
            //Lips color
            goColors.SetActive(true);

            if (avatarData.isFemale)
            {
                textColorTitle.text = LocalizationManager.GetTranslation("Profile.Set.Lips");

                for (int i = 0; i < imgColors.Length; i++)
                {
                    imgColors[i].color = AvatarData.COLOR_LIPS[i];
                }
            }
            else
            {
                textColorTitle.text = LocalizationManager.GetTranslation("Profile.Set.HandBeard");

                for (int i = 0; i < imgColors.Length; i++)
                {
                    imgColors[i].color = AvatarData.COLOR_HAIR[i];
                }
            }
        }
        else if (colorIdx == -1)
        {
            goColors.SetActive(false);
        }
    }

    /// <summary>
    /// idx 1 means female and 0 means male; clicking the current gender only returns to the skin
    /// tab. On a switch to female, hair or lips still in the male range 0-2 jump to 3, the first
    /// female style. On a switch to male, values above 2 drop to 0. Each moved index also updates
    /// its cycler label through SetIndex and redraws that part.
    /// </summary>
    public void OnGenderClicked(int idx)
    {
        if (avatarData.isFemale && idx == 1 || !avatarData.isFemale && idx == 0)
        {
            if(colorIdx!=0)
            {
                colorIdx = 0;
                SetColors();
            }
            return;
        }

        avatarData.isFemale = idx == 1;
        avatar.UpdateGender();

        SetGenderButtons();

        if (avatarData.isFemale)
        {
            if (avatarData.idxHair<=2)
            {
                avatarData.idxHair = 3;
                btnHair.SetIndex(avatarData.idxHair);
                avatar.UpdateHair();
            }

            if (avatarData.idxLips <= 2)
            {
                avatarData.idxLips = 3;
                btnLips.SetIndex(avatarData.idxLips);
                avatar.UpdateLips();
            }
        }
        else
        {
            // A male avatar's beard colour follows its hair colour, so the hair colour is copied
            // into the lips colour.
            avatarData.idxColorLips = avatarData.idxColorHair;

            if (avatarData.idxHair > 2)
            {
                avatarData.idxHair = 0;
                btnHair.SetIndex(avatarData.idxHair);
                avatar.UpdateHair();
            }

            if (avatarData.idxLips > 2)
            {
                avatarData.idxLips = 0;
                btnLips.SetIndex(avatarData.idxLips);
                avatar.UpdateLips();
            }
        }

        if(colorIdx!=0)
        {
            colorIdx = 0;
            SetColors();
        }
    }

    /// <summary>
    /// dir is the step, such as +1 or -1. The female limits (max -1, min 3) keep the cycler within
    /// 3..5, and the male limits (max 3, min -1) keep it within 0..2. Example: a male avatar at 2
    /// stepping +1 reaches 3, which is &gt;= 3, so it wraps to 0. The hair colour tab then opens.
    /// </summary>
    public void OnHairClicked(int dir)
    {
        btnHair.OnClick(dir, avatarData.isFemale?-1:3, avatarData.isFemale ? 3 : -1);
        avatarData.idxHair = btnHair.Index;
        avatar.UpdateHair();

        if (colorIdx != 1)
        {
            colorIdx = 1;
            SetColors();
        }
    }

    /// <summary>
    /// Uses the same gender ranges as hair and opens the lips/beard colour tab (3).
    /// </summary>
    public void OnLipsClicked(int dir)
    {
        btnLips.OnClick(dir, avatarData.isFemale ? -1 : 3, avatarData.isFemale ? 3 : -1);
        avatarData.idxLips = btnLips.Index;
        avatar.UpdateLips();

        if (colorIdx != 3)
        {
            colorIdx = 3;
            SetColors();
        }
    }

    /// <summary>
    /// Torso cycles over all four labels with the default limits.
    /// </summary>
    public void OnTorsoClicked(int dir)
    {
        btnTorso.OnClick(dir);
        avatarData.idxTorso = btnTorso.Index;
        avatar.UpdateTorso();

        if (colorIdx != 2)
        {
            colorIdx = 2;
            SetColors();
        }
    }

    public void OnGlassesClicked(int dir)
    {
        btnGlasses.OnClick(dir);
        // Index 3 is the none entry and is stored as -1.
        avatarData.idxGlasses = btnGlasses.Index == 3 ? -1 : btnGlasses.Index;
        avatar.UpdateGlasses();

        // Glasses have no colour, so the palette is hidden.
        if (colorIdx != -1)
        {
            colorIdx = -1;
            SetColors();
        }
    }
    
    /// <summary>
    /// Reselecting the tab that is already open does nothing.
    /// </summary>
    public void OnColorButtonClicked(int idx)
    {
        if (idx == colorIdx)
            return;

        colorIdx = idx;
        SetColors();
    }

    /// <summary>
    /// idx is the swatch position that SetColors filled. For a male avatar, the hair and beard tabs
    /// write both the hair and the lips colour so they stay equal; for a female avatar, each tab
    /// writes only its own field. A skin change is redrawn through avatar.UpdateGender. With
    /// colorIdx -1 no case matches and the click is ignored.
    /// </summary>
    public void OnColorClicked(int idx)
    {
        switch (colorIdx)
        {
            case 0:
                avatarData.idxColorSkin = idx;
                avatar.UpdateGender();
                break;
            case 1:
                if(!avatarData.isFemale)
                {
                    avatarData.idxColorLips = idx;
                    avatar.UpdateLips();
                }
                avatarData.idxColorHair = idx;
                avatar.UpdateHair();
                break;
            case 2:
                avatarData.idxColorTorso = idx;
                avatar.UpdateTorso();
                break;
            case 3:
                if (!avatarData.isFemale)
                {
                    avatarData.idxColorHair = idx;
                    avatar.UpdateHair();
                }
                avatarData.idxColorLips = idx;
                avatar.UpdateLips();
                break;
        }
    }

    /// <summary>
    /// After the first close, the name is applied only in the rewarded ad's completion callback,
    /// which reads the input field at that moment rather than at click time. Both paths replace an
    /// empty name with the translated anonymous text, store it upper-cased and broadcast
    /// PROFILE_CHANGE.
    /// </summary>
    public void OnRenameClicked()
    {
        if(!isFirstTime)
        {
            Singleton<AdsManager>.Instance.ShowRewardedAd(Analytics.VIDEO_LOCATION.UserRename, () =>
            {
                Analytics.LogVideoCompleted(Analytics.VIDEO_LOCATION.UserRename);

                if (inputPlayerName.text == string.Empty)
                {
                    inputPlayerName.text = LocalizationManager.GetTranslation("Profile.Anonymous");
                }

                avatarData.playerName = inputPlayerName.text.ToUpper();
                EventManager.Broadcast(EVENT.PROFILE_CHANGE);
            });
        }
        else
        {
            if (inputPlayerName.text == string.Empty)
            {
                inputPlayerName.text = LocalizationManager.GetTranslation("Profile.Anonymous");
            }

            avatarData.playerName = inputPlayerName.text.ToUpper();
            EventManager.Broadcast(EVENT.PROFILE_CHANGE);
        }
    }

    /// <summary>
    /// Clearing the flag here makes later opens use the "My" title and the ad-gated rename.
    /// PROFILE_CHANGE is broadcast on every close, since part and colour edits broadcast nothing
    /// themselves.
    /// </summary>
    protected override void OnBackPressedInternal()
    {
        if (isFirstTime)
        {
            ObscuredPrefs.SetBool(PlayerData.KEY_FIRSTTIME_PROFILE, false);
        }

        EventManager.Broadcast(EVENT.PROFILE_CHANGE);
        Hide();
    }

    /// <summary>
    /// Ignores the press while the dialog is inactive; otherwise hands it to the base
    /// OnBackPressed.
    /// </summary>
    public void OnClosePressed()
    {
        if(!stateActive)
        {
            return;
        }
        OnBackPressed();
    }
}
