/*
 * Builds a fixed list of battle cases once, spawns one clickable tile per case, and shows the
 * chosen case's sprite, name, count and price beside a start button. Tiles report clicks back
 * through SelectItem, which keeps one tile highlighted and recolours the button by whether the
 * player can pay. Init must run before any tile is clicked, because it stores the parent screen
 * and makes sure a selection exists. OnStartClicked charges the price and passes the selected case
 * data to the parent screen, which starts the roll.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaseBattleSelect : MonoBehaviour
{
    [SerializeField] private Image imgCase;
    [SerializeField] private Text textCaseName;
    [SerializeField] private Text textTotalToOpen;
    [SerializeField] private Text textPrice;
    [SerializeField] private Image imgButton;
    [SerializeField] private Text textButton;
    [SerializeField] private CaseBattleSelectItem casePrefab;
    [SerializeField] private Transform caseParent;

    /// <summary>
    /// Tile that is highlighted now; SelectItem sets it, and it is null only before the first Init.
    /// </summary>
    private CaseBattleSelectItem selectedItem;
    /// <summary>
    /// Null until the first Init, and this null check is what stops the tiles from being spawned
    /// twice.
    /// </summary>
    private List<CaseBattleCase> battleCases;
    private List<CaseBattleSelectItem> casesUI;

    private CaseBattleScreen parentScreen;

    public void Init(CaseBattleScreen parentScreen)
    {
        this.parentScreen = parentScreen;

        if (battleCases == null)
        {
            InitFirstTime();
        }

        // SelectItem returns early when the item is already selected, so the selection is dropped
        // first and the start button is coloured for the money the player has now.
        if (selectedItem != null)
        {
            selectedItem.Deselect();
            selectedItem = null;
        }
        // Reopening the screen always resets the choice to the first tile, which needs the case
        // list to be non-empty.
        SelectItem(casesUI[0]);
    }

    private void InitFirstTime()
    {
        // Entries are grouped by their rarity argument, which also sets each tile's background,
        // count colour and highlight sprite in CaseBattleSelectItem.Init.
        battleCases = new List<CaseBattleCase>();
        battleCases.Add(new CaseBattleCase(38, 3, 10, WeaponRarity.Industrial));
        battleCases.Add(new CaseBattleCase(11, 3, 10, WeaponRarity.Industrial));
        battleCases.Add(new CaseBattleCase(5, 3, 15, WeaponRarity.Industrial));
        battleCases.Add(new CaseBattleCase(48, 5, 18, WeaponRarity.Industrial));
        battleCases.Add(new CaseBattleCase(179, 3, 20, WeaponRarity.Industrial));
        battleCases.Add(new CaseBattleCase(141, 3, 13, WeaponRarity.Industrial));
        battleCases.Add(new CaseBattleCase(10, 3, 18, WeaponRarity.Industrial));
        battleCases.Add(new CaseBattleCase(9009, 5, 45, WeaponRarity.Industrial));

        battleCases.Add(new CaseBattleCase(9013, 3, 24, WeaponRarity.Restricted));
        battleCases.Add(new CaseBattleCase(112, 3, 13, WeaponRarity.Restricted));
        battleCases.Add(new CaseBattleCase(4, 3, 25, WeaponRarity.Restricted));
        battleCases.Add(new CaseBattleCase(9015, 5, 80, WeaponRarity.Restricted));
        battleCases.Add(new CaseBattleCase(80, 4, 15, WeaponRarity.Restricted));
        battleCases.Add(new CaseBattleCase(9005, 4, 110, WeaponRarity.Restricted));
        battleCases.Add(new CaseBattleCase(19, 4, 16, WeaponRarity.Restricted));
        battleCases.Add(new CaseBattleCase(207, 6, 46, WeaponRarity.Restricted));

        battleCases.Add(new CaseBattleCase(9012, 4, 135, WeaponRarity.Covert));
        battleCases.Add(new CaseBattleCase(9014, 4, 70, WeaponRarity.Covert));
        battleCases.Add(new CaseBattleCase(9004, 4, 280, WeaponRarity.Covert));
        battleCases.Add(new CaseBattleCase(9003, 6, 200, WeaponRarity.Covert));
        battleCases.Add(new CaseBattleCase(220, 5, 80, WeaponRarity.Covert));
        battleCases.Add(new CaseBattleCase(9001, 5, 275, WeaponRarity.Covert));
        battleCases.Add(new CaseBattleCase(9002, 5, 550, WeaponRarity.Covert));
        battleCases.Add(new CaseBattleCase(9010, 8, 600, WeaponRarity.Covert));

        battleCases.Add(new CaseBattleCase(9008, 3, 2500, WeaponRarity.Extraordinary));
        battleCases.Add(new CaseBattleCase(9008, 5, 4200, WeaponRarity.Extraordinary));
        battleCases.Add(new CaseBattleCase(9008, 8, 6600, WeaponRarity.Extraordinary));

        casesUI = new List<CaseBattleSelectItem>();
        for (int i = 0; i < battleCases.Count; i++)
        {
            // Tiles are created in list order under caseParent, so the first tile is the one Init
            // selects by default; passing false keeps the prefab's local layout relative to the
            // parent.
            CaseBattleSelectItem item = Object.Instantiate(casePrefab, caseParent, false);
            item.Init(battleCases[i], this);
            casesUI.Add(item);
        }
    }

    public void SelectItem(CaseBattleSelectItem item)
    {
        // Clicking the tile that is already highlighted changes nothing and skips the database
        // lookup.
        if (item == selectedItem)
            return;

        if (selectedItem != null)
        {
            selectedItem.Deselect();
        }

        this.selectedItem = item;
        this.selectedItem.SetSelected();

        // The large preview reuses the sprite the tile already loaded, while the name comes from
        // the case template in the current language.
        CaseTemplate caseTemplate = DatabaseManager.Instance.GetCase(item.Data.caseId);
        imgCase.sprite = selectedItem.CaseSprite;
        textCaseName.text = caseTemplate.names[Util.currLangIdx];
        textTotalToOpen.text = selectedItem.Data.count.ToString();
        textPrice.text = Util.GetFormattedMoney(selectedItem.Data.price);

        // Green means the price can be paid now; the colour is refreshed only on selection, so
        // OnStartClicked checks the money again.
        if (PlayerData.Instance.MoneyValue >= selectedItem.Data.price)
        {
            Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);
        }
        else
        {
            Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);
        }
    }

    public void OnStartClicked()
    {
        // Money is checked again because it may have changed since the button was coloured; a
        // player holding exactly the price can start.
        if (PlayerData.Instance.MoneyValue >= selectedItem.Data.price)
        {
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.BattlesPlayed, 1f);
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
            // The price is taken before the roll screen opens, so the battle is already paid for
            // when SetRollScreen receives the case data.
            PlayerData.Instance.ChangeMoney(-selectedItem.Data.price, PlayerData.MoneyTypeEarn.Other);
            parentScreen.SetRollScreen(selectedItem.Data);
        }
        else
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
        }
    }
}
