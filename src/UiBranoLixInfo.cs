/*
 * UI panel that adds only an action opening the page at Global.FacebookPageUrl; data setup defers
 * to the base control.
 */
using UnityEngine;
using VelbeRio.Table;

public class UiBranoLixInfo : UIControl
{   
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
    }    

    public override void ReleaseUIData()
    {
    }
    
    void GoToFacebookPage()
    {
        Application.OpenURL(Global.FacebookPageUrl);
    }
}
