/*
 * Runs the post-battle result screen: a timed reveal of background, models and statistics, a kill
 * counter that sends stars and reward effects flying, then a tap-driven walk through hero
 * level-ups, loot and leaving the scene. Update ticks several independent timer queues each frame.
 * The delayed-show queue drives the reveal, and ShowObject is the one dispatcher that runs each
 * revealed object's follow-up, which may queue more objects. Setting ResultState to Statistics
 * starts the chain, and IsSkippingStatistics makes the reveal steps show their objects at once
 * instead of queuing them. Ladder battles swap the statistics block for damage-ranked hero lists,
 * and an info panel compares both sides' battle details with animated bars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UiBattleResult : UIControl
{
	/// <summary>
	/// Backing field for ResultState; the setter has side effects, so code that must not restart
	/// the reveal writes here only through the property on purpose.
	/// </summary>
	private UiBattleResult.State m_state;

	/// <summary>
	/// While true, the reveal steps show objects at once instead of queuing them, and the star and
	/// reward fly animations jump to their end. StepToStatisticsWaiting sets it, and ShowBackGround
	/// and the StatisticsWaiting setter clear it.
	/// </summary>
	private bool IsSkippingStatistics;

	public GameObject Background;

	public GameObject Reminder;

	public GameObject ReminderLabel;

	public GameObject BackgroundCover;

	public GameObject BackgroundCurtain;

	public GameObject BackgroundCrown;

	public GameObject BackgroundTitle;

	public GameObject Models;

	/// <summary>
	/// Indexed 0..5 by ShowModels: slots 0/1 for default troops, 2/3 for catapults, 4/5 for
	/// knights, the even slot of each pair going to the first actor.
	/// </summary>
	public GameObject[] ModelsPositions;

	/// <summary>
	/// Reset to ContinueCooldown on every tap and counted down to zero by UpdateContinueCooldown.
	/// </summary>
	private float ContinueCooldownTimer;

	public GameObject StatisticsLadder;

	public GameObject Statistics;

	public GameObject StatisticsData;

	public GameObject StatisticsDataTitle;

	public GameObject StatisticsDataLost;

	public UILabel StatisticsDataLostNumLabel;

	public GameObject StatisticsDataKill;

	public UILabel StatisticsDataKillNumLabel;

	public GameObject StatisticsRank;

	public GameObject StatisticsRankBoard;

	public GameObject StatisticsRankLabel;

	public GameObject StatisticsRankLabelShadow;

	public GameObject StatisticsRankStar;

	/// <summary>
	/// Must hold at least as many entries as StatisticsRankStar has children, and its indexes line
	/// up with StatisticsRankEffectsStar for PlayStarEffect.
	/// </summary>
	public List<GameObject> StatisticsRankStars;

	public GameObject StatisticsRankEffect;

	public GameObject StatisticsRankEffectReward1;

	public GameObject StatisticsRankEffectReward2;

	public List<GameObject> StatisticsRankEffectsStar;

	/// <summary>
	/// Counts down from StatisticsAnimDelay + count time + 0.05; the kill counter only advances
	/// once it drops to the count time. Zero stops the count.
	/// </summary>
	private float StatisticsAnimTimer;

	public GameObject StatisticsRewards;

	public GameObject StatisticsRewardsGrid1;

	public Transform StatisticsRewardsGrid1Icon;

	public GameObject StatisticsItemLoot;

	/// <summary>
	/// One slot per army shown, indexed in step with showArmyList.
	/// </summary>
	public WalnutUiStructure[] StatisticsRewardsHeros;

	public GameObject StatisticsRetryButton;

	public GameObject Retry;

	public UILabel RetryKillNumber;

	public UILabel RetryLostNumber;

	public UILabel RetryDescription;

	public UILabel RetryHcCost;

	public UILabel RetryHcOwned;

	public GameObject switchBtn;

	public GameObject infoBtn;

	public GameObject statisticsBtn;

	public GameObject infoPanel;

	public GameObject switchUnitBtnL;

	public GameObject switchUnitBtnR;

	public GameObject switchArmyBtnL;

	public GameObject switchArmyBtnR;

	public GameObject leftPanel;

	public GameObject rightPanel;

	public GameObject infoGrid;

	public UILabel titleLabel;

	public GameObject leftTroop;

	public GameObject rightTroop;

	private GameObject lastSelectItem;

	private bool isShowUnit;

	private float updateDetailTime;

	private int leftUnitIndex;

	private int rightUnitIndex;

	public GameObject FacebookInviteButton;

	public GameObject FacebookShareButton;

	public Transform retryLoseNode;

	public Transform noRetryLoseNode;

	public GameObject loseObj;

	public List<GameObject> loseShowList;

	/// <summary>
	/// Static so the defeat tip rotates across result screens rather than resetting each time the
	/// screen opens.
	/// </summary>
	private static int loseShowIndex;

	/// <summary>
	/// Own current army first, then the player's other armies; SetHeroIcon, SetHeroExpObj and
	/// SetHeroExpLabelNum all index it by hero slot.
	/// </summary>
	private List<NwSlgArmy> showArmyList = new List<NwSlgArmy>();

	/// <summary>
	/// Parallel with m_delayShowTimerList: the object at index i becomes visible when the timer at
	/// the same index reaches zero. SetDelayShow and RemoveFromDelayShow keep both lists in step.
	/// </summary>
	private List<GameObject> m_delayShowList = new List<GameObject>();

	private List<float> m_delayShowTimerList = new List<float>();

	/// <summary>
	/// StarObjs, StarStartPos, StarEndPos and StarFlyTimer are parallel lists for stars currently
	/// in flight; entries are added and removed together.
	/// </summary>
	private List<GameObject> StarObjs = new List<GameObject>();

	private List<Vector3> StarStartPos = new List<Vector3>();

	private List<Vector3> StarEndPos = new List<Vector3>();

	private List<float> StarFlyTimer = new List<float>();

	public float StarFlyDuration = 0.5f;

	public float BackgroundCoverDelay = 1f;

	public float BackgroundCurtainDelay = 1f;

	public float BackgroundCrownDelay = 1f;

	public float BackgroundTitleDelay = 1f;

	/// <summary>
	/// Display actors built by CreateStage. Entries may be null if a prefab lacks an Actor
	/// component, which ClearStage tolerates.
	/// </summary>
	private List<Actor> m_actorMapMyself = new List<Actor>();

	public float ContinueCooldown = 1f;

	/// <summary>
	/// Largest hero trueDamage on a ladder result, used as the denominator for damage sliders;
	/// ShowStatisticsLadder resets it before recomputing.
	/// </summary>
	private float FullDamage = 10000f;

	public float StatisticsDataTitleDelay = 1f;

	public float StatisticsDataLostDelay = 1f;

	public float StatisticsAnimDelay = 0.5f;

	public float speedStatisticsAnim = 20f;

	public float RewardEffectFlyDuration = 1f;

	/// <summary>
	/// One entry per animated star step: the counter time at which that step's reward effect lands.
	/// StatisticsAnimNumber1 holds the hero experience value shown when it lands.
	/// </summary>
	private List<float> StatisticsAnimTimeList = new List<float>();

	private List<int> StatisticsAnimNumber1 = new List<int>();

	/// <summary>
	/// RewardEffectObjs and the four lists after it are parallel, one entry per reward effect in
	/// flight; RewardEffectIndex points into StatisticsAnimNumber1.
	/// </summary>
	private List<GameObject> RewardEffectObjs = new List<GameObject>();

	private List<Vector3> RewardEffectStartPos = new List<Vector3>();

	private List<Vector3> RewardEffectEndPos = new List<Vector3>();

	private List<float> RewardEffectFlyTimer = new List<float>();

	private List<int> RewardEffectIndex = new List<int>();

	/// <summary>
	/// Loot slots in creation order; the index a slot gets here is embedded in its button parameter
	/// and used by the select handlers to find it again.
	/// </summary>
	private List<GameObject> StatisticsItemObjList = new List<GameObject>();

	/// <summary>
	/// Prefixed to every hero experience number; it stays empty unless something else assigns it.
	/// </summary>
	private string grid1Color = string.Empty;

	/// <summary>
	/// Bars currently tweening in the info panel, rebuilt by each RefreshDetailInfo call.
	/// </summary>
	private List<UiBattleResult.DetailAnim> detailAnimList = new List<UiBattleResult.DetailAnim>();

	private float maxUdateDetailTime = 0.5f;

	public static UiBattleResult Active = null;

	/// <summary>
	/// Changing the state can start work: Statistics kicks off the whole background reveal, and
	/// StatisticsWaiting ends skip mode. Assigning the same value again repeats that work.
	/// </summary>
	public UiBattleResult.State ResultState
	{
		get
		{
			return this.m_state;
		}
		set
		{
			this.m_state = value;
			switch (this.m_state)
			{
				case UiBattleResult.State.Statistics:
				{
					this.ShowBackGround();
					break;
				}
				case UiBattleResult.State.StatisticsWaiting:
				{
					this.IsSkippingStatistics = false;
					break;
				}
			}
		}
	}

	private void Awake()
	{
		// Exposes the live instance statically so other code can reach it; the last one to wake
		// wins.
		UiBattleResult.Active = this;
	}

	private void Update()
	{
		// Order matters only loosely: each updater owns its own timers, but the delay queue may
		// start star flies and reward effects that their updaters pick up on this frame or the
		// next.
		this.UpdateStatisticsAnim();
		this.UpdateDelayShow();
		this.UpdateContinueCooldown();
		this.UpdateStarFly();
		this.UpdateRewardEffectFly();
		this.UpdateDetailAnim();
	}

	public override void InitUIData(int fhId, int dbIndex)
	{
		base.InitUIData(fhId, dbIndex);
		// Resets the delay queue before anything is queued, so objects left over from a previous
		// result cannot pop in.
		this.HideFacebookButton();
		this.m_delayShowList.Clear();
		this.m_delayShowTimerList.Clear();
		this.StatisticsLadder.SetActive(false);
		// Ladder battles have no hero experience rows, so army order, icons and labels are only
		// prepared for normal battles.
		if (!SlgManager.isLadderBattle)
		{
			this.InitShowList();
			this.SetHeroExpLabelNum(0);
			this.SetHeroIcon();
			this.SetHeroExpObj();
		}
		// Entering Statistics runs ShowBackGround, which queues the whole reveal timeline.
		this.ResultState = UiBattleResult.State.Statistics;
		this.InitEquipAndItem();
		if (SlgManager.IsInNewRaid && SlgManager.CheckNewRaidEnd() && Tutorial.CheckTutorial(Tutorial.TutorialStep.StartRaid))
		{
			FeatureTutorial.EndTutorial(FeatureTutorial.Type.StartRaid);
			NetworkMisc.UpdateTutorialProgress(3);
		}
		// RefreshLose advances the static tip index, so it must run once per result screen.
		this.RefreshLose();
	}

	private void InitEquipAndItem()
	{
		// Clears leftover loot slots and their index list so item button parameters from a prior
		// result cannot point into this one.
		this.StatisticsItemLoot.SetActive(false);
		WalnutUiStructure component = this.StatisticsItemLoot.GetComponent<WalnutUiStructure>();
		GameObject obj = component.GetObj<GameObject>("grid_1");
		GameObject obj2 = component.GetObj<GameObject>("grid_2");
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(obj.transform.GetChild(i).gameObject);
		}
		for (int j = 0; j < obj2.transform.childCount; j++)
		{
			UnityEngine.Object.Destroy(obj2.transform.GetChild(j).gameObject);
		}
		this.StatisticsItemObjList.Clear();
	}

	public void PlayerHeroExpIconAnimation()
	{
		List<NwSlgArmy> list = SlgManager.FindMySelfArmy();
		// Pulses the experience icon on each visible hero slot; slots that SetHeroIcon hid are
		// skipped.
		for (int i = 0; i < this.StatisticsRewardsHeros.Length; i++)
		{
			if (this.StatisticsRewardsHeros[i].gameObject.activeInHierarchy)
			{
				GameObject obj = this.StatisticsRewardsHeros[i].GetObj<GameObject>("expObj");
				ActiveAnimation.Play(obj.animation, "Resource_Gather_Pulsing", AnimationOrTween.Direction.Forward);
			}
		}
	}

	private void InitShowList()
	{
		// Falls back to army id 1 when there is no active Spawner.
		int num = 1;
		if (Spawner.Active)
		{
			num = Spawner.Active.MyselfArmy.GetArmyId();
		}
		this.showArmyList = new List<NwSlgArmy>();
		NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(num);
		if (Spawner.Active)
		{
			this.showArmyList.Add(Spawner.Active.MyselfArmy);
		}
		else
		{
			this.showArmyList.Add(army);
		}
		// Adds every other army from 1 to Global.MAX_ARMY_USE_NUM that exists, skipping the one
		// already first. Example with a maximum of 3 and own army 2: order is 2, 1, 3.
		for (int i = 1; i <= Global.MAX_ARMY_USE_NUM; i++)
		{
			if (i != num)
			{
				NwSlgArmy army2 = LobbyNetworkManager.playerArmy.GetArmy(i);
				if (army2 != null)
				{
					this.showArmyList.Add(army2);
				}
			}
		}
	}

	/// <summary>
	/// Maps a hero save id to the hero unit id recorded before the battle, matching by position in
	/// the army list. Returns 0 if either list changed length or no army carries that hero.
	/// </summary>
	private int GetLastHeroUnitIdByDbsaveId(int heroDbsaveId)
	{
		List<int> lastArmyHeroUnitId = BattleResult.Active.GetLastArmyHeroUnitId();
		List<NwSlgArmy> armyList = LobbyNetworkManager.playerArmy.GetArmyList();
		if (lastArmyHeroUnitId.Count == armyList.Count)
		{
			for (int i = 0; i < armyList.Count; i++)
			{
				if (armyList[i].m_newHero.HeroDbSaveId == heroDbsaveId)
				{
					return lastArmyHeroUnitId[i];
				}
			}
		}
		return 0;
	}

	public void SetHeroExpLabelNum(int expNum)
	{
		Color white = Color.white;
		ServerActivity serverActivity = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.MoreExp);
		if (serverActivity != null)
		{
			int num = 0;
			if (int.TryParse(serverActivity.param1, out num))
			{
				// The MoreExp activity's param1 is a percentage bonus applied before display,
				// rounded up. Example: param1 "20" and 101 experience gives 101*120 = 12120, /100
				// = 121.2, shown as 122. A non-numeric param leaves the number unchanged but still
				// tints it.
				expNum = Mathf.CeilToInt(expNum * (100 + num) / 100f);
			}
			white = DataTables.GameConst.Color_Green_Positive;
		}
		for (int i = 0; i < this.StatisticsRewardsHeros.Length; i++)
		{
			bool flag = true;
			List<int> lastArmyHeroUnitId = BattleResult.Active.GetLastArmyHeroUnitId();
			// Slots beyond the recorded pre-battle heroes default to showing experience; those
			// within it are checked against the hero level cap using the pre-battle level.
			if (i < lastArmyHeroUnitId.Count)
			{
				int lastHeroUnitIdByDbsaveId = this.GetLastHeroUnitIdByDbsaveId(this.showArmyList[i].m_newHero.HeroDbSaveId);
				int level = TableManager.GetUnitAttributeByID(lastHeroUnitIdByDbsaveId).Level;
				int curHeroLvMax = GlobalFunction.GetCurHeroLvMax();
				flag = (level < curHeroLvMax);
			}
			UILabel obj = this.StatisticsRewardsHeros[i].GetObj<UILabel>("expNum");
			if (flag)
			{
				float num2 = (float)Global.GetGameConfig(Global.GameConfigType.HeroExp, 0) + LobbyNetworkManager.playerPrivilege.GetVipNoBattleHeroExpFixNum();
				int num3 = 0;
				// The first slot, the army that fought, gets the full amount; other armies get it
				// scaled by the HeroExp config plus the VIP bonus. Example: 100 experience with a
				// factor of 0.3 shows 30 on the other slots.
				if (i == 0)
				{
					num3 = expNum;
				}
				else
				{
					num3 = (int)((float)expNum * num2);
				}
				obj.text = this.grid1Color + num3.ToString();
				obj.color = white;
			}
			else
			{
				// A capped hero shows string 26100 in plain white instead of a number.
				obj.text = Global.GetString(26100);
				obj.color = Color.white;
			}
		}
	}

	public void SetHeroIcon()
	{
		for (int i = 0; i < this.StatisticsRewardsHeros.Length; i++)
		{
			UISprite obj = this.StatisticsRewardsHeros[i].GetObj<UISprite>("heroIcon");
			if (i < this.showArmyList.Count)
			{
				NwSlgArmy nwSlgArmy = this.showArmyList[i];
				// A save id of 0 or less means the army has no hero, so its slot is hidden. A
				// routed army's portrait is tinted red.
				if (nwSlgArmy.m_newHero.HeroDbSaveId > 0)
				{
					GlobalFunction.ChangeSpriteAtlas(obj, nwSlgArmy.m_newHero.PortraitId);
					if (nwSlgArmy.IsInRout())
					{
						obj.color = Color.red;
					}
					else
					{
						obj.color = Color.white;
					}
					this.StatisticsRewardsHeros[i].gameObject.SetActive(true);
				}
				else
				{
					this.StatisticsRewardsHeros[i].gameObject.SetActive(false);
				}
			}
			else
			{
				this.StatisticsRewardsHeros[i].gameObject.SetActive(false);
			}
		}
	}

	public void SetHeroExpObj()
	{
		bool flag = true;
		// flag2 marks an active MoreExp activity: it swaps the small experience icon for the big
		// one on every slot.
		bool flag2 = false;
		ServerActivity serverActivity = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.MoreExp);
		if (serverActivity != null)
		{
			flag2 = true;
		}
		for (int i = 0; i < this.StatisticsRewardsHeros.Length; i++)
		{
			GameObject obj = this.StatisticsRewardsHeros[i].GetObj<GameObject>("expObj");
			GameObject obj2 = this.StatisticsRewardsHeros[i].GetObj<GameObject>("expIcon");
			GameObject obj3 = this.StatisticsRewardsHeros[i].GetObj<GameObject>("expBigIcon");
			UILabel obj4 = this.StatisticsRewardsHeros[i].GetObj<UILabel>("heroLv");
			obj2.SetActive(!flag2);
			obj3.SetActive((flag2 == flag));
			if (i < this.showArmyList.Count)
			{
				// The army is looked up again in the player's list by id, so the hero level
				// reflects post-battle data once the state has reached HeroLvUp.
				NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(this.showArmyList[i].m_armyId);
				if (army.m_newHero.HeroDbSaveId > 0)
				{
					obj.SetActive(true);
					int lastHeroUnitIdByDbsaveId = this.GetLastHeroUnitIdByDbsaveId(this.showArmyList[i].m_newHero.HeroDbSaveId);
					int level = TableManager.GetUnitAttributeByID(lastHeroUnitIdByDbsaveId).Level;
					int curHeroLvMax = GlobalFunction.GetCurHeroLvMax();
					bool flag3 = level < curHeroLvMax;
					int num = level;
					// Relies on enum order: HeroLvUp and Items both compare as later, so after
					// level-ups the new level is shown instead of the pre-battle one.
					if (this.m_state >= UiBattleResult.State.HeroLvUp)
					{
						num = army.m_newHero.GetHeroLevel();
					}
					if (num >= curHeroLvMax)
					{
						obj4.text = Global.GetString(296);
					}
					else
					{
						obj4.text = string.Format(Global.GetString(20947), num);
					}
				}
				else
				{
					obj.SetActive(false);
				}
			}
			else
			{
				obj.SetActive(false);
			}
		}
	}

	public override void ReleaseUIData()
	{
		base.ReleaseUIData();
		// Destroys the display actors so models do not outlive the screen.
		this.ClearStage();
	}

	private void RemoveFromDelayShow(GameObject go)
	{
		int num = this.m_delayShowList.IndexOf(go);
		if (num >= 0)
		{
			// Removes from both parallel lists at the same index to keep them aligned.
			this.m_delayShowTimerList.RemoveAt(num);
			this.m_delayShowList.RemoveAt(num);
		}
	}

	private void SetDelayShow(float time, GameObject go)
	{
		// The object is hidden first so it appears only when its timer runs out. Queuing an object
		// already waiting replaces its timer instead of adding a duplicate.
		go.SetActive(false);
		if (!this.m_delayShowList.Contains(go))
		{
			this.m_delayShowList.Add(go);
			this.m_delayShowTimerList.Add(time);
		}
		else
		{
			this.m_delayShowTimerList[this.m_delayShowList.IndexOf(go)] = time;
		}
	}

	private void UpdateDelayShow()
	{
		if (this.m_delayShowList.Count <= 0)
		{
			return;
		}
		// Due objects are collected first because ShowObject can call SetDelayShow and change
		// m_delayShowList, which must not happen while indexing it.
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < this.m_delayShowList.Count; i++)
		{
			// Timers can go below zero within a frame; anything at or under zero is shown on this
			// pass.
			this.m_delayShowTimerList[i] -= Time.deltaTime;
			if (this.m_delayShowTimerList[i] <= 0f)
			{
				list.Add(this.m_delayShowList[i]);
			}
		}
		foreach (GameObject current in list)
		{
			this.ShowObject(current);
			this.RemoveFromDelayShow(current);
		}
	}

	/// <summary>
	/// Activates the object and then runs whatever that object's arrival should trigger. The
	/// branches are matched by reference to the inspector fields, and the first match wins.
	/// </summary>
	private void ShowObject(GameObject go)
	{
		go.SetActive(true);
		if (go == this.Background)
		{
			this.ShowBackGround();
		}
		else if (go == this.Models)
		{
			// Models only appear for a won, non-ladder battle; otherwise the container shows
			// empty.
			if (BattleResult.Active && BattleResult.Active.m_isWin && !SlgManager.isLadderBattle)
			{
				this.ShowModels();
			}
		}
		else if (go == this.BackgroundCurtain || go == this.BackgroundTitle)
		{
			WalnutUiStructure component = go.GetComponent<WalnutUiStructure>();
			if (component != null && BattleResult.Active.m_isWin)
			{
				component.GetObj<GameObject>("Victory").SetActive(true);
				component.GetObj<GameObject>("Defeated").SetActive(false);
			}
			else
			{
				component.GetObj<GameObject>("Victory").SetActive(false);
				component.GetObj<GameObject>("Defeated").SetActive(true);
			}
		}
		else if (go == this.Statistics)
		{
			this.ShowStatistics();
			UIPlayerAchievementReminder.UpdateNewAchievement(false);
		}
		else if (go == this.StatisticsDataLost)
		{
			this.ShowStatisticsDataLost();
		}
		else if (go == this.StatisticsDataKill)
		{
			this.ShowStatisticsDataKill();
		}
		else if (go == this.StatisticsRankLabel || go == this.StatisticsRankLabelShadow)
		{
			for (int i = 0; i < go.transform.childCount; i++)
			{
				GameObject gameObject = go.transform.GetChild(i).gameObject;
				// Child names carry the star count as a suffix. Example: with 2 stars, only
				// children whose name ends in "2" stay active.
				if (gameObject.name.EndsWith(this.GetStar().ToString()))
				{
					gameObject.SetActive(true);
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
		}
		else if (go == this.StatisticsRankStar)
		{
			int num = this.GetStar();
			for (int j = 0; j < this.StatisticsRankStar.transform.childCount; j++)
			{
				// Each earned star is delayed by its kill threshold divided by
				// speedStatisticsAnim, so it appears when the kill counter reaches that threshold.
				// Example: a threshold of 40 at speed 20 gives 2 seconds. StarKillMap must have an
				// entry for each earned star.
				if (j < num)
				{
					if (this.IsSkippingStatistics)
					{
						this.ShowObject(this.StatisticsRankStars[j]);
					}
					else
					{
						this.SetDelayShow(BattleResult.StarKillMap[j] / this.speedStatisticsAnim, this.StatisticsRankStars[j]);
					}
				}
				else
				{
					this.StatisticsRankStars[j].SetActive(false);
				}
			}
		}
		else if (this.StatisticsRankStars.Contains(go))
		{
			// A single star arriving through the queue starts its flight from the kill number to
			// its slot.
			this.StartStarFly(go);
		}
		else if (go == this.StatisticsRewardsGrid1)
		{
			// The reward grid arriving refreshes experience icons and hero levels for the current
			// state.
			this.SetHeroExpObj();
		}
		else if (go == this.ReminderLabel)
		{
			// The reminder label marks the end of the reveal: it advances Statistics to
			// StatisticsWaiting, which also clears skip mode.
			this.ShowRetryButton();
			if (this.ResultState == UiBattleResult.State.Statistics)
			{
				this.ResultState = UiBattleResult.State.StatisticsWaiting;
			}
		}
	}

	private void PlayStarEffect(GameObject go)
	{
		int num = this.StatisticsRankStars.IndexOf(go);
		if (num >= 0)
		{
			this.StatisticsRankEffectsStar[num].SetActive(true);
		}
	}

	private void StartStarFly(GameObject go)
	{
		// In skip mode the star is placed and its effect played at once; otherwise a star already
		// in flight is not added twice.
		if (this.IsSkippingStatistics)
		{
			go.SetActive(true);
			this.PlayStarEffect(go);
		}
		else if (!this.StarObjs.Contains(go) && this.StatisticsDataKillNumLabel != null)
		{
			this.StarObjs.Add(go);
			Vector3 position = go.transform.position;
			Vector3 position2 = this.StatisticsDataKillNumLabel.transform.position;
			// The start keeps the star's own z so the flight stays on its UI depth.
			position2.z = position.z;
			this.StarStartPos.Add(position2);
			this.StarEndPos.Add(position);
			this.StarFlyTimer.Add(this.StarFlyDuration);
		}
	}

	private void UpdateStarFly()
	{
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < this.StarObjs.Count; i++)
		{
			if (this.IsSkippingStatistics)
			{
				this.StarObjs[i].transform.position = this.StarEndPos[i];
				this.PlayStarEffect(this.StarObjs[i]);
				list.Add(this.StarObjs[i]);
			}
			else
			{
				if (this.StarFlyTimer[i] > 0f)
				{
					this.StarFlyTimer[i] -= Time.deltaTime;
					if (this.StarFlyTimer[i] <= 0f)
					{
						this.StarFlyTimer[i] = 0f;
						this.StarObjs[i].transform.position = this.StarEndPos[i];
						this.PlayStarEffect(this.StarObjs[i]);
					}
					else
					{
						// Progress runs from 0 to 1 as the timer falls from StarFlyDuration to
						// zero. Example: 0.2 left of 0.5 puts the star 60% of the way.
						this.StarObjs[i].transform.position = Vector3.Lerp(this.StarStartPos[i], this.StarEndPos[i], 1f - this.StarFlyTimer[i] / this.StarFlyDuration);
					}
				}
				if (this.StarFlyTimer[i] <= 0f)
				{
					list.Add(this.StarObjs[i]);
				}
			}
		}
		// Finished stars are removed after the loop so the parallel lists are not shifted while
		// indexed.
		for (int j = 0; j < list.Count; j++)
		{
			int num = this.StarObjs.IndexOf(list[j]);
			if (num > -1)
			{
				this.StarObjs.RemoveAt(num);
				this.StarStartPos.RemoveAt(num);
				this.StarEndPos.RemoveAt(num);
				this.StarFlyTimer.RemoveAt(num);
			}
		}
	}

	private void ShowReminderLabel()
	{
		// Unsubscribes itself first, so a reward arriving fires this handler once per
		// subscription.
		BattleResult.Active.RewardArriveEvent -= new Action(this.ShowReminderLabel);
		this.ReminderLabel.GetComponent<UILabel>().text = Global.GetString(209);
		this.ShowStatisticsRewards(true);
		this.ShowRetryButton();
	}

	private void ShowBackGround()
	{
		if (SlgManager.IsInRaidMode() || SlgManager.IsInNVNMode())
		{
			if (BattleResult.Active.m_isWin)
			{
				GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Shorter_victory");
			}
			else
			{
				GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Shorter_defeat");
			}
		}
		// The skip flag is cleared before the check below, so this call follows the timed branch.
		this.IsSkippingStatistics = false;
		this.ReminderLabel.SetActive(false);
		this.Reminder.SetActive(false);
		this.Background.SetActive(true);
		this.BackgroundCover.SetActive(true);
		this.StatisticsRetryButton.SetActive(false);
		this.switchBtn.SetActive(false);
		this.infoPanel.SetActive(false);
		this.HideRetry();
		if (this.IsSkippingStatistics)
		{
			this.ShowObject(this.BackgroundCurtain);
			this.ShowObject(this.Models);
			this.ShowObject(this.BackgroundTitle);
			if (BattleResult.Active.m_isWin)
			{
				this.ShowObject(this.BackgroundCrown);
			}
			else
			{
				this.BackgroundCrown.SetActive(false);
			}
			this.ShowObject(this.Statistics);
		}
		else
		{
			// Timeline with all delays at their default of 1: curtain and models at 1s, title and
			// reminder at 2s, crown at 3s on a win, statistics at 4s on a win or 3s on a defeat,
			// where the crown is hidden.
			this.SetDelayShow(this.BackgroundCoverDelay, this.BackgroundCurtain);
			this.SetDelayShow(this.BackgroundCoverDelay, this.Models);
			this.SetDelayShow(this.BackgroundCoverDelay + this.BackgroundCurtainDelay, this.BackgroundTitle);
			this.SetDelayShow(this.BackgroundCoverDelay + this.BackgroundCurtainDelay, this.Reminder);
			if (BattleResult.Active.m_isWin)
			{
				this.SetDelayShow(this.BackgroundCoverDelay + this.BackgroundCurtainDelay + this.BackgroundTitleDelay, this.BackgroundCrown);
				this.SetDelayShow(this.BackgroundCoverDelay + this.BackgroundCurtainDelay + this.BackgroundTitleDelay + this.BackgroundCrownDelay, this.Statistics);
			}
			else
			{
				this.BackgroundCrown.SetActive(false);
				this.SetDelayShow(this.BackgroundCoverDelay + this.BackgroundCurtainDelay + this.BackgroundTitleDelay, this.Statistics);
			}
		}
	}

	private void DelayShowModels()
	{
		// Calls ShowModels by name through Unity's Invoke after 0.2 seconds; renaming ShowModels
		// would silently break this.
		base.Invoke("ShowModels", 0.2f);
	}

	private void ShowModels()
	{
		// Only the first two actors are staged. The first, the hero when one exists, takes the
		// even slot of its corps pair. Example: a knight hero and a catapult troop land in slots 4
		// and 3.
		List<Actor> list = new List<Actor>();
		this.CreateStage();
		for (int i = 0; i < this.m_actorMapMyself.Count; i++)
		{
			list.Add(this.m_actorMapMyself[i]);
		}
		for (int j = 0; j < list.Count; j++)
		{
			bool flag = j == 0;
			if (j < 2)
			{
				int num;
				list[j].gameObject.SetActive(true);
				if (list[j].Editor_corps == Actor.Corps.Knight)
				{
					num = ((!flag) ? 5 : 4);
				}
				else if (list[j].Editor_corps == Actor.Corps.Catapult)
				{
					num = ((!flag) ? 3 : 2);
				}
				else
				{
					num = ((!flag) ? 1 : 0);
				}
				list[j].transform.position = this.ModelsPositions[num].transform.position;
				list[j].transform.rotation = this.ModelsPositions[num].transform.rotation;
				// lossyScale copies the slot's world scale so the actor matches the marker's
				// on-screen size.
				list[j].transform.localScale = this.ModelsPositions[num].transform.lossyScale;
				Transform transform = list[j].m_meshObject.transform.FindChild("character_shadow");
				if (transform)
				{
					transform.gameObject.SetActive(false);
				}
				if (BattleResult.Active.m_isWin)
				{
					list[j].m_actionManager.Play(Global.ActionWinStart);
					list[j].m_actionManager.PlayQueuedLoop(Global.ActionWinLoop);
				}
				else
				{
					list[j].m_actionManager.Play(Global.ActionLoseStart);
					list[j].m_actionManager.PlayQueuedLoop(Global.ActionLoseLoop);
				}
			}
		}
	}

	public void CreateStage()
	{
		NwSlgArmy nwSlgArmy;
		// The player's army is whichever side is flagged as myself.
		if (SlgManager.Attacker.m_isMyself)
		{
			nwSlgArmy = SlgManager.Attacker;
		}
		else
		{
			nwSlgArmy = SlgManager.BeAttacker;
		}
		List<int> list = new List<int>();
		List<int> list2 = new List<int>();
		if (nwSlgArmy.m_newHero.UnitId > 0)
		{
			list.Add(nwSlgArmy.m_newHero.UnitId);
		}
		if (nwSlgArmy.m_unit_1.unitId > 0)
		{
			list2.Add(nwSlgArmy.m_unit_1.unitId);
		}
		if (nwSlgArmy.m_unit_2.unitId > 0)
		{
			list2.Add(nwSlgArmy.m_unit_2.unitId);
		}
		// With two troop units, one is dropped at random so at most a hero plus one troop is
		// staged.
		if (list2.Count >= 2)
		{
			int index = UnityEngine.Random.Range(0, list2.Count);
			list2.RemoveAt(index);
		}
		list.AddRange(list2);
		for (int i = 0; i < list.Count; i++)
		{
			// Units missing from the attribute table are skipped. Index 0 is the hero only when
			// the army has one, in which case the hero's own actor prefab is used.
			if (TableManager.GetUnitAttributeByID(list[i]) != null)
			{
				GameObject gameObject;
				if (i == 0 && nwSlgArmy.m_newHero.UnitId > 0)
				{
					gameObject = (GameObject)UnityEngine.Resources.Load("Actor/" + TableManager.GetActorPrefabByID(nwSlgArmy.m_newHero.PerfabId).ActorPrefab);
				}
				else
				{
					gameObject = (GameObject)UnityEngine.Resources.Load("Actor/" + GlobalFunction.GetMySelfPrefabName(TableManager.GetUnitAttributeByID(list[i])));
				}
				GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject);
				Actor component = gameObject2.GetComponent<Actor>();
				if (component != null)
				{
					component.CreateShowManagers();
					// The actor is a display model, so physics and navigation are disabled to keep
					// it on its slot.
					component.rigidbody.isKinematic = true;
					component.GetComponent<NavMeshAgent>().enabled = false;
					if (i == 0 && nwSlgArmy.m_newHero.UnitId > 0)
					{
						component.m_isHero = true;
					}
				}
				// Appended without clearing first; ClearStage, from ReleaseUIData, is what empties
				// the list between results.
				this.m_actorMapMyself.Add(component);
			}
		}
	}

	public void ClearStage()
	{
		for (int i = 0; i < this.m_actorMapMyself.Count; i++)
		{
			Actor actor = this.m_actorMapMyself[i];
			if (actor != null)
			{
				UnityEngine.Object.Destroy(actor.gameObject);
			}
		}
		this.m_actorMapMyself.Clear();
	}

	private void UpdateContinueCooldown()
	{
		if (this.ContinueCooldownTimer > 0f)
		{
			this.ContinueCooldownTimer -= Time.deltaTime;
			if (this.ContinueCooldownTimer <= 0f)
			{
				this.ContinueCooldownTimer = 0f;
			}
		}
	}

	/// <summary>
	/// Advances the tap state machine: Statistics skips the reveal (not for ladder),
	/// StatisticsWaiting waits for rewards then goes to level-ups, loot or the exit, HeroLvUp goes
	/// to loot or the exit, and Items exits.
	/// </summary>
	private void TapToContinue()
	{
		this.ContinueCooldownTimer = this.ContinueCooldown;
		if (this.ResultState == UiBattleResult.State.Statistics)
		{
			if (!SlgManager.isLadderBattle)
			{
				this.StepToStatisticsWaiting();
			}
		}
		else if (this.ResultState == UiBattleResult.State.StatisticsWaiting)
		{
			// Taps during StatisticsWaiting do nothing until the reward data has arrived.
			if (BattleResult.Active.HasReward)
			{
				// Level-ups are resolved first, loot second, so a battle with both shows the
				// level-up screen, then loot on the next tap.
				BattleResult.Active.CheckHeroLvUp();
				if (BattleResult.Active.m_HeroLvUpList.Count > 0)
				{
					this.ResultState = UiBattleResult.State.HeroLvUp;
					UIPlayerLordUp.Active.ShowLordUp(BattleResult.Active.m_HeroLvUpList);
					GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
					this.SetHeroExpObj();
					return;
				}
				if (BattleResult.Active.HasEquipOrItemOrResReward())
				{
					this.ShowEquipAndItemAndRes();
					this.ResultState = UiBattleResult.State.Items;
					return;
				}
				if (BattleScene.Active && BattleScene.Active.IsEnemyNpc())
				{
					this.EndScene();
					return;
				}
				this.EndScene();
			}
		}
		else if (this.ResultState == UiBattleResult.State.HeroLvUp)
		{
			if (BattleResult.Active.HasEquipOrItemOrResReward())
			{
				this.ShowEquipAndItemAndRes();
				this.ResultState = UiBattleResult.State.Items;
			}
			else
			{
				this.EndScene();
			}
		}
		else if (this.ResultState == UiBattleResult.State.Items)
		{
			this.EndScene();
		}
	}

	private void EndScene()
	{
		NGUITools.SetActive(this.Reminder, true);
		// An active Spawner means the full battle scene: it either reports the raid result or
		// hands off to the Spawner to end the scene.
		if (Spawner.Active)
		{
			if (SlgManager.IsInNewRaid)
			{
				if (SlgManager.CheckNewRaidEnd())
				{
					// Raid outcome: a win with time left is Win, time left without a win is
					// AllDie, and no time left is TimeOut even on a win. Example: a win at 0
					// remaining seconds reports TimeOut.
					bool flag = SlgManager.CheckNewRaidWin();
					int restTime = (int)SlgManager.GetRestTime();
					if (flag && restTime > 0)
					{
						UiRaidResult.RaidReusltType = UiRaidResult.EndType.Win;
					}
					else if (restTime > 0)
					{
						UiRaidResult.RaidReusltType = UiRaidResult.EndType.AllDie;
					}
					else
					{
						UiRaidResult.RaidReusltType = UiRaidResult.EndType.TimeOut;
					}
					LobbyNetworkManager.SendRaidEnd(flag);
				}
				else
				{
					// A raid that has not ended returns to the search UI instead of a result
					// screen.
					UIManager.Active.CloseUI(UIInfo.BattleResult, true);
					UIManager.Active.SetUIActive(0, 1, UIInfo.ERT_SEARCH, false, true);
				}
			}
			else
			{
				Spawner.Active.EndScene();
			}
		}
		else
		{
			bool crashBattle = UiSlgBaseManager.Active.CrashBattle;
			// For a lost non-NVN crash battle the army selection is cancelled before returning to
			// the map.
			if (!SlgManager.IsInNVNMode() && crashBattle && !BattleResult.Active.m_isWin)
			{
				SlgGame.Active.CancelSelectArmy(false);
			}
			UiSlgBaseManager.Active.DestroyBriefCombatResult();
			// Reopens the map UI matching the current mode; the first matching mode wins.
			if (SlgManager.IsInPvEMode())
			{
				GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_PVE, true, true);
			}
			else if (SlgManager.IsInNVNMode())
			{
				GlobalFunction.GetUIManager().SetUIActive(18, true, true);
				if (UiNVNManager.Active)
				{
					UiNVNManager.Active.ShowNvnFightNodeStateUi();
				}
			}
			else if (SlgManager.IsInSelfMode())
			{
				if (SlgManager.IsNewCityMap())
				{
					GlobalFunction.GetUIManager().SetUIActive(UIInfo.UIBASE_SLG_BASE_NEW, true, true);
				}
				else
				{
					GlobalFunction.GetUIManager().SetUIActive(UIInfo.UIBASE_SLG_BASE, true, true);
				}
			}
			else if (SlgManager.IsInRaidMode())
			{
				GlobalFunction.GetUIManager().SetUIActive(8, true, true);
			}
			if (SlgManager.BeAttacker != null)
			{
				SlgManager.BeAttacker.m_clientPlayer.ShowMesh();
				if (!UiSlgBaseManager.Active.CrashBattle)
				{
					SlgManager.BeAttacker.m_clientPlayer.FlashBackFromBriefCombat();
				}
				if (SlgManager.BeAttacker.m_isMyself)
				{
					SlgManager.BeAttacker.m_clientPlayer.RaidEnemyAllRout();
				}
			}
			if (SlgManager.Attacker != null)
			{
				SlgManager.Attacker.m_clientPlayer.ShowMesh();
				if (!UiSlgBaseManager.Active.CrashBattle)
				{
					SlgManager.Attacker.m_clientPlayer.FlashBackFromBriefCombat();
				}
				// Records the loss on the attacker. In raid mode both sides return to show and
				// combat switches armies; elsewhere the attacker goes through the battle result
				// display.
				SlgManager.Attacker.isBattleLose = !BattleResult.Active.m_isWin;
				if (SlgManager.IsInRaidMode())
				{
					SlgManager.ChangeToShow(SlgManager.Attacker);
					if (!SlgManager.BeAttacker.IsVirtualArmy)
					{
						SlgManager.ChangeToShow(SlgManager.BeAttacker);
					}
					SlgManager.AttackerWin = BattleResult.Active.m_isWin;
					SlgManager.SwitchCombatArmy(true);
					if (SlgManager.Attacker.m_isMyself)
					{
						SlgManager.Attacker.m_clientPlayer.RaidEnemyAllRout();
					}
				}
				else
				{
					SlgManager.ChangeToBattleResultShow(SlgManager.Attacker, false, crashBattle);
				}
			}
		}
	}

	private void StepToStatisticsWaiting()
	{
		// Turns on skip mode and flushes the queue. Each ShowObject call now shows directly. The
		// loop re-reads Count, so objects appended while flushing are also shown before the lists
		// are cleared.
		this.IsSkippingStatistics = true;
		for (int i = 0; i < this.m_delayShowList.Count; i++)
		{
			this.ShowObject(this.m_delayShowList[i]);
		}
		this.m_delayShowList.Clear();
		this.m_delayShowTimerList.Clear();
		// The counter jumps straight to the kill total, and reward effects still in flight are
		// removed by running their updater once in skip mode.
		this.StatisticsDataKillNumLabel.text = BattleResult.Active.m_enemyDead.ToString();
		this.IsSkippingStatistics = true;
		this.ShowStatisticsRewards(true);
		this.UpdateRewardEffectFly();
		this.ResultState = UiBattleResult.State.StatisticsWaiting;
	}

	private void ShowStatisticsLadder()
	{
		this.StatisticsLadder.SetActive(true);
		this.Statistics.SetActive(false);
		WalnutUiStructure component = this.StatisticsLadder.GetComponent<WalnutUiStructure>();
		UIGrid obj = component.GetObj<UIGrid>("myGrid");
		UIGrid obj2 = component.GetObj<UIGrid>("enemyGrid");
		// Reset from its 10000 default to the highest trueDamage on either side. Example: top
		// damages of 500 and 250 give sliders of 1.0 and 0.5.
		this.FullDamage = 0f;
		foreach (Actor current in Spawner.Active.myselfHeroActorList)
		{
			if (current.BattleDetail != null && current.BattleDetail.trueDamage > this.FullDamage)
			{
				this.FullDamage = current.BattleDetail.trueDamage;
			}
		}
		foreach (Actor current2 in Spawner.Active.enemyHeroActorList)
		{
			if (current2.BattleDetail != null && current2.BattleDetail.trueDamage > this.FullDamage)
			{
				this.FullDamage = current2.BattleDetail.trueDamage;
			}
		}
		Spawner.Active.myselfHeroActorList.Sort(new Comparison<Actor>(this.SortHeroActorByBattleDetail));
		Spawner.Active.enemyHeroActorList.Sort(new Comparison<Actor>(this.SortHeroActorByBattleDetail));
		// Each grid clones its first child once per hero actor in the sorted list, filled by
		// UpdateLadderHeroItem.
		GlobalFunction.AddCopyChild<Actor>(obj.gameObject, obj.transform.GetChild(0).gameObject, Spawner.Active.myselfHeroActorList, new GlobalFunction.RefreshChildDelegate<Actor>(this.UpdateLadderHeroItem));
		GlobalFunction.AddCopyChild<Actor>(obj2.gameObject, obj2.transform.GetChild(0).gameObject, Spawner.Active.enemyHeroActorList, new GlobalFunction.RefreshChildDelegate<Actor>(this.UpdateLadderHeroItem));
		obj.repositionNow = true;
		obj2.repositionNow = true;
		this.ReminderLabel.SetActive(true);
		if (BattleResult.Active.HasReward)
		{
			this.ReminderLabel.GetComponent<UILabel>().text = Global.GetString(209);
		}
		else
		{
			this.ReminderLabel.GetComponent<UILabel>().text = Global.GetString(262);
		}
		// Ladder results show loot right away and jump to Items, skipping the taps used in normal
		// battles.
		if (BattleResult.Active.HasEquipOrItemOrResReward())
		{
			this.ShowEquipAndItemAndRes();
			this.ResultState = UiBattleResult.State.Items;
		}
	}

	/// <summary>
	/// Sorts by trueDamage, highest first. Actors without battle details go to the end.
	/// </summary>
	private int SortHeroActorByBattleDetail(Actor l, Actor r)
	{
		if (l.BattleDetail == null)
		{
			return 1;
		}
		if (r.BattleDetail == null)
		{
			return -1;
		}
		return r.BattleDetail.trueDamage.CompareTo(l.BattleDetail.trueDamage);
	}

	private void UpdateLadderHeroItem(GameObject go, Actor actor)
	{
		BattleDetail battleDetail = actor.BattleDetail;
		NwHero myHero = actor.m_myHero;
		if (battleDetail != null && myHero != null)
		{
			WalnutUiStructure component = go.GetComponent<WalnutUiStructure>();
			UISprite obj = component.GetObj<UISprite>("icon");
			UILabel obj2 = component.GetObj<UILabel>("lv");
			UILabel obj3 = component.GetObj<UILabel>("damage");
			UISlider obj4 = component.GetObj<UISlider>("damageSlider");
			GlobalFunction.ChangeSpriteAtlas(obj, myHero.PortraitId);
			obj2.text = string.Format(Global.GetString(20947), myHero.GetHeroLevel());
			obj3.text = battleDetail.trueDamage.ToString();
			// Guards the division when no hero dealt damage.
			if (this.FullDamage == 0f)
			{
				obj4.sliderValue = 0f;
			}
			else
			{
				obj4.sliderValue = battleDetail.trueDamage / this.FullDamage;
			}
		}
		else
		{
			Debug.Log(battleDetail);
			Debug.Log(myHero);
		}
	}

	private void ShowStatistics()
	{
		if (SlgManager.isLadderBattle)
		{
			this.ShowStatisticsLadder();
			return;
		}
		this.StatisticsLadder.SetActive(false);
		this.Statistics.SetActive(true);
		// The data block only shows for a win; on a defeat the lost and kill entries are still
		// queued beneath the hidden parent.
		this.StatisticsData.SetActive(BattleResult.Active && BattleResult.Active.m_isWin);
		this.StatisticsDataTitle.SetActive(true);
		this.StatisticsRank.SetActive(false);
		this.StatisticsRewards.SetActive(false);
		if (this.IsSkippingStatistics)
		{
			this.ShowObject(this.StatisticsDataLost);
			this.ShowObject(this.StatisticsDataKill);
		}
		else
		{
			// The lost count appears StatisticsDataTitleDelay after statistics, and the kill count
			// StatisticsDataLostDelay later; the kill step then starts rank, rewards and the
			// counter.
			this.SetDelayShow(this.StatisticsDataTitleDelay, this.StatisticsDataLost);
			this.SetDelayShow(this.StatisticsDataTitleDelay + this.StatisticsDataLostDelay, this.StatisticsDataKill);
		}
		this.CheckShowInfoBtn();
	}

	private void ShowStatisticsDataLost()
	{
		this.StatisticsDataLost.SetActive(true);
		this.StatisticsDataLostNumLabel.text = BattleResult.Active.m_myselfRealDead.ToString();
	}

	private void ShowStatisticsDataKill()
	{
		this.StatisticsDataKill.SetActive(true);
		this.ShowStatisticsRank();
		this.ShowStatisticsRewards(false);
		// With no stars, or in skip mode, the counter is filled at once and the reminder shown
		// now. The kill number adds one for a dead enemy hero when a Spawner is active.
		if (this.IsSkippingStatistics || this.GetStar() <= 0)
		{
			int num = BattleResult.Active.m_enemyDead;
			if (Spawner.Active != null)
			{
				num += ((!Spawner.Active.EnemyHeroIsDie) ? 0 : 1);
			}
			this.StatisticsDataKillNumLabel.text = num.ToString();
			this.ShowObject(this.ReminderLabel);
			if (BattleResult.Active.HasReward)
			{
				this.ReminderLabel.GetComponent<UILabel>().text = Global.GetString(209);
			}
			else
			{
				this.ReminderLabel.GetComponent<UILabel>().text = Global.GetString(262);
				// Without reward data yet, the reminder shows string 262 and waits for the reward
				// event to switch to string 209 and show the rewards.
				BattleResult.Active.RewardArriveEvent += new Action(this.ShowReminderLabel);
			}
			this.StatisticsAnimTimer = 0f;
		}
		else
		{
			this.StatisticsDataKillNumLabel.text = "0";
			// Counter timing: with 60 kills at speed 20 the count takes 3s, so the timer starts at
			// 0.5 + 3 + 0.05 = 3.55, counting begins after 0.55s, and the reminder is shown at
			// 3.5s.
			this.StatisticsAnimTimer = this.StatisticsAnimDelay + this.GetStatisticsAnimTime() + 0.05f;
			this.SetDelayShow(this.StatisticsAnimDelay + this.GetStatisticsAnimTime(), this.ReminderLabel);
			if (BattleResult.Active.HasReward)
			{
				this.ReminderLabel.GetComponent<UILabel>().text = Global.GetString(209);
			}
			else
			{
				this.ReminderLabel.GetComponent<UILabel>().text = Global.GetString(262);
				BattleResult.Active.RewardArriveEvent += new Action(this.ShowReminderLabel);
			}
		}
		// Must run after the star count is known; it rebuilds the per-star reward steps used by
		// UpdateStatisticsAnim.
		this.CalculateTimeAndNumber();
	}

	private void CalculateTimeAndNumber()
	{
		this.StatisticsAnimTimeList.Clear();
		this.StatisticsAnimNumber1.Clear();
		int star = this.GetStar();
		// Without stars there is a single step at time 0 carrying each full amount of resource id
		// 6, the amount fed to SetHeroExpLabelNum.
		if (star <= 0)
		{
			if (BattleResult.Active.HasReward && BattleResult.Active.ResourceIds != null && BattleResult.Active.ResourceNumbers != null)
			{
				this.StatisticsAnimTimeList.Add(0f);
				for (int i = 0; i < BattleResult.Active.ResourceIds.Length; i++)
				{
					if (BattleResult.Active.ResourceIds[i] == 6)
					{
						this.StatisticsAnimNumber1.Add(BattleResult.Active.ResourceNumbers[i]);
					}
				}
			}
		}
		else
		{
			for (int j = 1; j <= star; j++)
			{
				// In skip mode only the final star's step is built, so the label lands straight on
				// the full amount.
				if (!this.IsSkippingStatistics || j >= star)
				{
					if (BattleResult.Active.HasReward && BattleResult.Active.ResourceIds != null && BattleResult.Active.ResourceNumbers != null)
					{
						float num = BattleResult.StarKillMap[j - 1] / this.speedStatisticsAnim;
						this.StatisticsAnimTimeList.Add(num + this.RewardEffectFlyDuration);
						// Each star's amount is the full amount scaled by that star's battle ratio
						// over the earned star's. Example: if the ratios for stars 1, 2 and 3 were
						// 1, 2 and 4 with 3 stars earned, 400 experience steps as 100, 200 and
						// 400.
						float num2 = LobbyNetworkManager.GetBattleResultRatio(j) / LobbyNetworkManager.GetBattleResultRatio(star);
						for (int k = 0; k < BattleResult.Active.ResourceIds.Length; k++)
						{
							if (BattleResult.Active.ResourceIds[k] == 6)
							{
								this.StatisticsAnimNumber1.Add((int)(BattleResult.Active.ResourceNumbers[k] * num2));
							}
						}
					}
				}
			}
		}
	}

	private void UpdateStatisticsAnim()
	{
		if (this.StatisticsAnimTimer > 0f)
		{
			this.StatisticsAnimTimer -= Time.deltaTime;
			if (this.StatisticsAnimTimer <= this.GetStatisticsAnimTime())
			{
				// num is the seconds since counting began; the label shows num times the speed.
				// Example: 1.5s at speed 20 shows 30.
				float num = this.GetStatisticsAnimTime() - this.StatisticsAnimTimer;
				this.StatisticsDataKillNumLabel.text = ((int)(num * this.speedStatisticsAnim)).ToString();
				for (int i = 0; i < this.StatisticsAnimTimeList.Count; i++)
				{
					// Fires a step's effect only on the frame when the counter passes that step's
					// kill threshold; subtracting deltaTime gives the previous frame's elapsed
					// time, so each step fires once.
					if (num >= this.StatisticsAnimTimeList[i] - this.RewardEffectFlyDuration && num - Time.deltaTime < this.StatisticsAnimTimeList[i] - this.RewardEffectFlyDuration && this.StatisticsAnimNumber1.Count > i)
					{
						this.StartRewardEffectFly(this.StatisticsRewardsGrid1Icon, this.StatisticsRankEffectReward1, i);
					}
				}
			}
		}
	}

	private void StartRewardEffectFly(Transform trans, GameObject effect, int idx)
	{
		if (!this.IsSkippingStatistics)
		{
			// Effects are cloned under StatisticsRankEffect; nothing is spawned in skip mode,
			// since skip mode sets the final values directly.
			GameObject gameObject = NGUITools.AddChild(this.StatisticsRankEffect, effect, false);
			if (gameObject)
			{
				gameObject.SetActive(true);
				float z = effect.transform.position.z;
				Vector3 position = this.StatisticsDataKillNumLabel.transform.position;
				// Start and end both take the template's z so the effect moves only across the
				// screen plane.
				position.z = z;
				Vector3 position2 = trans.position;
				position2.z = z;
				this.RewardEffectObjs.Add(gameObject);
				this.RewardEffectStartPos.Add(position);
				this.RewardEffectEndPos.Add(position2);
				this.RewardEffectFlyTimer.Add(this.RewardEffectFlyDuration);
				this.RewardEffectIndex.Add(idx);
			}
		}
	}

	private void UpdateRewardEffectFly()
	{
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < this.RewardEffectObjs.Count; i++)
		{
			// Skip mode drops every effect at once without applying its step value.
			if (this.IsSkippingStatistics)
			{
				list.Add(this.RewardEffectObjs[i]);
			}
			else
			{
				if (this.RewardEffectFlyTimer[i] > 0f)
				{
					this.RewardEffectFlyTimer[i] -= Time.deltaTime;
					if (this.RewardEffectFlyTimer[i] <= 0f)
					{
						this.RewardEffectFlyTimer[i] = 0f;
					}
					else
					{
						// Same linear progress as the star flight, over RewardEffectFlyDuration.
						Vector3 position = Vector3.Lerp(this.RewardEffectStartPos[i], this.RewardEffectEndPos[i], (this.RewardEffectFlyDuration - this.RewardEffectFlyTimer[i]) / this.RewardEffectFlyDuration);
						this.RewardEffectObjs[i].transform.position = position;
					}
				}
				if (this.RewardEffectFlyTimer[i] <= 0f)
				{
					list.Add(this.RewardEffectObjs[i]);
					int item = this.RewardEffectIndex[i];
					// On landing, the hero experience labels step up to that star's amount and the
					// icons pulse.
					if (this.StatisticsAnimNumber1.Count > item)
					{
						this.SetHeroExpLabelNum(this.StatisticsAnimNumber1[item]);
						this.PlayerHeroExpIconAnimation();
					}
				}
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			int num = this.RewardEffectObjs.IndexOf(list[j]);
			if (num > -1)
			{
				this.RewardEffectObjs.RemoveAt(num);
				this.RewardEffectStartPos.RemoveAt(num);
				this.RewardEffectEndPos.RemoveAt(num);
				this.RewardEffectFlyTimer.RemoveAt(num);
				this.RewardEffectIndex.RemoveAt(num);
				// Effects are clones, so unlike stars they are destroyed once removed from the
				// lists.
				UnityEngine.Object.Destroy(list[j]);
			}
		}
	}

	private int GetStar()
	{
		return (!BattleResult.Active) ? 0 : BattleResult.Active.Star;
	}

	private float GetStatisticsAnimTime()
	{
		// Seconds the kill counter needs: kills divided by speedStatisticsAnim, or zero without
		// stars.
		return (this.GetStar() <= 0) ? 0f : ((float)BattleResult.Active.m_enemyDead / this.speedStatisticsAnim);
	}

	private void ShowStatisticsRank()
	{
		float statisticsAnimTime = this.GetStatisticsAnimTime();
		int star = this.GetStar();
		if (star <= 0)
		{
			// Zero stars hide the rank board and may offer a retry straight away.
			this.StatisticsRank.SetActive(false);
			this.ShowRetryButton();
		}
		else
		{
			this.StatisticsRank.SetActive(BattleResult.Active && BattleResult.Active.m_isWin);
			this.StatisticsRankBoard.SetActive(true);
			this.StatisticsRankEffect.SetActive(true);
			NGUITools.SetActiveChildren(this.StatisticsRankEffect, false);
			// Skip mode runs the board animation at ten times speed and shows the rank objects at
			// once. Otherwise the stars start after StatisticsAnimDelay and the rank label once
			// counting is done.
			if (this.IsSkippingStatistics)
			{
				this.SetStatisticsRankBoardAnimSpeed(10f);
				this.ShowObject(this.StatisticsRankLabel);
				this.ShowObject(this.StatisticsRankLabelShadow);
				this.ShowObject(this.StatisticsRankStar);
			}
			else
			{
				this.SetStatisticsRankBoardAnimSpeed(1f);
				this.SetDelayShow(this.StatisticsAnimDelay + statisticsAnimTime, this.StatisticsRankLabel);
				this.SetDelayShow(this.StatisticsAnimDelay + statisticsAnimTime, this.StatisticsRankLabelShadow);
				this.SetDelayShow(this.StatisticsAnimDelay, this.StatisticsRankStar);
			}
		}
	}

	private void SetStatisticsRankBoardAnimSpeed(float s)
	{
		// Changes the playback speed of every animation state on the board.
		foreach (AnimationState animationState in this.StatisticsRankBoard.animation)
		{
			animationState.speed = s;
		}
	}

	private void ShowStatisticsRewards(bool skip = false)
	{
		this.StatisticsRewards.SetActive(BattleResult.Active && BattleResult.Active.m_isWin);
		if (skip)
		{
			// A zero timer stops the kill counter.
			this.StatisticsAnimTimer = 0f;
		}
		if (BattleResult.Active.HasReward && BattleResult.Active.ResourceIds != null && BattleResult.Active.ResourceNumbers != null)
		{
			for (int i = 0; i < BattleResult.Active.ResourceIds.Length; i++)
			{
				if (BattleResult.Active.ResourceIds[i] == 6)
				{
					// Skipping sets the final experience now. Otherwise zero-star results set it
					// now, starred results step it up as effects land, and the grid is revealed
					// after StatisticsAnimDelay.
					if (skip)
					{
						this.SetHeroExpLabelNum(BattleResult.Active.ResourceNumbers[i]);
					}
					else
					{
						if (this.GetStar() <= 0)
						{
							this.SetHeroExpLabelNum(BattleResult.Active.ResourceNumbers[i]);
						}
						this.SetDelayShow(this.StatisticsAnimDelay, this.StatisticsRewardsGrid1);
					}
				}
			}
		}
	}

	public static bool CanRetryBattle()
	{
		// Extra battles and ancient tower battles are never retryable.
		return !SlgManager.isExtraBattle && !SlgManager.isAncientTowerBattle;
	}

	private void ShowRetryButton()
	{
		if (UiBattleResult.CanRetryBattle())
		{
			// The retry button appears only for a retryable lost battle outside raids, and not
			// when the battle was skipped.
			if (!BattleResult.Active.m_isWin)
			{
				if (!SlgManager.IsInRaidMode() && !SlgManager.IsInNewRaid)
				{
					if (UiSlgBaseManager.Active == null || !UiSlgBaseManager.Active.SkipBattle)
					{
						this.StatisticsRetryButton.SetActive(true);
					}
				}
			}
		}
	}

	private void ShowRetry()
	{
		this.Retry.SetActive(true);
		this.RetryLostNumber.text = BattleResult.Active.m_myselfRealDead.ToString();
		this.RetryKillNumber.text = BattleResult.Active.m_enemyDead.ToString();
		// The Battle_Retry_Factor config is multiplied by 100 and formatted into string 243.
		this.RetryDescription.text = string.Format(Global.GetString(243), Global.GetGameConfig(Global.GameConfigType.Battle_Retry_Factor, 0) * 100f);
		this.RefreshRetryHcOwned();
		this.RetryHcCost.text = this.GetHcCost().ToString();
	}

	public void RefreshRetryHcOwned()
	{
		this.RetryHcOwned.text = LobbyNetworkManager.playerInfo.GetHc().ToString();
	}

	private void OnRetry()
	{
		if (!LobbyNetworkManager.playerPrivilege.IsCanBattleRetry())
		{
			UIWarningPanel.Show(UIWarningPanel.ShowType.Vip, 8.ToString());
			return;
		}
		// Shortfall of retry cost over owned currency. Zero or less sends the retry; a positive
		// shortfall is passed to UI 36. Example: cost 50 with 30 owned passes 20.
		int num = this.GetHcCost() - LobbyNetworkManager.playerInfo.GetHc();
		if (num <= 0)
		{
			NetworkBattle.SendBattleRetry(SlgManager.GetSlgMode());
			this.HideRetry();
		}
		else
		{
			GlobalFunction.GetUIManager().SetUIActive(num, 0, 36, false, true);
		}
	}

	private void HideRetry()
	{
		this.Retry.SetActive(false);
	}

	private int GetHcCost()
	{
		// The retry cost is read as an integer from the Battle_Retry_Factor config, with 1 as the
		// default.
		int gameConfigInt = Global.GetGameConfigInt(Global.GameConfigType.Battle_Retry_Factor, 1);
		return gameConfigInt;
	}

	private void CheckShowInfoBtn()
	{
		this.switchBtn.SetActive(false);
		this.infoPanel.SetActive(false);
	}

	private void ShowEquipAndItemAndRes()
	{
		WalnutUiStructure component = this.StatisticsItemLoot.GetComponent<WalnutUiStructure>();
		GameObject obj = component.GetObj<GameObject>("template");
		GameObject obj2 = component.GetObj<GameObject>("grid_all");
		GameObject obj3 = component.GetObj<GameObject>("grid_1");
		GameObject obj4 = component.GetObj<GameObject>("grid_2");
		GameObject obj5 = component.GetObj<GameObject>("label");
		obj5.SetActive(!SlgManager.isLadderBattle);
		// num counts placed loot slots and num2 caps them at six; FindItemLoot returns null once
		// the cap is reached, ending the loop.
		int num = 0;
		int num2 = 6;
		for (int i = 0; i < obj3.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(obj3.transform.GetChild(i).gameObject);
		}
		for (int j = 0; j < obj4.transform.childCount; j++)
		{
			UnityEngine.Object.Destroy(obj4.transform.GetChild(j).gameObject);
		}
		int count = BattleResult.Active.EquipItems.Count;
		int num3 = BattleResult.Active.ItemIds.Length;
		int num4 = BattleResult.Active.ResourceIds.Length;
		for (int k = 0; k < count; k++)
		{
			GameObject gameObject = this.FindItemLoot(num, num2, obj3, obj4);
			if (gameObject != null)
			{
				this.InitEquipItem(BattleResult.Active.EquipItems[k], NGUITools.AddChild(gameObject, obj, false));
				num++;
				// From the fourth equip on, equips stop once they and the plain items would fill
				// the cap. Example: 5 equips and 1 item fit all six; 5 equips and 3 items stop at
				// 4 equips, then items fill the last two.
				if (num >= 4 && num + num3 >= num2)
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		for (int l = 0; l < num3; l++)
		{
			GameObject gameObject2 = this.FindItemLoot(num, num2, obj3, obj4);
			if (gameObject2 != null)
			{
				this.InitNormalItem(BattleResult.Active.ItemIds[l], BattleResult.Active.ItemNumbers[l], NGUITools.AddChild(gameObject2, obj, false));
				num++;
			}
			else
			{
				break;
			}
		}
		for (int m = 0; m < num4; m++)
		{
			// Resource id 6 appears in the experience labels and 0 is not shown, so neither gets a
			// loot slot.
			if (BattleResult.Active.ResourceIds[m] != 6 && BattleResult.Active.ResourceIds[m] != 0)
			{
				GameObject gameObject3 = this.FindItemLoot(num, num2, obj3, obj4);
				if (gameObject3 != null)
				{
					this.InitResItem(BattleResult.Active.ResourceIds[m], BattleResult.Active.ResourceNumbers[m], NGUITools.AddChild(gameObject3, obj, false));
					num++;
				}
				else
				{
					break;
				}
			}
		}
		// The second grid is hidden when nothing was added to it.
		if (obj4.transform.childCount > 0)
		{
			obj4.SetActive(true);
		}
		else
		{
			obj4.SetActive(false);
		}
		obj3.GetComponent<UIGrid>().repositionNow = true;
		obj4.GetComponent<UIGrid>().repositionNow = true;
		obj2.GetComponent<UIGrid>().repositionNow = true;
		// The loot panel replaces the rewards row.
		this.StatisticsRewards.SetActive(false);
		this.StatisticsItemLoot.SetActive(true);
	}

	public GameObject FindItemLoot(int totalCount, int maxCount, GameObject grid1Obj, GameObject grid2Obj)
	{
		// Returns null at the cap; otherwise grid_1 while it has fewer than three children, then
		// grid_2.
		if (totalCount < maxCount)
		{
			if (grid1Obj.transform.childCount < 3)
			{
				return grid1Obj;
			}
			return grid2Obj;
		}
		else
		{
			return null;
		}
	}

	private void InitEquipItem(EquipItem equip, GameObject uiObj)
	{
		uiObj.SetActive(true);
		WalnutUiStructure component = uiObj.GetComponent<WalnutUiStructure>();
		GameObject obj = component.GetObj<GameObject>("equip");
		GameObject obj2 = component.GetObj<GameObject>("item");
		GameObject obj3 = component.GetObj<GameObject>("res");
		obj.SetActive(true);
		obj2.SetActive(false);
		obj3.SetActive(false);
		component = obj.GetComponent<WalnutUiStructure>();
		UISprite obj4 = component.GetObj<UISprite>("icon");
		UISprite obj5 = component.GetObj<UISprite>("frame");
		Tab_Item itemByID = TableManager.GetItemByID(equip.id);
		GlobalFunction.ChangeSpriteAtlas(obj4, itemByID.HaveIcon);
		obj5.color = UIEquipment.GetEquipColorByRank(equip.rank);
		this.StatisticsItemObjList.Add(uiObj);
		// Equip buttons carry the equip's uuid, which OnSelectEquipItem matches against the
		// battle's equip list.
		obj.GetComponent<UIButtonMessage>().strParam = equip.equipUuid;
	}

	private void InitNormalItem(int itemId, int itemNum, GameObject uiObj)
	{
		uiObj.SetActive(true);
		WalnutUiStructure component = uiObj.GetComponent<WalnutUiStructure>();
		GameObject obj = component.GetObj<GameObject>("equip");
		GameObject obj2 = component.GetObj<GameObject>("item");
		GameObject obj3 = component.GetObj<GameObject>("res");
		obj.SetActive(false);
		obj2.SetActive(true);
		obj3.SetActive(false);
		component = obj2.GetComponent<WalnutUiStructure>();
		UISprite obj4 = component.GetObj<UISprite>("icon");
		UILabel obj5 = component.GetObj<UILabel>("num");
		UISprite obj6 = component.GetObj<UISprite>("frame");
		Tab_Item itemByID = TableManager.GetItemByID(itemId);
		GlobalFunction.ChangeSpriteAtlas(obj4, itemByID.HaveIcon);
		obj6.color = UIEquipment.GetEquipColorByRank(itemByID.Rank);
		obj5.text = itemNum.ToString();
		this.StatisticsItemObjList.Add(uiObj);
		int num = this.StatisticsItemObjList.Count - 1;
		// The button parameter is "itemId|slotIndex". Example: item 1203 in slot 2 gives "1203|2",
		// which OnSelectNormalItem splits back apart.
		obj2.GetComponent<UIButtonMessage>().strParam = string.Empty + itemId + "|" + num;
	}

	private void InitResItem(int resId, int resNum, GameObject uiObj)
	{
		uiObj.SetActive(true);
		WalnutUiStructure component = uiObj.GetComponent<WalnutUiStructure>();
		GameObject obj = component.GetObj<GameObject>("equip");
		GameObject obj2 = component.GetObj<GameObject>("item");
		GameObject obj3 = component.GetObj<GameObject>("res");
		obj.SetActive(false);
		obj2.SetActive(false);
		obj3.SetActive(true);
		component = obj3.GetComponent<WalnutUiStructure>();
		UISprite obj4 = component.GetObj<UISprite>("icon");
		UILabel obj5 = component.GetObj<UILabel>("num");
		UISprite obj6 = component.GetObj<UISprite>("frame");
		Tab_ResourcesSetting resourcesSettingByID = TableManager.GetResourcesSettingByID(resId);
		GlobalFunction.ChangeSpriteAtlas(obj4, resourcesSettingByID.BonusIcon);
		obj5.text = resNum.ToString();
		this.StatisticsItemObjList.Add(uiObj);
		int num = this.StatisticsItemObjList.Count - 1;
		// Same "id|slotIndex" format as normal items, read back by OnSelectResItem.
		obj3.GetComponent<UIButtonMessage>().strParam = string.Empty + resId + "|" + num;
	}

	private void OnSelectResItem(string param)
	{
		string[] array = param.Split(new char[]
		{
			'|'
		});
		int resourceId = int.Parse(array[0]);
		int num = int.Parse(array[1]);
		// Only an index inside the current slot list opens a name bubble above that slot; the slot
		// is remembered for the equip tip handler.
		if (num < this.StatisticsItemObjList.Count)
		{
			GameObject go = this.StatisticsItemObjList[num];
			string name = Global.GetString(TableManager.GetResourcesSettingByID(resourceId).Name);
			UiItemBubbleManager.CreateItemBubble(go, name, false, true, new Vector3(0f, 0.12f, 0f));
			this.lastSelectItem = go;
		}
	}

	private void OnSelectNormalItem(string param)
	{
		string[] array = param.Split(new char[]
		{
			'|'
		});
		int itemId = int.Parse(array[0]);
		int num = int.Parse(array[1]);
		if (num < this.StatisticsItemObjList.Count)
		{
			GameObject go = this.StatisticsItemObjList[num];
			string itemDescription = Global.GetString(TableManager.GetItemByID(itemId).Name);
			UiItemBubbleManager.CreateItemBubble(go, itemDescription, false, true, new Vector3(0f, 0.12f, 0f));
			this.lastSelectItem = go;
		}
	}

	private void OnSelectEquipItem(string param)
	{
		string equipId = param;
		if (this.lastSelectItem != null)
		{
			UiItemBubbleManager.IsHaveSameTarget(this.lastSelectItem);
		}
		// Shows the tip for the first equip whose uuid matches.
		for (int i = 0; i < BattleResult.Active.EquipItems.Count; i++)
		{
			EquipItem equipItem = BattleResult.Active.EquipItems[i];
			if (equipItem != null && equipItem.equipUuid == equipId)
			{
				UIEquipTips.Active.ShowEquip(equipItem);
				break;
			}
		}
	}

	private void ShowInfo()
	{
		// Opening the info panel mid-reveal first completes the reveal so the statistics are ready
		// when the panel is closed.
		if (this.ResultState == UiBattleResult.State.Statistics)
		{
			this.StepToStatisticsWaiting();
		}
		this.infoBtn.SetActive(false);
		this.statisticsBtn.SetActive(true);
		this.infoPanel.SetActive(true);
		this.Statistics.SetActive(false);
		this.StatisticsItemLoot.SetActive(false);
		foreach (Actor current in this.m_actorMapMyself)
		{
			current.gameObject.SetActive(false);
		}
		// The second troop button is hidden when a side fought with exactly one detail entry.
		this.leftTroop.transform.FindChild("Troop_Two").gameObject.SetActive(BattleScene.Active.myselfDetail.Count != 1);
		this.rightTroop.transform.FindChild("Troop_Two").gameObject.SetActive(BattleScene.Active.enemyDetail.Count != 1);
		TroopData myselfTroopData = TroopInfo.GetMyselfTroopData();
		List<Unit> list = new List<Unit>();
		// Map keys 0 and 1 are the troop slots; each is listed only if that unit actually took
		// part in the battle.
		if (myselfTroopData.m_ArmyUnitMap.ContainsKey(0) && BattleScene.Active.myselfUnit.Contains(myselfTroopData.m_ArmyUnitMap[0].id))
		{
			list.Add(myselfTroopData.m_ArmyUnitMap[0]);
		}
		if (myselfTroopData.m_ArmyUnitMap.ContainsKey(1) && BattleScene.Active.myselfUnit.Contains(myselfTroopData.m_ArmyUnitMap[1].id))
		{
			list.Add(myselfTroopData.m_ArmyUnitMap[1]);
		}
		if (list.Count > 0)
		{
			Unit unit = list[0];
			int mySelfPrefabID = GlobalFunction.GetMySelfPrefabID(TableManager.GetUnitAttributeByID(unit.id));
			Tab_ActorPrefab actorPrefabByID = TableManager.GetActorPrefabByID(mySelfPrefabID);
			GlobalFunction.ChangeSpriteAtlas(this.leftTroop.transform.FindChild("Troop_One/Check/Icon_Troop").GetComponent<UISprite>(), actorPrefabByID.Portrait);
			GlobalFunction.ChangeSpriteAtlas(this.leftTroop.transform.FindChild("Troop_One/Default/Icon_Troop").GetComponent<UISprite>(), actorPrefabByID.Portrait);
		}
		if (list.Count > 1)
		{
			Unit unit2 = list[1];
			int mySelfPrefabID2 = GlobalFunction.GetMySelfPrefabID(TableManager.GetUnitAttributeByID(unit2.id));
			Tab_ActorPrefab actorPrefabByID2 = TableManager.GetActorPrefabByID(mySelfPrefabID2);
			GlobalFunction.ChangeSpriteAtlas(this.leftTroop.transform.FindChild("Troop_Two/Check/Icon_Troop").GetComponent<UISprite>(), actorPrefabByID2.Portrait);
			GlobalFunction.ChangeSpriteAtlas(this.leftTroop.transform.FindChild("Troop_Two/Default/Icon_Troop").GetComponent<UISprite>(), actorPrefabByID2.Portrait);
		}
		GlobalFunction.ChangeSpriteAtlas(this.leftPanel.transform.FindChild("ALL/Hero/Portrait/Sprite").GetComponent<UISprite>(), myselfTroopData.heroData.m_headIcon);
		TroopData enemyTroopData = TroopInfo.GetEnemyTroopData();
		List<Unit> list2 = new List<Unit>();
		if (enemyTroopData.m_ArmyUnitMap.ContainsKey(0) && BattleScene.Active.enemyUnit.Contains(enemyTroopData.m_ArmyUnitMap[0].id))
		{
			list2.Add(enemyTroopData.m_ArmyUnitMap[0]);
		}
		if (enemyTroopData.m_ArmyUnitMap.ContainsKey(1) && BattleScene.Active.enemyUnit.Contains(enemyTroopData.m_ArmyUnitMap[1].id))
		{
			list2.Add(enemyTroopData.m_ArmyUnitMap[1]);
		}
		if (list2.Count > 0)
		{
			Unit unit3 = list2[0];
			// Enemy portraits go through the enemy prefab lookup, which also takes the unit's
			// model.
			Tab_ActorPrefab enemyActorPrefab = GlobalFunction.GetEnemyActorPrefab(TableManager.GetUnitAttributeByID(unit3.id), unit3.model);
			GlobalFunction.ChangeSpriteAtlas(this.rightTroop.transform.FindChild("Troop_One/Check/Icon_Troop").GetComponent<UISprite>(), enemyActorPrefab.Portrait);
			GlobalFunction.ChangeSpriteAtlas(this.rightTroop.transform.FindChild("Troop_One/Default/Icon_Troop").GetComponent<UISprite>(), enemyActorPrefab.Portrait);
		}
		if (list2.Count > 1)
		{
			Unit unit4 = list2[1];
			Tab_ActorPrefab enemyActorPrefab2 = GlobalFunction.GetEnemyActorPrefab(TableManager.GetUnitAttributeByID(unit4.id), unit4.model);
			GlobalFunction.ChangeSpriteAtlas(this.rightTroop.transform.FindChild("Troop_Two/Check/Icon_Troop").GetComponent<UISprite>(), enemyActorPrefab2.Portrait);
			GlobalFunction.ChangeSpriteAtlas(this.rightTroop.transform.FindChild("Troop_Two/Default/Icon_Troop").GetComponent<UISprite>(), enemyActorPrefab2.Portrait);
		}
		GlobalFunction.ChangeSpriteAtlas(this.rightPanel.transform.FindChild("ALL/Hero/Portrait/Sprite").GetComponent<UISprite>(), enemyTroopData.heroData.m_headIcon);
		// The panel opens in whole-army mode.
		this.SwitchToArmy();
	}

	private void ShowStatistcs()
	{
		this.infoBtn.SetActive(true);
		this.statisticsBtn.SetActive(false);
		this.infoPanel.SetActive(false);
		// Restores whichever blocks belong to the current state and replays the win or lose
		// animations on the display actors hidden by ShowInfo.
		if (this.ResultState == UiBattleResult.State.Items)
		{
			this.StatisticsItemLoot.SetActive(true);
			this.Statistics.SetActive(true);
		}
		else if (this.ResultState == UiBattleResult.State.Statistics || this.ResultState == UiBattleResult.State.StatisticsWaiting)
		{
			this.Statistics.SetActive(true);
		}
		foreach (Actor current in this.m_actorMapMyself)
		{
			current.gameObject.SetActive(true);
			if (BattleResult.Active.m_isWin)
			{
				current.m_actionManager.Play(Global.ActionWinStart);
				current.m_actionManager.PlayQueuedLoop(Global.ActionWinLoop);
			}
			else
			{
				current.m_actionManager.Play(Global.ActionLoseStart);
				current.m_actionManager.PlayQueuedLoop(Global.ActionLoseLoop);
			}
		}
	}

	private void SwitchToUnit()
	{
		this.isShowUnit = true;
		this.switchUnitBtnL.SetActive(false);
		this.switchUnitBtnR.SetActive(false);
		this.switchArmyBtnL.SetActive(true);
		this.switchArmyBtnR.SetActive(true);
		ActiveAnimation.Play(this.leftPanel.animation, "CI_Hero_Hide", AnimationOrTween.Direction.Forward);
		ActiveAnimation.Play(this.rightPanel.animation, "CI_Hero_Hide_R", AnimationOrTween.Direction.Forward);
		this.titleLabel.text = Global.GetString(796);
		// Unit mode starts with the first troop selected on both sides.
		this.InitUnitDetail();
	}

	private void SwitchToArmy()
	{
		this.isShowUnit = false;
		this.switchUnitBtnL.SetActive(true);
		this.switchUnitBtnR.SetActive(true);
		this.switchArmyBtnL.SetActive(false);
		this.switchArmyBtnR.SetActive(false);
		this.titleLabel.text = Global.GetString(795);
		// The show animation depends on which troop was last selected on each side.
		if (this.leftUnitIndex == 0)
		{
			ActiveAnimation.Play(this.leftPanel.animation, "CI_Hero_Show", AnimationOrTween.Direction.Forward);
		}
		else
		{
			ActiveAnimation.Play(this.leftPanel.animation, "CI_Hero_Show2", AnimationOrTween.Direction.Forward);
		}
		if (this.rightUnitIndex == 0)
		{
			ActiveAnimation.Play(this.rightPanel.animation, "CI_Hero_Show_R", AnimationOrTween.Direction.Forward);
		}
		else
		{
			ActiveAnimation.Play(this.rightPanel.animation, "CI_Hero_Show2_R", AnimationOrTween.Direction.Forward);
		}
		this.RefreshDetailInfo();
	}

	private void RefreshDetailInfo()
	{
		if (this.isShowUnit)
		{
			// Unit mode compares the selected troop on each side, indexing the scene's detail
			// lists directly.
			this.RefreshDetailInfo(BattleScene.Active.myselfDetail[this.leftUnitIndex], BattleScene.Active.enemyDetail[this.rightUnitIndex]);
		}
		else
		{
			BattleDetail battleDetail = new BattleDetail();
			BattleDetail battleDetail2 = new BattleDetail();
			// Army mode sums every detail per side with BattleDetail's + operator, starting from
			// an empty detail.
			foreach (BattleDetail current in BattleScene.Active.myselfDetail)
			{
				battleDetail += current;
			}
			foreach (BattleDetail current2 in BattleScene.Active.enemyDetail)
			{
				battleDetail2 += current2;
			}
			this.RefreshDetailInfo(battleDetail, battleDetail2);
		}
	}

	private void RefreshDetailInfo(BattleDetail leftDetail, BattleDetail rightDetail)
	{
		// Restarts the bar tween, replacing any tween still running. The seven bars must exist
		// under infoGrid with these names.
		this.detailAnimList.Clear();
		this.updateDetailTime = 0f;
		this.UpdateInfoAnim(this.infoGrid.transform.FindChild("Info_Bar_1"), leftDetail.trueDamage, rightDetail.trueDamage);
		this.UpdateInfoAnim(this.infoGrid.transform.FindChild("Info_Bar_2"), leftDetail.critDamage, rightDetail.critDamage);
		this.UpdateInfoAnim(this.infoGrid.transform.FindChild("Info_Bar_3"), leftDetail.takeDamage, rightDetail.takeDamage);
		this.UpdateInfoAnim(this.infoGrid.transform.FindChild("Info_Bar_4"), leftDetail.damageReduction, rightDetail.damageReduction);
		this.UpdateInfoAnim(this.infoGrid.transform.FindChild("Info_Bar_5"), leftDetail.gotSP, rightDetail.gotSP);
		this.UpdateInfoAnim(this.infoGrid.transform.FindChild("Info_Bar_6"), leftDetail.astrictCount, rightDetail.astrictCount);
		this.UpdateInfoAnim(this.infoGrid.transform.FindChild("Info_Bar_7"), leftDetail.dodge, rightDetail.dodge);
	}

	private void UpdateInfoAnim(Transform trans, float leftNum, float rightNum)
	{
		float result;
		// The tween starts from the numbers currently shown; text that fails to parse counts as 0,
		// so the first open animates up from zero.
		float.TryParse(trans.FindChild("Label_Left").GetComponent<UILabel>().text, out result);
		float result2;
		float.TryParse(trans.FindChild("Label_Right").GetComponent<UILabel>().text, out result2);
		this.detailAnimList.Add(new UiBattleResult.DetailAnim(result, result2, leftNum, rightNum, trans));
	}

	private void UpdateInfo(Transform trans, float leftNum, float rightNum, float sliderValue)
	{
		trans.FindChild("Label_Left").GetComponent<UILabel>().text = leftNum.ToString("0");
		trans.FindChild("Label_Right").GetComponent<UILabel>().text = rightNum.ToString("0");
		trans.GetComponent<UISlider>().sliderValue = sliderValue;
	}

	private void UpdateDetailAnim()
	{
		if (this.detailAnimList.Count > 0 && this.updateDetailTime < this.maxUdateDetailTime)
		{
			this.updateDetailTime += Time.deltaTime;
			// Elapsed time is clamped to maxUdateDetailTime, so the last frame lands exactly on
			// the end values and the tween then stops.
			this.updateDetailTime = ((this.updateDetailTime <= this.maxUdateDetailTime) ? this.updateDetailTime : this.maxUdateDetailTime);
			foreach (UiBattleResult.DetailAnim current in this.detailAnimList)
			{
				float num = 0f;
				float num2 = 0f;
				// The slider shows the left share of the total, or 0.5 when both are zero.
				// Example: left 300 and right 100 give 0.75.
				if (current.startNum1 + current.startNum2 == 0f)
				{
					num = 0.5f;
				}
				else
				{
					num = current.startNum1 / (current.startNum1 + current.startNum2);
				}
				if (current.endNum1 + current.endNum2 == 0f)
				{
					num2 = 0.5f;
				}
				else
				{
					num2 = current.endNum1 / (current.endNum1 + current.endNum2);
				}
				float t = this.updateDetailTime / this.maxUdateDetailTime;
				this.UpdateInfo(current.trans, Mathf.Lerp(current.startNum1, current.endNum1, t), Mathf.Lerp(current.startNum2, current.endNum2, t), Mathf.Lerp(num, num2, t));
			}
		}
	}

	private void InitUnitDetail()
	{
		this.leftUnitIndex = 0;
		this.rightUnitIndex = 0;
		this.RefreshDetailInfo();
	}

	private void ActiveTroopBtn(Transform trans, bool isActive)
	{
		trans.FindChild("Check").gameObject.SetActive(isActive);
		trans.FindChild("Default").gameObject.SetActive(!isActive);
	}

	/// <summary>
	/// Toggles the left side between its two troops in unit mode, only when it has at least two
	/// details.
	/// </summary>
	private void OnLeftUnit()
	{
		if (this.isShowUnit)
		{
			if (BattleScene.Active.myselfDetail.Count >= 2)
			{
				if (this.leftUnitIndex == 0)
				{
					ActiveAnimation.Play(this.leftTroop.animation, "CI_Troop_Change_1to2", AnimationOrTween.Direction.Forward);
					this.ActiveTroopBtn(this.leftTroop.transform.FindChild("Troop_One"), false);
					this.ActiveTroopBtn(this.leftTroop.transform.FindChild("Troop_Two"), true);
					this.leftUnitIndex = 1;
				}
				else
				{
					ActiveAnimation.Play(this.leftTroop.animation, "CI_Troop_Change_2to1", AnimationOrTween.Direction.Forward);
					this.ActiveTroopBtn(this.leftTroop.transform.FindChild("Troop_One"), true);
					this.ActiveTroopBtn(this.leftTroop.transform.FindChild("Troop_Two"), false);
					this.leftUnitIndex = 0;
				}
				this.RefreshDetailInfo();
			}
		}
	}

	private void OnRightUnit()
	{
		if (this.isShowUnit)
		{
			if (BattleScene.Active.enemyDetail.Count >= 2)
			{
				if (this.rightUnitIndex == 0)
				{
					ActiveAnimation.Play(this.rightTroop.animation, "CI_Troop_Change_1to2_R", AnimationOrTween.Direction.Forward);
					this.ActiveTroopBtn(this.rightTroop.transform.FindChild("Troop_One"), false);
					this.ActiveTroopBtn(this.rightTroop.transform.FindChild("Troop_Two"), true);
					this.rightUnitIndex = 1;
				}
				else
				{
					ActiveAnimation.Play(this.rightTroop.animation, "CI_Troop_Change_2to1_R", AnimationOrTween.Direction.Forward);
					this.ActiveTroopBtn(this.rightTroop.transform.FindChild("Troop_One"), true);
					this.ActiveTroopBtn(this.rightTroop.transform.FindChild("Troop_Two"), false);
					this.rightUnitIndex = 0;
				}
				this.RefreshDetailInfo();
			}
		}
	}

	private void OpenInviteUI()
	{
	}

	private void OpenShareUI()
	{
	}

	private void HideFacebookButton()
	{
		UiShare.HideFacebookButton(this.FacebookInviteButton);
		UiShare.HideFacebookButton(this.FacebookShareButton);
	}

	private void RefreshLose()
	{
		// The defeat block is hidden for wins and for ladder battles. Otherwise it sits at a
		// position that depends on whether a retry is possible and shows one tip.
		if (BattleResult.Active && BattleResult.Active.m_isWin || SlgManager.isLadderBattle)
		{
			this.loseObj.SetActive(false);
		}
		else
		{
			this.loseObj.SetActive(true);
			if (UiBattleResult.CanRetryBattle())
			{
				this.loseObj.transform.position = this.retryLoseNode.transform.position;
			}
			else
			{
				this.loseObj.transform.position = this.noRetryLoseNode.transform.position;
			}
			for (int i = 0; i < this.loseShowList.Count; i++)
			{
				// Shows only the tip at the static index, then advances it with wraparound.
				// Example with three tips: successive defeats show 0, 1, 2, 0.
				this.loseShowList[i].SetActive(UiBattleResult.loseShowIndex == i);
			}
			if (++UiBattleResult.loseShowIndex >= this.loseShowList.Count)
			{
				UiBattleResult.loseShowIndex = 0;
			}
		}
	}

	/// <summary>
	/// Holds one bar's start and end values for both sides; UpdateDetailAnim interpolates them into
	/// the bar's labels and slider.
	/// </summary>
	private class DetailAnim
	{
		public float startNum1;

		public float startNum2;

		public float endNum1;

		public float endNum2;

		public Transform trans;

		public DetailAnim(float _startNum1, float _startNum2, float _endNum1, float _endNum2, Transform _trans)
		{
			this.startNum1 = _startNum1;
			this.startNum2 = _startNum2;
			this.endNum1 = _endNum1;
			this.endNum2 = _endNum2;
			this.trans = _trans;
		}
	}

	/// <summary>
	/// Order is relied on: SetHeroExpObj treats any state from HeroLvUp on as after the level-ups.
	/// </summary>
	public enum State
	{
		None,
		Statistics,
		StatisticsWaiting,
		Force,
		HeroLvUp,
		Items
	}
}
