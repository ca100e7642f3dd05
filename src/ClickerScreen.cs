/*
 * Runs a tap-to-earn screen with two targets: the money image pays perTap scaled by a combo
 * multiplier, a possible 5x critical and a 2x boost, while the case image fills a progress bar
 * that, once full, reveals a button granting a random case. Init reads every upgrade value once
 * and restores saved case progress from PlayerPrefs. OnClickMoney and OnUpdate share clickTime,
 * chainClicks and comboMult to build and expire the combo. Case progress and the session's
 * earnings are saved and reported when the screen hides or the app pauses, and resuming zeroes the
 * session counters.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ClickerScreen : BaseScreen
{
	[SerializeField] private Text textClicker;
	[SerializeField] private Text textCasePerc;
	[SerializeField] private Text textCaseValue;

	[SerializeField] private RectTransform clicksCanvas;
	[SerializeField] private RectTransform moneyImg;
	[SerializeField] private RectTransform caseImg;
	[SerializeField] private GameObject goBtnCase;
	[SerializeField] private Text textCaseProg;
	[SerializeField] private RectTransform rectCaseProg;

	[SerializeField] private BotActive botActive;
	[SerializeField] private BotInactive botInactive;

	[SerializeField] private ParticleSystem particlesCase;
	[SerializeField] private ParticleSystem particlesMoney;

	private float perTap;
	private float criticalChance;

	/// <summary>
	/// Taps per combo step: each time chainClicks is a multiple of this, comboMult rises by 0.1.
	/// </summary>
	private float comboClicks;
	/// <summary>
	/// Ceiling for comboMult, applied only when the player is not a premium member.
	/// </summary>
	private float maxClickerCombo;

	/// <summary>
	/// Case progress added per normal case tap, as a fraction of a full bar; a critical adds five
	/// times this.
	/// </summary>
	private float casePerc;

	private float comboMult;

	/// <summary>
	/// Two-element [min, max] case value range passed to the random case pick.
	/// </summary>
	private float[] caseReward;

	/// <summary>
	/// Money and tap count since the last Init or resume; reported to quests and analytics on hide
	/// or pause.
	/// </summary>
	private float currTapEarned;
	private int currTapCount;

	/// <summary>
	/// realtimeSinceStartup of the last money tap; the next tap continues the chain only if it
	/// comes within one second of it.
	/// </summary>
	private float clickTime;
	private int chainClicks;
	private int currTextIdx;

	/// <summary>
	/// Case progress from 0 to 1; treated as full from 0.998 on and then set to exactly 1.
	/// </summary>
	private float currCaseProg;

	/// <summary>
	/// False while a full case waits to be claimed; case taps are ignored until OnCaseBtnClicked
	/// clears the bar.
	/// </summary>
	private bool bCanCase;

	private bool isPremiumMember;
	
	private const string KEY_CASEPROG = "clccasepr";

	protected override string GetTitle()
	{
		return "Clicker";
	}

	protected override void Init()
	{
		isPremiumMember = Singleton<PlayerData>.Instance.PremiumMember.Value;
		
		perTap = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_perclick").GetCurrentValue();
		criticalChance = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_critical").GetCurrentValue();

		comboClicks = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_comboclic").GetCurrentValue();
		maxClickerCombo = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_comboccap").GetCurrentValue();

		casePerc = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_caseopen").GetCurrentValue();

		// Example: at level 3 the range is [value at level 2, value at level 3]; at level 0 there
		// is no previous level, so the minimum is 0.
		if (Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_clickcasval").currLevel == 0)
		{
			caseReward = new float[2];
			caseReward[0] = 0;
			caseReward[1] = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_clickcasval").GetCurrentValue();
		}
		else
		{
			caseReward = new float[2];
			caseReward[0] = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_clickcasval")
				.GetValueAtLevel(Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_clickcasval").currLevel-1);
			caseReward[1] = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_clickcasval").GetCurrentValue();
		}

		textCaseValue.text = Util.GetFormattedMoney(caseReward[0]) + " - " +
		                     Util.GetFormattedMoney(caseReward[1]);

		currTapEarned = 0;
		currTapCount = 0;
		comboMult = 1;

		Analytics.LogGameplay("clicker");
		
		SetClickerText();
		textCasePerc.text = casePerc.ToString("P2");

		chainClicks = 0;
		currTextIdx = 0;

		goBtnCase.gameObject.SetActive(false);

		// A bar saved as full shows the claim button straight away and locks case taps.
		currCaseProg = PlayerPrefs.GetFloat(KEY_CASEPROG, 0);
		if (currCaseProg >= 0.998f)
		{
			currCaseProg = 1;
			goBtnCase.gameObject.SetActive(true);
			bCanCase = false;
		}
		else
		{
			bCanCase = true;
		}

		textCaseProg.text = currCaseProg.ToString("P2");
		// Bar width scales linearly with progress, so half progress gives 150 units.
		rectCaseProg.sizeDelta = new Vector2(300 * currCaseProg, rectCaseProg.sizeDelta.y);

		botActive.Init();
		botInactive.Init();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		// Lets the combo lapse without another tap: after one idle second the multiplier returns
		// to 1 and chainClicks drops to 1, not 0, so the next tap lands in the late-tap branch of
		// OnClickMoney and starts a new chain there.
		if (Time.realtimeSinceStartup - clickTime >= 1f && chainClicks > 1)
		{
			comboMult = 1f;
			SetClickerText();
			chainClicks = 1;
		}
		
		botActive.OnUpdate();
	}

	public override void OnAppPause(bool pause, bool quit)
	{
		base.OnAppPause(pause, quit);

		// Pause or quit saves case progress and flushes this session's earnings to quests and
		// analytics; resuming zeroes the counters so the same earnings are not reported a second
		// time.
		if (pause || quit)
		{
			botActive.OnHide();
			
			PlayerPrefs.SetFloat(KEY_CASEPROG, currCaseProg);
			Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.ClickerMoney, currTapEarned);

			Analytics.LogClicker(currTapCount, currTapEarned);
		}
		else if (!pause && !quit)
		{
			currTapEarned = 0;
			currTapCount = 0;
		}
	}

	protected override void AnimateHide()
	{
		base.AnimateHide();
		
		botActive.OnHide();
		botInactive.OnHide();

		// Hiding flushes the same data as a pause, so leaving the screen keeps case progress.
		PlayerPrefs.SetFloat(KEY_CASEPROG, currCaseProg);
		Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.ClickerMoney, currTapEarned);
		Analytics.LogClicker(currTapCount, currTapEarned);
	}

	public override bool OnBackPressed()
	{
		// Back requests the Games screen directly and returns false.
		BaseSceneManager<GameSceneManager>.Instance.ScreenManager.ChangeScreen(ScreenManager.ScreenType.Games);
		return false;
	}

	public void OnClickMoney()
	{
		// Killing running tweens and resetting the scale first keeps rapid taps from compounding
		// the shrink; the 0.9 scale over 0.1 s yoyos back once.
		moneyImg.DOKill();

		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		moneyImg.localScale = Vector3.one;
		moneyImg.DOScale(0.9f, 0.1f)
			.SetLoops(2, LoopType.Yoyo);

		// Example with comboClicks = 10: the 10th, 20th and later consecutive quick taps each add
		// 0.1, so after 20 quick taps comboMult is 1.2.
		if (chainClicks == 0)
		{
			clickTime = Time.realtimeSinceStartup;
			chainClicks++;
		}
		else
		{
			if (Time.realtimeSinceStartup - clickTime < 1f)
			{
				chainClicks++;
				if (chainClicks % comboClicks == 0)
				{
					comboMult += 0.1f;
					
					if (!isPremiumMember && comboMult > maxClickerCombo)
					{
						comboMult = maxClickerCombo;
					}
					
					SetClickerText();
				}
			}
			else
			{
				// A slower tap breaks the chain: the multiplier returns to 1 and this tap counts
				// as the first of a new chain.
				comboMult = 1f;
				SetClickerText();
				chainClicks = 1;
			}

			clickTime = Time.realtimeSinceStartup;
		}

		// Critical when the roll is at or below criticalChance. Example: perTap 2 and comboMult
		// 1.2 give 2 * 1.2 * 5 = 12, doubled to 24 while a clicker boost is available; each
		// boosted tap uses one boost charge.
		if (Random.Range(0f, 1f) <= criticalChance)
		{
			float reward = perTap * comboMult * 5f;
			
			//boost
			if (Singleton<PlayerData>.Instance.Boosts.IsAvailableClicker())
			{
				Singleton<PlayerData>.Instance.Boosts.ChangeClicker(-1);
				reward = reward * 2;
			}
			
			particlesMoney.Emit(2);
			
			SetText(Util.GetFormattedMoney(reward, "N4"), ClicksTextController.COLOR_CLICKER_CRITICAL,
				Input.mousePosition);
			
			Singleton<PlayerData>.Instance.ChangeMoney(reward, PlayerData.MoneyTypeEarn.Clicker);
			
			currTapEarned += reward;
			currTapCount++;
		}
		else
		{
			float reward = perTap * comboMult;
			
			//boost
			if (Singleton<PlayerData>.Instance.Boosts.IsAvailableClicker())
			{
				Singleton<PlayerData>.Instance.Boosts.ChangeClicker(-1);
				reward = reward * 2;
			}
			
			particlesMoney.Emit(1);
			
			Singleton<PlayerData>.Instance.ChangeMoney(reward, PlayerData.MoneyTypeEarn.Clicker);
			
			currTapEarned += reward;
			currTapCount++;

			SetText(Util.GetFormattedMoney(reward, "N4"), ClicksTextController.COLOR_MONEY,
				Input.mousePosition);
		}
	}

	public void OnClickCase()
	{
		// Locked while a full case waits to be claimed.
		if (!bCanCase)
		{
			return;
		}
		
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

		caseImg.DOKill();

		caseImg.localScale = Vector3.one;
		caseImg.DOScale(0.9f, 0.1f)
			.SetLoops(2, LoopType.Yoyo);
		
		particlesCase.Emit(1);
		
		// Uses the same critical chance as money taps. Example: casePerc 0.02 adds 2% normally or
		// 10% on a critical, so a full bar takes 50 normal taps.
		if (Random.Range(0f, 1f) <= criticalChance)
		{
			currCaseProg = currCaseProg + casePerc * 5f;
			SetText((casePerc * 5f).ToString("P2"), ClicksTextController.COLOR_CLICKER_CRITICAL,
				Input.mousePosition);
		}
		else
		{
			currCaseProg = currCaseProg + casePerc;
			SetText(casePerc.ToString("P2"), ClicksTextController.COLOR_CLICKER_CASE,
				Input.mousePosition);
		}


		// A critical can push progress past 1; clamping to 1 and locking taps holds the bar at
		// full until the claim button resets it.
		if (currCaseProg >= 0.998f)
		{
			currCaseProg = 1;
			goBtnCase.gameObject.SetActive(true);
			bCanCase = false;
		}
		
		textCaseProg.text = currCaseProg.ToString("P2");
		
		rectCaseProg.DOSizeDelta(new Vector2(304 * currCaseProg, rectCaseProg.sizeDelta.y), 0.05f);
	}

	/// <summary>
	/// Claims the full case: unlocks taps, zeroes and saves progress at once so a restart doesn't
	/// restore a full bar, counts the case for quests and stats, then adds one case picked from the
	/// caseReward range to the inventory.
	/// </summary>
	public void OnCaseBtnClicked()
	{
		bCanCase = true;
		
		currCaseProg = 0;
		Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
		
		PlayerPrefs.SetFloat(KEY_CASEPROG, currCaseProg);
		
		goBtnCase.gameObject.SetActive(false);
		
		textCaseProg.text = currCaseProg.ToString("P2");
		
		rectCaseProg.sizeDelta = new Vector2(0, rectCaseProg.sizeDelta.y);
		
		Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.ClickerCases, 1f);
		
		Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.ClickerCases, 1f);
		
		CaseTemplate caseTemp = Singleton<DatabaseManager>.Instance
			.GetRandomCase(caseReward[0], caseReward[1]);
		
		Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(caseTemp.id, 1);
	}

	/// <summary>
	/// Converts the pointer's screen position into the floating-text layer's local space through
	/// the main camera, then shows the text 80 units above that point.
	/// </summary>
	private void SetText(string text, Color color, Vector2 position)
	{
		RectTransformUtility.ScreenPointToLocalPointInRectangle(Singleton<ClicksTextController>.Instance.Rect,
			position, Camera.main, out Vector2 localPoint);
		
		Singleton<ClicksTextController>.Instance.ShowText(new Vector2(localPoint.x, localPoint.y + 80),
			text, color);
	}

	/// <summary>
	/// Builds three lines: per-tap reward, with "x2" while a clicker boost is available; critical
	/// chance as a percentage; and the multiplier with its cap, or UNLIMITED for premium members.
	/// Called whenever comboMult changes.
	/// </summary>
	private void SetClickerText()
	{
		if (Singleton<PlayerData>.Instance.Boosts.IsAvailableClicker())
		{
			if (isPremiumMember)
			{
				textClicker.text = Util.GetFormattedMoney(perTap * comboMult, "N4") + "x2\n" +
				                   criticalChance.ToString("P2") + "\n" +
				                   comboMult.ToString("F2") + "x (UNLIMITED)";
			}
			else
			{
				textClicker.text = Util.GetFormattedMoney(perTap * comboMult, "N4") + "x2\n" +
				                   criticalChance.ToString("P2") + "\n" +
				                   comboMult.ToString("F2")  + "x (" + maxClickerCombo.ToString("F2") +")";
			}
		}
		else
		{
			if (isPremiumMember)
			{
				textClicker.text = Util.GetFormattedMoney(perTap * comboMult, "N4") + "\n" +
				                   criticalChance.ToString("P2") + "\n" +
				                   comboMult.ToString("F2") + "x (UNLIMITED)";
			}
			else
			{
				textClicker.text = Util.GetFormattedMoney(perTap * comboMult, "N4") + "\n" +
				                   criticalChance.ToString("P2") + "\n" +
				                   comboMult.ToString("F2") + "x (" + maxClickerCombo.ToString("F2") + ")";
			}
		}
	}
}
