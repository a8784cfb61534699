/*
 * Debug panel that swaps between a button list and a text label. Awake keeps one instance alive
 * across scene loads. UI events call EntryPvE, EntryHcCost or OnReturn, which go through InitLable
 * to fill infoLable, or back to InitButton. The PVE view formats a record fetched by id from
 * ClientGameRecodeLogic.
 */
using UnityEngine;

public class DebugUI2 : MonoBehaviour 
{
    public enum ShowState
    {
        PVE = 0,
        HC,
    }

    private static DebugUI2 Inst;       //静态引用
    public GameObject ButtonListObj;    //初始化按钮
    public GameObject LableObj;         //文字显示信息
    public UILabel infoLable;

    /// <summary>
    /// The first instance becomes Inst and survives scene loads. Any later instance reaches the
    /// second check and destroys its own object.
    /// </summary>
    void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
            DontDestroyOnLoad(gameObject);
        }
        if (Inst != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () 
    {
        ShowButton();
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// 显示初始化按钮界面
    /// </summary>
    public void ShowButton()
    {
        InitButton();
    }

    /// <summary>
    /// 初始化按钮列表
    /// </summary>
    public void InitButton()
    {
        // The two panels are mutually exclusive: showing one always hides the other.
        ButtonListObj.SetActive(true);
        LableObj.SetActive(false);
    }

    /// <summary>
    /// 初始化数据展示面板
    /// </summary>
    /// <param name="state">数据展示面板的类型</param>
    public void InitLable(ShowState state, int param)
    {
        ButtonListObj.SetActive(false);
        LableObj.SetActive(true);
        // The int param is used only by the PVE case. An enum value with no case leaves the label
        // shown with its previous text.
        switch(state)
        {
            case ShowState.PVE:
                {
                    InitPveInfo(param);
                    break;
                }
            case ShowState.HC:
                {
                    InitHcInfo();
                    break;
                }
        }
    }

    /// <summary>
    /// 初始化PVE数据统计面板
    /// </summary>
    public void InitPveInfo(int param)
    {
        PveRecodeInfo pveRecode = ClientGameRecodeLogic.GetPveRecodeInfoById(param);
        // The text is reset by assignment here and then appended. Each line holds two fields
        // separated by two spaces, with a newline after the second.
        infoLable.text = "PVE: " + param + "\n";
        infoLable.text += "进入总次数: " + pveRecode.entry + "  ";
        infoLable.text += "探索总次数: " + pveRecode.explode + "\n";
        infoLable.text += "战斗总次数: " + pveRecode.battle + "  ";
        infoLable.text += "死亡士兵总次数: " + pveRecode.armyDie + "\n";
        infoLable.text += "掉落事件发生总次数: " + pveRecode.drop + "  ";
        infoLable.text += "获取金钱总量: " + pveRecode.gold + "\n";
        infoLable.text += "获取石头总量: " + pveRecode.stone + "  ";
        infoLable.text += "获取木头总量: " + pveRecode.wood + "\n";
        infoLable.text += "获取金属总量: " + pveRecode.metal + "  ";
        infoLable.text += "获取预备兵总量: " + pveRecode.soldier + "\n";
        infoLable.text += "获取预备兵经验总量: " + pveRecode.armyExp + "  ";
        infoLable.text += "获取领主经验总量: " + pveRecode.lordExp;
    }

    /// <summary>
    /// 初始化硬通货数据统计面板
    /// </summary>
    public void InitHcInfo()
    {
        // Every count and cost in this view is the literal 0.
        infoLable.text = "硬通货消耗统计: \n";
        infoLable.text += "购买行动力次数: " + 0 + "  ";
        infoLable.text += "购买行动力HC总消耗: " + 0 + "\n";
        infoLable.text += "部队招募补足购买次数: " + 0 + "  ";
        infoLable.text += "部队招募补足HC总消耗: " + 0 + "\n";
        infoLable.text += "建筑升级补足购买次数: " + 0 + "  ";
        infoLable.text += "建筑升级补足HC总消耗: " + 0 + "\n";
        infoLable.text += "兵种升级补足购买次数: " + 0 + "  ";
        infoLable.text += "兵种升级补足HC总消耗: " + 0 + "\n";
        infoLable.text += "兵种强制升级购买次数: " + 0 + "  ";
        infoLable.text += "兵种强制升级HC总消耗: " + 0 + "\n";
        infoLable.text += "技能抽取购买次数: " + 0 + "  ";
        infoLable.text += "技能抽取HC总消耗: " + 0 + "\n";
        infoLable.text += "技能学习经验补足购买次数: " + 0 + "  ";
        infoLable.text += "技能学习经验补足HC总消耗: " + 0 + "\n"; 
        infoLable.text += "技能100%强化购买次数: " + 0 + "  ";
        infoLable.text += "技能100%强化HC总消耗: " + 0 + "\n"; 
        infoLable.text += "圣器材料购买次数: " + 0 + "  ";
        infoLable.text += "圣器材料HC总消耗: " + 0 + "\n";
    }

    /// <summary>
    /// 响应UI事件，初始化PVE数据统计面板
    /// </summary>
    /// <param name="param">pveID</param>
    public void EntryPvE(string param)
    {
        // param must be a decimal integer string such as "12"; otherwise int.Parse throws
        // FormatException.
        InitLable(ShowState.PVE, int.Parse(param));
    }

    /// <summary>
    /// 响应UI事件，初始化HC数据统计面板
    /// </summary>
    public void EntryHcCost(string param)
    {
        // The string param is ignored, and the 0 passed on is not read by the HC case.
        InitLable(ShowState.HC, 0);
    }

    /// <summary>
    /// 响应返回事件
    /// </summary>
    public void OnReturn(string param)
    {
        InitButton();
    }
}
