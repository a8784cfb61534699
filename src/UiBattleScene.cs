using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using VelbeRio.Table;
#if TARGET_OS_WP8 || TARGET_OS_METRO
using UnityEngine.Windows;
#endif

/// <summary>
/// Battle界面控制器
/// </summary>
public class UiBattleScene : UIControl
{
	#region Inspector屬性

	public GameObject normalRoot;
	public GameObject ladderRoot;

	public GameObject controlBtn;
	public GameObject controlBtnDisable;
	
	//左侧技能panel
	public GameObject leftBtnTurret;
	public GameObject leftBtnsCureFountain;
	
	
	//新手引导提示框
	public GameObject moraleDialog;
	public GameObject balanceDialog;
	public GameObject skillDialog1;
	public GameObject skillDialog2;

	//英雄部分
	public GameObject enemyHero;
	public UISprite enemyHeroIcon;
	public UISlider enemyHeroHP;
	public UILabel enemyHeroHPLabel;
	public UILabel enemyHeroLvLabel;

	public GameObject enemySpecialHero;
	public UISlider enemySpecialHeroHP;
	public UILabel enemySpecialHeroHPLabel;
	public UISprite enemySpecialIcon;

	public UISprite enemyIcon1;
	public UILabel enemyLv1;
	public UILabel enemyCount1;
	public UISprite enemyIcon2;
	public UILabel enemyLv2;
	public UILabel enemyCount2;

	public UISprite enemyIconNoBoss1;
	public UILabel enemyLvNoBoss1;
	public UILabel enemyCountNoBoss1;
	public UISprite enemyIconNoBoss2;
	public UILabel enemyLvNoBoss2;
	public UILabel enemyCountNoBoss2;

	public UISprite heroIcon;
	public UISlider heroHP;
	public UISlider heroSP;
	public UILabel heroHPLabel;
	public UILabel heroLvLabel;
	public GameObject almostDie;		//英雄濒死

	//军队部分
	public GameObject myselfArmyInfo;
	public UIGrid myselfArmyGrid;
	public GameObject army1;
	public UISprite armyIcon1;
	public Transform armyAnchor1;
	public UILabel armyLv1;
	public UILabel armyCount1;
	public GameObject army2;
	public UISprite armyIcon2;
	public UILabel armyLv2;
	public UILabel armyCount2;
	public Transform armyAnchor2;

	//MP药水增补
	public UISprite spIcon;
	public UILabel spCount;
	public UILabel spCD;
	public UISlider spCDSlider;
	public GameObject spDisable;
	public GameObject spEffectAnchor;
	float spCurCd;
	float spMaxCd;
	//HP药水
	public UISprite hpIcon;
	public UILabel hpCount;
	public UILabel hpCD;
	public UISlider hpCDSlider;
	public GameObject hpDisable;
	public GameObject hpEffectAnchor;
	float hpCurCd;
	float hpMaxCd;

	// 弓箭塔技能
	public UISprite arrowIcon;
	public UILabel arrowCount;
	public UILabel arrowCD;
	public UISlider arrowCDSlider;
	public GameObject arrowDisable;
	public GameObject arrowEffectAnchor;
	int arrowItemId;
	int arrowSkillId;
	float arrowMaxCd = 30;
	float arrowLastSkillCd;
	float arrowCurrentCd;

	// 复活跳泉技能
	public UISprite springIcon;
	public UILabel springCount;
	public UILabel springCD;
	public UISlider springCDSlider;
	public GameObject springDisable;
	public GameObject springEffectAnchor;
	int springItemId;
	int springSkillId;
	float springMaxCd = 30;
	float springLastSkillCd;
	float springCurrentCd;
	
	//动画
	public WalnutUiStructure buildMyselfAnimWus;
	public WalnutUiStructure buildEnemyAnimWus;

	// 三个技能
	public UISprite skillIcon1;
	public UISprite skillIconBg1;
	public GameObject skillDisable1;
	public UISlider skillCDBar1;
	public GameObject skillEffectAnchor1;
	public UISprite skillIcon2;
	public UISprite skillIconBg2;
	public GameObject skillDisable2;
	public UISlider skillCDBar2;
	public GameObject skillEffectAnchor2;
	public UISprite skillIcon3;
	public UISprite skillIconBg3;
	public GameObject skillDisable3;
	public UISlider skillCDBar3;
	public GameObject skillEffectAnchor3;

	public GameObject enemyBoard;
	public GameObject enemyBoardNoBoss;

	//跳过战斗
	public GameObject skipGo;
	public GameObject myselfKill;
	public GameObject enemyKill;
	
	public GameObject[] hideHudInfo;

	//Control Pad
	public GameObject ControlPad;
	#endregion

	#region 私有变量

	public static UiBattleScene Active;

	/// <summary>
	/// 切换玩家AI控制的label
	/// </summary>
	public UILabel AiControlLab;
	public UILabel PlayerControlLab;
	
	/// <summary>
	/// 显示和隐藏血条的label
	/// </summary>
	public UILabel ShowInfoDetail;
	public UILabel HideInfoDetail;
	
	private float publicCd;
	public GameObject UICamera;
	#endregion

	#region 私有变量

	Unit enemyUnit1;
	Unit enemyUnit2;
	Unit armyUnit1;
	Unit armyUnit2;
	int m_countUnit1;
	int m_countUnit2;

	bool heartbreakAnimation;
	float heartbreakTime = 2f;
	float almostDieCheckRate = 0.3f;
	#endregion

	#region hp药水动画

	public Animation hpPotionAnim;

	#endregion

	#region 结束设置

	private bool IsAlredyEndTip = false;

	#endregion

    #region SwitachPadPos
	
    private Vector3 defaultControlPadPos = Vector3.zero;
	
    #endregion
	
    #region Combo
    public GameObject comboObj;
    public UILabel comboLabel;
    int curCombo;
    float comboUpdateTime;
	#endregion

    #region Retreat
    public GameObject retreatBtnEnable;
	public GameObject retreatBtnDisable;
	public GameObject retreatComfirm;
    #endregion
	
    #region Ladder
    
    public UIGrid myselfHeroGrid;
    public UIGrid enemyHeroGrid;

	List<GameObject> myHeroInfoList = new List<GameObject>();
	List<GameObject> enemyHeroInfoList = new List<GameObject>();

	private class ItemSkill
	{
		public delegate void CastFun();
	    public int itemId;
	    public int skillId;
	    public float curCD;
	    public float maxCD;
	    public GameObject go;
        public CastFun castFun;

	    public ItemSkill(int itemId, GameObject go, int initCD, int MaxCD, CastFun fun)
	    {
	        this.itemId = itemId;
	        Tab_Item itemData = TableManager.GetItemByID(itemId);
	        if (itemData != null)
	        {
	            this.go = go;
                GlobalFunction.ChangeSpriteAtlas(go.transform.FindChild("Icon").GetComponent<UISprite>(), itemData.HaveIcon);
	            skillId = itemData.GetUseEffectProbyIndex(0);
	        }
	        curCD = initCD;
	        maxCD = MaxCD;
            castFun = fun;
	    }

	    public void UpdateSkillCD()
	    {
	        if (go != null)
	        {
                UISlider cdBar = go.transform.FindChild("CD Bar").GetComponent<UISlider>();
	            UILabel cdText = go.transform.FindChild("CD Bar/Label_Time").GetComponent<UILabel>();

	            cdBar.sliderValue = curCD / maxCD;
	            cdText.text = curCD.ToString("0");
	            curCD -= Time.deltaTime;
                if (curCD < 0)
	                curCD = 0;
	        }
	    }

	    public void UpdateAi()
	    {
	        if (curCD <= 0)
	        {
	            castFun();
                curCD = maxCD;
	        }
	    }
	}

	ItemSkill myselfSpringSkillLadder;
	ItemSkill enemySpringSkillLadder;
	ItemSkill myselfArrowSkillLadder;
	ItemSkill enemyArrowSkillLadder;

	public GameObject myselfSpringSkillLadderGo;
	public GameObject enemySpringSkillLadderGo;
	public GameObject myselfArrowSkillLadderGo;
	public GameObject enemyArrowSkillLadderGo;
    	
    #endregion
	
    #region 新手引导

	public GameObject leftBtnsTutorial;

	public GameObject ControlBtnTutorial;

	public GameObject playerControlTutorial;

	public GameObject AttackBtnTutorial;

	public GameObject hpPotionObj;
	public GameObject hpPotionTutorialArrow;

	public GameObject mpPotionObj;
	public GameObject mpPotionTutorialArrow;

	public GameObject retreatTutorial;

    #endregion
	

	#region overriding

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		Active = this;
	}

	void Start()
	{
		publicCd = DataTables.GameConst.publicAssistantSkillAnimationDelay + DataTables.GameConst.publicAssistantSkillCD;
        CloseAllTutorialDialogs();
	}
	#endregion

	#region 血条
	void SwitchHpBars()
	{
        BattleScene.Active.IsShowHpBar = !BattleScene.Active.IsShowHpBar;
        PlayerSetting.SaveHpShowInBattle(BattleScene.Active.IsShowHpBar);
	    ToggleText();
        RefreshHpLab();
    }
    #endregion

    #region 控制反转
	
	void InitControlBtn()
	{
	    if (Spawner.Active && Spawner.Active.IsTestBattle())
	    {
            PlayerSetting.SaveControlInBattle(true);
	        controlBtn.SetActive(true);
	        controlBtnDisable.SetActive(false);
            RefreshControlLab();
	    }else
	    {
	        bool unlock = PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 4));
	        controlBtn.SetActive(unlock);
	        controlBtnDisable.SetActive(!unlock);
	        if (!unlock)
	        {
	            SetIsPlayerControl(false);
	        }
        }
		if(BattleScene.Active.IsPlayerControl && !Spawner.Active.IsTestBattle() && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.Battle))
		{
			controlBtn.collider.enabled = false;
		}
		else
		{
			controlBtn.collider.enabled = true;
		}
	}

	#endregion

    #region 新手引导

	public void ShowMoraleTutorialDialog()
	{
		this.moraleDialog.SetActive(true);
		Invoke("CloseMoraleTutorialDialog", 5);
	}

	public void CloseMoraleTutorialDialogDelay()
	{
		Invoke("CloseMoraleTutorialDialog", 0.01f);
	}
	
	private void CloseMoraleTutorialDialog()
	{
		this.moraleDialog.SetActive(false);
		CancelInvoke("CloseMoraleTutorialDialog");
		FeatureTutorial.DoNextStep(FeatureTutorial.Type.Battle, FeatureTutorial.Step.Step2);
	}

	public void ShowBalanceTutorialDialog()
	{
		this.balanceDialog.SetActive(true);
		Invoke("CloseBalanceTutorialDialog", 5);
	}

	public void CloseBalanceTutorialDialogDelay()
	{
		Invoke("CloseBalanceTutorialDialog", 0.01f);
	}

	private void CloseBalanceTutorialDialog()
	{
		this.balanceDialog.SetActive(false);
		CancelInvoke("CloseBalanceTutorialDialog");
		float passBattleTime = BattleScene.Active.TotalTime - BattleScene.Active.BattleRemainTime;
		if(passBattleTime > 10)
		{
			CheckControlBtnTutorial();
		}
		else
		{
			Invoke("CheckControlBtnTutorial", 10 - passBattleTime);
		}
	}

	public void CloseTutorialDialogs()
	{
		Invoke("CloseAllTutorialDialogs", 0.01f);
	}

	private void CloseAllTutorialDialogs()
	{
		CloseMoraleTutorialDialogDelay();
		CloseBalanceTutorialDialogDelay();
	}

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        CloseAllTutorialDialogs();
    }
	#endregion

	public void InitUI() {
	    RecodeControlPadPos();
        RecoverTutorial();
        RecoverControlPad();
        CloseAllTutorialDialogs();

		GlobalFunction.ChangeSpriteAtlas( heroIcon, Spawner.Active.myselfHero.PortraitId );
		heroLvLabel.text = string.Format(Global.GetString(20947), Spawner.Active.myselfHero.GetHeroLevel());
		NGUITools.SetActiveSelf( this.enemySpecialHero, false );
		NGUITools.SetActiveSelf( this.enemyHero, false );

		if ( Spawner.Active.enemyHeroActor != null && Spawner.Active.enemyHero != null ) {
			if ( !Spawner.Active.enemyHero.IsNpc() ) {
				NGUITools.SetActiveSelf( this.enemyHero, true );
				GlobalFunction.ChangeSpriteAtlas( enemyHeroIcon, Spawner.Active.enemyHero.PortraitId );
				enemyHeroLvLabel.text = string.Format(Global.GetString(20947), Spawner.Active.enemyHero.GetHeroLevel()); 
			} else {
				NGUITools.SetActiveSelf( this.enemySpecialHero, true );
				GlobalFunction.ChangeSpriteAtlas( enemySpecialIcon, Spawner.Active.enemyHero.PortraitId );
			}
		}

		enemyUnit1 = null;
		enemyUnit2 = null;
		armyUnit1 = null;
		armyUnit2 = null;
		m_countUnit1 = 0;
		m_countUnit2 = 0;

		heartbreakTime = 2f;
		heartbreakAnimation = false;

        TroopData enemyTroop = TroopInfo.GetEnemyTroopData();
		if ( enemyTroop.m_ArmyUnitMap.ContainsKey(0) ) {
			enemyUnit1 = enemyTroop.m_ArmyUnitMap[0];
		}
		if ( enemyTroop.m_ArmyUnitMap.ContainsKey(1) ) {
			enemyUnit2 = enemyTroop.m_ArmyUnitMap[1];
		}
		if ( enemyUnit1 == null ) {
			enemyUnit1 = enemyUnit2;
			enemyUnit2 = null;
		}

		bool hasEnemy = ( enemyUnit1 != null && enemyUnit1.num > 0 ) || ( enemyUnit2 != null && enemyUnit2.num > 0 );
		NGUITools.SetActiveSelf( enemyBoard, Spawner.Active.enemyHeroActor != null && hasEnemy );
		NGUITools.SetActiveSelf( enemyBoardNoBoss, Spawner.Active.enemyHeroActor == null && hasEnemy );

		NGUITools.SetActiveSelf( enemyLv1.transform.parent.gameObject, enemyUnit1 != null && enemyUnit1.num > 0 );
		NGUITools.SetActiveSelf( enemyLvNoBoss1.transform.parent.gameObject, enemyUnit1 != null && enemyUnit1.num > 0 );
		if ( enemyUnit1 != null && enemyUnit1.num > 0 ) {
			enemyLv1.text = string.Format(Global.GetString(20947), enemyUnit1.level);
			enemyLvNoBoss1.text = string.Format(Global.GetString(20947), enemyUnit1.level);
			GlobalFunction.ChangeSpriteAtlas( enemyIcon1, enemyUnit1.headIcon );
			GlobalFunction.ChangeSpriteAtlas( enemyIconNoBoss1, enemyUnit1.headIcon );
		}
		NGUITools.SetActiveSelf( enemyLv2.transform.parent.gameObject, enemyUnit2 != null && enemyUnit2.num > 0 );
		NGUITools.SetActiveSelf( enemyLvNoBoss2.transform.parent.gameObject, enemyUnit2 != null && enemyUnit2.num > 0 );
		if ( enemyUnit2 != null && enemyUnit2.num > 0 ) {
			enemyLv2.text = string.Format(Global.GetString(20947), enemyUnit2.level);
			enemyLvNoBoss2.text = string.Format(Global.GetString(20947), enemyUnit2.level);
			GlobalFunction.ChangeSpriteAtlas( enemyIcon2, enemyUnit2.headIcon );
			GlobalFunction.ChangeSpriteAtlas( enemyIconNoBoss2, enemyUnit2.headIcon );
		}

        TroopData myselfTroop = TroopInfo.GetMyselfTroopData();
		if ( myselfTroop.m_ArmyUnitMap.ContainsKey(0) ) {
			armyUnit1 = myselfTroop.m_ArmyUnitMap[0];
		}
		if ( myselfTroop.m_ArmyUnitMap.ContainsKey(1) ) {
			armyUnit2 = myselfTroop.m_ArmyUnitMap[1];
		}
		myselfArmyInfo.SetActive( true );
		NGUITools.SetActiveSelf( army1, armyUnit1 != null && armyUnit1.num > 0 );
		NGUITools.SetActiveSelf( army2, armyUnit2 != null && armyUnit2.num > 0 );
		myselfArmyGrid.repositionNow = true;
		if ( armyUnit1 == null && armyUnit2 == null ) {
			myselfArmyInfo.SetActive( false );
		}
		if ( armyUnit1 != null ) {
			m_countUnit1 = armyUnit1.num;
			armyLv1.text = string.Format(Global.GetString(20947), armyUnit1.level);

			int prefabId = GlobalFunction.GetMySelfPrefabID( armyUnit1.id );
			Tab_ActorPrefab actorPrefab = TableManager.GetActorPrefabByID( prefabId );
			if ( actorPrefab != null ) {
				GlobalFunction.ChangeSpriteAtlas( armyIcon1, actorPrefab.Portrait );
			}
		}
		if ( armyUnit2 != null ) {
			m_countUnit2 = armyUnit2.num;
			armyLv2.text = string.Format(Global.GetString(20947), armyUnit2.level);
			
			int prefabId = GlobalFunction.GetMySelfPrefabID( armyUnit2.id );
			Tab_ActorPrefab actorPrefab = TableManager.GetActorPrefabByID( prefabId );
			if ( actorPrefab != null ) {
				GlobalFunction.ChangeSpriteAtlas( armyIcon2, actorPrefab.Portrait );
			}
		}
		
		Actor myselfHero = Spawner.Active.myselfHeroActor;
		int skillCount = myselfHero.m_aiManager.m_commandSkill.Count;
		NGUITools.SetActiveSelf( skillDisable1.transform.parent.gameObject, skillCount > 0 );
		NGUITools.SetActiveSelf( skillDisable2.transform.parent.gameObject, skillCount > 1 );
		
		if ( skillCount > 0 ) {
			NGUITools.SetActiveSelf( skillIconBg1.transform.parent.gameObject, true );
			Tab_Skill skill = TableManager.GetSkillByID( myselfHero.m_aiManager.m_commandSkill[0].GetSkillId() );
			if ( skill != null ) {
				GlobalFunction.ChangeSpriteAtlas( skillIconBg1, skill.Icon );
				GlobalFunction.ChangeSpriteAtlas( skillIcon1, skill.Icon );
			}
		}
		if ( skillCount > 1 ) {
			NGUITools.SetActiveSelf( skillIconBg2.transform.parent.gameObject, true );
			Tab_Skill skill = TableManager.GetSkillByID( myselfHero.m_aiManager.m_commandSkill[1].GetSkillId() );
			if ( skill != null ) {
				GlobalFunction.ChangeSpriteAtlas( skillIconBg2, skill.Icon );
				GlobalFunction.ChangeSpriteAtlas( skillIcon2, skill.Icon );
			}
		}
		if ( skillCount > 2 ) {
			NGUITools.SetActiveSelf( skillIconBg3.transform.parent.gameObject, BattleScene.Active.IsPlayerControl );
			Tab_Skill skill = TableManager.GetSkillByID( myselfHero.m_aiManager.m_commandSkill[2].GetSkillId() );
			if ( skill != null ) {
				GlobalFunction.ChangeSpriteAtlas( skillIconBg3, skill.Icon );
				GlobalFunction.ChangeSpriteAtlas( skillIcon3, skill.Icon );
			}
		}

		NGUITools.SetActiveSelf( skipGo, Tutorial.PassTutorial( Tutorial.TutorialStep.FirstBattle ) );
		NGUITools.SetActiveSelf(almostDie.gameObject, false);

        InitHpPoint();
        InitMpPoint();
        InitArrowSkill();
		InitSpringSkill();
        InitControlBtn();

	    BattleScene.Active.IsShowHpBar = PlayerSetting.LoadHpShowInBattle();  //是否显示血条
		BattleScene.Active.IsPlayerControl = PlayerSetting.LoadControlInBattle();  //是否玩家操控
	    ToggleText();
	    InitLeftBtns();
        RefreshHpLab();
        RefreshControlLab();
		
		StopHpPotionAnim();

        mpPotionObj.SetActive(Tutorial.PassTutorial(Tutorial.TutorialStep.FirstBattle));

        ClearCombo();

        RecoveryRetreat();

        if (Spawner.Active.IsLadderBattle)
        {
            Spawner.Active.SwitchBattleMode(false);
            BattleScene.Active.IsPlayerControl = false;
            InitAllHeroInfo();
            InitSkillLadder();
        }
    }

    private void InitLeftBtns()
    {
        leftBtnTurret.SetActive(GlobalFunction.CheckTurretUnlock());
        leftBtnsCureFountain.SetActive(GlobalFunction.CheckCureFountainUnlock());
        leftBtnTurret.transform.parent.GetComponent<UIGrid>().repositionNow = true;
    }

    public void CreateUiEffect(string path, GameObject anchorObj)
    {
        GameObject go = (GameObject) Resources.Load(path);
        NGUITools.AddChild(anchorObj, go, false);
    }

	public void InitSpringSkill()
	{
		NwFoothold foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.CureFountainBuildingKind);
		if(foothold != null)
		{
			springItemId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(foothold.m_id);
		}

		Tab_Item skillItem = TableManager.GetItemByID( springItemId );
		if ( skillItem != null ) {
			GlobalFunction.ChangeSpriteAtlas( springIcon, skillItem.HaveIcon );
			springSkillId = skillItem.GetUseEffectProbyIndex( 0 );
		}
		
		springCurrentCd = 0;
		springMaxCd = 30;
	}

	public void UpdateSpringSkill()
	{
	    if (Spawner.Active.MySelfGodActor == null)
	    {
		    return;
	    }
		Actor godActor = Spawner.Active.MySelfGodActor;
		
		springLastSkillCd = springCurrentCd;
		springCurrentCd -= Time.deltaTime;
		if(springCurrentCd <= 0)
			springCurrentCd = 0;
		
		float springCurCd = springCurrentCd;
		float springMaxCd = this.springMaxCd;
		
		if(springLastSkillCd > 0 && springCurCd == 0)
		{
            CreateUiEffect("Effect/Particles/UI_skill_show_flash_small", springEffectAnchor);
		}
		
		int num = PlayerItem.Inst.GetMaterialNumByID(springItemId);
		springCount.text = string.Empty + num;
		if (num <= 0)
		{
			springCurrentCd = 0;
			springCurCd = 0;
			NGUITools.SetActiveSelf(springDisable, true);
			springCDSlider.sliderValue = 1f;
		}
		else
		{	
			NGUITools.SetActiveSelf(springDisable, false);
			springCDSlider.sliderValue = Mathf.Clamp01(springCurCd / springMaxCd);
		}
		
		springCD.text = string.Empty + (int)springCurCd;
		if (springCurCd > 0)
		{
			springCount.gameObject.SetActive(false);
			springCD.gameObject.SetActive(true);
		}
		else
		{
			springCount.gameObject.SetActive(true);
			springCD.gameObject.SetActive(false);
		}
	}

	public void InitArrowSkill()
	{
		NwFoothold foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.TurretBuildingKind);
		if(foothold != null)
		{
			arrowItemId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(foothold.m_id);
		}

		Tab_Item skillItem = TableManager.GetItemByID( arrowItemId );
		if ( skillItem != null ) {
			GlobalFunction.ChangeSpriteAtlas( arrowIcon, skillItem.HaveIcon );
			arrowSkillId = skillItem.GetUseEffectProbyIndex( 0 );
		}
		
		arrowCurrentCd = 0;
		arrowMaxCd = 30;
	}
	
	public void UpdateArrowSkill()
	{
        if (Spawner.Active.MySelfGodActor == null)
        {
            return;
        }
		Actor godActor = Spawner.Active.MySelfGodActor;
		
		arrowLastSkillCd = arrowCurrentCd;
		arrowCurrentCd -= Time.deltaTime;
		if(arrowCurrentCd <= 0)
			arrowCurrentCd = 0;
		
		float arrowCurCd = arrowCurrentCd;
		
		if(arrowLastSkillCd > 0 && arrowCurCd == 0)
		{
            CreateUiEffect("Effect/Particles/UI_skill_show_flash_small", arrowEffectAnchor);
		}
		
		int num = PlayerItem.Inst.GetMaterialNumByID(arrowItemId);
		arrowCount.text = string.Empty + num;
		if (num <= 0)
		{
			arrowCurrentCd = 0;
			arrowCurCd = 0;
			NGUITools.SetActiveSelf(arrowDisable, true);
			arrowCDSlider.sliderValue = 1f;
		}
		else
		{	
			NGUITools.SetActiveSelf(arrowDisable, false);
			arrowCDSlider.sliderValue = Mathf.Clamp01(arrowCurCd / arrowMaxCd);
		}
		
		arrowCD.text = string.Empty + (int)arrowCurCd;
		if (arrowCurCd > 0)
		{
			arrowCount.gameObject.SetActive(false);
			arrowCD.gameObject.SetActive(true);
		}
		else
		{
			arrowCount.gameObject.SetActive(true);
			arrowCD.gameObject.SetActive(false);
		}
	}
	
	public void InitHpPoint()
	{
		Tab_Item mpPoint = TableManager.GetItemByID (Global.HpPointItemId);
		if (mpPoint != null) {
			GlobalFunction.ChangeSpriteAtlas( hpIcon, mpPoint.HaveIcon );	
			hpCurCd = 0;
			hpMaxCd = mpPoint.UseCD - LobbyNetworkManager.playerPrivilege.GetHpAndMpCdSubValue();
		}
	}
	
	public void UpdateHpPoint()
	{
		float hpCurCd2 = hpCurCd;
		hpCurCd -= Time.deltaTime;
		if(hpCurCd2 > 0 && hpCurCd < 0)
		{
            CreateUiEffect("Effect/Particles/UI_skill_show_flash", hpEffectAnchor);
		}
		
		int num = PlayerItem.Inst.GetMaterialNumByID(Global.HpPointItemId);
		hpCount.text = string.Empty+num;
		if(num <= 0)
		{
			NGUITools.SetActiveSelf(hpDisable, true);
			hpCDSlider.sliderValue = 1f;
		}
		else
		{
			NGUITools.SetActiveSelf(hpDisable, false);
			hpCDSlider.sliderValue = Mathf.Clamp01(hpCurCd / hpMaxCd);
		}
		hpCD.text = string.Empty+(int)hpCurCd;
		if(hpCurCd > 0)
		{	
			hpCount.gameObject.SetActive(false);
			hpCD.gameObject.SetActive(true);
		}
		else
		{
			hpCount.gameObject.SetActive(true);
			hpCD.gameObject.SetActive(false);
		}
	}

	public void InitMpPoint()
	{
		Tab_Item mpPoint = TableManager.GetItemByID (Global.MpPointItemId);
		if (mpPoint != null) {
			GlobalFunction.ChangeSpriteAtlas( spIcon, mpPoint.HaveIcon );
			spCDSlider.sliderValue = 0f;
			spCurCd = 0;
			spMaxCd = mpPoint.UseCD - LobbyNetworkManager.playerPrivilege.GetHpAndMpCdSubValue();
		}
	}

	public void UpdateMpPoint()
	{
		float spCurCd2 = spCurCd;
		spCurCd -= Time.deltaTime;
		if(spCurCd2 > 0 && spCurCd < 0)
		{
            CreateUiEffect("Effect/Particles/UI_skill_show_flash", spEffectAnchor);
		}
		
		int num = PlayerItem.Inst.GetMaterialNumByID(Global.MpPointItemId);
		spCount.text = string.Empty+num;
		if(num <= 0)
		{
			NGUITools.SetActiveSelf(spDisable, true);
			spCDSlider.sliderValue = 1f;
		}
		else
		{
			NGUITools.SetActiveSelf(spDisable, false);
			spCDSlider.sliderValue = Mathf.Clamp01(spCurCd / spMaxCd);
		}
		spCD.text = string.Empty+(int)spCurCd;
		if(spCurCd >= 0)
		{	
			spCount.gameObject.SetActive(false);
			spCD.gameObject.SetActive(true);
		}
		else
		{
			spCount.gameObject.SetActive(true);
			spCD.gameObject.SetActive(false);
		}
	}

	public void HandConsumeItemOk(int itemId, int consumeNum)
	{
        if (BattleScene.Active.BattleHasEnded())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(240), DataTables.GameConst.Color_Red_Negative);
			return;
        }

        if (itemId == Global.HpPointItemId)
        {
            DoGodActorSkillToMyHero(Global.HpPointItemId);
        }
        else if (itemId == Global.MpPointItemId)
        {
            DoGodActorSkillToMyHero(Global.MpPointItemId);
        }
        else if (itemId == arrowItemId)
        {
            PlayerBuildSkillAnimation(arrowItemId, buildMyselfAnimWus);
            AddAssitantPublicCd(arrowItemId);
            Invoke("InvokeCastArrowSkill", DataTables.GameConst.publicAssistantSkillAnimationDelay);
        }
        else if (itemId == springItemId)
        {
            PlayerBuildSkillAnimation(springItemId, buildMyselfAnimWus);
            AddAssitantPublicCd(springItemId);
            Invoke("InvokeCastSpringSkill", DataTables.GameConst.publicAssistantSkillAnimationDelay);
        }
	}

	public void AddAssitantPublicCd(int itemId)
	{
		Actor godActor = Spawner.Active.MySelfGodActor;
		if(itemId == arrowItemId)
		{
			arrowMaxCd =  publicCd + godActor.m_SkillManager.GetSkillTableCdTime(arrowSkillId) ;
			arrowCurrentCd = arrowMaxCd;
			if(springCurrentCd <= 0)
			{
                springMaxCd = publicCd;
				springCurrentCd = springMaxCd;
			}
		}
		else if(itemId == springItemId)
		{
            springMaxCd = publicCd + godActor.m_SkillManager.GetSkillTableCdTime(springSkillId);
			springCurrentCd = springMaxCd;
			if(arrowCurrentCd <= 0)
			{
                arrowMaxCd = publicCd;
				arrowCurrentCd = arrowMaxCd;
			}
		}
	}
	
	public void PlayerBuildSkillAnimation(int itemId, WalnutUiStructure wus)
	{
		Tab_Item skillItem = TableManager.GetItemByID( itemId );
		if ( skillItem != null ) {
			int skillId = skillItem.GetUseEffectProbyIndex( 0 ); // 技能 itemUseEffectCode
			int skillLvl = skillItem.GetUseEffectProbyIndex( 1 );
			
			GameObject anim = wus.GetObj<GameObject>("anim");
			UISprite icon = wus.GetObj<UISprite>("icon");
			UILabel name= wus.GetObj<UILabel>("name");
			UILabel lv = wus.GetObj<UILabel>("lv");
			
			GlobalFunction.ChangeSpriteAtlas( icon, skillItem.HaveIcon );
			name.text = Global.GetString(skillItem.Name);
			lv.text = string.Format(Global.GetString(20947), skillLvl);

			anim.SetActive(true);
			anim.animation.Play();
		}
	}

	public void InvokeCastArrowSkill()
	{
		if(Spawner.Active)
		{
            Spawner.Active.MySelfGodActor.UseSkill (arrowSkillId, null);
		}
	}

	public void InvokeCastSpringSkill()
	{
		if(Spawner.Active)
		{
            Spawner.Active.MySelfGodActor.UseSkill (springSkillId, null);
		}
	}
	
	public void OnUseArrowSkill()
	{
        if (Spawner.Active.MySelfGodActor == null)
        {
            return;
        }

        Actor godActor = Spawner.Active.MySelfGodActor;
		
		float arrowCurCd = arrowCurrentCd;
		if(arrowCurCd > 0)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(249), DataTables.GameConst.Color_Red_Negative );
			return;
		}

        if (BattleScene.Active.BattleHasEnded())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(240), DataTables.GameConst.Color_Red_Negative);
			return;
        }

        NetworkBattle.SendBattleConsumeItem(arrowItemId, 1);
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Node_Battle");

        HandConsumeItemOk(arrowItemId, 1);
	}

	public void OnUseSpringSkill()
	{
        if (Spawner.Active.MySelfGodActor == null)
        {
            return;
        }

		Actor godActor = Spawner.Active.MySelfGodActor;
		
		float springCurCd = springLastSkillCd;
		if(springCurCd > 0)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(249), DataTables.GameConst.Color_Red_Negative );
			return;
		}

        if (BattleScene.Active.BattleHasEnded())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(240), DataTables.GameConst.Color_Red_Negative);
			return;
        }

        NetworkBattle.SendBattleConsumeItem(springItemId, 1);
        GlobalFunction.GetSoundManager().PlaySoundEffect("Knight_Heal");

        HandConsumeItemOk(springItemId, 1);
	}

	public void OnUseHpPoint()
	{
		if(hpCurCd >= 0)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(249), DataTables.GameConst.Color_Red_Negative );
			return;
		}

        if (BattleScene.Active.BattleHasEnded())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(240), DataTables.GameConst.Color_Red_Negative);
			return;
        }

        NetworkBattle.SendBattleConsumeItem(Global.HpPointItemId, 1);
        HandConsumeItemOk(Global.HpPointItemId, 1);
        hpCurCd = hpMaxCd;

		CloseHpPotionTutorial();
	}

	public void OnUseMpPoint()
	{		
		if(spCurCd > 0)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(249), DataTables.GameConst.Color_Red_Negative );
			return;
		}

        if (BattleScene.Active.BattleHasEnded())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(240), DataTables.GameConst.Color_Red_Negative);
			return;
        }

		NetworkBattle.SendBattleConsumeItem(Global.MpPointItemId, 1);
        HandConsumeItemOk(Global.MpPointItemId, 1);
		spCurCd = spMaxCd;

		CloseMpPotionTutorial();
	}

	public IEnumerator AlmostDie()
	{
		ActiveAnimation.Play(almostDie.animation, "HeroDie_Appear", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		yield return new WaitForSeconds( 3f );
		ActiveAnimation.Play(almostDie.animation, "HeroDie_Appear", AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterReverse);
	}

	public void CheckPotionAnim()
	{
		int count = PlayerItem.Inst.GetMaterialNumByID(Global.HpPointItemId);
		if (count > 0 && IsHeroAlmostDie(Spawner.Active.myselfHeroActor))
		{
			ActiveAnimation aaobj = hpPotionAnim.GetComponent<ActiveAnimation>();
			if(aaobj == null || aaobj.isPlaying)
			{
				PlayHpPotionAnim(null);
			}
		}
		else
		{
			StopHpPotionAnim();
		}
	}

	public void PlayHpPotionAnim(ActiveAnimation aa)
	{
		aa = ActiveAnimation.Play(this.hpPotionAnim, AnimationOrTween.Direction.Forward);
		aa.onFinished = PlayHpPotionAnim;
	}

	public void StopHpPotionAnim()
	{
		ActiveAnimation.Recover(this.hpPotionAnim);
		ActiveAnimation aaobj = hpPotionAnim.GetComponent<ActiveAnimation>();
		if (aaobj != null) {
			Destroy(aaobj);
		}
	}

	private bool IsHeroAlmostDie(Actor actor)
	{
		if(actor != null)
		{
	        float curHpPersents = actor.HP / actor.MAX_HP;
			if( curHpPersents <= almostDieCheckRate)
    	    {
        	    return true;
        	}	
		}
		return false;
	}

	

	public void Update()
	{
        if(Spawner.Active.IsLadderBattle)
        {
            UpdateLadder();
        }
        else
        {
            UpdateNormal();
        }
	}

    void UpdateNormal()
    {
        if (Spawner.Active.enemyHeroActor != null)
		{
			enemyHeroHP.sliderValue = Spawner.Active.enemyHeroActor.HP / Spawner.Active.enemyHeroActor.MAX_HP;
			enemyHeroHPLabel.text = string.Format("{0}/{1}", (int)Spawner.Active.enemyHeroActor.HP, (int)Spawner.Active.enemyHeroActor.MAX_HP);

			enemySpecialHeroHP.sliderValue = Spawner.Active.enemyHeroActor.HP / Spawner.Active.enemyHeroActor.MAX_HP;
			enemySpecialHeroHPLabel.text = string.Format("{0}/{1}", (int)Spawner.Active.enemyHeroActor.HP, (int)Spawner.Active.enemyHeroActor.MAX_HP);
		}
		
		if ( enemyUnit1 != null ) {
			enemyCount1.text = enemyUnit1.num.ToString();
			enemyCountNoBoss1.text = enemyUnit1.num.ToString();
		}
		if ( enemyUnit2 != null ) {
			enemyCount2.text = enemyUnit2.num.ToString();
			enemyCountNoBoss2.text = enemyUnit2.num.ToString();
		}

		if(Spawner.Active.myselfHeroActor != null)
		{
			heroHP.sliderValue = Spawner.Active.myselfHeroActor.HP / Spawner.Active.myselfHeroActor.MAX_HP;
			heroSP.sliderValue = TroopInfo.GetMyselfTroopData().heroData.CurSp/TroopInfo.GetMyselfTroopData().heroData.m_spMax;
			NGUITweenAlpha tweenAlpha = heroHP.foreground.GetComponentInChildren<NGUITweenAlpha>();
			if(tweenAlpha != null)
			{
        		tweenAlpha.enabled = IsHeroAlmostDie(Spawner.Active.myselfHeroActor);
				if (tweenAlpha.enabled) {
					heartbreakTime += Time.deltaTime;
					if ( heartbreakTime > 1f ) {
						heartbreakTime = 0;
						SoundManager.Active.PlaySoundEffect("heartbreak");
					}

	        	    if (heartbreakAnimation == false)
	    	        {
		            	heartbreakAnimation = true;
			            StartCoroutine(AlmostDie());
    		    	}
				}
			}
			
			CheckPotionAnim();
			CheckStartHpPotionTutorial();
			
			heroHPLabel.text = string.Format("{0}/{1}", (int)Spawner.Active.myselfHeroActor.HP, (int)Spawner.Active.myselfHeroActor.MAX_HP);
		}
		
		if ( armyUnit1 != null ) {
			armyCount1.text = armyUnit1.num.ToString();
			if (m_countUnit1 != armyUnit1.num) {
				this.UpdateBattleUnitMinus(0, m_countUnit1 - armyUnit1.num, armyCount1.animation, "Unit 1 Number_Shaker", armyAnchor1);
				m_countUnit1 = armyUnit1.num;
			}
		}
		if ( armyUnit2 != null ) {
			armyCount2.text = armyUnit2.num.ToString();
			if (m_countUnit2 != armyUnit2.num) {
				this.UpdateBattleUnitMinus(0, m_countUnit2 - armyUnit2.num, armyCount2.animation, "Unit 1 Number_Shaker", armyAnchor2);
				m_countUnit2 = armyUnit2.num;
			}
		}

		float myselfBattleRate = Spawner.Active.GetMyBattleRate();
		float totalBattleCountUnitNumFrom = DataTables.GameConst.BattleRateBad;
		float totalBattleCountUnitNumTo = DataTables.GameConst.BattleRateGood;
		bool isEnemyAdvantage = false;
		if ( myselfBattleRate > totalBattleCountUnitNumTo && myselfBattleRate <=1.0) {
			ActiveAnimation.Play( myselfKill.animation, "KillNumber_Scale", AnimationOrTween.Direction.Forward );
		} else if ( myselfBattleRate < totalBattleCountUnitNumFrom) {
			ActiveAnimation.Play( enemyKill.animation, "KillNumber_Scale", AnimationOrTween.Direction.Forward );
			isEnemyAdvantage = true;
			if(BattleScene.Active && BattleScene.Active.TotalTime - BattleScene.Active.BattleRemainTime >  DataTables.GameConst.RetreatStartTime && Tutorial.PassTutorial(Tutorial.TutorialStep.StartRaid))
			{
				EnableRetreatBtn();
			}
		} else {
			ActiveAnimation.Recover( myselfKill.animation, "KillNumber_Scale" );
			ActiveAnimation.Recover( enemyKill.animation, "KillNumber_Scale" );
		}
		enemyKill.GetComponent<UILabel>().color = isEnemyAdvantage ? Color.red : Color.white;
		
		
		Actor myselfHeroActor = Spawner.Active.myselfHeroActor;
		bool playEffectSkill = false;
		bool onlyAddEffectAtSkillOne_Two = false;
		if(myselfHeroActor != null)
		{
			for ( int i = 0; i < myselfHeroActor.m_aiManager.m_commandSkill.Count; i++ ) {
				if ( i == 0 ) {
					bool oldSkill1Disable = skillDisable1.activeInHierarchy;
					bool spDis = !CostSp(myselfHeroActor, i, true) || myselfHeroActor.CheckCurSkillIsCommondSkill();
					NGUITools.SetActiveSelf( skillDisable1, spDis );
					NGUITools.SetActiveSelf( skillDialog1, !spDis && Tutorial.PassTutorial( Tutorial.TutorialStep.FirstBattle ) && !Tutorial.PassTutorial( Tutorial.TutorialStep.UpgradCity ) );
					if (oldSkill1Disable && spDis == false) {
						playEffectSkill = true;
					}
					if ((oldSkill1Disable && !skillDisable1.activeInHierarchy && onlyAddEffectAtSkillOne_Two == true) || (playEffectSkill && !skillDisable1.activeInHierarchy)) {
						GameObject go = (GameObject)Resources.Load("NGUI/Dynamic/UI_skill_ready_flash");
						NGUITools.AddChild(skillEffectAnchor1, go, false);
					}
				} 
				if ( i == 1 ) {
					bool oldSkill2Disable = skillDisable2.activeInHierarchy;
					bool spDis = !CostSp(myselfHeroActor, i, true) || myselfHeroActor.CheckCurSkillIsCommondSkill();
					NGUITools.SetActiveSelf( skillDisable2, spDis );
					NGUITools.SetActiveSelf( skillDialog2, !spDis && Tutorial.PassTutorial( Tutorial.TutorialStep.FirstBattle ) && !Tutorial.PassTutorial( Tutorial.TutorialStep.UpgradCity )  );
					if (oldSkill2Disable && spDis == false) {
						playEffectSkill = true;
					}
					if ((oldSkill2Disable && !skillDisable2.activeInHierarchy && onlyAddEffectAtSkillOne_Two == true) || (playEffectSkill && !skillDisable2.activeInHierarchy)) {
						GameObject go = (GameObject)Resources.Load("NGUI/Dynamic/UI_skill_ready_flash");
						NGUITools.AddChild(skillEffectAnchor2, go, false);
					}
				}
				if ( i == 2 ) {
					bool oldSkill3Disable = skillDisable3.activeInHierarchy;
					bool spDis = !CostSp(myselfHeroActor, i, true);
					NGUITools.SetActiveSelf( skillDisable3, spDis );
				}
			}
		}
		
		Transform skilllevel1 = heroSP.transform.FindChild("Degree_1");
		SetSkillSPIcon(0, skilllevel1, heroSP);
		Transform skilllevel2 = heroSP.transform.FindChild("Degree_2");
		SetSkillSPIcon(1, skilllevel2, heroSP);
		
		UpdateHpPoint();
        UpdateMpPoint();
        UpdateArrowSkill();
        UpdateSpringSkill();
        UpdateCombo();
    }

    public void ToggleText()
    {
        if (hideHudInfo.Length > 0)
        {
            foreach (GameObject item in hideHudInfo)
            {
                NGUITools.SetActiveSelf(item, BattleScene.Active.IsShowHpBar);
            }
        }
    }
	
	public void DoGodActorSkillToMyHero(int itemId)
	{
        if (BattleScene.Active.BattleHasEnded())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(240), DataTables.GameConst.Color_Red_Negative);
			return;
        }

		Tab_Item itemData = TableManager.GetItemByID(itemId);
		if (itemData != null)
		{
			int skillId = itemData.GetUseEffectProbyIndex(0);
            int skillLv = itemData.GetUseEffectProbyIndex(1);
            Tab_Skill skill = TableManager.GetSkillByID(skillId);
            if (skill != null)
            {
                if (Spawner.Active != null && Spawner.Active.MySelfGodActor != null && Spawner.Active.myselfHeroActor != null && itemData != null)
                {
                    Actor godActor = Spawner.Active.MySelfGodActor;
                    Actor myselfHero = Spawner.Active.myselfHeroActor;

                    var actorData = GlobalFunction.CreateActorData(godActor, myselfHero, skillId, skillLv); 
                    actorData.m_MaxHp = myselfHero.MAX_HP;
                    
                    GlobalFunction.DoSkillBehavior( godActor, godActor.gameObject, actorData, skill.IsPassiveSkill, myselfHero.gameObject );
                }
            }
		}
	}

	public void UseSkill(string str)
	{
		int indexCommandSkill = 0;
		if (int.TryParse(str, out indexCommandSkill))
		{
			if (Spawner.Active != null && BattleScene.Active != null)
			{
                if (BattleScene.Active.BattleHasEnded())
                {
                    if (!IsAlredyEndTip)
                    {
                        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(240), DataTables.GameConst.Color_Red_Negative);
			            IsAlredyEndTip = true;
                    }
					return;
                }

				Actor myselfHeroActor = Spawner.Active.myselfHeroActor;
				UserHeroCommandSkill(myselfHeroActor, indexCommandSkill);
				
				if(indexCommandSkill == 2) { // starting auto skill
					FeatureTutorial.DoNextStep(FeatureTutorial.Type.BattleAttackBtn, FeatureTutorial.Step.Step1);
				}
			}
		}
	}

	public static void UserHeroCommandSkill(Actor heroActor, int commandIndex)
	{
		if(heroActor == null || heroActor.HP <= 0)
		{
			return;
		}

        if (heroActor.ActorIsMySelf() && heroActor.PlayerControl && heroActor.ActorState == Actor.Actor_State.HURT)
        {
            return;
        }
		
		int skillId = heroActor.m_aiManager.m_commandSkill[commandIndex].GetSkillId();

        if(heroActor.ActorIsMySelf() && heroActor.PlayerControl && heroActor.ActorState == Actor.Actor_State.SKILL)//轉向/移動
        {
			if(commandIndex != 2){
				heroActor.SetAutoSkillIsInput( commandIndex );
				heroActor.CreateSkillIndicator(skillId);
			} else {
				heroActor.SetAutoSkillIsInput( commandIndex );
			}
            return;
        }

        if(!DebugController.Inst.skillNotCostSpDebug && !CostSp(heroActor, commandIndex, false))
        {
            return;
        }

		if(heroActor.ActorIsMySelf() && heroActor.PlayerControl)
		{
		    heroActor.m_aiManager.CurrentSkillTarget = heroActor.FindAroundEnemy(skillId, heroActor.transform.forward);
		    SkillManager.UseSkillResult result = SkillManager.UseSkillResult.SKILL_DISABLE;
            if (commandIndex == 2) // autobattle
            {
                result = heroActor.UseSkill(skillId, heroActor.m_aiManager.CurrentSkillTarget, false, false);
                heroActor.StartAutoSkillState();
            }
            else
            {
                result = heroActor.UseCommandSkill(skillId, heroActor.m_aiManager.CurrentSkillTarget, false);

                heroActor.HeroCommandSkillCD = DataTables.GameConst.publicCommandSkillCD;
            }
		}
		else
		{
            heroActor.m_aiManager.UseCommandSkill(commandIndex);
		}

		Spawner.Active.CommandSkillTimer = DataTables.GameConst.CommandSkillMaxDelay;
        Spawner.Active.CommandSkillTimerUpdate = false;
        Spawner.Active.CommandSkillUnitId = heroActor.m_unitAttributId;
        Spawner.Active.CommandSkillUnitTag = heroActor.tag;
		Spawner.Active.CommandSkillIndex = commandIndex;

        if(commandIndex != 2){
            heroActor.CreateSkillIndicator(skillId);
        }
		Active.CloseMoraleTutorialDialog();
	}

	public static bool CostSp(Actor heroActor, int indexCommandSkill, bool justCheck)
	{
		if ((heroActor.m_aiManager.m_commandSkill.Count > indexCommandSkill) && heroActor.HP > 0) {
			Tab_Skill skill = TableManager.GetSkillByID( heroActor.m_aiManager.m_commandSkill[indexCommandSkill].GetSkillId() );
			if ( skill != null ) {
                HeroAttributeData heroData = null;
                heroData = heroActor.GetHeroAttributeData();
                if (heroData != null && heroData.CurSp >= skill.Cost)
                {
					if ( !justCheck ) {
						int reloveSp = 0;
						if(heroActor.BufferCareSkillCostSp(skill.Cost, ref reloveSp)){
							heroData.CurSp -= reloveSp;
						} else {
							heroData.CurSp -= skill.Cost;
						}
					}
                    return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Sets the skill SP icon.
	/// </summary>
	/// <param name="indexCommandSkill">Index command skill.</param>
	/// <param name="degree">Degree.</param>
	/// <param name="slider">Slider.</param>
	private void SetSkillSPIcon(int indexCommandSkill, Transform degree, UISlider slider)
	{
		bool activeInHierarchy = false;
		float sliderValue = 0;
		if (SkillSP( indexCommandSkill, ref sliderValue) > 0 && sliderValue > 0f && sliderValue <= 1f) {
			Vector3 pos = degree.localPosition;
			pos.x = sliderValue * slider.foreground.FindChild( "Foreground" ).localScale.x + slider.foreground.localPosition.x;
			degree.localPosition = pos;
			activeInHierarchy = true;
		}
		NGUITools.SetActive( degree.gameObject, activeInHierarchy );
	}

	/// <summary>
	/// 计算技能耗蓝
	/// </summary>
	/// <returns>返回耗蓝</returns>
	/// <param name="indexCommandSkill">Index command skill.</param>
	public static float SkillSP(int indexCommandSkill, ref float sliderValue)
	{
		float skillCost = -1f;
		Actor myselfHeroActor = Spawner.Active.myselfHeroActor;
		if (myselfHeroActor != null && Spawner.Active.myselfHeroActor.HP > 0 && myselfHeroActor.m_aiManager.m_commandSkill.Count > indexCommandSkill) {
			Tab_Skill skill = TableManager.GetSkillByID( myselfHeroActor.m_aiManager.m_commandSkill[indexCommandSkill].GetSkillId() );
			if ( skill != null ) {
				sliderValue = skill.Cost / TroopInfo.GetMyselfTroopData().heroData.m_spMax;
				skillCost = skill.Cost;
			}
		}
		return skillCost;
	}

	public void SkipPrepare()
	{
		NGUITools.SetActiveSelf(skipGo, false);
        BattleProcess.Active.SkipPrepare();
	}

	public void UpdateBattleUnitMinus(int index, int count, Animation anim, string animName, Transform anchor)
	{
		if ( count <= 0 ) {
			return;
		}

		if ( !TroopInfo.GetMyselfTroopData().m_ArmyUnitMap.ContainsKey( index ) ) {
			return;
		}
		
		ActiveAnimation.Play( anim, animName, AnimationOrTween.Direction.Forward );

		GameObject go = (GameObject)Instantiate( (GameObject)Resources.Load( "Effect/Particles/unit_UI_slash" ) );
		if ( go ) {
			go.SetActive( true );
			go.transform.parent = anchor;
			go.transform.position = anchor.position;
		}
		
		GameObject prefabNumber = (GameObject)Resources.Load("NGUI/Dynamic/Minus Number");
		if ( prefabNumber ) {
			GameObject number = (GameObject)Instantiate(prefabNumber);
			if(number)
			{
				number.SetActive(true);
				number.transform.parent = anchor.transform;
				number.transform.position = anchor.transform.position;
				number.transform.localScale = prefabNumber.transform.localScale;
				
				UILabel lab = number.GetComponent<UILabel>();
				if( lab != null )
				{
					string strToFormat = @"-%d";
					lab.text = strToFormat.Replace("%d",count.ToString());
				}
			}
		}	
	}

	void SetIsPlayerControl(bool isPlayerControl)
	{
        PlayerSetting.SaveControlInBattle(isPlayerControl);
        Spawner.Active.SwitchBattleMode(isPlayerControl);
        RefreshControlLab();
    }

	public void SwitchAiOrPlayerControlDisable()
    {
        UIGlobalManager.Active.AddAndShowAlertMessage(UIPlayerAchievementItem.GetDescOnly(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 4), false));
    }
	
	/// <summary>
	/// 切换ai和player控制
	/// </summary>
	public void SwitchAiOrPlayerControl()
	{
        BattleScene.Active.IsPlayerControl = !BattleScene.Active.IsPlayerControl;
        SetIsPlayerControl(BattleScene.Active.IsPlayerControl);
		if(BattleScene.Active.IsPlayerControl)
		{
			if(FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.BattleControlBtn))
			{
				FeatureTutorial.DoNextStep(FeatureTutorial.Type.BattleControlBtn, FeatureTutorial.Step.Step1);
			}
			else if(!CheckPlayerControlTutorial())
			{
				CheckAttackBtnTutorial();
			}
		}
	}

    public void RefreshHpLab()
    {
        if (BattleScene.Active.IsShowHpBar)
        {
            ShowInfoDetail.gameObject.SetActive(false);
            HideInfoDetail.gameObject.SetActive(true);
        }
        else
        {
            ShowInfoDetail.gameObject.SetActive(true);
            HideInfoDetail.gameObject.SetActive(false);
        }
    }

    public void RefreshControlLab()
	{
        if (BattleScene.Active.IsPlayerControl)
		{
            PlayerControlLab.gameObject.SetActive(false);
            AiControlLab.gameObject.SetActive(true);

            NGUITools.SetActiveSelf(skillIconBg3.transform.parent.gameObject, (!FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleAttackBtn)) || Spawner.Active.IsTestBattle());
        }
        else
        {
            PlayerControlLab.gameObject.SetActive(true);
            AiControlLab.gameObject.SetActive(false);
            
            NGUITools.SetActiveSelf(skillIconBg3.transform.parent.gameObject, false);
        }
        SetControlPadState(BattleScene.Active.IsPlayerControl);
    }
	
    public void SetControlPadState(bool active)
    {
        ControlPad.SetActive(active);
    }
	
	private void RecodeControlPadPos()
    {
        defaultControlPadPos = ControlPad.transform.localPosition; 
    }

    public void SetControlPadPos(Vector2 pos)
    {
        Vector3 newPos = new Vector3(pos.x, pos.y, ControlPad.transform.localPosition.z);
        ControlPad.transform.localPosition = newPos;
    }

    public void RecoverControlPad()
    {
        ControlPad.transform.localPosition = defaultControlPadPos;
    }

    public Vector3 GetCameraScale()
    {
        return UICamera.transform.localScale;
    }

    public void ClearCombo()
    {
        curCombo = 0;
        comboLabel.text = curCombo.ToString();
        comboObj.SetActive(false);
    }

    public void AddCombo(int num)
    {
        int oldCombo = curCombo;
        curCombo+=num;
        comboUpdateTime = Time.realtimeSinceStartup;
        comboLabel.text = curCombo.ToString();
        bool comboChanged = false;
        if (curCombo <= DataTables.GameConst.combo1End)
        {
            comboLabel.color = DataTables.GameConst.Combo1Color;
        }
        else if (curCombo <= DataTables.GameConst.combo2End)
        {
            comboLabel.color = DataTables.GameConst.Combo2Color;
            comboChanged = oldCombo <= DataTables.GameConst.combo1End;
        }
        else if (curCombo <= DataTables.GameConst.combo3End)
        {
            comboLabel.color = DataTables.GameConst.Combo3Color;
            comboChanged = oldCombo <= DataTables.GameConst.combo2End;
        }
        else
        {
            comboLabel.color = DataTables.GameConst.Combo4Color;
            comboChanged = oldCombo <= DataTables.GameConst.combo3End;
        }
        if (curCombo >= DataTables.GameConst.ComboShowNum)
        {
            comboObj.SetActive(true);
            comboObj.transform.FindChild("effect").gameObject.SetActive(curCombo > DataTables.GameConst.combo2End);
            ActiveAnimation.Recover(comboLabel.animation);
            ActiveAnimation.Play(comboLabel.animation, AnimationOrTween.Direction.Forward);
            if (comboChanged)
            {
                ActiveAnimation.Play(comboObj.transform.FindChild("effect_combo").animation, AnimationOrTween.Direction.Forward);
            }
            else
            {
                ActiveAnimation aa = comboObj.transform.FindChild("effect_combo").GetComponent<ActiveAnimation>();
                if(aa == null || !aa.isPlaying)
                {
                    ActiveAnimation.Finish(comboObj.transform.FindChild("effect_combo").animation);
                }
            }
        }
        else
        {
            comboObj.SetActive(false);
        }
    }

    private void UpdateCombo()
    {
        if (Time.realtimeSinceStartup - comboUpdateTime > DataTables.GameConst.ComboValidTime)
        {
            ClearCombo();
        }
    }

    private void RecoveryRetreat()
    {
        retreatBtnDisable.SetActive(true);
        retreatBtnEnable.SetActive(false);
        retreatComfirm.SetActive(false);
    }

    private void EnableRetreatBtn()
    {
        retreatBtnDisable.SetActive(false);
        retreatBtnEnable.SetActive(true);
		CheckRetreatTutorial();
    }

    private void OnRetreat()
    {
        retreatComfirm.SetActive(true);
    }

    private void OnRetreatConfirm()
    {
        if(BattleScene.Active)
        {
            BattleScene.Active.Retreat();
        }
        retreatComfirm.SetActive(false);
    }

    public void OnRetreatCancel()
    {        
        retreatComfirm.SetActive(false);
    }

    private void InitAllHeroInfo()
    {
        GlobalFunction.AddCopyChild(myselfHeroGrid.gameObject, myselfHeroGrid.transform.GetChild(0).gameObject, Spawner.Active.myselfHeroActorList, InitHeroInfo);
        GlobalFunction.AddCopyChild(enemyHeroGrid.gameObject, enemyHeroGrid.transform.GetChild(0).gameObject, Spawner.Active.enemyHeroActorList, InitHeroInfo);
        
        myselfHeroGrid.repositionNow = true;
        enemyHeroGrid.repositionNow = true;
    }

    private void InitHeroInfo(GameObject go, Actor actor)
    {
        WalnutUiStructure wuis = go.GetComponent<WalnutUiStructure>();
        UILabel lv = wuis.GetObj<UILabel>("lv");
        UISprite icon = wuis.GetObj<UISprite>("icon");
        GameObject die = wuis.GetObj<GameObject>("die");
        UILabel name = wuis.GetObj<UILabel>("name");
        UISlider hpSlider = wuis.GetObj<UISlider>("hpSlider");
        UISlider spSlider = wuis.GetObj<UISlider>("spSlider");

        lv.text = string.Format(Global.GetString(20947), actor.m_myHero.GetHeroLevel());
        GlobalFunction.ChangeSpriteAtlas(icon, actor.m_myHero.PortraitId);
        die.SetActive(actor.HP <= 0);
        name.text = actor.m_myHero.GetHeroName();
        hpSlider.sliderValue = actor.HP/actor.MAX_HP;
        spSlider.sliderValue = actor.GetHeroAttributeData().CurSp/actor.GetHeroAttributeData().m_spMax;
    }

    private void UpdateAllHeroInfo()
    {
        GlobalFunction.AddCopyChild(myselfHeroGrid.gameObject, myselfHeroGrid.transform.GetChild(0).gameObject, Spawner.Active.myselfHeroActorList, UpdateHeroInfo);
        GlobalFunction.AddCopyChild(enemyHeroGrid.gameObject, enemyHeroGrid.transform.GetChild(0).gameObject, Spawner.Active.enemyHeroActorList, UpdateHeroInfo);
    }

    private void UpdateHeroInfo(GameObject go, Actor actor)
    {
        WalnutUiStructure wuis = go.GetComponent<WalnutUiStructure>();
        GameObject die = wuis.GetObj<GameObject>("die");
        UISlider hpSlider = wuis.GetObj<UISlider>("hpSlider");
        UISlider spSlider = wuis.GetObj<UISlider>("spSlider");

        die.SetActive(actor.HP <= 0);
        hpSlider.sliderValue = actor.HP/actor.MAX_HP;
        spSlider.sliderValue = actor.GetHeroAttributeData().CurSp/actor.GetHeroAttributeData().m_spMax;
        
		NGUITweenAlpha tweenAlpha = heroHP.foreground.GetComponentInChildren<NGUITweenAlpha>();
		if(tweenAlpha != null)
		{
    		tweenAlpha.enabled = IsHeroAlmostDie(actor);
		}
    }

    private void UpdateLadder()
    {
        UpdateAllHeroInfo();
        if (Spawner.Active.myselfHeroActor != null)
        {
            heroHP.sliderValue = Spawner.Active.myselfHeroActor.HP / Spawner.Active.myselfHeroActor.MAX_HP;
            heroSP.sliderValue = TroopInfo.GetMyselfTroopData().heroData.CurSp / TroopInfo.GetMyselfTroopData().heroData.m_spMax;
        }
        UpdateSkillLadder();
    }
	
	public void InitSkillLadder(){
	    int enemyBuffTimeMax = Global.GetGameConfigInt(Global.GameConfigType.LadderBattleSkillCD, 4);
	    int mySkillTimeMax = Global.GetGameConfigInt(Global.GameConfigType.LadderBattleSkillCD, 5);
        myselfSpringSkillLadder = new ItemSkill(Spawner.Active.MyselfArmy.m_serverLadderData.springItemId, myselfSpringSkillLadderGo, Global.GetGameConfigInt(Global.GameConfigType.LadderBattleSkillCD, 1), mySkillTimeMax, MyselfUseSpringSkillLadder);
	    enemySpringSkillLadder = new ItemSkill(Spawner.Active.EnemyArmy.m_serverLadderData.springItemId, enemySpringSkillLadderGo, Global.GetGameConfigInt(Global.GameConfigType.LadderBattleSkillCD, 3), enemyBuffTimeMax, EnemyUseSpringSkillLadder);
        myselfArrowSkillLadder = new ItemSkill(Spawner.Active.MyselfArmy.m_serverLadderData.arrowItemId, myselfArrowSkillLadderGo, Global.GetGameConfigInt(Global.GameConfigType.LadderBattleSkillCD, 0), mySkillTimeMax, MyselfUseArrowSkillLadder);
	    enemyArrowSkillLadder = new ItemSkill(Spawner.Active.EnemyArmy.m_serverLadderData.arrowItemId, enemyArrowSkillLadderGo, Global.GetGameConfigInt(Global.GameConfigType.LadderBattleSkillCD, 2), enemyBuffTimeMax, EnemyUseArrowSkillLadder);
	}

    public void UpdateSkillLadder()
    {
        if(!BattleScene.Active.BattleHasEnded() && BattleProcess.Active.IsAfterBeginFightState())
        {
            myselfSpringSkillLadder.UpdateSkillCD();
            myselfSpringSkillLadder.UpdateAi();
            enemySpringSkillLadder.UpdateSkillCD();
            enemySpringSkillLadder.UpdateAi();
            myselfArrowSkillLadder.UpdateSkillCD();
            myselfArrowSkillLadder.UpdateAi();
            enemyArrowSkillLadder.UpdateSkillCD();
            enemyArrowSkillLadder.UpdateAi();
        }
	}

    public void MyselfUseArrowSkillLadder() {
        PlayerBuildSkillAnimation(Spawner.Active.MyselfArmy.m_serverLadderData.arrowItemId, buildMyselfAnimWus);
        Invoke ("InvokeCastArrowSkillMyselfLadder", DataTables.GameConst.publicAssistantSkillAnimationDelay);
    }

    public void MyselfUseSpringSkillLadder()
    {
        PlayerBuildSkillAnimation(Spawner.Active.MyselfArmy.m_serverLadderData.springItemId, buildMyselfAnimWus);
        Invoke ("InvokeCastSpringSkillMyselfLadder", DataTables.GameConst.publicAssistantSkillAnimationDelay);
    }

    public void EnemyUseArrowSkillLadder()
    {
        PlayerBuildSkillAnimation(Spawner.Active.EnemyArmy.m_serverLadderData.arrowItemId, buildEnemyAnimWus);
        Invoke ("InvokeCastArrowSkillEnemyLadder", DataTables.GameConst.publicAssistantSkillAnimationDelay);
    }

    public void EnemyUseSpringSkillLadder()
    {
        PlayerBuildSkillAnimation(Spawner.Active.EnemyArmy.m_serverLadderData.springItemId, buildEnemyAnimWus);
        Invoke ("InvokeCastSpringSkillEnemyLadder", DataTables.GameConst.publicAssistantSkillAnimationDelay);
    }
    
	public void InvokeCastArrowSkillMyselfLadder()
	{
		if(Spawner.Active)
		{
            Spawner.Active.MySelfGodActor.UseSkill (myselfArrowSkillLadder.skillId, null, false, true);
		}
	}

	public void InvokeCastSpringSkillMyselfLadder()
	{
		if(Spawner.Active)
		{
            Spawner.Active.MySelfGodActor.UseSkill (myselfSpringSkillLadder.skillId, null, false, true);
		}
	}

	public void InvokeCastArrowSkillEnemyLadder()
	{
		if(Spawner.Active)
		{
            Spawner.Active.EnemyGodActor.UseSkill (enemyArrowSkillLadder.skillId, null, false, true);
		}
	}

	public void InvokeCastSpringSkillEnemyLadder()
	{
		if(Spawner.Active)
		{
            Spawner.Active.EnemyGodActor.UseSkill (enemySpringSkillLadder.skillId, null, false, true);
		}
	}

    #region 新手引导
    public void RecoverTutorial()
    {
        leftBtnsTutorial.SetActive(false);
        playerControlTutorial.SetActive(false);
        hpPotionTutorialArrow.SetActive(false);
        mpPotionTutorialArrow.SetActive(false);
		retreatTutorial.SetActive(false);

        ControlBtnTutorial.SetActive(false);
        AttackBtnTutorial.SetActive(false);
    }

    public void CheckLeftBtnsTutorial()
    {
        if (GlobalFunction.CheckTurretUnlock() && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.Turret))
        {
            FeatureTutorial.FinishTutorial(FeatureTutorial.Type.Turret);
            leftBtnsTutorial.SetActive(true);
            Invoke("CloseLeftBtnsTutorial", 5);
        }
    }
	public void CloseLeftBtnsTutorial()
	{
		this.leftBtnsTutorial.SetActive(false);
	}

    public void CheckControlBtnTutorial()
    {
        bool unlock = PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 4));
        
        if (unlock && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleControlBtn))
        {
            ControlBtnTutorial.SetActive(true);
            if(BattleScene.Active)
            {
                BattleScene.Active.GamePause();
            }
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.BattleControlBtn);
            GlobalFunction.GetUIManager().SetUIActive(UIInfo.GameTutorialHintPanel, -1, UIInfo.EXPLORE_UI, false, true);
            FeatureTutorial.NextStep += HideControlBtnTutorial;
            controlBtn.collider.enabled = true;
        }
    }

    public void HideControlBtnTutorial()
    {
        controlBtn.collider.enabled = false;
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleControlBtn);
        if(BattleScene.Active)
        {
            BattleScene.Active.GameResume();
        }
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        ControlBtnTutorial.SetActive(false);
        CheckPlayerControlTutorial();
    }

    public bool CheckPlayerControlTutorial()
    {
        if (BattleScene.Active.IsPlayerControl && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleControlPad))
        {
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.BattleControlPad);
            FeatureTutorial.NextStep += HidePlayerControlTutorial;
            playerControlTutorial.SetActive(true);
            Invoke ("AutoFinishPlayerControlTutorial", 5);
            return true;
        }
        return false;
    }
	
	public void AutoFinishPlayerControlTutorial()
	{
		FeatureTutorial.DoNextStep(FeatureTutorial.Type.BattleControlPad, FeatureTutorial.Step.Step1);
	}

    public void HidePlayerControlTutorial()
    {
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleControlPad);
        playerControlTutorial.SetActive(false);
        Invoke("CheckAttackBtnTutorial", 1);
    }

    public void CheckAttackBtnTutorial()
    {
        if (BattleScene.Active.IsPlayerControl && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleAttackBtn))
        {
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.BattleAttackBtn);
            AttackBtnTutorial.SetActive(true);
            NGUITools.SetActiveSelf(skillIconBg3.transform.parent.gameObject, true);
            FeatureTutorial.NextStep += HideAttackBtnTutorial;
        }
    }

    public void HideAttackBtnTutorial()
    {
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleAttackBtn);
        AttackBtnTutorial.SetActive(false);
    }

    public void CheckStartHpPotionTutorial()
    {
		if(FeatureTutorial.CheckTutorail(FeatureTutorial.Type.HPPotion) && IsHeroAlmostDie(Spawner.Active.myselfHeroActor))
		{
			int count = PlayerItem.Inst.GetMaterialNumByID(Global.HpPointItemId);
			if(count > 0)
			{
				FeatureTutorial.EndTutorial(FeatureTutorial.Type.HPPotion);
				Invoke("CloseHpPotionTutorial", 5);
				hpPotionTutorialArrow.SetActive(true);
			}
		}
    }
	
	public void CloseHpPotionTutorial()
	{
		hpPotionTutorialArrow.SetActive(false);
	}

    public void CheckStartMpPotionTutorial()
    {
        if (Tutorial.PassTutorial(Tutorial.TutorialStep.FirstBattle) && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.MPPotion))
		{
			FeatureTutorial.EndTutorial(FeatureTutorial.Type.MPPotion);
			Invoke("CloseMpPotionTutorial", 5);	
			mpPotionTutorialArrow.SetActive(true);
		}
    }
	
	public void CloseMpPotionTutorial()
	{
		mpPotionTutorialArrow.SetActive(false);
	}

	private void CheckRetreatTutorial()
    {
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleRetreat))
        {
			FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleRetreat);	
			
			retreatTutorial.SetActive(true);
			Invoke("CloseRetreatTutorial", 5);
        }
    }
	
	public void CloseRetreatTutorial()
	{
		retreatTutorial.SetActive(false);
	}
    #endregion
}
