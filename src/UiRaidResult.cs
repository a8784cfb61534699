/*
 * Shows the end-of-raid screen. The static RaidReusltType picks the victory or defeat layout and
 * the defeat reason. The loot, equipment reward, player name and per-army kill and loss counts are
 * read from static state in LobbyNetworkManager and SlgManager. InitUIData hides the share button
 * and calls Refresh, which reuses pooled hero rows and reveals the OK button two seconds later.
 * CloseRaidResult picks the exit path based on whether a Spawner is active and whether the
 * tutorial is finished.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UiRaidResult : UIControl
{
	public enum EndType
	{
		Win,
		TimeOut,
		Retreat,
		AllDie
	}

	public static UiRaidResult Active;

	/// <summary>
	/// Read by Refresh on each InitUIData; any value other than Win shows the defeat layout.
	/// </summary>
	public static EndType RaidReusltType = EndType.TimeOut;

	public GameObject BgVictory;

	public GameObject BgDefeat;

	public UILabel PlayerName;

	public UIGrid HeroGrid;

	public GameObject HeroItem;

	public UILabel GoldNumber;

	public UILabel MetalNumber;

	public UISprite EquipIcon;

	public UILabel EquipName;

	public UILabel EquipValue;

	public UISprite EquipFrame;

	public GameObject ButtonOk;

	/// <summary>
	/// Pooled hero rows cloned from HeroItem; rows beyond the current army count stay hidden.
	/// </summary>
	private List<GameObject> HeroRuntimeItems = new List<GameObject>();

	public GameObject Bg_Loot;

	public GameObject Reward_Item_Win;

	public GameObject Reward_Item_Fail;

	public GameObject Reward_Res1_Win;

	public GameObject Reward_Res2_Win;

	public GameObject Reward_Res_Fail;

	public GameObject Fail_Reason;

	public GameObject Fail_Reason_TimeOut;

	public GameObject Fail_Reason_AllDie;

	public GameObject Fail_Reason_Retreat;

	public GameObject FacebookButton;

	public override void InitUIData(int fhId, int dbIndex)
	{
		base.InitUIData(fhId, dbIndex);
		HideFacebookButton();
		Refresh();
	}

	public override void ReleaseMemory()
	{
		Active = null;
	}

	public override void ReleaseUIData()
	{
		base.ReleaseUIData();
	}

	private void Start()
	{
		// Set when Unity first runs Start and cleared in ReleaseMemory.
		Active = this;
	}

	private void Refresh()
	{
		if (RaidReusltType == EndType.Win)
		{
			BgVictory.SetActive(true);
			BgDefeat.SetActive(false);
			Bg_Loot.SetActive(true);
			// In a win, the item reward row shows only when an equipment item was looted;
			// otherwise the failed-item row takes its place.
			Reward_Item_Win.SetActive(LobbyNetworkManager.raidEquipItem != null);
			Reward_Item_Fail.SetActive(LobbyNetworkManager.raidEquipItem == null);
			Reward_Res1_Win.SetActive(true);
			Reward_Res2_Win.SetActive(true);
			Reward_Res_Fail.SetActive(false);
			Fail_Reason.SetActive(false);
		}
		else
		{
			BgVictory.SetActive(false);
			BgDefeat.SetActive(true);
			Bg_Loot.SetActive(false);
			Reward_Item_Win.SetActive(false);
			Reward_Item_Fail.SetActive(true);
			Reward_Res1_Win.SetActive(false);
			Reward_Res2_Win.SetActive(false);
			Reward_Res_Fail.SetActive(true);
			Fail_Reason.SetActive(true);
			Fail_Reason_TimeOut.SetActive(false);
			Fail_Reason_AllDie.SetActive(false);
			Fail_Reason_Retreat.SetActive(false);
			// All reasons were hidden above, so only the reason for this end type is shown.
			if (RaidReusltType == EndType.Retreat)
			{
				Fail_Reason_Retreat.SetActive(true);
			}
			else if (RaidReusltType == EndType.TimeOut)
			{
				Fail_Reason_TimeOut.SetActive(true);
			}
			else if (RaidReusltType == EndType.AllDie)
			{
				Fail_Reason_AllDie.SetActive(true);
			}
		}
		PlayerName.text = LobbyNetworkManager.playerInfo.GetNickName();
		GoldNumber.text = LobbyNetworkManager.enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.GOLD).ToString();
		MetalNumber.text = LobbyNetworkManager.enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.METAL).ToString();
		if (LobbyNetworkManager.raidEquipItem != null)
		{
			Tab_Item itemByID = VelbeRio.Table.TableManager.GetItemByID(LobbyNetworkManager.raidEquipItem.id);
			GlobalFunction.ChangeSpriteAtlas(EquipIcon, itemByID.HaveIcon);
			EquipName.text = Global.GetString(itemByID.Name);
			EquipValue.text = string.Format(Global.GetString(24312), LobbyNetworkManager.raidEquipItem.GetScore());
			// The equipment frame and name are both tinted with the rank colour.
			Color equipColorByRank = UIEquipment.GetEquipColorByRank(LobbyNetworkManager.raidEquipItem.rank);
			EquipFrame.color = equipColorByRank;
			EquipName.color = equipColorByRank;
		}
		for (int i = 0; i < HeroRuntimeItems.Count; i++)
		{
			HeroRuntimeItems[i].SetActive(false);
		}
		// The template is active only while cloning, so clones start active.
		HeroItem.SetActive(true);
		for (int j = 0; j < LobbyNetworkManager.playerArmy.GetArmyNum(); j++)
		{
			GameObject gameObject;
			if (j < HeroRuntimeItems.Count)
			{
				gameObject = HeroRuntimeItems[j];
				gameObject.SetActive(true);
			}
			else
			{
				gameObject = NGUITools.AddChild(HeroGrid.gameObject, HeroItem, false);
				HeroRuntimeItems.Add(gameObject);
			}
			// Rows are named with a two-digit index, e.g. HeroItem_03 for j = 3.
			gameObject.name = $"{HeroItem.name}_{j:D2}";
			WalnutUiStructure component = gameObject.GetComponent<WalnutUiStructure>();
			UISprite obj = component.GetObj<UISprite>("heroportrait");
			// GetArmy takes a 1-based number, while the SlgManager kill and loss arrays are
			// 0-based, so row j pairs army j+1 with entry j.
			GlobalFunction.ChangeSpriteAtlas(obj, LobbyNetworkManager.playerArmy.GetArmy(j + 1).m_newHero.PortraitId);
			UILabel obj2 = component.GetObj<UILabel>("killnum");
			obj2.text = SlgManager.m_unitKillCountByArmy[j].ToString();
			UILabel obj3 = component.GetObj<UILabel>("lostnum");
			obj3.text = SlgManager.m_unitLostCountByArmy[j].ToString();
		}
		HeroItem.SetActive(false);
		HeroGrid.repositionNow = true;
		ButtonOk.SetActive(false);
		// Clears any pending ShowButtonOk from an earlier Refresh, so the button appears two
		// seconds after the latest one.
		CancelInvoke();
		Invoke("ShowButtonOk", 2f);
	}

	private void ShowButtonOk()
	{
		ButtonOk.SetActive(true);
	}

	private void CloseRaidResult()
	{
		// The bool cast is Unity's object check, which is false when Spawner.Active is null or
		// destroyed. With a spawner, the world-map flag follows tutorial completion before the
		// scene ends.
		if ((bool)Spawner.Active)
		{
			if (!Tutorial.TutorialFinished())
			{
				SlgManager.Is_NeedOpenWorldMap = false;
			}
			else
			{
				SlgManager.Is_NeedOpenWorldMap = true;
			}
			Spawner.Active.EndScene();
		}
		else if (!Tutorial.TutorialFinished())
		{
			SlgManager.SpawnerGotoSlgMap();
		}
		else
		{
			GlobalFunction.GetUIManager().CloseUI(UIInfo.UIBASE_RAID_RESULT, true);
			GlobalFunction.GetUIManager().SetUIActive(7, 0, UIInfo.UIFeature_World_Map_UI, false, true);
		}
	}

	private void OnShowEquip()
	{
		if (LobbyNetworkManager.raidEquipItem != null)
		{
			UIEquipTips.Active.ShowEquip(LobbyNetworkManager.raidEquipItem);
		}
	}

	private void OpenShareUI()
	{
	}

	private void HideFacebookButton()
	{
		UiShare.HideFacebookButton(FacebookButton);
	}
}
