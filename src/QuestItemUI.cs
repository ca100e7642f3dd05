/*
 * Shows one quest slot, numbered from 1, while PlayerData keeps quests by index slot - 1. An empty
 * slot 2 or 3 whose rank requirement is met gets a quest generated and drawn. Any other empty slot
 * shows as locked. The button claims a completed quest's money reward or, after a rewarded video,
 * skips the quest. Both paths generate a fresh quest for the same slot and redraw the item through
 * Init.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class QuestItemUI : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector; values 2 and 3 have unlock rules and locked descriptions.
    /// </summary>
    [SerializeField] int slot;
    [SerializeField] Text textTitle;
	[SerializeField] Text textDesc;
    [SerializeField] Text textProgress;
    [SerializeField] Text textButton;
	[SerializeField] Image btnButton;
	[SerializeField] Image imgButton;
	[SerializeField] GameObject goProgress;
	[SerializeField] RectTransform rectProgress;
	[SerializeField] Image imgBg2;

	Quest quest;

	private static Vector2 sizeBtnFull = new Vector2(142f, 52f);
    private static Vector2 sizeBtnImage = new Vector2(102f, 52f);

	public void Init(Quest quest)
	{
		this.quest = quest;

		if (this.quest == null)
		{
			// Once the rank reaches the feature's unlock level, the empty slot is filled on the
			// spot. Init then runs again with the new quest, which draws it unlocked.
			if(Singleton<PlayerData>.Instance.Rank.Value >= GamesConfig.GetFeature(GameFeature.Type.QuestSlot2).unlockLevel && slot == 2)
			{
				Singleton<PlayerData>.Instance.Quests.GenerateQuest(slot-1);
				Init(Singleton<PlayerData>.Instance.Quests.GetQuest(slot-1));
				return;
			}

			if(Singleton<PlayerData>.Instance.Rank.Value >= GamesConfig.GetFeature(GameFeature.Type.QuestSlot3).unlockLevel && slot == 3)
			{
				Singleton<PlayerData>.Instance.Quests.GenerateQuest(slot-1);
				Init(Singleton<PlayerData>.Instance.Quests.GetQuest(slot-1));
				return;
			}

			// An empty slot 1, or a slot 2 or 3 still below its unlock rank, ends up here.
			InitLocked();
		}
		else
		{
			InitUnlocked();
		}
	}

	public void OnButtonClicked()
	{
        // A locked slot has no quest, so its button does nothing.
        if (this.quest == null)
            return;

        if (this.quest.IsCompleted())
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
            Analytics.LogQuestCompleted(this.quest.Type, slot);
            // Stats, money and the floating reward text are all updated before a replacement quest
            // overwrites this slot.
            Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.ConsecutiveQuests, 1);
            Singleton<PlayerData>.Instance.ChangeMoney(this.quest.RewardVal, PlayerData.MoneyTypeEarn.Other);
            Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(this.quest.RewardVal), ClicksTextController.COLOR_MONEY, false, 0);
            Singleton<PlayerData>.Instance.Quests.GenerateQuest(slot - 1);
            Init(Singleton<PlayerData>.Instance.Quests.GetQuest(slot - 1));
        }
        else
		{
			// Skipping needs a video, so offline players see a connect dialog and the quest is
			// left as it is.
			if(Singleton<InternetReachabilityWrapper>.Instance.GetState() != InternetReachabilityWrapper.State.Online)
			{
				BaseSceneManager<GameSceneManager>.Instance.DialogManager.ShowInfo(LocalizationManager.GetTranslation("Dialog.Connect.Title"), LocalizationManager.GetTranslation("Dialog.Connect.Desc"));
				return;
			}

			Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
			Singleton<AdsManager>.Instance.ShowRewardedAd(Analytics.VIDEO_LOCATION.SkinQuest,
				delegate
				{
					Analytics.LogVideoCompleted(Analytics.VIDEO_LOCATION.SkinQuest);
                    Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.VideoAll, 1);
                    Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.VideoSkinQuest, 1);
					// A new quest replaces the current one only after the video completes, so a
					// video that is not finished leaves the quest unchanged.
					Singleton<PlayerData>.Instance.Quests.GenerateQuest(slot-1);
					Init(Singleton<PlayerData>.Instance.Quests.GetQuest(slot-1));
            });
		}
	}

	void InitLocked()
	{
		// Background effect index 2 marks a locked slot, 1 a completed quest and 0 one still in
		// progress.
		imgBg2.sprite = Singleton<ResourcesManager>.Instance.GetQuestBgSpriteEffect(2);

		textTitle.text = string.Format(LocalizationManager.GetTranslation("Quest.Title.Locked"), slot);
		// Slots other than 2 and 3 keep their previous description text.
		if(slot == 2)
			textDesc.text = string.Format(LocalizationManager.GetTranslation("Basic.UnlockAt"), LocalizationManager.GetTranslation("Rank."+GamesConfig.GetFeature(GameFeature.Type.QuestSlot2).unlockLevel));
		else if(slot == 3)
			textDesc.text = string.Format(LocalizationManager.GetTranslation("Basic.UnlockAt"), LocalizationManager.GetTranslation("Rank."+GamesConfig.GetFeature(GameFeature.Type.QuestSlot3).unlockLevel));

		goProgress.SetActive(false);
		btnButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonRed();
		imgButton.enabled = true;
		imgButton.sprite = Singleton<ResourcesManager>.Instance.GetLockSprite();
		// The lock icon is shrunk to 0.6 scale and the button text is hidden, so only the icon
		// shows on the red button.
		imgButton.rectTransform.localScale = Vector3.one * 0.6f;
		imgButton.color = Color.white;
		imgButton.SetNativeSize();
		textButton.enabled = false;
	}

	void InitUnlocked()
	{
		// The reward is appended after the formatted slot title.
		textTitle.text = string.Format(LocalizationManager.GetTranslation("Quest.Title"), slot) + quest.Reward;
		textDesc.text = string.Format(LocalizationManager.GetTranslation("Quest.Desc"+(int)quest.Type), quest.Value);

		textProgress.enabled = true;
		textProgress.text = quest.GetFormattedProgress();
		goProgress.SetActive(true);
		// The bar width grows with progress over the target value and reaches 280 when progress
		// equals it.
		rectProgress.sizeDelta = new Vector2(quest.Progress / quest.Value * 280f, rectProgress.sizeDelta.y);

		if (this.quest.IsCompleted())
		{
			imgBg2.sprite = Singleton<ResourcesManager>.Instance.GetQuestBgSpriteEffect(1);

			textButton.enabled = true;
			textButton.text = LocalizationManager.GetTranslation("Button.Claim");
			textButton.color = Util.COLOR_BUTTON_GREEN;
			btnButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonGreen();

			imgButton.enabled = false;
		}
		else
		{
			imgBg2.sprite = Singleton<ResourcesManager>.Instance.GetQuestBgSpriteEffect(0);

			textButton.enabled = true;
			textButton.text = LocalizationManager.GetTranslation("Button.Skip");
			textButton.color = Util.COLOR_BUTTON_BLUE;

			imgButton.enabled = true;
			// The scale is reset to 1 because the locked state may have shrunk this icon to 0.6
			// earlier.
			imgButton.rectTransform.localScale = Vector3.one;
			imgButton.sprite = Singleton<ResourcesManager>.Instance.GetVideoSprite();
			imgButton.color = Util.COLOR_BUTTON_BLUE;
			imgButton.SetNativeSize();
			btnButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonBlue();
		}
	}
}
