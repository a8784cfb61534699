/*
 * Runs the character-creation screen: on start it sets each hero button's icons from the hero
 * table and fills in a random name. Button messages then select a hero, hide the name tip, re-roll
 * the name, create the character or go back. Creating needs a selected hero id above 0 and a name
 * that CheckNickName accepts, and it sends the fixed terrain id together with the chosen hero.
 */
using UnityEngine;

using VelbeRio.Table;

public class UiGameCreateTerrainManager : MonoBehaviour {

    #region 所有属性
    public UISprite SelectHeroIcon = null;
    public UIInput InputNameObj = null;
    public UILabel InputNameTips = null;
    public UILabel InputName = null;

    public Transform HeroList = null;

    /// <summary>
    /// Never changed in this class, so every create request sends terrain 2.
    /// </summary>
    private int CurSelectTerrainId = 2;
    /// <summary>
    /// -1 means no hero is selected; PressCreate rejects any id of 0 or below.
    /// </summary>
    private int CurSelectHeroId = -1;
    #endregion
   
    void Start ()
    {
        InitHeroList();
        PressRandomName();
    }
	
	void Update ()
    {
	}

    void InitHeroList()
    {
        for (int i = 0 ; i < HeroList.childCount; i ++)
        {
            Transform child = HeroList.GetChild(i);
            UIButtonMessage btnMsg = child.GetComponent<UIButtonMessage>();
            UISprite checkMarkIcon = child.FindChild("Checkmark/Checkmark").GetComponent<UISprite>();
            UISprite heroIcon = child.FindChild("Icon").GetComponent<UISprite>();
            // Each button's strParam must hold a numeric hero id, or int.Parse throws.
            Tab_HeroAttribute heroItem = TableManager.GetHeroAttributeByID(int.Parse(btnMsg.strParam));
            GlobalFunction.ChangeSpriteAtlas(checkMarkIcon, heroItem.Icon);
            GlobalFunction.ChangeSpriteAtlas(heroIcon, heroItem.Icon);
        }
    }

    void SelectHero(string strID)
    {
        int heroID = int.Parse(strID);
        CurSelectHeroId = heroID;
        Tab_HeroAttribute CurHeroAttr = TableManager.GetHeroAttributeByID(CurSelectHeroId);
        Tab_Icon CurHeroIcon = TableManager.GetIconByID(CurHeroAttr.Icon);
    }

    void OnSelectInput()
    {
        InputNameTips.gameObject.SetActive(false);
    }

    void PressCreate()
    {
        if (CurSelectHeroId <= 0)
        {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(549));
            return;
        }

        // The name is read from the InputName label, not from the InputNameObj input.
        string playerName = InputName.text;
        if (LobbyNetworkManager.CheckNickName(playerName))
        {
            LobbyNetworkManager.SendCreateTerrain(playerName, CurSelectHeroId, CurSelectTerrainId);
            // Shows a waiting dialog for up to 10 seconds while the server responds.
            UIWaiting.ShowWaiting(Global.GetString(960), Global.GetString(980), 10.0f, null, 0.0f);//正在连接...
        }
    }

    void PressBack()
    {
        if (LobbyNetworkManager.Instance)
        {
            LobbyNetworkManager.Instance.ReturnToLoginSceneManual();
        }
    }

    void PressRandomName()
    {
        Tab_RandomName XRandomID = TableManager.GetRandomNameByID(1);
        InputNameTips.gameObject.SetActive(false);
        int CurrMaxNickNameLength = 12;    // 允许的最长昵称长度，中文算俩。
        int RandIDMin = 1;  //最小随机数目
        int RandIDMax = (int)TableManager.GetRandomNameCount();//最大随机数目

        // UnityEngine.Random.Range with ints excludes the upper bound, so ids run from 1 to count
        // - 1.
        int ResultPrex = UnityEngine.Random.Range(RandIDMin, RandIDMax);
        string PrexString = "";
        Tab_RandomName TabPrex = TableManager.GetRandomNameByID(ResultPrex);

        int ResultPostix = UnityEngine.Random.Range(RandIDMin, RandIDMax);
        string PostixString = "";
        Tab_RandomName TabPostix = TableManager.GetRandomNameByID(ResultPostix);

        switch (Global.CurrLanguage)
        {
            case Global.Language.ChineseTraditional:
                {
                    if (TabPrex != null)
                        PrexString = TabPrex.PrefixGAT.Trim();

                    if (TabPostix != null)
                        PostixString = TabPostix.PostfixGAT.Trim();
                    break;
                }

            default:
                {
                    if (TabPrex != null)
                        PrexString = TabPrex.Prefix.Trim();

                    if (TabPostix != null)
                        PostixString = TabPostix.Postfix.Trim();
                    break;
                }
        }

        // Only the suffix is re-rolled, until its id differs from the prefix id and the combined
        // length is at most 12 (Chinese characters count twice). e.g. lengths 8 and 6 total 14, so
        // another suffix is drawn. If the drawn row is missing, the previous suffix string is
        // kept.
        while(ResultPrex == ResultPostix || (GlobalFunction.StringTrueLength(PrexString) + GlobalFunction.StringTrueLength(PostixString) > CurrMaxNickNameLength))
        {
            ResultPostix = UnityEngine.Random.Range(RandIDMin, RandIDMax);
            Tab_RandomName TabPostixNext = TableManager.GetRandomNameByID(ResultPostix);
            if (TabPostixNext != null)
            {
                if (Global.CurrLanguage == Global.Language.ChineseTraditional)
                    PostixString = TabPostixNext.PostfixGAT.Trim();
                else
                    PostixString = TabPostixNext.Postfix.Trim();
            }
        }

        InputNameObj.text = PrexString + PostixString;
    }
}
