/*
 * Queues modal dialogs and shows them one at a time on a shared canvas over a dimming background.
 * Each public Show* method appends a closure to the queue and calls Enable. When a closure runs,
 * it picks the matching Dialog from the serialized array with GetDialogByType, passes it the
 * captured arguments and shows it. Enable turns the canvas on and runs the first entry;
 * OnDialogHide, called after a dialog hides, runs the next entry or calls Disable once the queue
 * is used up. OnAwake must run first, and rank-change events also queue rank and rating dialogs
 * until Destroy removes that handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class DialogManager : MonoBehaviour {

    /// <summary>
    /// Full-screen dimming image; its alpha fades from 0 to 0.7 in Enable and back to 0 in Disable,
    /// each over 0.3 s.
    /// </summary>
    [SerializeField]
    private Image imgBg;

    /// <summary>
    /// Pool of dialog instances searched linearly by CurrType; if the array holds two instances of
    /// one type, the first one wins.
    /// </summary>
    [SerializeField]
    private Dialog[] dialogs;

    private Canvas canvas;

    private CanvasScaler cScaler;

    private GraphicRaycaster cRaycaster;

    /// <summary>
    /// Dialog currently shown and the target of OnBackPressed; each Trigger method sets it, and
    /// only the end of the close fade resets it to null.
    /// </summary>
    private Dialog activeDialog;

    /// <summary>
    /// Type of the dialog last looked up by GetDialogByType; it is None after a failed lookup or
    /// after the close fade.
    /// </summary>
    [HideInInspector]
    public Dialog.Type activeDialogType;

    /// <summary>
    /// True from the first Enable until the close fade completes. While it is true, Enable returns
    /// early, so new Show* calls only append to the queue (the fade's end starts them).
    /// </summary>
    private bool isActivated;
    /// <summary>
    /// Index of the next queue entry to run. Entries are not removed when they run, so this index
    /// walks the list. Example: with A, B and C queued, Enable runs A and sets the index to 1. Each
    /// hide then runs the entry at the index and advances it. The hide after C finds 3 == Count and
    /// calls Disable.
    /// </summary>
    private int activeDialogQueueIdx;

    public bool IsActivated {
        get {
            return isActivated;
        }
    }

    /// <summary>
    /// Deferred show actions, one closure per Show* call, each holding that call's arguments; they
    /// run in the order they were added.
    /// </summary>
    private List<Action> queue = new List<Action>();

    /// <summary>
    /// Must run before any Show* call. It caches the Canvas, CanvasScaler and GraphicRaycaster on
    /// this object and forwards OnAwake to every pooled dialog. It starts with all three components
    /// disabled, so nothing draws or takes input.
    /// </summary>
    public void OnAwake() {
        canvas = GetComponent<Canvas>();
        cScaler = GetComponent<CanvasScaler>();
        cRaycaster = GetComponent<GraphicRaycaster>();
        for (int i = 0; i < dialogs.Length; i++) {
            dialogs[i].OnAwake();
        }
        isActivated = false;
        canvas.enabled = false;
        cScaler.enabled = false;
        cRaycaster.enabled = false;
        activeDialog = null;
        activeDialogType = Dialog.Type.None;
        imgBg.color = imgBg.SetAlpha(0);
        // From here on, rank events can queue dialogs; Destroy must be called to remove this
        // handler.
        EventManager.AddHandler(EVENT.RANK, OnRankChanged);
    }

    public void Destroy() {
        EventManager.RemoveHandler(EVENT.RANK, OnRankChanged);
    }

    /// <summary>
    /// Broadcasts the close event after every hidden dialog, not only the last one. It then either
    /// runs the next queued action in the same call or starts closing the canvas.
    /// </summary>
    public void OnDialogHide() {
        EventManager.Broadcast(EVENT.POP_UP_CLOSED);
        if (activeDialogQueueIdx < queue.Count) {
            queue[activeDialogQueueIdx]();
            activeDialogQueueIdx += 1;
        } else {
            Disable();
        }
    }

    /// <summary>
    /// Clears the queue at once but drops the activated state only after the 0.3 s fade. A Show*
    /// call during the fade appends to the emptied queue, which is started once the fade is over.
    /// </summary>
    public void Disable() {
        // Does nothing when the manager is already closed.
        if (isActivated) {
            // Clearing drops the entries that have already run, so the next Enable starts its
            // index at 0 on actions queued after this point.
            queue.Clear();
            imgBg.DOFade(0, 0.3f)
                .OnComplete(() => { 
                    isActivated = false;
                    canvas.enabled = false;
                    cScaler.enabled = false;
                    cRaycaster.enabled = false;
                    activeDialog = null;
                    activeDialogType = Dialog.Type.None;
                    // Show* calls made during the fade added entries, but their Enable returned
                    // early, so they are started here.
                    if (queue.Count > 0)
                        Enable();
            });
        }
    }

    /// <summary>
    /// Precondition: the queue holds at least one entry, because queue[0] is run directly; every
    /// caller either adds an entry first or checks Count. When already open it returns at once and
    /// leaves the new entry to OnDialogHide.
    /// </summary>
    private void Enable() {
        if (isActivated)
            return;
        isActivated = true;
        canvas.enabled = true;
        cScaler.enabled = true;
        cRaycaster.enabled = true;
        imgBg.DOFade(0.7f, 0.3f);
        activeDialogQueueIdx = 0;
        queue[activeDialogQueueIdx]();
        activeDialogQueueIdx += 1;
    }

    #region Pin Dialog
    /// <summary>
    /// Every Show* method below follows the same pattern: capture the arguments in a closure,
    /// append it, then call Enable. A call made while another dialog is open therefore waits its
    /// turn.
    /// </summary>
    public void ShowPinDetailDialog(PinTemplate pintemplate) {
        queue.Add(() => {
            TriggerPinDetail(pintemplate);
        });
        Enable();
    }

    /// <summary>
    /// Each Trigger* method expects the dialogs array to hold an instance of the looked-up type
    /// whose class matches the cast; the lookup also updates activeDialogType.
    /// </summary>
    private void TriggerPinDetail(PinTemplate pintemplate) {
        activeDialog = GetDialogByType(Dialog.Type.PinDetail);
        ((PinDetailDialog)activeDialog).Init(pintemplate);
        activeDialog.Show();
    }
    #endregion

    #region Profile
    public void ShowProfileDialog() {
        queue.Add(() => {
            TriggerProfile();
        });
        Enable();
    }

    private void TriggerProfile() {
        activeDialog = GetDialogByType(Dialog.Type.Profile);
        ((ProfileDialog)activeDialog).Init();
        activeDialog.Show();
    }
    #endregion

    #region GDPR
    public void ShowGDPRDialog() {
        queue.Add(() => {
            TriggerGDPRDialog();
        });
        Enable();
    }

    private void TriggerGDPRDialog() {
        activeDialog = GetDialogByType(Dialog.Type.GRPD);
        ((GDPRDialog)activeDialog).Init();
        activeDialog.Show();
    }
    #endregion

    #region Rate 

    /// <summary>
    /// PlayerPrefs keys set to 1 once the player has used the rate or community button; 0, or no
    /// key at all, lets the prompt be queued again.
    /// </summary>
    public const string KEY_RATE = "kisrted";
    public const string KEY_COMMUNITY = "kiscmnint";

    /// <summary>
    /// Generic two-button prompt; the text keys, colors and both callbacks are passed on to
    /// RateDialog.Init unchanged.
    /// </summary>
    public void ShowRateDialog(string titleKey, string messageKey, bool showLeft, bool showRight, string textleftKey, string textRightKey, Color colorLeft, Color colorRight, Action onLeftClicked, Action onRightClicked) {
        queue.Add(() => {
           TriggerRate(titleKey, messageKey, showLeft, showRight, textleftKey, textRightKey, colorLeft, colorRight, onLeftClicked,
                    onRightClicked);
        });
        Enable();
    }

    private void TriggerRate(string title, string message, bool showLeft, bool showRight, string textleft, string textRight, Color colorLeft, Color colorRight, Action onLeftClicked, Action onRightClicked) {
        activeDialog = GetDialogByType(Dialog.Type.Rate);
        ((RateDialog)activeDialog).Init(title, message, showLeft, showRight, textleft, textRight, colorLeft, colorRight, onLeftClicked, onRightClicked);
        activeDialog.Show();
    }

    #endregion

    #region Move Items
    public void ShowMoveItemsDialog(int currentCat, Action<int> callback) {
        queue.Add(() => {           
            TriggerMoveItems(currentCat, callback);
        });
        Enable();
    }

    private void TriggerMoveItems(int currentCat, Action<int> callback) {
        activeDialog = GetDialogByType(Dialog.Type.MoveItems);
        ((MoveItemsDialog)activeDialog).Init(currentCat, callback);
        activeDialog.Show();
    }

    #endregion

    #region Game Result
    public void ShowGameResult(bool success, int level, string targetNumber, double time, float points, float totalPoints, float money) {
        queue.Add(() => {
            TriggerGameResult(success, level, targetNumber, time, points, totalPoints, money);
        });
        Enable();
    }

    private void TriggerGameResult(bool success, int level, string targetNumber, double time, float points, float totalPoints, float money) {
        activeDialog = GetDialogByType(Dialog.Type.GameResult);
        ((GameResultDialog)activeDialog).Init(success, level, targetNumber, time, points, totalPoints, money);
        activeDialog.Show();
    }
    #endregion

    #region Offline Income
    public void ShowOfflineIncome() {
        queue.Add(() => {
            TriggerOfflineIncome();
        });
        Enable();
    }

    private void TriggerOfflineIncome() {
        activeDialog = GetDialogByType(Dialog.Type.OfflineIncome);
        ((OfflineIncomeDialog)activeDialog).Init();
        activeDialog.Show();
    }
    #endregion

    #region Jackpot Select
    public void ShowJackpotSelect(float minPrice, float maxPrice, int variantFilter) {
        queue.Add(() => {
            TriggerJackpotSelect(minPrice, maxPrice, variantFilter);
        });
        Enable();
    }

    private void TriggerJackpotSelect(float minPrice, float maxPrice, int variantFilter) {
        activeDialog = GetDialogByType(Dialog.Type.JackpotSelect);
        ((JackpotSelectDialog)activeDialog).Init(minPrice, maxPrice, variantFilter);
        activeDialog.Show();
    }
    #endregion

    #region Daily Reward
    public void ShowDailyReward() {
        queue.Add(() => {
            TriggerDailyReward();
        });
        Enable();
    }

    private void TriggerDailyReward() {
        activeDialog = GetDialogByType(Dialog.Type.DailyReward);
        ((DailyRewardDialog)activeDialog).Init();
        activeDialog.Show();
    }
    #endregion

    #region Multiple Items
    public void ShowMultipleItems(List<Item> items) {
        queue.Add(() => {
            TriggerMultipleItems(items);
        });
        Enable();
    }

    private void TriggerMultipleItems(List<Item> items) {
        activeDialog = GetDialogByType(Dialog.Type.MultipleNewItem);
        ((MultipleNewItemsDialog)activeDialog).Init(items);
        activeDialog.Show();
    }
    /// <summary>
    /// Weapon-item overload; it uses the same MultipleNewItem dialog as the Item overload and
    /// differs only in which Init overload it calls.
    /// </summary>
    public void ShowMultipleItems(List<WeaponItem> items) {
        queue.Add(() => {
            TriggerMultipleItems(items);
        });
        Enable();
    }

    private void TriggerMultipleItems(List<WeaponItem> items) {
        activeDialog = GetDialogByType(Dialog.Type.MultipleNewItem);
        ((MultipleNewItemsDialog)activeDialog).Init(items);
        activeDialog.Show();
    }
    #endregion

    #region BuyChipsDialog
    public void ShowBuyChipsDialog() {
        queue.Add(() => {
            TriggerBuyChipsDialog();
        });
        Enable();
    }

    private void TriggerBuyChipsDialog() {
        activeDialog = GetDialogByType(Dialog.Type.BuyChips);
        ((BuyChipsDialog)activeDialog).Init();
        activeDialog.Show();
    }
    #endregion

    #region BuyDialog
    public void ShowBuyDialog(WeaponTemplate wt){
        queue.Add(() => {
        TriggerBuyDialog(wt);
        });
        Enable();
    }
    
    private void TriggerBuyDialog(WeaponTemplate wt){
        activeDialog = GetDialogByType(Dialog.Type.BuyDialog);
        ((BuyWeaponDialog)activeDialog).Init(wt);
        activeDialog.Show();
    }
    #endregion

    #region ApplySticker
    public void ShowApplySticker(WeaponItem item) {
        queue.Add(() => {
            TriggerApplySticker(item);
        });
        Enable();
    }
    
    private void TriggerApplySticker(WeaponItem item){
        activeDialog = GetDialogByType(Dialog.Type.ApplyStickers);
        ((ApplyStickersDialog)activeDialog).Init(item);
        activeDialog.Show();
    }
    #endregion

    #region Flappy Result

    public void ShowFlappyResult(int coins, float money) {
        queue.Add(() => {
            TriggerFlappyResult(coins, money);
        });
        Enable();
    }
    
    private void TriggerFlappyResult(int coins, float money){
        activeDialog = GetDialogByType(Dialog.Type.FlappyResult);
        ((FlappyResultDialog)activeDialog).Init(coins, money);
        activeDialog.Show();
    }
    #endregion

    #region CaseOpen
    public void ShowCaseOpen(CaseOpen caseOpen, int maxOpen, int totalCount) {
        queue.Add(() => {
            TriggerCaseOpen(caseOpen, maxOpen, totalCount);
        });
        Enable();
    }

    private void TriggerCaseOpen(CaseOpen caseOpen, int maxOpen, int totalCount) {
        activeDialog = GetDialogByType(Dialog.Type.CaseOpen);
        ((CaseOpenDialog)activeDialog).Init(caseOpen, maxOpen, totalCount);
        activeDialog.Show();
    }

    public void ShowNewCase(int id, int totalCount, int newAdded) {
        queue.Add(() => {
            TriggerNewCase(id, totalCount, newAdded);
        });
        Enable();
    }

    private void TriggerNewCase(int id, int totalCount, int newAdded) {
        activeDialog = GetDialogByType(Dialog.Type.NewCase);
        ((NewCaseDialog)activeDialog).Init(id, totalCount, newAdded);
        activeDialog.Show();
    }

 #endregion

    #region Case Detail
    public void ShowCaseDetail(CaseTemplate caseTemp, bool sell, bool souvenir) {
        queue.Add(() => {
            TriggerCaseDetail(caseTemp, sell, souvenir);
        });
        Enable();
    }

    /// <summary>
    /// This single-template form passes an extra true to Init, which the array form in
    /// TriggerCaseDetailMultiple leaves out.
    /// </summary>
    private void TriggerCaseDetail(CaseTemplate caseTemp, bool sell, bool souvenir) {
        activeDialog = GetDialogByType(Dialog.Type.CaseDetail);
        ((CaseDetailDialog)activeDialog).Init(caseTemp, sell, souvenir, true);
        activeDialog.Show();
    }

    public void ShowCaseDetailMultiple(CaseTemplate[] caseTemp, bool sell, bool souvenir) {
        queue.Add(() => {
            TriggerCaseDetailMultiple(caseTemp, sell, souvenir);
        });
        Enable();
    }

    private void TriggerCaseDetailMultiple(CaseTemplate[] caseTemp, bool sell, bool souvenir) {
        activeDialog = GetDialogByType(Dialog.Type.CaseDetail);
        ((CaseDetailDialog)activeDialog).Init(caseTemp, sell, souvenir);
        activeDialog.Show();
    }
    #endregion

    #region Info Dialog
    /// <summary>
    /// By default the message is centered and firstScene is off; the same values are captured and
    /// passed to InfoDialog.Init.
    /// </summary>
    public void ShowInfo(string title, string message, TextAnchor align = TextAnchor.MiddleCenter,
        bool firstScene = false) {
        queue.Add(() => {
            TriggerInfo(title, message, align, firstScene);
        });
        Enable();
    }

    private void TriggerInfo(string title, string message, TextAnchor align = TextAnchor.MiddleCenter,
        bool firstScene = false) {
        activeDialog = GetDialogByType(Dialog.Type.InfoDialog);
        ((InfoDialog)activeDialog).Init(title, message, align, firstScene);
        activeDialog.Show();
    }
    #endregion

    #region Result Case Open
    public void ShowCaseOpenNew(Item[] items) {
        queue.Add(() => {
            TriggerCaseOpenNew(items);
        });
        Enable();
    }

    private void TriggerCaseOpenNew(Item[] items) {
        activeDialog = GetDialogByType(Dialog.Type.CaseOpenNew);
        ((CaseOpenResultDialog)activeDialog).Init(items);
        activeDialog.Show();
    }
    #endregion

    #region Inventory Filter
    public void ShowInventoryFilter(int category) {
        queue.Add(() => {
            TriggerInventoryFilter(category);
        });
        Enable();
    }

    private void TriggerInventoryFilter(int category) {
        activeDialog = GetDialogByType(Dialog.Type.InventoryFilter);
        ((InventoryFilterDialog)activeDialog).Init(category);
        activeDialog.Show();
    }
    #endregion

    #region Weapon Detail
    public void ShowWeaponDetail(Item item) {
        queue.Add(() => {
            TriggerWeaponDetail(item);
        });
        Enable();
    }

    /// <summary>
    /// Looks up the CaseOpenResult entry and calls the single-item Init, while TriggerCaseOpenNew
    /// looks up CaseOpenNew and calls the array Init.
    /// </summary>
    private void TriggerWeaponDetail(Item item) {
        activeDialog = GetDialogByType(Dialog.Type.CaseOpenResult);
        ((CaseOpenResultDialog)activeDialog).Init(item);
        activeDialog.Show();
    }
    #endregion

    #region Rank
    public void ShowRankDetail(bool newUnlocked) {
        queue.Add(() => {
            TriggerRankDetail(newUnlocked);
        });
        Enable();
    }

    private void TriggerRankDetail(bool newUnlocked) {
        activeDialog = GetDialogByType(Dialog.Type.Rank);
        ((RankDialog)activeDialog).Init(newUnlocked);
        activeDialog.Show();
    }

    /// <summary>
    /// Ignored until player data is loaded, so rank values applied during loading raise no dialogs.
    /// </summary>
    private void OnRankChanged() {
        if (!PlayerData.Instance.IsLoaded)
            return;
        Analytics.LogRankUp(PlayerData.Instance.Rank.Value);
        // Queued first, so the rank dialog comes before any prompt queued below. Example: reaching
        // rank 4 with KEY_RATE still 0 shows the rank dialog, then the rate prompt once it hides.
        ShowRankDetail(true);

        // At each listed rank the rating prompt is queued again until KEY_RATE is set. The left
        // button gets a null callback, so this code stores nothing when it is pressed.
        if (PlayerData.Instance.Rank.Value == 2 || PlayerData.Instance.Rank.Value == 4 || PlayerData.Instance.Rank.Value == 6 || PlayerData.Instance.Rank.Value == 10 || PlayerData.Instance.Rank.Value == 14) {
            if (PlayerPrefs.GetInt(KEY_RATE, 0) == 0) {
                ShowRateDialog("Rate.Title", "Rate.Msg", true, true, "Button.Later", "Button.RateNow", Util.COLOR_BUTTON_BLUE, Util.COLOR_BUTTON_GREEN, 
                    null, () => {
                    Util.OpenRateURL();
                    PlayerPrefs.SetInt(KEY_RATE, 1);
                    Analytics.LogRate("Dialog", PlayerData.Instance.Rank.Value);
                });
            }
        }

        // The community prompt works the same way at ranks 12 and 15, gated by KEY_COMMUNITY; its
        // accept action opens the community page and sets the key.
        if (PlayerData.Instance.Rank.Value == 12 || PlayerData.Instance.Rank.Value == 15) {
            if (PlayerPrefs.GetInt(KEY_COMMUNITY, 0) == 0) {
                ShowRateDialog ("Rate.Title.FB", "Rate.Msg.FB", true, true, "Button.Later", "Button.JoinNow", Util.COLOR_BUTTON_BLUE, Util.COLOR_BUTTON_GREEN,
                    null, () => {
                        Application.OpenURL("https://www.facebook.com/SampleGameCommunity/");
                        PlayerPrefs.SetInt(KEY_COMMUNITY, 1);
                    });
            }
        }
    }
    #endregion

    /// <summary>
    /// Public lookup that, unlike GetDialogByType, leaves activeDialogType unchanged; it returns
    /// the first match, or null.
    /// </summary>
    public Dialog GetDialog(Dialog.Type type) {
        for (int i = 0; i < dialogs.Length; i++) {
            if (dialogs[i].CurrType == type)
                return dialogs[i];
        }
        return null;
    }

    /// <summary>
    /// Records the type as active on a match and resets it to None on a miss.
    /// </summary>
    private Dialog GetDialogByType(Dialog.Type type) {
        for (int i = 0; i < dialogs.Length; i++) {
            if (dialogs[i].CurrType == type){
                activeDialogType = type;
                return dialogs[i];
            }
        }
        activeDialogType = Dialog.Type.None;
        return null;
    }

    public void OnUpdate() {

    }

    /// <summary>
    /// Forwards back presses to the shown dialog; does nothing while no dialog is active.
    /// </summary>
    public void OnBackPressed() {
        if (activeDialog != null)
            activeDialog.OnBackPressed();
    }
}
