/*
 * Shows the progress and result panel of a PVE exploration: gold and metal gathered with their
 * bonus part, equipment found, win, fail or retreat buttons, and the current map-atlas quest.
 * InitUIData first turns the player's privileges into flags, then ShowProgressData refreshes
 * resources, finish state, items and quest panel in that order. UpdateAmryAndResData must run
 * before UpdateItem, because it stores the resData that UpdateItem reads. Item slots are pooled in
 * itemList and reused by hiding and reactivating them. The button handlers toggle the retreat
 * warning, and OnConfirmQuit reports the outcome to analytics before leaving the scene.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using VelbeRio.Table;

public class UIExploreProgressControl : UIControl {

	public WalnutUiStructure		questWus;
	public GameObject coinIcon;
	public GameObject metalIcon;
	public UIGrid resGrid;
	public GameObject Progress_2_Loot;
	public GameObject retreatWarning;
	public GameObject cancelBtn;
	public GameObject exploreFinishedIcon;
	public GameObject exploreFinishedBtn;
	public GameObject exploreFinishedShining;
	public GameObject retreatBtn;
	public GameObject failBtn;
	public GameObject winBtn;
	public UIGrid itemGrid;
	public GameObject itemInst;
	public UISprite maidIcon;

	private ActiveAnimation finishAnim;
	private GameObject uiFire;
	private GameObject uiFire2;
	private bool isFinishedStart;
	private SlgManager.ExploreResData resData;
	/// <summary>
	/// Pool of item slots; Awake seeds it with the itemInst template, so the template itself is the
	/// first slot reused.
	/// </summary>
	private List<GameObject> itemList = new List<GameObject>();
	private string amryNumPath = "Num";
	/// <summary>
	/// Name of the child under each resource icon that holds its count label.
	/// </summary>
	private string resNumPath = "Num";
	private string uiFirePath = "NGUI/Dynamic/fire_work";

	public GameObject[]			lordExpIcons;
	public GameObject[]			armyExpIcons;
	public GameObject[]			lordExpVipIcons;
	public GameObject[]			armyExpVipIcons;
	public GameObject[]			resourceVipIcons;

	private bool					armyExpPrivilege;
	private bool					lordExpPrivilege;
	private bool					resourcePrivilege;
	private bool					itemPrivilege;
	private string					lordExpVipColor = string.Empty;
	private string					armyExpVipColor = string.Empty;
	private string					resourceVipColor = string.Empty;
	private string					itemVipColor = string.Empty;

	private void Awake()
	{
		// The Contains check keeps the template from appearing twice in the pool.
		if(!itemList.Contains(itemInst))
			itemList.Add(itemInst);
		lordExpPrivilege = false;
		armyExpPrivilege = false;
	}

	public override void InitUIData (int functionId, int param)
	{
		base.InitUIData (functionId, param);
		
		// A privilege counts as held when the highest privilege id found for its type is above
		// zero.
		lordExpPrivilege = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId( PlayerPrivilege.PrivilegeType.LordExp ) > 0;
		lordExpVipColor = lordExpPrivilege ? GlobalFunction.GetGreenColorString() : string.Empty;
		
		armyExpPrivilege = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId( PlayerPrivilege.PrivilegeType.ArmyExp ) > 0;
		armyExpVipColor = armyExpPrivilege ? GlobalFunction.GetGreenColorString() : string.Empty;
		
		resourcePrivilege = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId( PlayerPrivilege.PrivilegeType.PveRes ) > 0;
		resourceVipColor = resourcePrivilege ? GlobalFunction.GetGreenColorString() : string.Empty;
		
		itemPrivilege = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId( PlayerPrivilege.PrivilegeType.PveItem ) > 0;
		itemVipColor = itemPrivilege ? GlobalFunction.GetGreenColorString() : string.Empty;
		
		NGUITools.SetActive(Progress_2_Loot, true);
		ShowProgressData();
		
		// Army and lord exp each show either the plain icon set or the VIP set, never both;
		// resources have only a VIP set to toggle.
		foreach(GameObject tgo in armyExpIcons){
			NGUITools.SetActive(tgo, !armyExpPrivilege);
		}
		
		foreach(GameObject tgo in armyExpVipIcons){
			NGUITools.SetActive(tgo, armyExpPrivilege);
		}
		
		foreach(GameObject tgo in lordExpIcons){
			NGUITools.SetActive(tgo, !lordExpPrivilege);
		}
		
		foreach(GameObject tgo in lordExpVipIcons){
			NGUITools.SetActive(tgo, lordExpPrivilege);
		}
		
		foreach(GameObject tgo in resourceVipIcons){
			NGUITools.SetActive(tgo, resourcePrivilege);
		}
	}

	private void Update()
	{
	}

	private void ShowProgressData()
	{
		UpdateAmryAndResData();
		UpdateFinished();
		UpdateItem();
		UpdateQuestPanel();
	}

	private void UpdateAmryAndResData()
	{
		// Replaced on every refresh; UpdateItem and PlayEquipAlpha read equipList from this
		// snapshot.
		resData = SlgManager.GetExploreChangedData();
		
		foreach(PlayerRes.RES_TYPE key in resData.resList.Keys)
		{
			// Bonus part of this resource, keyed by the enum's int value; stays 0 when the
			// dictionary has no entry.
			int extra = 0;
			if(SlgManager.pveExtraResData.ContainsKey((int)key))
			{
				extra = SlgManager.pveExtraResData[(int)key];
			}
			
			switch(key)
			{
			case PlayerRes.RES_TYPE.GOLD:
				// Shows base and bonus separately in NGUI color markup, e.g. a total of 120 with
				// extra 20 gives "100[33FF00]+20[-]"; with no bonus it reads "120[33FF00]+0[-]"
				// and the Up arrow is hidden.
				coinIcon.transform.FindChild(resNumPath).GetComponent<UILabel>().text = string.Format("{0}[33FF00]+{1}[-]", resData.resList[key] - extra, extra);
				coinIcon.transform.FindChild("Up").gameObject.SetActive(extra>0);
				break;
			case PlayerRes.RES_TYPE.EXP:
				// The remaining resource types have no display on this panel.
				break;
			case PlayerRes.RES_TYPE.LORD_EXP:
				break;
			case PlayerRes.RES_TYPE.STONE:
				break;
			case PlayerRes.RES_TYPE.WOOD:
				break;
			case PlayerRes.RES_TYPE.METAL:
				metalIcon.transform.FindChild(resNumPath).GetComponent<UILabel>().text = string.Format("{0}[33FF00]+{1}[-]", resData.resList[key] - extra, extra);
				metalIcon.transform.FindChild("Up").gameObject.SetActive(extra>0);
				break;
			}
		}
		// Asks the grid to lay out its children again on its next update.
		resGrid.repositionNow = true;
	}

	private void UpdateFinished()
	{
		// Picks one of three states: exploration over (win button), all own armies routed (fail
		// button), or still running (retreat and cancel buttons). Each state sets its own maid
		// sprite.
		if(SlgManager.CheckExploreAllOver(false))
		{
			GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
			GlobalFunction.GetSoundManager().PlaySoundEffect("UI_maid_happy");
			exploreFinishedIcon.transform.parent.gameObject.SetActive(true);
			
			retreatBtn.SetActive(false);
			winBtn.SetActive(true);
			failBtn.SetActive(false);
			cancelBtn.SetActive(false);

			VelbeRio.Table.Tab_Map map = TableManager.GetMapByID(SlgManager.PVE_MAP_ID);
			string mapname = Global.GetString(TableManager.GetMapTempletByID(map.MapTempletID).MapName);
			GlobalFunction.ChangeSpriteAtlas(maidIcon , 2100);
		}
		else
		{

			if(SlgGame.Active.CheckMyArmiesAllRout())
			{
				GlobalFunction.ChangeSpriteAtlas(maidIcon , 2101);
				retreatBtn.SetActive(false);
				winBtn.SetActive(false);
				failBtn.SetActive(true);
				cancelBtn.SetActive(false);
			}else{
				retreatBtn.SetActive(true);
				winBtn.SetActive(false);
				failBtn.SetActive(false);
				GlobalFunction.ChangeSpriteAtlas(maidIcon , 2102);
				cancelBtn.SetActive(true);
			}

			exploreFinishedIcon.transform.parent.gameObject.SetActive(false);
		}
	}

	private void UpdateItem()
	{
		// All slots are hidden first, so reactivation walks the pool from the start and item i
		// lands in pool slot i.
		HideItems();
		for (int i = 0; i < resData.equipList.Count; i++) {
			string id = resData.equipList[i];
			GameObject go = AddNewItem(id);
			// Slots are named by index with two digits, e.g. index 3 becomes "03".
			go.name = i.ToString("00");
			// The uuid gives the owned item; its table id then gives the icon and the rank used
			// for the frame color.
			EquipItem item = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(id);
			Tab_Item equip = TableManager.GetItemByID(item.id);
			
			int png_id = equip.HaveIcon;
			GlobalFunction.ChangeSpriteAtlas(go.transform.FindChild("Item_Icon").GetComponent<UISprite>(), png_id);
			UISprite Equip_Frame = go.transform.FindChild("Equip_Frame/Equip_Frame").GetComponent<UISprite>();
			UIEquipment.SetSpriteColorByRank(item, Equip_Frame);
		}
		// Laid out once after all slots are active; the draggable panel is reset so the list
		// starts at its first entry.
		itemGrid.Reposition();
		itemGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
	}

	private void StartEquipAlpha()
	{
		StartCoroutine(PlayEquipAlpha());
	}

	private IEnumerator PlayEquipAlpha()
	{
		// Relies on UpdateItem having filled the first count slots of itemList in order.
		int count = resData.equipList.Count;
		for(int i = 0; i < count; ++i)
		{
			GameObject go = itemList[i];
			TweenAlpha ta = go.GetComponent<TweenAlpha>();
			ta.alpha = 0f;
		}
		
		// Hides every item, waits 0.5 s, then fades them in one by one 0.4 s apart, so with 3
		// items the fades start at 0.5, 0.9 and 1.3 s.
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < count; ++i)
		{
			GameObject go = itemList[i];
			TweenAlpha ta = go.GetComponent<TweenAlpha>();
			ta.alpha = 0f;
			ta.FadeIn();
			
			yield return new WaitForSeconds(0.4f);
		}
		
		yield return null;
	}

	private GameObject AddNewItem(string id)
	{
		return AddNewItem(id, itemList, itemInst);
	}

	/// <summary>
	/// Reuses the first inactive slot; if there is none, clones inst under the same parent, resets
	/// its scale after reparenting and adds it to the list. strParam carries the uuid that
	/// OnClickItem receives.
	/// </summary>
	private GameObject AddNewItem(string id, List<GameObject> list, GameObject inst)
	{
		foreach(GameObject tgo in list) {
			if(!tgo.activeSelf)
			{
				tgo.SetActive(true);
				tgo.GetComponent<UIButtonMessage>().strParam = id.ToString();
				return tgo;
			}
		}
		
		GameObject temp = (GameObject)Instantiate(inst);
		temp.name = id.ToString();
		temp.transform.parent = inst.transform.parent;
		temp.transform.localScale = Vector3.one;
		list.Add(temp);
		temp.GetComponent<UIButtonMessage>().strParam = id.ToString();
		return temp;
	}

	private void HideItems()
	{
		foreach(GameObject tgo in itemList) {
			tgo.SetActive(false);
		}
	}

	private void UpdateFinishedAnim()
	{
		// Runs its body once after the finish animation stops: finalizes it, clears the flag,
		// shows the shining and destroys any fireworks.
		if(isFinishedStart && !finishAnim.isPlaying)
		{
			finishAnim.Finish();
			isFinishedStart = false;
			exploreFinishedShining.SetActive(true);
			
			if(uiFire != null)
			{
				Destroy(uiFire);
			}
			
			if(uiFire2 != null)
			{
				Destroy(uiFire2);
			}
		}
	}

	private void UpdateQuestPanel()
	{
		// Every quest widget is fetched by name from questWus.
		GameObject questFrameFinished = questWus.GetObj<GameObject>("FrameFinished");
		GameObject questFrameUnFinished = questWus.GetObj<GameObject>("FrameUnFinished");
		UILabel progress = questWus.GetObj<UILabel>("Progress");
		GameObject noQuest = questWus.GetObj<GameObject>("free");
		GameObject icon = questWus.GetObj<GameObject>("unfinishedIcon");
		UILabel unfinishedDialog = questWus.GetObj<UILabel>("unfinishedDialog");
		UILabel finishedDialog = questWus.GetObj<UILabel>("finishedDialog");
		UILabel unfinishedName = questWus.GetObj<UILabel>("unfinishedName");
		UILabel finishedName = questWus.GetObj<UILabel>("finishedName");
		PlayerMission playerMission = LobbyNetworkManager.playerMission;
		Tab_MapAtlas atlas = TableManager.GetMapAtlasByID(SlgManager.PVE_ATLARS_ID);
		bool ctrl = true;
		// The first task in atlas order that is open or waiting for collection fills the panel,
		// and the loop stops there.
		for(int index = 0; index < atlas.GetTaskCount(); index++)
		{
			int task = atlas.GetTaskbyIndex(index);
			if(playerMission.IsOpening(task) || playerMission.IsWaitingCollect(task))
			{
				Tab_TaskList taskList = TableManager.GetTaskListByID(task);
				if(taskList != null)
				{
					// The finished frame shows the description with its color markup stripped.
					finishedDialog.text = GlobalFunction.GetNameWithoutColor(Global.GetString(taskList.Desc));
					unfinishedDialog.text = Global.GetString(taskList.Desc);
					finishedName.text = Global.GetString(taskList.Name);
					unfinishedName.text = Global.GetString(taskList.Name);
					noQuest.SetActive(false);
					// A task waiting for collection shows the finished frame; an open one shows
					// the unfinished frame and its icon.
					if(playerMission.IsWaitingCollect(task) )
					{
						questFrameFinished.SetActive(true);
						questFrameUnFinished.SetActive(false);
					}
					else
					{
						questFrameFinished.SetActive(false);
						questFrameUnFinished.SetActive(true);
						icon.SetActive(true);
					}
				}
				// The progress label is shown only when the matching task sits at index 1.
				if(index == 1)
				{
					progress.gameObject.SetActive(true);
					progress.text = Global.GetString(taskList.ProgressBar);
				}
				else
				{
					progress.gameObject.SetActive(false);
				}
				ctrl = false;
				break;
			}
		}
		
		// ctrl is still true only when no task matched; the atlas finish description then fills
		// both dialogs.
		if(ctrl)
		{
			finishedDialog.text = Global.GetString(atlas.FinishDesc);
			unfinishedDialog.text = Global.GetString(atlas.FinishDesc);
			questFrameFinished.SetActive(false);
			questFrameUnFinished.SetActive(true);
			noQuest.SetActive(true);
			icon.SetActive(false);
			progress.gameObject.SetActive(false);
		}
	}

	public void OnClickItem(string id)
	{
		EquipItem item = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(id);
		UIEquipTips.Active.ShowEquip(item);
	}

	public void CloseProgress()
	{
		// Restores the cancel button before asking the UI manager to close PVEResultUI.
		cancelBtn.SetActive(true);
		GlobalFunction.GetUIManager().CloseUI(UIInfo.PVEResultUI, true);
	}
	
	public override void ReleaseUIData ()
	{
		base.ReleaseUIData ();
		
		// Hides the warning and destroys any fireworks, clearing the references.
		retreatWarning.SetActive(false);
		
		Destroy(uiFire);
		uiFire = null;
		Destroy(uiFire2);
		uiFire2 = null;
	}

	public void OnRetreat()
	{
		// Shows the retreat warning and hides cancel; OnCancel reverses both.
		retreatWarning.SetActive(true);
		cancelBtn.SetActive(false);
	}

	public void OnConfirmQuit(string strPara)
	{
		// "complete", "fail" and "quit" each map to an analytics call; any other string skips
		// analytics but still leaves the scene.
		if(strPara.Equals("complete"))
		{
			AnalyticsManager.LevelComplete();
		}
		else if(strPara.Equals("fail"))
		{
			AnalyticsManager.LevelFail("wipeout");
		}
		else if(strPara.Equals("quit"))
		{
			AnalyticsManager.LevelFail("quit");
		}

		SlgManager.PveToMyselfScene();
	}

	public void OnCancel()
	{
		retreatWarning.SetActive(false);
		cancelBtn.SetActive(true);
	}
}
