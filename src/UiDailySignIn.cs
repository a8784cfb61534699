/*
 * Runs the daily sign-in screen: on init it shows the sign-in count and VIP status, builds one
 * reward descriptor per login-reward table row, and fills a grid of reward cells from a reusable
 * pool. A cell counts as claimed when its reward id appears in the server-side list
 * LobbyNetworkManager.playerDailySignIn.rewards. If the player can sign in, the screen scrolls to
 * the next cell, sends the sign-in request and plays the claim animation on that cell.
 * m_rewardPackages must be filled before the grid is refreshed or animated, because cell positions
 * are matched to list positions. The static Active reference lets other code ask whether the
 * screen is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UiDailySignIn : UIControl
{
    public  GameObject  InfoPanel;

    public  UILabel SignInInfoLabel;

    public  GameObject VipYesPanel;
    public  GameObject VipNoPanel;
    public  UIDraggablePanel    RewardDraggablePanel;
    public  GameObject  RewardGridPanel;
    public  GameObject  RewardGridPanelItem;

    /// <summary>
    /// One entry per login-reward row, in dictionary enumeration order; grid cell i is drawn from
    /// entry i.
    /// </summary>
    private List<DailySignInData>   m_rewardPackages    = new List<DailySignInData>();
    /// <summary>
    /// Pool of cloned cells, reused across refreshes; it only grows, and cells beyond the current
    /// package count are left hidden.
    /// </summary>
    private List<GameObject>        m_rewardItems       = new List<GameObject>();

    /// <summary>
    /// Set in Awake and cleared in ReleaseMemory; CanShowChannel reads it.
    /// </summary>
    public  static  UiDailySignIn   Active              = null;

    void Awake()
    {
        Active = this;
    }

    void Update()
    {

    }

    /// <summary>
    /// Order matters: InitRewardPackages fills m_rewardPackages before RefreshRewardPanel reads it,
    /// and the animation starts last because it needs the built cells.
    /// </summary>
    public  override    void        InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        UIChannelManager.RefeshUIShow();

        RefreshSignInInfo();
        RefreshVipTipInfo();

        InitRewardPackages();
        RefreshRewardPanel();
        StartPlayRewardAnimation();
    }

    public  override    void        ReleaseUIData()
    {
        base.ReleaseUIData();

        // Only the descriptors are dropped; the pooled cells in m_rewardItems are kept and reused
        // on the next init.
        m_rewardPackages.Clear();
    }

    public  override    void        ReleaseMemory()
    {
        Active = null;
    }

    public  void    RefreshSignInInfo()
    {
        int count = LobbyNetworkManager.playerDailySignIn.count;
        // Second argument is what remains out of 30, e.g. count 12 gives 12 and 18.
        SignInInfoLabel.text = string.Format(Global.GetString(24401), count, 30 - count);
    }

    void    OpenInfoPanel()
    {
        InfoPanel.SetActive(true);
    }

    void    CloseInfoPanel()
    {
        InfoPanel.SetActive(false);
    }

    void    CloseUI()
    {
        UIManager.Active.CloseUI(74, true);
        UIChannelManager.RefeshUIShow();
    }

    public  void    RefreshVipTipInfo()
    {
        int vipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
        // Exactly one of the two VIP panels is shown, depending on whether an effective VIP level
        // is above 0.
        if (vipLevel > 0)
        {
            VipYesPanel.SetActive(true);
            VipNoPanel.SetActive(false);
        }
        else
        {
            VipYesPanel.SetActive(false);
            VipNoPanel.SetActive(true);

            // A player without VIP is shown progress toward table level 1.
            int nextTableLevel = 1;
            VelbeRio.Table.Tab_NewVip vipNewTable = VelbeRio.Table.TableManager.GetNewVipByID(nextTableLevel);
            if (vipNewTable != null)
            {
                int vipUpNeedExp = vipNewTable.LevelUpPoint;
                int vipCurExp = LobbyNetworkManager.playerPrivilege.GetVipExp();

                WalnutUiStructure wus = VipNoPanel.GetComponent<WalnutUiStructure>();
                if (wus != null)
                {
                    UILabel expLabel = wus.GetObj<UILabel>("exp");
                    UILabel needHCLabel = wus.GetObj<UILabel>("needHC");

                    UISlider expSlider = wus.GetObj<UISlider>("slider");

                    expLabel.text = vipCurExp + "/" + vipUpNeedExp;
                    needHCLabel.text = string.Format(Global.GetString(20014), vipUpNeedExp - vipCurExp);
                    // Casting to float avoids integer division; e.g. 30 current and 120 needed
                    // gives "30/120", 90 still needed and a slider at 0.25.
                    expSlider.sliderValue = (float)vipCurExp / (float)vipUpNeedExp;
                }
            }
        }
    }

    /// <summary>
    /// Acts only for players at VIP level 0: it computes the missing experience for level 1 and
    /// opens the shop entry GlobalFunction picks for that amount.
    /// </summary>
    void    GoToShop()
    {
        int vipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
        if (vipLevel == 0)
        {
            int nextTableLevel = vipLevel + 1;
            VelbeRio.Table.Tab_NewVip vipNewTable = VelbeRio.Table.TableManager.GetNewVipByID(nextTableLevel);
            if (vipNewTable != null)
            {
                int vipUpNeedExp = vipNewTable.LevelUpPoint;
                int vipCurExp = LobbyNetworkManager.playerPrivilege.GetVipExp();
                int vipExpDiff = vipUpNeedExp - vipCurExp;
                int hcId = GlobalFunction.GetHCIdInShop(vipExpDiff);

                int hcType = 1;
                GlobalFunction.GetUIManager().SetUIActive(hcId, hcType, UIInfo.UI_TYPE_SECOND, false, true);
            }
        }
    }

    /// <summary>
    /// Each row's gift decides how the fields are filled. A row whose gift is missing, or whose
    /// type matches no case, is still added with default fields, so list positions stay aligned
    /// with table order.
    /// </summary>
    void    InitRewardPackages()
    {
        m_rewardPackages.Clear();

        Dictionary<int, VelbeRio.Table.Tab_LoginReward> dic = VelbeRio.Table.TableManager.GetLoginReward();
        foreach (var item in dic.Values)
        {
            DailySignInData data = new DailySignInData();
            VelbeRio.Table.Tab_Gift gift = VelbeRio.Table.TableManager.GetGiftByID(item.GiftID);
            if (gift != null)
            {
                Global.GiftType giftType = (Global.GiftType)gift.GiftType;
                switch (giftType)
                {
                    case Global.GiftType.ResAbs:    // 资源
                        {
                            data.rewardId       = item.ID;
                            data.rewardType     = (int)giftType;
                            // For resources, gift parameter 0 is the resource id and parameter 1
                            // is the amount; int.Parse throws on a non-numeric parameter.
                            data.rewardNum      = int.Parse(gift.GetGiftParbyIndex(1));

                            int resId = int.Parse(gift.GetGiftParbyIndex(0));
                            VelbeRio.Table.Tab_ResourcesSetting resSetting = VelbeRio.Table.TableManager.GetResourcesSettingByID(resId);
                            if (resSetting != null)
                            {
                                data.rewardIcon = resSetting.BonusIcon;
                                data.rewardName = resSetting.Name;
                            }

                            data.rewardRank = 1;
                            data.rewardVipRank   = item.AdditionRewardNeedVipRank;
                            break;
                        }

                    case Global.GiftType.Hc:        // HC
                        {
                            data.rewardId       = item.ID;
                            data.rewardType     = (int)giftType;
                            data.rewardNum      = int.Parse(gift.GetGiftParbyIndex(0));

                            // HC rewards use fixed icon and name ids, and parameter 0 is the
                            // amount.
                            data.rewardIcon     = 3202;
                            data.rewardName     = 4801;

                            data.rewardRank     = 1;
                            data.rewardVipRank   = item.AdditionRewardNeedVipRank;
                            break;
                        }

                    case Global.GiftType.Item:      // 道具
                        {
                            data.rewardId       = item.ID;
                            data.rewardType     = (int)giftType;
                            data.rewardNum      = int.Parse(gift.GetGiftParbyIndex(1));

                            int itemId = int.Parse(gift.GetGiftParbyIndex(0));
                            VelbeRio.Table.Tab_Item itemTable = VelbeRio.Table.TableManager.GetItemByID(itemId);
                            if (itemTable != null)
                            {
                                data.rewardIcon = itemTable.HaveIcon;
                                data.rewardName = itemTable.Name;

                                // Rank 0 is shown as rank 1 when choosing the frame color.
                                if (itemTable.Rank == 0)
                                {
                                    data.rewardRank = 1;
                                }
                                else
                                {
                                    data.rewardRank = itemTable.Rank;
                                }
                            }

                            data.rewardVipRank   = item.AdditionRewardNeedVipRank;
                            break;
                        }

                    // Equipment carries no count; its icon, name id and rank come from gift
                    // parameters 1 to 3.
                    case Global.GiftType.EquipItem: // 装备
                        {
                            data.rewardId       = item.ID;
                            data.rewardType     = (int)giftType;
                            data.rewardNum      = 0;

                            data.rewardIcon     = int.Parse(gift.GetGiftParbyIndex(1));
                            data.rewardName     = int.Parse(gift.GetGiftParbyIndex(2));
                            data.rewardRank     = int.Parse(gift.GetGiftParbyIndex(3));

                            data.rewardVipRank   = item.AdditionRewardNeedVipRank;
                            break;
                        }
                }
            }

            m_rewardPackages.Add(data);
        }
    }

    void    RefreshRewardPanel()
    {
        List<DailySignInData> rewardList = LobbyNetworkManager.playerDailySignIn.rewards;

        for (int i = 0; i < m_rewardItems.Count; i++)
        {
            m_rewardItems[i].SetActive(false);
        }

        // The template is switched on so that clones created by AddChild start active; it is
        // switched off again after the loop.
        RewardGridPanelItem.SetActive(true);

        for (int i = 0; i < m_rewardPackages.Count; i++)
        {
            GameObject item = null;
            if (i < m_rewardItems.Count)
            {
                m_rewardItems[i].SetActive(true);
                item = m_rewardItems[i];
            }
            else
            {
                item = NGUITools.AddChild(RewardGridPanel, RewardGridPanelItem, false);
                m_rewardItems.Add(item);
            }

            // e.g. template "Item" and i = 7 give "Item_007"; OnSelectRewardItem finds the cell by
            // this name.
            item.name = string.Format("{0}_{1:D3}", RewardGridPanelItem.name, i);

            WalnutUiStructure wus = item.GetComponent<WalnutUiStructure>();
            UISprite icon       = wus.GetObj<UISprite>  ("icon");
            UISprite vipIcon    = wus.GetObj<UISprite>  ("vipIcon");
            UISprite frame      = wus.GetObj<UISprite>  ("frame");
            UILabel  num        = wus.GetObj<UILabel>   ("num");
            UILabel  vipLabel   = wus.GetObj<UILabel>   ("vipLabel");

            GameObject vipObj = wus.GetObj<GameObject>("vip");
            GameObject hasObj = wus.GetObj<GameObject>("has");
            GameObject effObj = wus.GetObj<GameObject>("effect");

            UIButtonMessage itemBtn = item.GetComponent<UIButtonMessage>();
            itemBtn.functionName = "OnSelectRewardItem";

            // A claimed cell is drawn from the server's record instead of the table descriptor.
            DailySignInData reward = GetRewardFromSavelist(m_rewardPackages[i].rewardId);
            if (reward != null)     // 已领取
            {
                // strParam has the form "cellName|nameId", which OnSelectRewardItem splits on '|'.
                itemBtn.strParam = item.name + "|" + reward.rewardName.ToString();

                GlobalFunction.ChangeSpriteAtlas(icon, reward.rewardIcon);
                frame.color = UIEquipment.GetEquipColorByRank(reward.rewardRank);
                // A reward of type 6 shows no count.
                if (reward.rewardType != 6)
                {
                    num.text = reward.rewardNum.ToString();
                }
                else
                {
                    num.text = string.Empty;
                }
                num.color = Color.white;

                vipObj.SetActive(false);
                hasObj.SetActive(true);
                effObj.SetActive(false);
            }
            else                    // 未领取
            {
                itemBtn.strParam = item.name + "|" + m_rewardPackages[i].rewardName.ToString();

                GlobalFunction.ChangeSpriteAtlas(icon, m_rewardPackages[i].rewardIcon);
                frame.color = UIEquipment.GetEquipColorByRank(m_rewardPackages[i].rewardRank);
                if (m_rewardPackages[i].rewardType != 6)
                {
                    num.text = m_rewardPackages[i].rewardNum.ToString();
                }
                else
                {
                    num.text = string.Empty;
                }
                num.color = Color.white;

                // The VIP badge appears whenever the reward needs a VIP rank above 0; its icon
                // turns red and its label grey when the player has no VIP.
                int needVipLevel = m_rewardPackages[i].rewardVipRank;
                int userVipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();

                bool needVip = needVipLevel > 0 ? true : false;
                vipObj.SetActive(needVip);
                
                bool userHasVip = userVipLevel > 0 ? true : false;
                vipIcon.color = userHasVip ? Color.white : Color.red;
                vipLabel.color = userHasVip ? DataTables.GameConst.Color_Gloden_Positive : new Color(0.6823530f, 0.6823530f, 0.6823530f);

                hasObj.SetActive(false);
                effObj.SetActive(false);
            }
        }

        // The template is hidden again so it never shows up as a reward cell.
        RewardGridPanelItem.SetActive(false);

        UIGrid grid = RewardGridPanel.GetComponent<UIGrid>();
        if (grid)
        {
            // repositionNow makes the grid lay out its active children on its next update rather
            // than immediately.
            grid.repositionNow = true;
        }

        RewardDraggablePanel.ResetPosition();
    }

    void    StartPlayRewardAnimation()
    {
        // index is the day being claimed, counted from 1; e.g. count 12 gives index 13. The
        // request is sent without waiting for a reply before the animation starts.
        bool canSign = LobbyNetworkManager.playerDailySignIn.CanSignIn();
        if (canSign)                                        // 可以签到
        {
            int index = LobbyNetworkManager.playerDailySignIn.count + 1;
            ScrollRewardPanel(index);

            NetworkMisc.SendDailySignIn();

            StartPlayRewardAnimationSub(index);
        }
    }

    /// <summary>
    /// Child positions run one ahead of package positions: child index maps to
    /// m_rewardPackages[index - 1], and child 0 is never animated. Out-of-range or inactive cells
    /// are skipped.
    /// </summary>
    void    StartPlayRewardAnimationSub(int index)
    {
        int childCount = RewardGridPanel.transform.childCount;
        if (index > 0 && index < childCount)
        {
            Transform item = RewardGridPanel.transform.GetChild(index);
            if (item && item.gameObject.activeInHierarchy)
            {
                DailySignInData data = m_rewardPackages[index - 1];
                StartCoroutine(PlayRewardAnimation(item.gameObject, data));
            }
        }
    }

    /// <summary>
    /// Steps in order: wait 0.5 s, show the particle effect and play a sound, then (only if the
    /// reward needs VIP and the player has it) play the VIP and number-scale clips and double the
    /// shown count, and finally hide the VIP badge and play the claimed mark.
    /// </summary>
    IEnumerator     PlayRewardAnimation(GameObject item, DailySignInData signInData)
    {
        if (item != null && signInData != null)
        {
            yield return new WaitForSeconds(0.5f);

            WalnutUiStructure wus = item.GetComponent<WalnutUiStructure>();
            GameObject        itemObj     = wus.GetObj<GameObject>  ("item");
            GameObject        vipObj      = wus.GetObj<GameObject>  ("vip");
            UILabel           numLabel    = wus.GetObj<UILabel>     ("num");
            GameObject        hasObj      = wus.GetObj<GameObject>  ("has");
            GameObject        effectObj   = wus.GetObj<GameObject>  ("effect");

            ParticleSystem    particle    = effectObj.particleSystem;
            effectObj.SetActive(true);
            particle.Play(true);
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
            yield return new WaitForSeconds(particle.time);

            int needVipLevel = signInData.rewardVipRank;
            int userVipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            bool showVip = needVipLevel > 0 && userVipLevel > 0 ? true : false;

            if (showVip)        // 双倍
            {
                float vipAnimTime = vipObj.animation.GetClip("VIP_Reward").length;
                ActiveAnimation.Play(vipObj.animation, "VIP_Reward", AnimationOrTween.Direction.Forward);
                yield return new WaitForSeconds(vipAnimTime);

                float numAnimTime = itemObj.animation.GetClip("Num_Scale").length;
                ActiveAnimation.Play(itemObj.animation, "Num_Scale", AnimationOrTween.Direction.Forward);
                yield return new WaitForSeconds(numAnimTime);

                int num = 0;
                // e.g. "50" becomes "100"; an empty count label fails to parse and stays empty.
                if (int.TryParse(numLabel.text, out num))
                {
                    numLabel.text = (num * 2).ToString();
                }
            }

            vipObj.SetActive(false);

            hasObj.SetActive(true);
            float hasAnimTime = hasObj.animation.GetClip("Reward_Has").length;
            ActiveAnimation.Play(hasObj.animation, "Reward_Has", AnimationOrTween.Direction.Forward);
            yield return new WaitForSeconds(hasAnimTime);
        }
    }

    /// <summary>
    /// Linear search by reward id; null means the reward is not yet claimed.
    /// </summary>
    DailySignInData GetRewardFromSavelist(int rewardId)
    {
        List<DailySignInData> rewardList = LobbyNetworkManager.playerDailySignIn.rewards;
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (rewardList[i].rewardId == rewardId)
            {
                return rewardList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Looks up the localized name from the id in the second part of strParam and shows it in a
    /// bubble above the named cell; int.Parse throws if that part is not numeric.
    /// </summary>
    void    OnSelectRewardItem(string param)
    {
        string[] strs = param.Split('|');
        string itemName = strs[0];
        int nameId = int.Parse(strs[1]);
        string name = Global.GetString(nameId);

        Transform item = RewardGridPanel.transform.FindChild(itemName);
        if (item != null)
        {
            UiItemBubbleManager.CreateItemBubble(item.gameObject, name, false, true, new Vector3(0f, 0.1f, 0f));
        }
    }

    void    ScrollRewardPanel(int index)
    {
        // Assumes 6 cells per row: index 18 gives row 3 with no scroll, while index 19 gives row 4
        // and scrolls to the end.
        int row = (index - 1) / 6 + 1;
        if (row > 3)
        {
            StartCoroutine(ScrollRewardPanelToEnd());
        }
    }

    IEnumerator     ScrollRewardPanelToEnd()
    {
        // Waits one frame so the grid layout requested in RefreshRewardPanel is in place before
        // the drag amount is set.
        yield return null;

        // A vertical amount of 1.0 moves the view to the bottom of the list.
        RewardDraggablePanel.SetDragAmount(0.0f, 1.0f, false);
        RewardDraggablePanel.restrictWithinPanel = true;
    }

    /// <summary>
    /// True when no sign-in screen exists or it is inactive in the hierarchy, and false while it is
    /// showing.
    /// </summary>
    public  static  bool    CanShowChannel()
    {
        if (!Active || !Active.gameObject.activeInHierarchy)
        {
            return true;
        }

        return false;
    }
}
