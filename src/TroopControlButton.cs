/*
 * Routes NGUI button events to the troop, shop, hero-experience, NVN and battle panels, with
 * m_buttonType choosing the action for each button. OnClick handles one-shot actions on the troop
 * panel: picking an army, swapping or picking a unit, answering the recruit and dismiss warnings,
 * and switching class tabs. Most of these update UITroopControl and then raise DataManager events
 * so the views refresh. OnPress and Update drive the amount buttons. The first step fires on
 * press, and further steps repeat at a shrinking delay while the button is held. The hold ends
 * when GameInput reports a release or the component is disabled, and the hold state is shared
 * through the fields that Reset clears.
 */
using UnityEngine;

public class TroopControlButton : MonoBehaviour {

	public enum ButtonType
	{
		None,
		ChooseArmy1,
		ChooseArmy2,
		ChooseArmy3,
		ChooseArmy4,
		ChooseArmy5,
		ChangeUnit1,
		ChangeUnit2,
		ChooseUnit1,
		ChooseUnit2,
		ChooseUnit3,
		ChooseUnit4,
		ChooseUnit5,
		ChooseUnit6,
		ChooseUnit7,
		ChooseUnit8,
		ChooseUnit9,
		ChooseUnit10,
		ChooseUnit11,
		ChooseUnit12,
		ChooseUnitConfirm,
		AddUnitNumConfirm,
		AddUnitNumCancel,
		ConfirmWarningYes,
		ConfirmWarningNo,
		CloseExceedWarning,
		DismissWarningYes,
		DismissWarningNo,
		DismissUnit1,
		DismissUnit2,
		ChooseClass1,
		ChooseClass2,
		ChooseClass3,
		ChooseClass4,
		ChooseClass5,
		ChooseClass6,
		AddUnitNum1,
		MinusUnitNum1,
		AddUnitNum2,
		MinusUnitNum2,
		ChooseUnitCancel,
		AddBuildSkillItem,
		MinusBuildSkillItem,
		ItemShopArrowAdd,
		ItemShopArrowMinus,
		ItemShopCureAdd,
		ItemShopCureMinus,
		ItemHeroExpSmallPlug,
		ItemHeroExpSmallMinus,
		ItemHeroExpMiddlePlug,
		ItemHeroExpMiddleMinus,
		ItemHeroExpLargePlug,
		ItemHeroExpLargeMinus,
		NvnShopItemAdd,
		NvnShopItemMinus,
		NvnSettleShopItemAdd,
		NvnSettleShopItemMinus,
		NvnShopResourceAdd,
		NvnShopResourceMinus,
		NvnSettleShopResourceAdd,
		NvnSettleShopResourceMinus,
		PlayerAutoSkill,
	}

	/// <summary>
	/// Selects the branch taken in OnClick, OnPress and Update; click types appear only in OnClick
	/// and amount types only in the OnPress and Update switches.
	/// </summary>
	public ButtonType m_buttonType;

	/// <summary>
	/// Defaults to ChooseArmyChange, so an unset field still refreshes the army view.
	/// </summary>
	public DataManager.DataEventType m_dataEventType = DataManager.DataEventType.ChooseArmyChange;
	/// <summary>
	/// Raised only by ChangeUnit1, ChangeUnit2 and ChooseUnitConfirm; with no initializer it keeps
	/// the enum's default unless set on the component.
	/// </summary>
	public DataManager.DataEventType m_dataEventType2;
	
	/// <summary>
	/// Each case changes UITroopControl's state before raising events, so listeners read the
	/// updated state; the int argument is an army index, a unit slot, or 0 where one event covers
	/// the whole view.
	/// </summary>
	void OnClick()
	{

		
		switch( m_buttonType )
		{
		// Army button N selects index N-1 and sends the same index on the event, e.g. ChooseArmy3
		// calls ChooseArmy(2) and raises the event with 2.
		case ButtonType.ChooseArmy1:
			UITroopControl.Active.ChooseArmy(0);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.ChooseArmy2:
			UITroopControl.Active.ChooseArmy(1);
			DataManager.Active.TriggerEvent(m_dataEventType,1);
			break;
		case ButtonType.ChooseArmy3:
			UITroopControl.Active.ChooseArmy(2);
			DataManager.Active.TriggerEvent(m_dataEventType,2);
			break;
		case ButtonType.ChooseArmy4:
			UITroopControl.Active.ChooseArmy(3);
			DataManager.Active.TriggerEvent(m_dataEventType,3);
			break;
		case ButtonType.ChooseArmy5:
			UITroopControl.Active.ChooseArmy(4);
			DataManager.Active.TriggerEvent(m_dataEventType,4);
			break;
		case ButtonType.ChangeUnit1:
			UITroopControl.Active.ChangeUnit(0);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			// Both unit-change buttons send 0, not the chosen index, on both events.
			DataManager.Active.TriggerEvent(m_dataEventType2,0);
			break;
		case ButtonType.ChangeUnit2:
			UITroopControl.Active.ChangeUnit(1);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			DataManager.Active.TriggerEvent(m_dataEventType2,0);
			break;
		case ButtonType.ChooseUnit1:
			// A unit pick is confirmed at once, so the change is applied and the panel closed
			// without a separate confirm press.
			UITroopControl.Active.ChooseUnit(0);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			UITroopControl.Active.ConfirmChooseUnit();
			// m_indexChangeUnit is read after ConfirmChooseUnit so the event carries the slot it
			// acted on.
			DataManager.Active.TriggerEvent(DataManager.DataEventType.ArmyUnitChange,UITroopControl.Active.m_indexChangeUnit);
			DataManager.Active.TriggerEvent(DataManager.DataEventType.QuitChangeUnitPanel ,0);
			break;
		case ButtonType.ChooseUnit2:
			UITroopControl.Active.ChooseUnit(1);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			UITroopControl.Active.ConfirmChooseUnit();
			DataManager.Active.TriggerEvent(DataManager.DataEventType.ArmyUnitChange,UITroopControl.Active.m_indexChangeUnit);
			DataManager.Active.TriggerEvent(DataManager.DataEventType.QuitChangeUnitPanel ,0);
			break;
		case ButtonType.ChooseUnit3:
			UITroopControl.Active.ChooseUnit(2);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			UITroopControl.Active.ConfirmChooseUnit();
			DataManager.Active.TriggerEvent(DataManager.DataEventType.ArmyUnitChange,UITroopControl.Active.m_indexChangeUnit);
			DataManager.Active.TriggerEvent(DataManager.DataEventType.QuitChangeUnitPanel ,0);
			break;
		case ButtonType.ChooseUnit4:
			UITroopControl.Active.ChooseUnit(3);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			UITroopControl.Active.ConfirmChooseUnit();
			DataManager.Active.TriggerEvent(DataManager.DataEventType.ArmyUnitChange,UITroopControl.Active.m_indexChangeUnit);
			DataManager.Active.TriggerEvent(DataManager.DataEventType.QuitChangeUnitPanel ,0);
			break;
		case ButtonType.ChooseUnit5:
			UITroopControl.Active.ChooseUnit(4);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			UITroopControl.Active.ConfirmChooseUnit();
			DataManager.Active.TriggerEvent(DataManager.DataEventType.ArmyUnitChange,UITroopControl.Active.m_indexChangeUnit);
			DataManager.Active.TriggerEvent(DataManager.DataEventType.QuitChangeUnitPanel ,0);
			break;
		// The first event carries the slot read after ConfirmChooseUnit, and the second event
		// always carries 0.
		case ButtonType.ChooseUnitConfirm:
			UITroopControl.Active.ConfirmChooseUnit();
			DataManager.Active.TriggerEvent(m_dataEventType,UITroopControl.Active.m_indexChangeUnit);
			DataManager.Active.TriggerEvent(m_dataEventType2,0);
			break;
		case ButtonType.ChooseUnitCancel:
			UITroopControl.Active.CloseChooseUnit();
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		// This button raises no event itself, unlike AddUnitNumCancel below.
		case ButtonType.AddUnitNumConfirm:
			UITroopControl.Active.AddUnitNumConfirm();
			break;
		case ButtonType.AddUnitNumCancel:
			UITroopControl.Active.CleanAddNum();	
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		// The two recruit-warning answers and the exceed-warning close only call UITroopControl
		// and raise no event.
		case ButtonType.ConfirmWarningYes:
			UITroopControl.Active.ConfirmRecruit();
			break;
		case ButtonType.ConfirmWarningNo:
			UITroopControl.Active.CancelRecruit();
			break;
		case ButtonType.CloseExceedWarning:
			UITroopControl.Active.CloseExceedWarning();	
			break;
		case ButtonType.DismissWarningYes:
			UITroopControl.Active.ConfirmDismiss();
			UITroopControl.Active.CleanAddNum();
			// Events 0 and 1 are both raised so both unit slots refresh after a dismissal.
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			DataManager.Active.TriggerEvent(m_dataEventType,1);
			break;
		case ButtonType.DismissWarningNo:
			UITroopControl.Active.CancelDismiss();
			break;
		// The dismiss buttons pass slot 0 or 1 and raise no event; the refresh comes from
		// DismissWarningYes.
		case ButtonType.DismissUnit1:
			UITroopControl.Active.DismissArmy(0);
			break;
		case ButtonType.DismissUnit2:
			UITroopControl.Active.DismissArmy(1);
			break;
		// ChooseClass1 to ChooseClass4 pass 20 to 23 in order, and the guard reads m_currClass
		// before ChooseClass changes it.
		case ButtonType.ChooseClass1:
			// Choosing the class already current returns early, so no event is raised for it.
			if( UITroopControl.Active.m_currClass == 20 )return;
			UITroopControl.Active.ChooseClass(20);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.ChooseClass2:
			if( UITroopControl.Active.m_currClass == 21 )return;
			UITroopControl.Active.ChooseClass(21);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.ChooseClass3:
			if( UITroopControl.Active.m_currClass == 22 )return;
			UITroopControl.Active.ChooseClass(22);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.ChooseClass4:
			if( UITroopControl.Active.m_currClass == 23 )return;
			UITroopControl.Active.ChooseClass(23);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.ChooseClass5:
			// ChooseClass5 maps to 25 and ChooseClass6 to 24, not in order, matching the comment.
			if( UITroopControl.Active.m_currClass == 25 )return; //處調換位置造成!! 天權是25  開陽才是24.
			UITroopControl.Active.ChooseClass(25);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.ChooseClass6:
			if( UITroopControl.Active.m_currClass == 24 )return;//處調換位置造成!! 天權是25  開陽才是24.
			UITroopControl.Active.ChooseClass(24);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		// Types with no case here do nothing on click; these include None, ChooseUnit6 to
		// ChooseUnit12, and every type handled in OnPress.
		default:
			break;
		}
	}

	/// <summary>
	/// Hold-to-repeat state for the amount buttons, driven by OnPress and Update.
	/// </summary>
	bool m_isPress;
	/// <summary>
	/// Holds a finger ID on mobile or a mouse index elsewhere, as set by ProcessInputIdx, and is
	/// read only while a hold is being checked.
	/// </summary>
	int m_pressIdx;
	/// <summary>
	/// Seconds since the last repeat step, plus any remainder carried over from the previous step.
	/// </summary>
	float m_lastPressTime;
	/// <summary>
	/// Total hold time, accumulated in Update and cleared by Reset.
	/// </summary>
	float m_pressTotalTime;
	/// <summary>
	/// Current repeat delay; Awake and Reset set it to the maximum, and Update shrinks it.
	/// </summary>
	float m_interval;
	
	/// <summary>
	/// Repeat delay starts at 0.3 s and shrinks toward 0.02 s while held.
	/// </summary>
	float RecruitAddNumIntervalMax = 0.3f;
	float RecruitAddNumIntervalMin = 0.02f;
	/// <summary>
	/// Unity calls Awake before OnEnable, whose Reset sets the same starting delay again.
	/// </summary>
	void Awake()
	{
		m_interval =RecruitAddNumIntervalMax;
	}
	/// <summary>
	/// NGUI sends OnPress on both press and release; a release is recognised from the input state and
	/// ends the hold without repeating the action.
	/// </summary>
	void OnPress()
	{
		ProcessInputIdx();
		// On mobile the finger ID is looked up as a touch index, which gives -1 when no touch has
		// that ID; on other platforms the mouse index is used directly.
		int releaseIdx = GlobalFunction.CheckPlatformIsMobile() ? GameInput.FindTouchIndexWithFingerId(m_pressIdx) : m_pressIdx;
		// A release leaves m_isPress false through Reset, so Update stops repeating from the next
		// frame.
		if (releaseIdx == -1 || GameInput.OnReleased(releaseIdx))
		{
			Reset();
			return;
		}
		// The first step fires immediately on press, then Update repeats it.
		if( !m_isPress )
		{


			// This list matches the list in Update, so the immediate step and the repeats call the
			// same actions; PlayerAutoSkill therefore calls UseSkill("2") again for as long as it
			// is held.
			switch( m_buttonType )
			{
			case ButtonType.AddUnitNum1:
				UITroopControl.Active.AddNum(0);
				DataManager.Active.TriggerEvent(m_dataEventType,0);
				break;
			case ButtonType.AddUnitNum2:
				UITroopControl.Active.AddNum(1);
				DataManager.Active.TriggerEvent(m_dataEventType,1);
				break;
			case ButtonType.MinusUnitNum1:
				UITroopControl.Active.MinuNum(0);
				DataManager.Active.TriggerEvent(m_dataEventType,0);
				break;
			case ButtonType.MinusUnitNum2:
				UITroopControl.Active.MinuNum(1);
				DataManager.Active.TriggerEvent(m_dataEventType,1);
				break;
			case ButtonType.AddBuildSkillItem:
				UIAssistantSkill.Active.OnPlus();
				break;
			case ButtonType.MinusBuildSkillItem:
				UIAssistantSkill.Active.OnMinus();
				break;
			case ButtonType.ItemShopArrowAdd:
				UIItemShop.Active.OnArrowPlus();
				break;
			case ButtonType.ItemShopArrowMinus:
				UIItemShop.Active.OnArrowMinus();
				break;
			case ButtonType.ItemShopCureAdd:
				UIItemShop.Active.OnCurePlus();
				break;
			case ButtonType.ItemShopCureMinus:
				UIItemShop.Active.OnCureMinus();
				break;
			case ButtonType.ItemHeroExpSmallPlug:
				UIHeroExp.Active.OnPlugUsedExpItem(0);
				break;
			case ButtonType.ItemHeroExpMiddlePlug:
				UIHeroExp.Active.OnPlugUsedExpItem(1);
				break;
			case ButtonType.ItemHeroExpLargePlug:
				UIHeroExp.Active.OnPlugUsedExpItem(2);
				break;
			case ButtonType.ItemHeroExpSmallMinus:
				UIHeroExp.Active.OnMinusUsedExpItem(0);
				break;
			case ButtonType.ItemHeroExpMiddleMinus:
				UIHeroExp.Active.OnMinusUsedExpItem(1);
				break;
			case ButtonType.ItemHeroExpLargeMinus:
				UIHeroExp.Active.OnMinusUsedExpItem(2);
				break;	
			case ButtonType.NvnShopItemAdd:
				UINVNInfoManager.Active.OnItemPlus();
				break;
			case ButtonType.NvnShopItemMinus:
				UINVNInfoManager.Active.OnItemMinus();
				break;
			case ButtonType.NvnSettleShopItemAdd:
				UINVNMessageManager.Active.OnItemPlus();
				break;
			case ButtonType.NvnSettleShopItemMinus:
				UINVNMessageManager.Active.OnItemMinus();
				break;

			case ButtonType.NvnShopResourceAdd:
				UINVNInfoManager.Active.OnResourcePlus();
				break;
			case ButtonType.NvnShopResourceMinus:
				UINVNInfoManager.Active.OnResourceMinus();
				break;
			case ButtonType.NvnSettleShopResourceAdd:
				UINVNMessageManager.Active.OnResourcePlus();
				break;
			case ButtonType.NvnSettleShopResourceMinus:
				UINVNMessageManager.Active.OnResourceMinus();
				break;

			case ButtonType.PlayerAutoSkill:
				UiBattleScene.Active.UseSkill("2");
				break;
			}
		}
		ProcessInputIdx();
		// Because the flag is set after the switch, a further OnPress during the hold skips the
		// immediate step, and Update's timer, which Reset left at 0, drives the repeats.
		m_isPress = true;
	}
	/// <summary>
	/// On mobile the NGUI touch ID is kept as a finger ID; on other platforms it becomes a mouse
	/// index, e.g. ID -1 gives 0 and -2 gives 1.
	/// </summary>
	void ProcessInputIdx()
	{
		if (GlobalFunction.CheckPlatformIsMobile())
		{
			m_pressIdx = UICamera.currentTouchID;			
		}
		else
		{
			m_pressIdx = -(UICamera.currentTouchID + 1);
		}
	}
	/// <summary>
	/// Release is checked before the timer advances, so the frame in which a release is seen fires
	/// no step.
	/// </summary>
	void Update () {

		if( m_isPress )
		{
			// A finger no longer found yields -1, which ends the hold as a release would.
			int idx = -1;
			if (GlobalFunction.CheckPlatformIsMobile())
			{
				idx = GameInput.FindTouchIndexWithFingerId(m_pressIdx);
			}
			else
			{
				idx = m_pressIdx;
			}
			if (idx == -1 || GameInput.OnReleased(idx))
			{
				Reset();
			}
		}

		if( m_isPress )
		{
			// Worked timing: with the delay shrinking by t/6, the second step arrives once t
			// reaches 0.3 - t/6, which is about 0.26 s after the press.
			m_lastPressTime += Time.deltaTime;
			m_pressTotalTime += Time.deltaTime;
			// The delay falls by a sixth of elapsed time, so from 0.3 s it reaches about 0.02 s
			// after about 1.7 s held.
			if( m_interval > RecruitAddNumIntervalMin){
				// The limit is checked before the subtraction, so the delay can end just under
				// 0.02; at 60 fps, for example, 0.021 - 0.0028 gives about 0.018.
				m_interval -= Time.deltaTime /6f;
	
			}
			// Only one step fires per frame, even if the accumulated time covers more than one
			// interval.
			if( m_lastPressTime >= m_interval )
			{

				// Any type added to OnPress's switch needs the same case here, or holding that
				// button fires only once.
				switch( m_buttonType )
				{
				case ButtonType.AddUnitNum1:
					UITroopControl.Active.AddNum(0);
					DataManager.Active.TriggerEvent(m_dataEventType,0);
					break;
				case ButtonType.AddUnitNum2:
					UITroopControl.Active.AddNum(1);
					DataManager.Active.TriggerEvent(m_dataEventType,1);
					break;
				case ButtonType.MinusUnitNum1:
					UITroopControl.Active.MinuNum(0);
					DataManager.Active.TriggerEvent(m_dataEventType,0);
					break;
				case ButtonType.MinusUnitNum2:
					UITroopControl.Active.MinuNum(1);
					DataManager.Active.TriggerEvent(m_dataEventType,1);
					break;
				case ButtonType.AddBuildSkillItem:
					UIAssistantSkill.Active.OnPlus();
					break;
				case ButtonType.MinusBuildSkillItem:
					UIAssistantSkill.Active.OnMinus();
					break;
				case ButtonType.ItemShopArrowAdd:
					UIItemShop.Active.OnArrowPlus();
					break;
				case ButtonType.ItemShopArrowMinus:
					UIItemShop.Active.OnArrowMinus();
					break;
				case ButtonType.ItemShopCureAdd:
					UIItemShop.Active.OnCurePlus();
					break;
				case ButtonType.ItemShopCureMinus:
					UIItemShop.Active.OnCureMinus();
					break;
				case ButtonType.ItemHeroExpSmallPlug:
					UIHeroExp.Active.OnPlugUsedExpItem(0);
					break;
				case ButtonType.ItemHeroExpMiddlePlug:
					UIHeroExp.Active.OnPlugUsedExpItem(1);
					break;
				case ButtonType.ItemHeroExpLargePlug:
					UIHeroExp.Active.OnPlugUsedExpItem(2);
					break;	
				case ButtonType.ItemHeroExpSmallMinus:
					UIHeroExp.Active.OnMinusUsedExpItem(0);
					break;
				case ButtonType.ItemHeroExpMiddleMinus:
					UIHeroExp.Active.OnMinusUsedExpItem(1);
					break;
				case ButtonType.ItemHeroExpLargeMinus:
					UIHeroExp.Active.OnMinusUsedExpItem(2);
					break;
				case ButtonType.NvnShopItemAdd:
					UINVNInfoManager.Active.OnItemPlus();
					break;
				case ButtonType.NvnShopItemMinus:
					UINVNInfoManager.Active.OnItemMinus();
					break;
				case ButtonType.NvnSettleShopItemAdd:
					UINVNMessageManager.Active.OnItemPlus();
					break;
				case ButtonType.NvnSettleShopItemMinus:
					UINVNMessageManager.Active.OnItemMinus();
					break;
				case ButtonType.PlayerAutoSkill:
					UiBattleScene.Active.UseSkill("2");
					break;
				case ButtonType.NvnShopResourceAdd:
					UINVNInfoManager.Active.OnResourcePlus();
					break;
				case ButtonType.NvnShopResourceMinus:
					UINVNInfoManager.Active.OnResourceMinus();
					break;
				case ButtonType.NvnSettleShopResourceAdd:
					UINVNMessageManager.Active.OnResourcePlus();
					break;
				case ButtonType.NvnSettleShopResourceMinus:
					UINVNMessageManager.Active.OnResourceMinus();
					break;
				}
				// The remainder is carried over rather than zeroed so the repeat rate does not
				// drift with frame timing.
				m_lastPressTime -= m_interval;
			}
		}
	}
	/// <summary>
	/// Clearing on enable and disable keeps a hidden or reshown button from resuming an old hold.
	/// </summary>
	void OnEnable()
	{
		Reset();
	}
	void OnDisable()
	{
		Reset();
	}
	/// <summary>
	/// m_pressIdx is left as it is, because OnPress overwrites it before it is read again.
	/// </summary>
	void Reset()
	{
		m_isPress = false;
		m_interval = RecruitAddNumIntervalMax;
		m_lastPressTime = 0f;
		m_pressTotalTime = 0f;
	}
}
