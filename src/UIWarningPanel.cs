/*
 * A warning panel that explains why an action is blocked, either by a busy command slot or by too
 * low a VIP level. Show stores the mode and a string parameter in static fields and then asks the
 * UI manager to open the panel, and InitUIData reads them to fill the matching sub-view. In
 * command-slot mode the panel tracks the slot that finishes soonest and refreshes its countdown
 * each frame until that slot ends.
 */
using System;
using UnityEngine;

public class UIWarningPanel : UIControl
{
    public static UIWarningPanel Active;

    public UILabel title;
    public WalnutUiStructure order;
    public WalnutUiStructure vip;

    public enum ShowType
    {
        None,
        CommandSlot,
        Vip,
    }

    private const int WarningPanelUiId = 58;

    /// <summary>
    /// Static so that Show can record the mode before the panel is initialised; it keeps its value
    /// until the next Show.
    /// </summary>
    private static ShowType curType = ShowType.None;

    /// <summary>
    /// In Vip mode this holds a privilege type as a decimal integer string.
    /// </summary>
    private static string curParam = string.Empty;

    /// <summary>
    /// This is the slot index chosen by InitCommandSlot and looked up again every frame; it is -1
    /// until then.
    /// </summary>
    private int curCsIndex = -1;

    private void Awake()
    {
        Active = this;
    }

    void Update()
    {
        switch (curType)
        {
            case ShowType.None:
                break;
            case ShowType.CommandSlot:
                UpdateOrderTime();
                break;

        }
    }

    public static void Show(ShowType type, string param)
    {
        curType = type;
        curParam = param;
        // The mode is stored before the open request so that the panel's initialisation can read
        // it.
        GlobalFunction.GetUIManager().SetUIActive(WarningPanelUiId, false, true);
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        switch (curType) {
            case ShowType.None:
                break;
            case ShowType.CommandSlot:
                InitCommandSlot();
                break;
            case ShowType.Vip:
                InitVip();
                break;
        }
    }

    /// <summary>
    /// Shows only the sub-view passed in; any other argument hides both.
    /// </summary>
    private void SwitchGameObject(WalnutUiStructure wus)
    {
        order.gameObject.SetActive(wus == order);
        vip.gameObject.SetActive(wus == vip);
    }


    private void InitCommandSlot()
    {
        SwitchGameObject(order);
        title.text = Global.GetString(957);
        UILabel content = order.GetObj<UILabel>("content");
        content.text = Global.GetString(20952);
        CommandSlot cs = null;
        // Keeps the slot with the smallest remaining time, and the strict comparison lets the
        // earlier slot win a tie. The list is expected to be non-empty, because cs is dereferenced
        // afterwards.
        foreach (CommandSlot commandSlot in LobbyNetworkManager.playerCommandSlot.commandSlotList)
        {
            if (cs == null || cs.GetLeftTimeFixed() > commandSlot.GetLeftTimeFixed())
            {
                cs = commandSlot;
            }
        } 

        curCsIndex = cs.slotIndex;

        UiOrder.UpdateDoingOrder(order, cs);
        UiOrder.UpdateOrderTime(cs, order);
    }
    private void FinishOrder(string str) {
        // The string holds '|'-separated fields. For example, "1|2|3|4" passes 0 and an empty
        // string for the last two parameters, while "1|2|3|4|5|x" passes 5 and "x".
        var data = str.Split('|');
        CommandSlot slot = null;
        if (data.Length > 5 && !string.IsNullOrEmpty(data[5]))
        {
            slot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam((Global.CommandSlotType)int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2]), int.Parse(data[3]), int.Parse(data[4]), data[5], string.Empty);
        }
        else {
            slot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam((Global.CommandSlotType)int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2]), int.Parse(data[3]), 0, string.Empty, string.Empty);
        }

        if (slot != null && slot.isUse != 0) {
            // Only an in-use slot is charged, and the cost comes from its remaining time. The slot
            // index is passed as a string to match SendCommandSlotHCFinish.
            int cost = GlobalFunction.GetCommandSlotHCNumByTime(slot.GetLeftTimeFixed(), (Global.CommandSlotType)slot.type);
            if (!GlobalFunction.CheckGotoBuyHC(cost)) {
                UIGlobalManager.Active.ShowHCBuy(gameObject, "SendCommandSlotHCFinish", slot.slotIndex.ToString(), cost);
            }
        }
    }

    private void UpdateOrderTime()
    {
        // The slot is fetched by index each frame, so a slot that is removed or no longer in use
        // closes the panel.
        CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(curCsIndex);

        if (cs != null && cs.isUse == 1)
        {
            // A remaining time under 1 counts as finished.
            if (cs.GetLeftTimeFixed() < 1)
            {
                cs = null;
                OnClose();
            }
            else
            {
                UiOrder.UpdateOrderTime(cs, order);
            }
        }
        else
        {
            OnClose();
        }
    }

    private void SendCommandSlotHCFinish(string str)
    {
        NetworkCommandSlot.SendCommandSlotHCFinish(int.Parse(str));
    }

    private void InitVip()
    {
        SwitchGameObject(vip);
        int privilegeType = int.Parse(curParam);
        int csvVipLv = PlayerPrivilege.GetVipLvForPrivilegeType((PlayerPrivilege.NewPrivilegeType)privilegeType);
        title.text = Global.GetString(957);
        UILabel content = vip.GetObj<UILabel>("content");
        UILabel needVipLv = vip.GetObj<UILabel>("needVipLv");
        // The label's own text serves as the format template and receives the VIP title for the
        // required level.
        content.text = string.Format(LabelString.GetString(content), GlobalFunction.GetVipTitleStr(csvVipLv));
        needVipLv.text = GlobalFunction.GetVipTitleStr(LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel());
    }

    private void OnShowVip()
    {
        int privilegeType = int.Parse(curParam);
        int csvVipLv = PlayerPrivilege.GetVipLvForPrivilegeType((PlayerPrivilege.NewPrivilegeType)privilegeType);
        // The required level is handed to the shop through a static field before the shop opens.
        UiHardCurrencyPromote.specialVipLv = csvVipLv;
        UIGlobalManager.Active.GoToVipHCShop();
        GlobalFunction.GetUIManager().CloseUI(WarningPanelUiId, true);
    }

    void OnConfirm()
    {
        GlobalFunction.GetUIManager().CloseUI(WarningPanelUiId, true);
    }

    /// <summary>
    /// Has the same effect as OnConfirm, and UpdateOrderTime also calls it when the tracked slot
    /// ends.
    /// </summary>
    void OnClose()
    {
        GlobalFunction.GetUIManager().CloseUI(WarningPanelUiId, true);
    }


}
