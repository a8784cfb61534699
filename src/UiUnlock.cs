/*
 * Shows a building-unlock panel. InitUIData passes the building id to ShowUnlcok, which plays the
 * appear animation, fills the description from the building table and places the building's model
 * under UnlockModelPivot. The model and its icon id are kept in CurrentBuilding and Model, so
 * reopening for a building with the same icon reuses the instance. OnConfirm closes the screen.
 */
using UnityEngine;
using System.IO;
using static DataTables;
using VelbeRio.Table;

public class UiUnlock : UIControl
{
    public Animation AppearAnim;
    string AppearAnimName = "CityLvUp_Appear";
    public GameObject UnlockModelPivot;
    public UILabel UnlockDescription;
    GameObject CurrentBuilding;
    int Model;
    public static UiUnlock Active = null;

    void Awake()
    {
        Active = this;
    }

    public static void ShowUnlock()
    {
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        ShowUnlcok(fhId, dbIndex);
    }

    void ShowUnlcok(int fhId, int buildingId)
    {        
        ActiveAnimation.Play(AppearAnim, AppearAnimName, AnimationOrTween.Direction.Forward);
        Tab_BuildingBase TabBuilding = TableManager.GetBuildingBaseByID(buildingId);

        if (TabBuilding != null)
        {            
            // Format string 20005 takes the localized building name, and the tips text follows on
            // a new line.
            UnlockDescription.text = string.Format(Global.GetString(20005),Global.GetString(TabBuilding.Name)) + "\n" + Global.GetString(TabBuilding.TipsID); 
            
            if (CurrentBuilding != null)
            {
                // Destroy takes effect at end of frame, so CurrentBuilding still tests non-null
                // below; the Model comparison is what triggers loading the new model.
                if (Model != TabBuilding.Icon)
                {
                    GameObject destroy_tmp = CurrentBuilding;
                    Destroy(destroy_tmp);   
                }
            }

            if (CurrentBuilding == null || Model != TabBuilding.Icon)
            {
                Tab_SLGResouces TabResouce = TableManager.GetSLGResoucesByID(TabBuilding.Icon);
                CurrentBuilding = Instantiate(Resources.Load(TabResouce.Path)) as GameObject;                
                Model = TabBuilding.Icon;
            }

            // Reparented and centred every time, including when the model is reused.
            CurrentBuilding.transform.parent = UnlockModelPivot.transform;
            CurrentBuilding.transform.localPosition = Vector3.zero;
        }

    }    

    void OnConfirm()
    { 
        UIManager.Active.CloseUI(UIInfo.UIUnlockMessageScreen, true);
    }
}
