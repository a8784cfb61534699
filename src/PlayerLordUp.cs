/*
 * Shows a queue of hero level-up results one entry at a time. ShowLordUp stores the caller's list,
 * hides the item top bar and starts the first entry. StartLvUp fills the title, level and
 * stat-gain labels from the table rows for the entry's old and new unit ids, spawns the hero model
 * under lordMeshRoot, and schedules an effect and the Continue button. CLose removes the shown
 * entry and clears the scene, then either starts the next entry or closes the panel and shows the
 * battle-result reminder again. The list is held by reference, so the caller's list is emptied as
 * entries are shown.
 */
using UnityEngine;
using VelbeRio.Table;
using System.Collections.Generic;
/// <summary>
/// One queued level-up. lastUnitId and curUnitId pick the UnitAttribute rows before and after the
/// level-up, perfabId picks the actor prefab row (name colour and model path), nameId is a string
/// id, and dbSaveId selects the model scale in heroSize.
/// </summary>
public class UiHeroLvUp
{
    public int armyId;
    public int portraitId;
    public int heroArmyId;
    public int lastUnitId;
    public int curUnitId;
    public int nameId;
    public int perfabId;
    public int dbSaveId;
}
public class UIPlayerLordUp : UIControl
{
    public UIGrid grid;
    public UILabel Title;
    public UILabel lastLv;
    public UILabel curLv;
    public UILabel attackLable;
    public UILabel hpLable;
    public UILabel leadShipLable;
    public UILabel SpLable;
    public GameObject lordMeshRoot;
    public GameObject btnContinue;
    /// <summary>
    /// Model scales indexed by dbSaveId - 1, so an entry with dbSaveId 1 uses heroSize[0].
    /// </summary>
    public List<float> heroSize;
    /// <summary>
    /// The head of this list is the entry currently on screen; CLose removes it.
    /// </summary>
    List<UiHeroLvUp> HeroLvUpList;
    public GameObject lableObj;
    public GameObject titleObj;
    public GameObject crownObj;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static UIPlayerLordUp Active;

    void Awake()
    {
        Active = this;
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
    }

    public void ShowLordUp(List<UiHeroLvUp> inputList)
    {
        // An empty list shows nothing and leaves the top bar as it was.
        HeroLvUpList = inputList;
        if (HeroLvUpList.Count > 0)
        {
            GlobalFunction.GetUIManager().SetUIActive(UIInfo.PlayerGetItemTopBan, false);
            StartLvUp();
        }
    }

    public void StartLvUp()
    {
        if (HeroLvUpList.Count > 0)
        {
            ActiveUiOBj();
            UiHeroLvUp lvUpData = HeroLvUpList[0];
            Tab_ActorPrefab tabActor = TableManager.GetActorPrefabByID(lvUpData.perfabId);
            // The hero name is wrapped in NGUI colour markup, opened by the row's NameColor and
            // closed by "[-]", before it is put into the title format string.
            Title.text = string.Format(Global.GetString(21075), "[" + tabActor.NameColor + "]" + Global.GetString(lvUpData.nameId) + "[-]");
            Tab_UnitAttribute lastLvTable = TableManager.GetUnitAttributeByID(lvUpData.lastUnitId);
            Tab_UnitAttribute curLvTable = TableManager.GetUnitAttributeByID(lvUpData.curUnitId);
            lastLv.text = string.Format(Global.GetString(20947), lastLvTable.Level);
            curLv.text = string.Format(Global.GetString(20947), curLvTable.Level);
            // Each gain is the new row's value minus the old one. For example, Power 120 to 150
            // gives 30. Only a positive gain shows its label; a zero or negative gain hides it.
            int lastAtk = curLvTable.Power - lastLvTable.Power;
            int lastHp = curLvTable.Hp - lastLvTable.Hp;
            int lastLead = curLvTable.LeadShip - lastLvTable.LeadShip;
            int lastSP = curLvTable.MaxSP - lastLvTable.MaxSP;


            if (lastAtk > 0)
            {
                attackLable.text = string.Format(Global.GetString(21072), Global.GetString(20911), lastAtk);
                attackLable.gameObject.SetActive(true);
            }
            else
            {
                attackLable.gameObject.SetActive(false);
            }

            if (lastHp > 0)
            {
                hpLable.text = string.Format(Global.GetString(21072), Global.GetString(20910), lastHp);
                hpLable.gameObject.SetActive(true);
            }
            else
            {
                hpLable.gameObject.SetActive(false);
            }

            if (lastLead > 0)
            {
                leadShipLable.text = string.Format(Global.GetString(21072), Global.GetString(20912), lastLead);
                leadShipLable.gameObject.SetActive(true);
            }
            else
            {
                leadShipLable.gameObject.SetActive(false);
            }


            if (lastSP > 0)
            {
                SpLable.text = string.Format(Global.GetString(21072), Global.GetString(20913), lastSP);
                SpLable.gameObject.SetActive(true);
            }
            else
            {
                SpLable.gameObject.SetActive(false);
            }


            //show
            string perfabPath = "Actor/";
            string path = perfabPath + tabActor.ActorPrefab;
            // The model is loaded by Resources path "Actor/" plus the row's prefab name. It is
            // only parented, scaled and animated when it carries an Actor component.
            GameObject heroPrefab = (GameObject)GameObject.Instantiate(Resources.Load(path));
            
            Actor heroMesh = heroPrefab.GetComponent<Actor>();
            if (heroMesh)
            {
                float scale = heroSize[lvUpData.dbSaveId - 1];
                heroMesh.transform.parent = lordMeshRoot.transform;
                heroMesh.transform.transform.localPosition = Vector3.zero;
                heroMesh.transform.transform.localEulerAngles = Vector3.zero;
                heroMesh.transform.transform.localScale = new Vector3(scale, scale, scale);
                heroMesh.CreateManagersUIMini();
                // The navigation agent is switched off so it cannot reposition this display-only
                // model.
                heroMesh.GetComponent<NavMeshAgent>().enabled = false;
                ActionManagerGuider guider = heroMesh.transform.transform.GetComponentInChildren<ActionManagerGuider>();
                guider.InitActionManager();
                // The win-start action plays once, and the win loop is queued to follow it.
                guider.m_actionManager.Play(Global.ActionWinStart);
                guider.m_actionManager.PlayQueuedLoop(Global.ActionWinLoop);
            }
            
            NGUITools.SetActive(UiBattleResult.Active.Reminder,false);
            btnContinue.SetActive(false);
            // Clearing pending invokes stops timers from a previous entry firing during this one.
            // The effect then appears after 1 s, and Continue appears after 2 s.
            CancelInvoke();
            Invoke("ShowHeroLvUpEffect", 1.0f);
            Invoke("ShowBtnContinue", 2.0f);
        }
    }

    void ShowHeroLvUpEffect()
    {
        Tab_AnimationEffect effect = TableManager.GetAnimationEffectByID(6035);

        // The effect is spawned at the root's pose and then parented under lordMeshRoot, so
        // ReSetUi's child destruction removes it along with the model.
        GameObject goEffect = GlobalFunction.CreateEffectObjFromResource(effect.EffectPath, lordMeshRoot.transform.position, lordMeshRoot.transform.rotation);
        if (goEffect != null)
        {
            goEffect.transform.parent = lordMeshRoot.transform;
            goEffect.transform.localPosition = Vector3.zero;
            goEffect.transform.localEulerAngles = Vector3.zero;
        }
    }

    void ShowBtnContinue()
    {
        btnContinue.SetActive(true);
    }

    public void CLose()
    {
        // Expects a non-empty list, because the head entry is removed unconditionally.
        HeroLvUpList.RemoveAt(0);
        ReSetUi();
        if (HeroLvUpList.Count > 0)
        {
            StartLvUp();
        }
        else
        {
            GlobalFunction.GetUIManager().CloseUI(UIInfo.PlayerLordUp, false);
            // This re-shows the reminder that StartLvUp hid for the duration of the sequence.
            NGUITools.SetActive(UiBattleResult.Active.Reminder, true);
        }
    }

    public void ReSetUi()
    {
        // Destroy takes effect at the end of the frame, so childCount and child indices stay
        // stable while this loop runs.
        for (int t = 0; t < lordMeshRoot.transform.childCount; t++)
        {
            Destroy(lordMeshRoot.transform.GetChild(t).gameObject);
        }
        btnContinue.SetActive(false);
        lordMeshRoot.SetActive(false);
        lableObj.SetActive(false);
        titleObj.SetActive(false);
        crownObj.SetActive(false);
    }

    /// <summary>
    /// This reveals the display containers but keeps Continue hidden until its delayed invoke
    /// fires.
    /// </summary>
    public void ActiveUiOBj()
    {
        btnContinue.SetActive(false);
        lordMeshRoot.SetActive(true);
        lableObj.SetActive(true);
        titleObj.SetActive(true);
        crownObj.SetActive(true);


    }
}
