/*
 * Queues unlock notifications and shows them one at a time in a single message panel. Show appends
 * to the static showList, marks the unlock as new through RecodeNew and calls CheckShowUI.
 * CheckShowUI opens the screen and pops the first item when nothing is showing. ShowUnlcok
 * activates one child panel, fills it and starts PlayAnim, which hides the message after five
 * seconds. CloseUI then shows the next item or closes the screen. Items queued while no instance
 * exists wait until a later CheckShowUI call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using static DataTables;
using VelbeRio.Table;

public class UiUnlockMessage : UIControl
{
    public Animation AppearAnim;
    /// <summary>
    /// Each value selects one GameObject field below and one Init method in ShowUnlcok. Its int
    /// value is the key passed to PlayerSetting.SetUnlockIsNew, so reordering members changes those
    /// numbers.
    /// </summary>
    public enum UnlockType
    {
        Hero,
        Troop,
        Vip,
        GoldMine,
        AncientTower,
        BossRush,
        Raid,
        NvN,
        NewHeroSlot,
        Friend,
        Turret,
        CureFountain,
        HeroLv,
        HeroSkill,
        HeroAttribute,
        Ladder
    }
    /// <summary>
    /// One child panel per UnlockType. Every field must be assigned, since SetGameOjbectActive
    /// calls SetActive on all of them.
    /// </summary>
    public GameObject Hero;
    public GameObject Troop;
    public GameObject Vip;
    public GameObject GoldMine;
    public GameObject AncientTower;
    public GameObject BossRush;
    public GameObject Raid;
    public GameObject NvN;
    public GameObject NewHeroSlot;    
    public GameObject Friend;
    public GameObject Turret;
    public GameObject CureFountain;
    public GameObject HeroLv;
    public GameObject HeroSkill;
    public GameObject HeroAttribute;
    public GameObject Ladder;

    /// <summary>
    /// A queued request. The meaning of param depends on type: a hero DbSaveId, a unit id, a slot
    /// number, or text inserted into a label's format.
    /// </summary>
    class ShowItem
    {
        public ShowItem(UnlockType type, string param)
        {
            this.type = type;
            this.param = param;
        }

        public UnlockType type;
        public string param;
    }
    /// <summary>
    /// Set when an item is popped and cleared by CloseUiImmediately or ReleaseUIData. CheckShowUI
    /// reads it so it never starts a second item while one is on screen.
    /// </summary>
    bool isUIShow = false;
    GameObject CurrentBuilding;
    int Model;
    public static UiUnlockMessage Active = null;
    /// <summary>
    /// Static, so the queue outlives panel instances. It is first-in first-out: items are taken
    /// from index 0.
    /// </summary>
    static List<ShowItem> showList = new List<ShowItem>();

    void Awake()
    {
        Active = this;
    }

    public static void Show(UnlockType type, string param = "")
    {
        showList.Add(new ShowItem(type, param));
        // Recording happens at enqueue time, whether or not the panel can show yet.
        RecodeNew(type, param);
        if (GlobalFunction.GetUIManager() != null)
        {
            CheckShowUI();
        }
    }    

    public static void CheckShowUI()
    {
        if (Active)
        {
            // If any condition holds, the screen is closed but the queue is kept, so the items
            // appear on a later CheckShowUI call.
            if (!SlgManager.IsInit() ||
                UiLoading.isLoadingUI ||
                !SlgManager.IsInSelfMode() ||
                (BattleScene.Active != null))
            {
                Active.CloseUiImmediately();
                return;
            }
            // A message already on screen reaches the rest of the queue through CloseUI instead.
            if (!Active.isUIShow)
            {
                GlobalFunction.GetUIManager().SetUIActive(UIInfo.MainScene, 0, UIInfo.UIUnlockMessageScreen, false,true);
                Active.ShowUnlcok();
            }
        }
    }
    
    /// <summary>
    /// Both arguments are ignored and zeros go to the base; the content comes from showList.
    /// </summary>
    public override void InitUIData(int type, int param)
    {
        base.InitUIData(0, 0);
    }

    /// <summary>
    /// Flags an unlock as new under the enum's int value. NvN always uses an empty key. Vip,
    /// NewHeroSlot, Friend, HeroLv, HeroSkill and HeroAttribute record nothing.
    /// </summary>
    static void RecodeNew(UnlockType type, string param)
    {
        switch (type)
        {
            case UnlockType.Hero:
                {
                    PlayerSetting.SetUnlockIsNew((int)UnlockType.Hero, param, true);
                }
                break;
            case UnlockType.Troop:
                {
                    // param must be a whole number or int.Parse throws; the item is already queued
                    // by then, but CheckShowUI is not reached.
                    int unitType = int.Parse(param);
                    Tab_UnitAttribute tabUnit = TableManager.GetUnitAttributeByID(unitType);
                    // Saved under the table's DBSaveId rather than the unit id that was passed in.
                    PlayerSetting.SetUnlockIsNew((int)UnlockType.Troop, tabUnit.DBSaveId.ToString(), true);
                }
                break;
            case UnlockType.Vip:
                {
                }
                break;
            case UnlockType.GoldMine:
                {
                    PlayerSetting.SetUnlockIsNew((int)UnlockType.GoldMine, param, true);
                }
                break;
            case UnlockType.AncientTower:
                {
					PlayerSetting.SetUnlockIsNew((int)UnlockType.AncientTower, param, true);
				}
				break;
			case UnlockType.BossRush:
				{
					PlayerSetting.SetUnlockIsNew((int)UnlockType.BossRush, param, true);
				}
				break;
			case UnlockType.Raid:
				{
					PlayerSetting.SetUnlockIsNew((int)UnlockType.Raid, param, true);
				}
				break;
			case UnlockType.NvN:
				{
					PlayerSetting.SetUnlockIsNew((int)UnlockType.NvN, string.Empty, true);
				}
				break;
			case UnlockType.NewHeroSlot:
				{
				}
				break;
			case UnlockType.Friend:
				{
				}
				break;
			case UnlockType.Turret:
				{
					PlayerSetting.SetUnlockIsNew((int)UnlockType.Turret, param, true);
				}
				break;
			case UnlockType.CureFountain:
				{
					PlayerSetting.SetUnlockIsNew((int)UnlockType.CureFountain, param, true);
				}
				break;
			case UnlockType.HeroLv:
				{
				}
				break;
			case UnlockType.HeroSkill:
				{
				}
				break;
			case UnlockType.HeroAttribute:
				{
				}
				break;
			case UnlockType.Ladder:
				{
					PlayerSetting.SetUnlockIsNew((int)UnlockType.Ladder, param, true);
				}
                break;
        }
    }

    /// <summary>
    /// Drops queued items only; a message already on screen runs to its end.
    /// </summary>
    public static void ClearMsg()
    {
        showList.Clear();
    }

    /// <summary>
    /// With an empty queue it goes straight to CloseUI, which finds nothing left and closes the
    /// screen. The item is removed from the queue before it is displayed.
    /// </summary>
    void ShowUnlcok() 
    {
        if (showList.Count == 0) 
        {
            CloseUI(null);
            return;
        }

        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
        ShowItem item = showList[0];
        showList.RemoveAt(0);
        UnlockType type = item.type;
        string param = item.param;
        isUIShow = true;

        // Started by name so OnConfirm can stop it with StopCoroutine(string).
        StartCoroutine("PlayAnim");

        switch (type)
        {
            case UnlockType.Hero:
                InitHero(param);
                break;
            case UnlockType.Troop:
                InitTroop(param);
                break;
            case UnlockType.Vip:
                InitVip(param);
                break;
            case UnlockType.GoldMine:
                InitGoldMine(param);
                break;
			case UnlockType.AncientTower:
				InitAncientTower(param);
				break;
			case UnlockType.BossRush:
				InitBossRush(param);
				break;
			case UnlockType.Raid:
				InitRaid(param);
				break;
			case UnlockType.NvN:
				InitNvN(param);
				break;
			case UnlockType.NewHeroSlot:
				InitHeroSlot(param);
				break;
			case UnlockType.Friend:
				InitFriend(param);
				break;
			case UnlockType.Turret:
				InitTurret(param);
				break;
			case UnlockType.CureFountain:
				InitCureFountain(param);
				break;
			case UnlockType.HeroLv:
				InitHeroLv(param);
				break;
			case UnlockType.HeroSkill:
				InitHeroSkill(param);
				break;
			case UnlockType.HeroAttribute:
				InitHeroAttribute(param);
				break;
			case UnlockType.Ladder:
				InitLadder(param);
				break;
        }
    }

    void InitHero(string param)
    {   
        SetGameOjbectActive(Hero);

        WalnutUiStructure structure = Hero.GetComponent<WalnutUiStructure>();

        UISprite icon = structure.GetObj<UISprite>("icon");
        UISprite type = structure.GetObj<UISprite>("type");
        UILabel name = structure.GetObj<UILabel>("name");
        // param is the hero's DbSaveId. The hero comes from the player's hero list, and its unit
        // row supplies the type sprite.
        int dbId = int.Parse(param);
        NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(dbId);
        Tab_UnitAttribute tabUnit = TableManager.GetUnitAttributeByID(hero.UnitId);
        GlobalFunction.ChangeSpriteAtlas(icon, hero.PortraitId);
        GlobalFunction.ChangeSpriteAtlas(type, tabUnit.Portrait);
        name.text = hero.GetHeroName();
    }

    void InitTroop(string param)
    {
        SetGameOjbectActive(Troop);
        WalnutUiStructure structure = Troop.GetComponent<WalnutUiStructure>();

        UISprite icon = structure.GetObj<UISprite>("icon");
        UISprite type = structure.GetObj<UISprite>("type");
        UILabel name = structure.GetObj<UILabel>("name");
        int firstUnitId = int.Parse(param);
        Tab_UnitAttribute tabUnit = TableManager.GetUnitAttributeByID(firstUnitId);
        // The icon and name use the player's own variant of this unit, through GetMySelfPrefabID
        // and GetMySelfUnitName.
        GlobalFunction.ChangeSpriteAtlas(icon, TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(tabUnit)).Portrait);
        GlobalFunction.ChangeSpriteAtlas(type, tabUnit.Portrait);
        name.text = GlobalFunction.GetMySelfUnitName(tabUnit);
    }

    void InitVip(string param)
    {
        SetGameOjbectActive(Vip);
        WalnutUiStructure structure = Vip.GetComponent<WalnutUiStructure>();

        UILabel desc = structure.GetObj<UILabel>("desc");
        // The label's localized text acts as the format string, with param filling its
        // placeholder.
        desc.text = string.Format(LabelString.GetString(desc), param);
    }

    void InitGoldMine(string param)
    {
        SetGameOjbectActive(GoldMine);
    }

    void InitAncientTower(string param)
    {
        SetGameOjbectActive(AncientTower);

        // Asks the owner of the first foothold of this building kind to refresh its buildings. A
        // missing foothold or owner is skipped.
        NwFoothold foothold = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.AncientTowerBuildingKind);
        if(foothold != null && foothold.GetOwner() != null)
        {
            foothold.GetOwner().UpdateBuildingChange(true);
        }
    }

    void InitBossRush(string param)
    {
        SetGameOjbectActive(BossRush);

        NwFoothold foothold = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.BossRushBuildingKind);
        if (foothold != null && foothold.GetOwner() != null)
        {
            foothold.GetOwner().UpdateBuildingChange(true);
        }
    }

    void InitNvN(string param)
    {
        SetGameOjbectActive(NvN);

        NwFoothold foothold = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.PortalBuildingKind);
        if (foothold != null && foothold.GetOwner() != null)
        {
            foothold.GetOwner().UpdateBuildingChange(true);
        }
    }

    void InitRaid(string param)
    {
        SetGameOjbectActive(Raid);
        
        // Refreshes the same portal building kind as InitNvN.
        NwFoothold foothold = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.PortalBuildingKind);
        if (foothold != null && foothold.GetOwner() != null)
        {
            foothold.GetOwner().UpdateBuildingChange(true);
        }
    }

    void InitHeroSlot(string param)
    {
        SetGameOjbectActive(NewHeroSlot);
        WalnutUiStructure structure = NewHeroSlot.GetComponent<WalnutUiStructure>();

        UILabel title = structure.GetObj<UILabel>("title");

        // Only slot numbers 2 and 3 set the title. Any other number leaves the label's current
        // text, and non-numeric text throws in int.Parse.
        int slotNum = int.Parse(param);
        if (slotNum == 2)
        {
            title.text = Global.GetString(20004);
        }
        else if (slotNum == 3)
        {
            title.text = Global.GetString(20005);
        }
    }
	
	void InitFriend(string param)
    {
        SetGameOjbectActive(Friend);
    }

    void InitTurret(string param)
    {
        SetGameOjbectActive(Turret);

        NwFoothold foothold = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.TurretBuildingKind);
        if (foothold != null && foothold.GetOwner() != null)
        {
            foothold.GetOwner().UpdateBuildingChange(true);
        }
    }

    void InitCureFountain(string param)
    {
        SetGameOjbectActive(CureFountain);

        NwFoothold foothold = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.CureFountainBuildingKind);
        if (foothold != null && foothold.GetOwner() != null)
        {
            foothold.GetOwner().UpdateBuildingChange(true);
        }
    }

    void InitHeroLv(string param)
    {
        SetGameOjbectActive(HeroLv);
        WalnutUiStructure structure = HeroLv.GetComponent<WalnutUiStructure>();

        UILabel desc = structure.GetObj<UILabel>("desc");
        // Same pattern as InitVip: the label's own text is the format and param fills it.
        desc.text = string.Format(LabelString.GetString(desc), param);
    }

    void InitHeroSkill(string param)
    {
        SetGameOjbectActive(HeroSkill);
        WalnutUiStructure structure = HeroSkill.GetComponent<WalnutUiStructure>();

        UISprite icon = structure.GetObj<UISprite>("icon");
        UILabel name = structure.GetObj<UILabel>("name");
        int dbId = int.Parse(param);
        NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(dbId);
        GlobalFunction.ChangeSpriteAtlas(icon, hero.PortraitId);
        // The label's localized text is formatted with the hero's name. InitHeroAttribute below
        // fills its panel the same way.
        name.text = string.Format(LabelString.GetString(name), hero.GetHeroName());
    }

    void InitHeroAttribute(string param)
    {
        SetGameOjbectActive(HeroAttribute);
        WalnutUiStructure structure = HeroAttribute.GetComponent<WalnutUiStructure>();

        UISprite icon = structure.GetObj<UISprite>("icon");
        UILabel name = structure.GetObj<UILabel>("name");
        int dbId = int.Parse(param);
        NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(dbId);
        GlobalFunction.ChangeSpriteAtlas(icon, hero.PortraitId);
        name.text = string.Format(LabelString.GetString(name), hero.GetHeroName());
    }

	void InitLadder(string param)
    {
        SetGameOjbectActive(Ladder);

        // Refreshes the first foothold of the arena building kind, as the other building unlocks
        // do.
        NwFoothold foothold = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.ArenaBuildingKind);
        if (foothold != null && foothold.GetOwner() != null)
        {
            foothold.GetOwner().UpdateBuildingChange(true);
        }
    }

    /// <summary>
    /// Shows the message for five seconds, then plays the disappear clip. onFinished is assigned on
    /// the handle from the first Play, the ActiveAnimation on AppearAnim's object, so CloseUI runs
    /// when the disappear clip ends.
    /// </summary>
    IEnumerator PlayAnim()
    {
        ActiveAnimation aa = ActiveAnimation.Play(AppearAnim, "CityLvUp_Appear", AnimationOrTween.Direction.Forward);
        // The animation runs on scaled time, as WaitForSeconds does, so a time scale of zero holds
        // the message on screen.
        aa.ignoreTimeScale = false;
        yield return new WaitForSeconds(5);
        ActiveAnimation.Play(AppearAnim, "Message_Disappear", AnimationOrTween.Direction.Forward);
        aa.onFinished = CloseUI;
    }

    void OnConfirm()
    {       
        // Dismisses early only while no clip is playing, that is between appear and disappear. A
        // tap during either animation is ignored.
        ActiveAnimation aa = AppearAnim.GetComponent<ActiveAnimation>();
        if(aa == null || !aa.isPlaying)
        {
            // Without this stop, the coroutine would later start a second disappear clip and a
            // second CloseUI.
            StopCoroutine("PlayAnim");
            aa = ActiveAnimation.Play(AppearAnim, "Message_Disappear", AnimationOrTween.Direction.Forward);
            aa.onFinished = CloseUI;
        }
    }

    /// <summary>
    /// Shows only the panel passed in and hides the other fifteen. Passing null hides all sixteen.
    /// </summary>
    void SetGameOjbectActive(GameObject go)
    {
        Hero.SetActive(go == Hero);
        Troop.SetActive(go == Troop);
        Vip.SetActive(go == Vip);
        GoldMine.SetActive(go == GoldMine);
        AncientTower.SetActive(go == AncientTower);
        BossRush.SetActive(go == BossRush);
        Raid.SetActive(go == Raid);
        NvN.SetActive(go == NvN);
        NewHeroSlot.SetActive(go == NewHeroSlot);
        Friend.SetActive(go == Friend);
        Turret.SetActive(go == Turret);
        CureFountain.SetActive(go == CureFountain);
        HeroLv.SetActive(go == HeroLv);
        HeroSkill.SetActive(go == HeroSkill);
        HeroAttribute.SetActive(go == HeroAttribute);
        Ladder.SetActive(go == Ladder);        
    }

    /// <summary>
    /// Shows the next item directly, without the state checks in CheckShowUI.
    /// </summary>
    bool CheckHaveNxt()
    {
        if (showList.Count > 0)
        {
            ShowUnlcok();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The signature fits the ActiveAnimation onFinished callback; ShowUnlcok also calls it with
    /// null.
    /// </summary>
    void CloseUI(ActiveAnimation aa)
    {
        if (!CheckHaveNxt())
        {
            CloseUiImmediately();
        }
    }

    void CloseUiImmediately()
    {
        // Cleared before closing so the next CheckShowUI can start a new item.
        isUIShow = false;
        UIManager.Active.CloseUI(UIInfo.UIUnlockMessageScreen, true);
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        // Reset whenever the UI manager releases the screen, so a panel closed by any route can
        // show items again.
        isUIShow = false;
    }
}
