/*
 * Fills a label with tip text for the building at a foothold, then changes UI 5 through the UI
 * manager; closing also goes through UI 5.
 */
using UnityEngine;
using VelbeRio.Table;

public class UiSlgBuildDetailManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the instance that woke last.
    /// </summary>
    public static UiSlgBuildDetailManager Active;
    public UILabel DetailInfoLabel;
    void Awake()
    {
        Active = this;
    }
    public void OpenDetailInfo(ClientFoothold cfh)
    {
        if (cfh != null)
        {
            // A null foothold or a missing table entry leaves the label and the UI unchanged.
            Tab_BuildingBase BuildingData = DataTables.GetSlgBuildBaseData(cfh.data.m_currentBuildId);
            if (BuildingData != null)
            {
                DetailInfoLabel.text = Global.GetString(BuildingData.TipsID);
                GlobalFunction.GetUIManager().SetUIActive(5, false, false);
            }


        }
    }
    public void CloseDetailInfo()
    {
        GlobalFunction.GetUIManager().CloseUI(5, true);
    }
}
