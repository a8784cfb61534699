/*
 * Lets the player pick how much charge to add to an item, up to its EnergyLimit, and shows the
 * cost in a supplement resource. origCount holds the stored count and changedCount the pending
 * addition. OnCountChange redraws the bars, cost and buttons after each change. Holding plus or
 * minus repeats the step from Update, faster the longer it is held. Confirm either shows an
 * exchange warning for the missing resource or clears the state and hides the panel.
 */
using UnityEngine;


using VelbeRio.Table;

public class UIUnitRelicCharge : MonoBehaviour
{

	//*************************Structure
	public WalnutUiStructure relicChargeStructure;
    /// <summary>
    /// Pending addition on top of origCount; AddCharge and DescCharge keep it between 0 and
    /// EnergyLimit minus origCount.
    /// </summary>
    int changedCount;
    int origCount;
    Tab_Item tabItem;
    GameObject gameObjectPlusButton;
    GameObject gameObjectMinusButton;


    //按下时数据变化间隔的最大值
    float ChangeNumIntervalMax = 0.3f;
    //按下时数据变化间隔的最小值
    float ChangeNumIntervalMin = 0.02f;
    /// <summary>
    /// Current delay between repeated steps while a button is held; each press or release resets it
    /// to the maximum.
    /// </summary>
    float m_interval;
    //按下时 被记录下来的时间
    float m_lastPressTime;
    bool pressPlus;
    bool pressMinus;

    private void Awake()
    {
        gameObjectPlusButton = relicChargeStructure.GetObj<GameObject>("PlusButton");
        gameObjectMinusButton = relicChargeStructure.GetObj<GameObject>("MinusButton");

        UIEventListener.Get(gameObjectPlusButton).onPress = OnPressPlus;
        UIEventListener.Get(gameObjectMinusButton).onPress = OnPressMinus;

        // Static reference to the most recently awakened instance.
        Active = this;
    }
    public static UIUnitRelicCharge Active = null;

    public void ResetData()
    {
        // Does nothing while no item is set, as does OnCountChange.
        if (tabItem != null)
        {
            origCount = PlayerItem.Inst.GetSacristyCount(tabItem.ID);
            changedCount = 0;
            OnCountChange();
        }
    }
    void ClearData()
    {
        origCount = 0;
        tabItem = null;
        changedCount = 0;
    }

    public void OnCountChange()
    {
        if (tabItem != null)
        {

            int totalCount = origCount + changedCount;
            string limitText = string.Format("{0}/{1}", totalCount, tabItem.EnergyLimit);
            // The multiply by 1.0f avoids integer division; origCount 3, changedCount 2,
            // EnergyLimit 10 gives bars of 0.3 and 0.5 and the label "5/10".
            relicChargeStructure.GetObj<UISlider>("processBar").sliderValue = origCount * 1.0f / tabItem.EnergyLimit;
            relicChargeStructure.GetObj<UISlider>("processBarPlus").sliderValue = totalCount * 1.0f / tabItem.EnergyLimit;
            relicChargeStructure.GetObj<UILabel>("processBarLabel").text = limitText;

            int totalRes = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)tabItem.EnergySupplementRes);
            int resNum = changedCount * tabItem.SupplementConsumption;

            // The cost text turns red when the held resource is below changedCount times
            // SupplementConsumption.
            bool enoughRes = totalRes >= resNum;
            relicChargeStructure.GetObj<UILabel>("costNum").text = resNum.ToString();
            relicChargeStructure.GetObj<UILabel>("costNum").color = enoughRes ? Color.white : Color.red;


            bool canPlus = origCount + changedCount < tabItem.EnergyLimit;
            bool canDesc = changedCount > 0;
            bool canConfirm = changedCount > 0 && enoughRes;



            NGUITools.SetActive(relicChargeStructure.GetObj<GameObject>("addButton"), canPlus);
            NGUITools.SetActive(relicChargeStructure.GetObj<GameObject>("descButton"), canDesc);
            NGUITools.SetActive(relicChargeStructure.GetObj<GameObject>("addButtonDisable"), !canPlus);
            NGUITools.SetActive(relicChargeStructure.GetObj<GameObject>("descButtonDisable"), !canDesc);

            NGUITools.SetActive(relicChargeStructure.GetObj<GameObject>("confirmButton"), true);


        }
    }

    public void CloseUI(string a)
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    void AddCharge(string a)
    {
        if (origCount + changedCount < tabItem.EnergyLimit)
        {
            changedCount++;
            OnCountChange();
        }
        else
        {
            // At the limit the hold flag is cleared, so holding stops repeating until the button
            // is pressed again.
            pressPlus = false;
        }


    }
    void DescCharge(string a)
    {
        if (changedCount > 0)
        {
            changedCount--;
            OnCountChange();
        }
        else
        {
            pressMinus = false;
        }
    }

    void OnPressPlus(GameObject a, bool press)
    {
        pressPlus = press;
        m_interval = ChangeNumIntervalMax;
        // With the timer at zero, the first repeat comes only after the button has been held for
        // 0.3 seconds.
        m_lastPressTime = 0;
    }

    void OnPressMinus(GameObject a, bool press)
    {
        pressMinus = press;
        m_interval = ChangeNumIntervalMax;
        m_lastPressTime = 0;
    }

    //continuous button down
    private void Update()
    {
        m_lastPressTime += Time.deltaTime;
        // The interval shrinks by a sixth of the elapsed time each frame; going from 0.3 to 0.02
        // takes about 1.7 seconds of holding. Plus wins if both flags are set.
        if (m_interval > ChangeNumIntervalMin) m_interval -= Time.deltaTime / 6;
        if (m_lastPressTime >= m_interval)
        {
            if (pressPlus)
            {
                AddCharge(string.Empty);
            }
            else if (pressMinus)
            {
                DescCharge(string.Empty);
            }
            // Subtracting keeps leftover time, but at most one step runs per frame.
            m_lastPressTime -= m_interval;
        }
    }

    void Confirm(string a)
    {
        int totalRes = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)tabItem.EnergySupplementRes);
        int resNum = changedCount * tabItem.SupplementConsumption;

        // Positive means a shortfall; holding 40 against a cost of 50 passes 10 to the exchange
        // warning and leaves the panel open.
        int exchangeRes = resNum - totalRes;

        if (exchangeRes > 0)
        {
            UIGlobalManager.Active.ShowExchangeWarningDialog(tabItem.EnergySupplementRes, exchangeRes, string.Empty, string.Empty, null, string.Empty, string.Empty);
        }
        else
        {
			Tab_UnitAttribute data = UITrainControl.Active.GetAttributeData();
            ClearData();
            CloseUI(null);
        }
    }

}
