/*
 * Fills the progress-inquiry panel on init: after base setup and RefreshOperationIgnore(true), it
 * writes SlgManager's total count of lost units into LostNumber.
 */
using UnityEngine;
using VelbeRio.Table;

public class UiProgressInquiry : UIControl
{
    public UILabel LostNumber;
    public UILabel LostDwarfNumber;
    public UILabel LostMageNumber;
    public UILabel LostThiefNumber;
    public UILabel LostMadamNumber;
    public UILabel LostCatapultNumber;
    public UILabel LostKnightNumber;

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        RefreshOperationIgnore(true);
        LostNumber.text = SlgManager.m_unitLostCount.ToString();
    }
}
