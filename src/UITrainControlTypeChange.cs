/*
 * Drives the slide-out panel of unit-type buttons on the training screen. Init resets every button
 * and checks the one for the given save id, then clears isNeedInit, so later calls only hide the
 * loading tip. OnButtonOut and OnButtonIn play the appear or disappear animation, and canDoOutOrIn
 * blocks new presses until OnOutOrInFinish runs. OnActivate reacts to a newly checked button: it
 * focuses the camera on the matching foothold, shows the loading tip and starts ChangeUnit.
 * ChangeUnit reopens the training UI for the first troop of that class.
 */
using System.Collections;
using VelbeRio.Table;
using System.Collections.Generic;

public class UITrainControlTypeChange : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject Button_Out;
    public UnityEngine.GameObject Button_In;
    public UnityEngine.GameObject AnimationObj;
    public UnityEngine.GameObject BlackCover;
    public UnityEngine.GameObject Loading_Tips;

    public List<UITrainControlTypeChangeUnit> unitList;
    
    int lastUnitSaveId;

    string TypeSelectAppear = "Type_Select_Appear";
    string TypeSelectDisappear = "Type_Select_Disappear";

    /// <summary>
    /// Stays true until Init finishes, so the checkbox event raised while Init checks the marked
    /// button is ignored by OnActivate.
    /// </summary>
    bool isInit = true;

    [UnityEngine.HideInInspector]
    public bool isNeedInit = true;
    bool canDoOutOrIn = true;

    //初始化UI兵种按钮位置
    public void Init(int unitSaveId)
    {
        if (isNeedInit)
        {
            NGUITools.SetActiveSelf(Button_Out, true);
            NGUITools.SetActiveSelf(Button_In, false);

            NGUITools.SetActiveSelf(BlackCover, false);
            ActiveAnimation.Recover(AnimationObj.animation, TypeSelectAppear);

            foreach (UITrainControlTypeChangeUnit unit in unitList)
            {
                NGUITools.SetActiveSelf(unit.enableObj, true);
                NGUITools.SetActiveSelf(unit.disableObj, false);

                // The upgrade marker shows when any trainable troop of this class can upgrade, per
                // CanUpgrade.
                NGUITools.SetActiveSelf(unit.updradeObj, CanUpgrade(unit.unitSaveId));

                unit.isLoaded = false;
            }
            // Stays 0 when no button matches unitSaveId, so the next real selection always counts
            // as a change.
            lastUnitSaveId = 0;
            UITrainControlTypeChangeUnit markUnit = GetChangeUnitBySaveId(unitSaveId);
            if (markUnit != null)
            {
                markUnit.GetComponent<UICheckbox>().isChecked = true;
                lastUnitSaveId = markUnit.unitSaveId;
                markUnit.isLoaded = true;
            }

            canDoOutOrIn = true;
            isInit = false;
            isNeedInit = false;
        }
        NGUITools.SetActiveSelf(Loading_Tips, false);
    }

    public static bool CanUpgrade(int classId)
    {
        // Stops at the first trainable troop whose attribute id ArmyCanUpdate accepts; an empty
        // troop list yields false.
        bool CanUpdgrade = false;
        System.Collections.Generic.List<NwArmyTroop> mArmyTroopList = LobbyNetworkManager.playerArmyTroop.GetTrainEnableArmyTroopList(classId);
        foreach (NwArmyTroop Army in mArmyTroopList)
        {
            CanUpdgrade = GlobalFunction.ArmyCanUpdate((int)Army.m_UnitAttributeid);
            if (CanUpdgrade)
            {
                break;
            }
        }
        return CanUpdgrade;
    }

    public UITrainControlTypeChangeUnit GetChangeUnitBySaveId(int unitSaveId)
    {
        UITrainControlTypeChangeUnit findUnit = null;
        // Linear search returning the first button with a matching save id, or null when none
        // matches.
        foreach (UITrainControlTypeChangeUnit unit in unitList)
        {
            if(unit.unitSaveId == unitSaveId)
            {
                findUnit = unit;
                break;
            }
        }
        return findUnit;
    }

    //挤出按钮
    public void OnButtonOut()
    {
        if (canDoOutOrIn)
        {
            if (UITrainControl.Active != null)
            {
                UITrainControl.Active.CloseCostume();
            }
            foreach (UITrainControlTypeChangeUnit unit in unitList)
            {
                // Upgrade markers are recomputed on every slide-out, so they reflect the troop
                // state at that moment.
                NGUITools.SetActiveSelf(unit.updradeObj, CanUpgrade(unit.unitSaveId));
            }
            // Further out or in presses are ignored until the animation's onFinished calls
            // OnOutOrInFinish.
            canDoOutOrIn = false;
            ActiveAnimation animation = ActiveAnimation.Play(AnimationObj.animation, TypeSelectAppear, AnimationOrTween.Direction.Forward,
                AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
            animation.onFinished = OnOutOrInFinish;

            NGUITools.SetActiveSelf(Button_In, true);
            NGUITools.SetActiveSelf(BlackCover, true);
        }
    }
    //吸进按钮
    public void OnButtonIn()
    {
        if (canDoOutOrIn)
        {
            canDoOutOrIn = false;
            ActiveAnimation animation = ActiveAnimation.Play(AnimationObj.animation, TypeSelectDisappear, AnimationOrTween.Direction.Forward,
                AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
            animation.onFinished = OnOutOrInFinish;

            NGUITools.SetActiveSelf(Button_In, false);
            NGUITools.SetActiveSelf(BlackCover, false);
        }
    }

    private void OnOutOrInFinish(ActiveAnimation anim)
    {
        canDoOutOrIn = true;
    }

    //选择不同的兵种按钮
    public void OnActivate(bool check)
    {
        if (!isInit && check)
        {
            UITrainControlTypeChangeUnit changeUnit = UICheckbox.current.GetComponent<UITrainControlTypeChangeUnit>();
            // Checking the button that is already selected does nothing.
            if (changeUnit != null && lastUnitSaveId != changeUnit.unitSaveId)
            {
                lastUnitSaveId = changeUnit.unitSaveId;
				ClientFoothold changfh = SlgManager.GetClientFootHold(lastUnitSaveId);
				if (changfh != null)
				{
					int castleFHId = changfh.data.m_id;
					Tab_BuildingBase mTab_BuildingBase = DataTables.GetSlgBuildBaseData(changfh.data.m_currentBuildId);
                    if (mTab_BuildingBase!=null)
                    {
                        UiSlgManager.Active.UpdateCHF(changfh);
                        UiSlgManager.Active.CloseBuildInfoBtn();
						SlgGame.Active.m_SlgCameraControl.FocusPos(changfh.transform.position);
                    }
				}
                NGUITools.SetActiveSelf(Loading_Tips, true);
                // Takes the first troop of the selected class; this indexing assumes the list has
                // at least one troop.
                NwArmyTroop tempTroop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopListByClass(changeUnit.unitSaveId)[0];
                Tab_UnitAttribute mTab_UnitAttribute = TableManager.GetUnitAttributeByID((int)tempTroop.m_UnitAttributeid);

                // The delay is requested only the first time a button is picked after Init,
                // because isLoaded is set right after. The coroutine passes foothold id 0 and the
                // troop id as dbIndex.
                StartCoroutine(ChangeUnit(0, tempTroop.m_id, !changeUnit.isLoaded));

                changeUnit.isLoaded = true;
            }
        }
    }

    IEnumerator ChangeUnit(int fhId, int dbIndex, bool needWait)
    {
        if (needWait)
        {
            // A 0.1-second wait before the UI is activated, applied only on that first load.
            yield return new UnityEngine.WaitForSeconds(0.1f);
        }

        UIManager.Active.SetUIActive(fhId, dbIndex, 1, false);
    }
}
