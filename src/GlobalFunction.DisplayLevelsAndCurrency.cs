/*
 * Static helpers for UI, battle text, unit levels, resource caps and currency checks, used across
 * the game through one partial class. Most of them read shared singletons (UIManager.Active,
 * SoundManager.Active, BattleScene.Active, UIGlobalManager.Active, LobbyNetworkManager.playerInfo)
 * or look up rows through TableManager, and hold no state of their own. Unit levels flow from
 * CountUnitLevel into GetUnitLevel and GetMainUnitIDInArmy. The resolution ratios feed
 * WorldToScreenPointForScaledNgui. The currency checks compare a requirement against the player's
 * stock and open a UIGlobalManager dialog when it falls short. The NVN award checks combine the
 * player's per-war record with map-template threshold rows.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;
using System;
using System.Text;

public static partial class GlobalFunction
{
    // Index of the hero attribute labels in UITroopControl.heroAttributeList.
    public enum AllHeroAttribute { level, equipmentCount, attackPower, armyAttackPower, lifeValue, armyLifeValue }

    	/// <summary>
	/// 销毁UiityManager
	/// </summary>
	public static void DestroyUIManager()
	{
		// Unity's implicit bool on the component is false when no manager is registered, so a
		// second call after teardown does nothing.
		if( UIManager.Active )
		{
			// Memory is released while the manager still exists. DestroyImmediate then removes the
			// GameObject in this frame rather than at the end of the frame.
			UIManager.Active.ReleaseMemory();
			MonoBehaviour.DestroyImmediate( UIManager.Active.gameObject );
			// Clearing the static reference makes later checks see null instead of a destroyed
			// object.
			UIManager.Active = null;
		}
	}
	
	/// <summary>
	/// 取得音效管理物件,若没有则实体化
	/// </summary>
	/// <returns>
	/// The SoundManager instance.
	/// </returns>
	public static SoundManager GetSoundManager()
	{
		// With no active manager, the prefab at this Resources path is cloned and the component on
		// the clone is returned. Otherwise the existing instance is returned.
		if( SoundManager.Active == null )
		{
			GameObject obj = GameObject.Instantiate( Resources.Load("DynamicManager/SoundManager")) as GameObject;
			SoundManager soundManager = obj.GetComponent<SoundManager>();
			return soundManager;
		}
		else
		{
			return SoundManager.Active;
		}
	}

    /// <summary>
    /// Does the same creation as GetSoundManager but discards the clone. It only makes sure an
    /// instance exists.
    /// </summary>
    public static void InitSoundManager()
    {
        if (SoundManager.Active == null)
        {
            GameObject obj = GameObject.Instantiate(Resources.Load("DynamicManager/SoundManager")) as GameObject;
        }
    }
    
    //根据类型id,寻找在部队中的节点id
    public static int FindArmyTroopNodeWithUnitId(int tragetAttributeId)
    {
        //通过unitId找到DB存储id
        VelbeRio.Table.Tab_UnitAttribute unitAttr = TableManager.GetUnitAttributeByID(tragetAttributeId);
        // An unknown unit id falls through to return 0. Callers must treat 0 as not found.
        if (unitAttr != null)
        {
            List<NwFoothold> fhData = SlgManager.GetFhData();
            // The first foothold whose current building's DbIndex equals the unit's DBSaveId wins.
            // Later matches are never seen.
            for (int i = 0; i < fhData.Count; ++i)
            {
                VelbeRio.Table.Tab_BuildingBase slgBuildBaseData = DataTables.GetSlgBuildBaseData(fhData[i].m_currentBuildId);
                if (slgBuildBaseData.DbIndex == unitAttr.DBSaveId)
                {
                    return fhData[i].m_id;
                }
            }
        }

        return 0;
    }
	
	//是否在ngui地区里
	public static bool IsInNguiArea()
	{
		// Delegates to the NGUI camera's flag and adds nothing.
		return UICamera.IsInNguiArea;		
	}


    public static bool IsNeedHightEffect()
    {
        // The processor count is the only criterion. A dual-core device returns false, and
        // SetRenderTexture takes its other branch then.
        if (SystemInfo.processorCount >= 4)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// 根据分辨率计算屏幕比例，短的是比例，长的是UIROOT长度
    /// </summary>
    public static float GetRealResolutionRatio()
    {
        // The design size here is 1024x768. For 1920x1080 the ratios are 1.875 and 1.40625, and
        // the smaller one, 1.40625, is returned so the design area fits entirely on screen.
        float ratioWidth = Screen.width / 1024f;
        float ratioHeight = Screen.height / 768f;
        return (ratioWidth < ratioHeight) ? ratioWidth : ratioHeight;
    }
    
    
    /// <summary>
    /// 根据分辨率计算屏幕legacy下宽度比例
    /// </summary>
    /// <returns>The real resolution width ratio.</returns>
    public static float GetRealResolutionWidthRatio()
    {
        // Width alone against the 1024 design width; 1920 gives 1.875.
        float ratioWidth = Screen.width / 1024f;
        return ratioWidth;
    }
    
    /// <summary>
    /// 根据分辨率计算屏幕legacy下高度比例
    /// </summary>
    /// <returns>The real resolution hight ratio.</returns>
    public static float GetRealResolutionHightRatio()
    {
    
        // Height alone against the 768 design height; 1080 gives 1.40625.
        float ratioHeight = Screen.height / 768f;
        return ratioHeight;
    }

    /// <summary>
    /// 根据分辨率计算相对于UIRoot的长度大的比例
    /// </summary>
    /// <returns>The real greater resolution ratio.</returns>
    public static float GetRealGreaterResolutionRatio()
    {
        // Same ratios as GetRealResolutionRatio but returns the larger one, so 1920x1080 gives
        // 1.875.
        float ratioWidth = Screen.width / 1024f;
        float ratioHeight = Screen.height / 768f;
        return (ratioWidth > ratioHeight) ? ratioWidth : ratioHeight;
    }

    public static float GetResolutionRatio()
    {
        // This ratio uses an 800x640 design size, not the 1024x768 of the methods above.
        // WorldToScreenPointForScaledNgui divides by it.
        float ratioWidth = Screen.width / 800f;
        float ratioHeight = Screen.height / 640f;
      		//当出现等比放大超过2陪的时候，对高度进行处理，保证长宽比2比1
		if (ratioWidth > 2f && ratioHeight < 1.5f)
		{
			// A very wide but short screen, such as 2560x900, gives width 3.2 and height 1.40625.
			// The width is clamped to 2, so the later blend gives 2*0.8 + 1.40625*0.2 = 1.88125.
			ratioWidth = 2f;
		}
		//对大于2陪的情况进行处理
		if (ratioHeight > 2f)
		{
			// The height ratio never exceeds 2, whatever the width branch did.
			ratioHeight = 2f;
		} 
        
		//处理长宽比分子大于1情况
		float result;
		// Screens at least as wide as the design take a weighted path. Narrower screens, as in the
		// else branch, just take the smaller ratio: 640x480 gives 0.75.
		if (ratioWidth >= 1f)
		{
			if ((ratioWidth < ratioHeight) && (ratioWidth < 2f))
			{
				// Width is the smaller ratio and below 2. For example 1024x1024 gives 1.28 and
				// 1.6, so 1.28*0.75 = 0.96.
				result = ratioWidth * 0.75f;
			}
			else 
			{
				// Width dominates at 80 percent. 1920x1080 gives 2.4 and 1.6875, so 2.4*0.8 +
				// 1.6875*0.2 = 2.2575.
				result = ratioWidth * 0.8f + ratioHeight * 0.2f; 
			}
		}
		else 
		{
			result = (ratioWidth < ratioHeight)?ratioWidth:ratioHeight;
		}

        return result;
    }

    /// <summary>
    /// 根据全局ui缩放数值，获取片场世界坐标对应的ngui世界坐标
    /// </summary>
    public static Vector3 WorldToScreenPointForScaledNgui(Vector3 checkPos)
    {
        // Same projection with no world offset.
        return WorldToScreenPointForScaledNgui(checkPos, Vector3.zero);
    }

    //全局设计分辨率800x640,根据实际屏幕分辨率的计算。
    public static Vector3 WorldToScreenPointForScaledNgui(Vector3 checkPos, Vector3 deltaPos)
    {
        // When either global scale flag is on, the pixel position is divided by GetResolutionRatio
        // into design-scale units. With ratio 2, a point at (800,400) becomes (400,200). z, the
        // depth, is left unscaled.
        if (Global.UiNeedScale || Global.UiNeedScaleRoot)
        {
            float ratio = GetResolutionRatio();
            // The offset is applied in world space before projection, so it moves with perspective
            // like the target does.
            checkPos += deltaPos;
            Vector3 screenPos = Camera.main.WorldToScreenPoint(checkPos);
            screenPos.x /= ratio;
            screenPos.y /= ratio;
        
            return screenPos;
        }
        else
        {
            // The unscaled path returns raw screen pixels from Camera.main. A main camera must
            // exist in both paths.
            return Camera.main.WorldToScreenPoint(checkPos + deltaPos);
        }
    }

    /// <summary>
    /// 将数组内容拼接成输出用字符串
    /// </summary>
    public static string GetOutputArrayString<T>(T[] array, string name)
    {
        // Produces "name: a, b, c". For example, {1,2,3} with "ids" gives "ids: 1, 2, 3", and a
        // null or zero-length array gives "ids: null or empty.".
        string result = name + ": ";
        if (array != null && array.Length > 0)
        {
            for (int i = 0; i < array.Length; i++)
            {
                result += array[i].ToString();
                // The separator is skipped after the last element, so there is no trailing comma.
                if (i < array.Length - 1)
                {
                    result += ", ";
                }
            }
        }
        else
        {
            result += "null or empty.";
        }
        return result;
    }


    /// <summary>
    /// 生成并显示一个NGUI 的 AddEffect
    /// </summary>
    /// <param name="targetObj">TargetObj.</param>
    /// <param name="text">Text.</param>
    /// <param name="type">Type.</param>
    public static void CreateAndShowDynamicText(GameObject targetObj, string text, Global.NormalInfoType type)
    {
        // Types not named in the switch leave effect null, and the method then creates nothing.
        GameObject effect = null;
        switch (type)
        {
            case Global.NormalInfoType.GAIN_RES:
                {
                    //生成加资源的实体
                    effect = Resources.Load("NGUI/Dynamic/UIDynamicText_UP_Territory") as GameObject;
                    // The sign is prepended here, so callers pass only the bare number.
                    text = "+ " + text;
                    break;
                }
            case Global.NormalInfoType.RESUME_ARMY:   //恢复士兵
                {
                    effect = Resources.Load("NGUI/Dynamic/UIDynamicText_UP_SoldierAdd") as GameObject;
                    text = "+ " + text;
                    break;
                }
            case Global.NormalInfoType.LOSE_ARMY:   //损失士兵
                {
                    effect = Resources.Load("NGUI/Dynamic/UIDynamicText_UP_SoldierReduce") as GameObject;
                    text = "- " + text;
                    break;
                }
            case Global.NormalInfoType.NVN_NODE_WIN:
                {
                    effect = Resources.Load("NGUI/Dynamic/UIDynamicText_UP_NVN_Win") as GameObject;
                    // Language string 217 is used as a format template, and the signed value fills
                    // its first placeholder.
                    text = string.Format(Global.GetString(217), "+" + text);
                    break;
                }
            case Global.NormalInfoType.NVN_NODE_LOSE:
                {
                    effect = Resources.Load("NGUI/Dynamic/UIDynamicText_UP_NVN_Lose") as GameObject;
                    text = string.Format(Global.GetString(217), "-" + text);
                    break;
                }
            case Global.NormalInfoType.RESUME_ARMY_AUTO:   //训练完成
                {
                    effect = Resources.Load("NGUI/Dynamic/UIDynamicText_UP_InjuriedRecover") as GameObject;
                    // For this type the caller's text is discarded and replaced by a fixed
                    // language string.
                    text = Global.GetString(20094);
                    break;
                }
        }

        if (effect != null)
        {

            // The clone has no parent, so it lives in world space at the root of the scene.
            GameObject obj = GameObject.Instantiate(effect) as GameObject;

            UILabel label = obj.GetComponentInChildren<UILabel>();
            // A prefab without a UILabel still gets cloned, but the clone keeps its prefab
            // position and orientation.
            if (label != null)
            {
                label.text = text;

                Transform cameraTransform = Camera.main.transform;
                // 令面板始终面向摄影机
                obj.transform.forward = cameraTransform.forward;
                // Position is copied once. The text does not follow the target if the target moves
                // afterwards.
                obj.transform.position = targetObj.transform.position;

                // Both NVN node cases are shifted two units along world z from the target.
                if (type == Global.NormalInfoType.NVN_NODE_WIN || type == Global.NormalInfoType.NVN_NODE_LOSE)
                {
                    Vector3 pos = obj.transform.position;
                    pos.z += 2;
                    obj.transform.position = pos;
                }
            }
        }
    }

    /// <summary>
    /// 生成并显示UP与Scene通信显示文本用的Panel
    /// </summary>
    /// <param name="targetObj">目标物体</param>
    /// <param name="text">要显示的文本</param>
    /// <param name="id">显示信息文字模版Id</param>
    /// <param name="layer">目标所在层</param>
    public static void CreateAndShowBattleInfoText(GameObject targetObj, string text, int id, int layer)
    {
        // The panel is created once per active battle scene and stored there. Later calls reuse it
        // as the shared parent for every info text.
        if (BattleScene.Active && BattleScene.Active.BattleInfoPanel == null)
        {
            BattleScene.Active.BattleInfoPanel = GameObject.Instantiate(Resources.Load("NGUI/Dynamic/BattleInfo_Panel")) as GameObject;
        }

        // The panel takes the target's layer on every call. Without an active battle scene nothing
        // is shown.
        if (BattleScene.Active && BattleScene.Active.BattleInfoPanel != null)
        {
            BattleScene.Active.BattleInfoPanel.layer = targetObj.layer;
        }
        else
        {
            return;
        }

        Tab_DynamicTextEffect textEffect = null;
        // The template id selects prefab paths, layout type and language id. An unknown id shows
        // nothing.
        textEffect = VelbeRio.Table.TableManager.GetDynamicTextEffectByID(id);

        if (textEffect == null)
        {
            return;
        }

        GameObject effect = null;
        string effectPath = "NGUI/Dynamic/";
        // Own or enemy styling depends on the layer argument, not on targetObj's layer.
        if (layer == Global.LAYER_MYSELF || layer == Global.LAYER_MYSELF_SPECIAL)
        {
            effectPath += textEffect.MyselfEffectPath;
        }
        else
        {
            effectPath += textEffect.EnemyEffectPath;
        }

        effect = Resources.Load(effectPath) as GameObject;
        // The template's Type field picks the layout handled below.
        int effectPanelType = textEffect.Type;

        if (effect != null)
        {
            // NGUITools.AddChild parents the clone under the shared panel, and SetLayer then
            // pushes the target's layer down through it.
            GameObject obj = NGUITools.AddChild(BattleScene.Active.BattleInfoPanel, effect, false);
            NGUITools.SetLayer(obj, targetObj.layer);
            // Layouts 2 and 3 find their labels at fixed child paths: Anim/Number and Anim/Plus,
            // and for layout 3 also Anim/Exclamation.
            if (effectPanelType == 2 || effectPanelType == 3)
            {
                //这里做了数值部分生成路径的统一化处理，给予该部分美术人员更高程度的定制的权力
                UILabel label = obj.transform.FindChild("Anim/Number").GetComponent<UILabel>();
                UILabel plusLabel = obj.transform.FindChild("Anim/Plus").GetComponent<UILabel>();
                UILabel extensionLabel = null;
                if(effectPanelType == 3)
                {
                    extensionLabel = obj.transform.FindChild("Anim/Exclamation").GetComponent<UILabel>();
                }
                

                if (label != null)
                {
                    
                    Transform cameraTransform = Camera.main.transform;
                    obj.transform.position = targetObj.transform.position;
                    obj.transform.forward = cameraTransform.forward;
                    // The caller's text fills the template string named by LanguageId.
                    label.text = string.Format(Global.GetString(textEffect.LanguageId), text);
                    // This is half of the number label's relativeSize.x plus its local x. With a
                    // width of 40 and x of 0 it is 20. The plus sign goes to -20 and the
                    // exclamation to +20, so the two flank the number.
                    float lenghthToLif = label.relativeSize.x / 2 + label.transform.localPosition.x;

                    if (plusLabel != null)
                    {
                        Vector3 vPos = plusLabel.transform.localPosition;
                        vPos.x = -lenghthToLif;
                        plusLabel.transform.localPosition = vPos;
                    }

                    if (extensionLabel != null)
                    {
                        Vector3 vPos = extensionLabel.transform.localPosition;
                        vPos.x = lenghthToLif;
                        extensionLabel.transform.localPosition = vPos;
                    }

                }
            }
            else
            {
                UILabel label = obj.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    Transform cameraTransform = Camera.main.transform;
                    obj.transform.position = targetObj.transform.position;
                    obj.transform.forward = cameraTransform.forward;
                    // Types 1, 9 and 10 format the caller's text into the template. Every other
                    // type shows the template string as is and ignores text.
                    if (effectPanelType == 1 || effectPanelType == 10 || effectPanelType == 9)
                    {
                        label.text = string.Format(Global.GetString(textEffect.LanguageId), text);
                    }
                    else
                    {
                        label.text = Global.GetString(textEffect.LanguageId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 计算unit的城池等级，前一个字段是unitId，后一个字段是boss的ppt等级。
    /// 后一个字段保证了boss的等级显示正确
    /// 此函数也可以用作显示的数字unit级别
    /// </summary>
    /// <returns>等级</returns>
    public static int CountUnitLevel(int unitId, int npcPointLv)
    {
        // An unknown unit id yields 0.
        VelbeRio.Table.Tab_UnitAttribute unitAttr = TableManager.GetUnitAttributeByID(unitId);
        if (unitAttr == null)
        {
            return 0;
        }

        // Non-NPC units read their level straight from the table, and npcPointLv is ignored.
        if (unitAttr.IsNpc == 0)
        {
            return unitAttr.Level;
        }

        // The unit's IsNpc value doubles as the row id of its NPC setting.
        VelbeRio.Table.Tab_NpcUnitSetting npcAttr = TableManager.GetNpcUnitSettingByID(unitAttr.IsNpc);
        // A point level of zero or less falls back to the unit's own Point value.
        if (npcPointLv <= 0)
        {
            //冗余处理  npcPointLv为0
            npcPointLv = unitAttr.Point;
        }
        // Each level is the point level plus its extra, capped at its limit. For example, point 40
        // with extras of 2 for HP and 5 for power, and limits of 100, gives HP 42 and power 45.
        int finalHpLv = npcPointLv + npcAttr.HpExtraLv;
        int finalPowLv = npcPointLv + npcAttr.PowerExtraLv;
        if (finalHpLv > npcAttr.HpLvLimit)
        {
            finalHpLv = npcAttr.HpLvLimit;
        }
        if (finalPowLv > npcAttr.PowerLvLimit)
        {
            finalPowLv = npcAttr.PowerLvLimit;
        }

        // Power counts twice and integer division truncates. With HP 42 and power 45 that is
        // (90+42)/3 = 44.
        int countLevel = (finalPowLv * 2 + finalHpLv) / 3;
        if (npcAttr.IsBoss == 1)
        {
            // Bosses show half the blended value: 44 becomes 22.
            countLevel = countLevel / 2;
        }
        else
        {
            // Other NPCs divide by 8 rounding up: (44+7)/8 = 6.
            countLevel = (countLevel + 8 - 1) / 8; // 除8 向上取整
        }

        // The result is never below 1, even when table data drives it to zero or below.
        if (countLevel <= 0)
        {
            //数据原因导致countLevel=0
            countLevel = 1;
        }
        return countLevel;
    }

    /// <summary>
    /// 计算最终的NPCpower 表中的英雄战力等级
    /// </summary>
    /// <param name="npcPointLv"></param>
    /// <returns></returns>
    public static int CountFinalPointLv(int unitId, int npcPointLv)
    {
        // An unknown unit yields 0. A non-NPC unit returns its Point, not its Level.
        VelbeRio.Table.Tab_UnitAttribute unitAttr = TableManager.GetUnitAttributeByID(unitId);
        if (unitAttr == null)
        {
            return 0;
        }
        if (unitAttr.IsNpc == 0)
        {
            return unitAttr.Point;
        }

        // Uses the same lookup, fallback and capping as CountUnitLevel.
        VelbeRio.Table.Tab_NpcUnitSetting npcAttr = TableManager.GetNpcUnitSettingByID(unitAttr.IsNpc);
        if (npcPointLv <= 0)
        {
            //冗余处理  npcPointLv为0
            npcPointLv = unitAttr.Point;
        }
        int finalHpLv = npcPointLv + npcAttr.HpExtraLv;
        int finalPowLv = npcPointLv + npcAttr.PowerExtraLv;
        if (finalHpLv > npcAttr.HpLvLimit)
        {
            finalHpLv = npcAttr.HpLvLimit;
        }
        if (finalPowLv > npcAttr.PowerLvLimit)
        {
            finalPowLv = npcAttr.PowerLvLimit;
        }

        // Returns the blended value before any boss halving or division by 8. With the same
        // example inputs it returns 44, where CountUnitLevel shows 6 or 22.
        int countLevel = (finalPowLv * 2 + finalHpLv) / 3;

        if (countLevel <= 0)
        {
            //数据原因导致countLevel=0
            countLevel = 1;
        }

        return countLevel;
    }



    /// <summary>
    /// 从部队中选择算pve战力的主要类型的部队类型id
    /// </summary>
    /// <returns></returns>
    public static int GetMainUnitIDInArmy(NwSlgArmy playerData)
    {
        // A hero in the army takes precedence over both troop slots.
        if (playerData.m_newHero.UnitId != 0)
        {
            return playerData.m_newHero.UnitId;
        }

        VelbeRio.Table.Tab_UnitAttribute mainAttr_1 = TableManager.GetUnitAttributeByID(playerData.m_unit_1.unitId);
        VelbeRio.Table.Tab_UnitAttribute mainAttr_2 = TableManager.GetUnitAttributeByID(playerData.m_unit_2.unitId);
        // 0 is returned only when neither slot's unit id is in the table.
        if (mainAttr_1 == null && mainAttr_2 == null)
        {
            return (int)0;
        }
        bool isBoss1 = false;
        bool isBoss2 = false;
        // A slot counts as a boss when its unit is an NPC whose setting row has a positive IsBoss.
        if (mainAttr_1 != null && mainAttr_1.IsNpc > 0)
        {
            VelbeRio.Table.Tab_NpcUnitSetting npcAttr_1 = TableManager.GetNpcUnitSettingByID(mainAttr_1.IsNpc);
            isBoss1 = npcAttr_1.IsBoss > 0 ? true : false;
        }
        if (mainAttr_2 != null && mainAttr_2.IsNpc > 0)
        {
            VelbeRio.Table.Tab_NpcUnitSetting npcAttr_2 = TableManager.GetNpcUnitSettingByID(mainAttr_2.IsNpc);
            isBoss2 = npcAttr_2.IsBoss > 0 ? true : false;
        }
        // When exactly one slot holds a boss, that slot is chosen regardless of size or level.
        if (isBoss1 && !isBoss2)
        {
            return playerData.m_unit_1.unitId;
        }
        if (!isBoss1 && isBoss2)
        {
            return playerData.m_unit_2.unitId;
        }

        //如果两个都是英雄  把类型计算成级别
        int Lv_1 = GlobalFunction.CountUnitLevel(playerData.m_unit_1.unitId, playerData.m_unit_1.powLv);
        int Lv_2 = GlobalFunction.CountUnitLevel(playerData.m_unit_2.unitId, playerData.m_unit_2.powLv);
        // If slot 1's unit is unknown, slot 2 is returned without comparison.
        if (mainAttr_1 != null)
        {
            if (Lv_1 * playerData.m_unit_1.unitCount >= Lv_2 * playerData.m_unit_2.unitCount)
            {
                return (int)playerData.m_unit_1.unitId;
            }
            else
            {
                return (int)playerData.m_unit_2.unitId;
            }
        }

        return (int)playerData.m_unit_2.unitId;
    }

    /// <summary>
    /// 返回一个unit的等级
    /// </summary>
    /// <returns>The unit level.</returns>
    /// <param name="unitId">Unit identifier.</param>
    /// <param name="powLv"> unit为npc时powLv才有效</param>
    public static int GetUnitLevel(int unitId, int powLv)
    {
        // Unlike CountUnitLevel, an unknown unit yields 1 here, not 0.
        VelbeRio.Table.Tab_UnitAttribute a_unit = TableManager.GetUnitAttributeByID(unitId);

        if (a_unit != null)
        {
            if (a_unit.IsNpc == (int)0)
            {
                return a_unit.Level;
            }
            else
            {
                // NPC units go through CountUnitLevel with powLv as the point level.
                return CountUnitLevel(unitId, powLv);
            }

        }

        return 1;
    }

    public static int GetCorpsId(Actor.Corps corps)
    {
        // The enum's ordinal is offset by 20, so its first member maps to 20.
        return 20 + (int)corps;
    }

    public static int GetClassId(Actor.Class c)
    {
        // The enum's ordinal is offset by 1, so its first member maps to 1.
        return 1 + (int)c;
    }


    public static int GetCorpsIdViaClassId(int id)
    {
        // Chains two lookups: unit attribute row, then DB army troop save row by its DBSaveId. It
        // returns that row's UnitSaveId, or 0 when either row is missing.
        VelbeRio.Table.Tab_UnitAttribute a_unitAttr = TableManager.GetUnitAttributeByID(id);
        if(a_unitAttr != null)
        {
            VelbeRio.Table.Tab_DBArmyTroopSave db_armySave = TableManager.GetDBArmyTroopSaveByID(a_unitAttr.DBSaveId);
            if(db_armySave != null)
            {
                return db_armySave.UnitSaveId;
            }
        }

        return 0;
    }

    /// <summary>
    /// 获取一类资源的数量上限
    /// 在没有sceneid的前提下可以只传building等级
    /// </summary>
    /// <returns>The res max number.</returns>
    /// <param name="resType">Resource ype.</param>
    /// <param name="defBuildLvl">如果不传城池，可以使用该值替代</param>
    public static int GetResMaxNum(int lordLevel, PlayerRes.RES_TYPE resType, int defBuildLvl = 0, int fhId = 0)
    {
        // A nonzero defBuildLvl replaces lordLevel as the row key.
        int level = defBuildLvl == 0 ? lordLevel : defBuildLvl;
        VelbeRio.Table.Tab_LordLvAttribute a_data = VelbeRio.Table.TableManager.GetLordLvAttributeByID(level);
        if (a_data != null)
        {
            if (resType == PlayerRes.RES_TYPE.LORD_EXP)
            {
                // Experience reads the row's Exp column instead of the resource list.
                return a_data.Exp;
            }
            else if (resType == PlayerRes.RES_TYPE.SOUL_GEM)
            {
                // This resource type has a fixed cap that does not depend on the row.
                return 9999999;
            }
            else
            {

                // The enum value minus one indexes the row's resource list, so the value 3 reads
                // index 2. An enum value of 0 gives -1, and out-of-range values give 0.
                int i = (int)resType - 1;
                if (i >= 0 && i < a_data.GetResNumCount())
                {
                    int nNumber = a_data.GetResNumbyIndex(i);

                    return nNumber;
                }
            }
        }

        return 0;
    }

    public static int GetResMaxNum(PlayerRes.RES_TYPE resType, int lordLevel, int cityLevel, int barrackLevel)
    {

        // This overload keys the row by cityLevel alone.
        Tab_LordLvAttribute a_data = TableManager.GetLordLvAttributeByID(cityLevel);
        if (a_data != null)
        {
            //经历
            if (resType == PlayerRes.RES_TYPE.LORD_EXP)
            {
                return a_data.Exp;
            }
            else if (resType == PlayerRes.RES_TYPE.SOUL_GEM)
            {
                return 9999999;
            }
            else
            {
                //数量为0的情况不会发生
                int i = (int)resType - 1;
                if (i >= 0 && i < a_data.GetResNumCount())
                {
                    int nNumber = a_data.GetResNumbyIndex(i);
                    return nNumber;
                }
            }

        }

        return 0;
    }

    /// <summary>
    /// 更改NGUI的sprite场景
    /// </summary>
    /// <param name="sprite">Sprite.</param>
    /// <param name="iconID">Icon.</param>
    public static void ChangeSpriteAtlas(UISprite sprite, int iconID)
    {
        // A null sprite or unknown icon id is logged and leaves the sprite unchanged.
        if (sprite == null)
        {
            Debug.LogError("sprite == null");
            return;
        }
        Tab_Icon icon = TableManager.GetIconByID(iconID);
        if (icon == null)
        {
            Debug.LogError("change sprite error : icon id not exist!! icon id = " + iconID);
            return;
        }
        string iconPath = icon.IconPathPath;
        // The atlas is loaded from IconPathPath and assigned only when it differs from the current
        // one. The sprite name then comes from the separate IconPath field.
        UIAtlas tempAtlas = (Resources.Load(iconPath, typeof(UIAtlas))) as UIAtlas;
        if (sprite.atlas != tempAtlas)
        {
            sprite.atlas = tempAtlas;
        }
        string str = icon.IconPath;
        sprite.spriteName = str;
    }

    public static void SetSkillIcon(UISprite sprite, int skillId)
    {
        // The skill's Icon field is an icon table id. An unknown skill leaves the sprite
        // untouched.
        Tab_Skill skill = TableManager.GetSkillByID(skillId);
        if (skill != null)
        {
            ChangeSpriteAtlas(sprite, skill.Icon);
        }
    }


    /// <summary>
    /// 查找自己是否处于保护罩中，返回保护罩停止的时间,0表示没有保护单
    /// </summary>
    /// <returns></returns>
    public static long GetPlayerShieldLeftTime()
    {
        // Only lock type 3 counts. The result is the remaining span: effect end time minus current
        // server time. An expired lock or any other type gives 0.
        if (LobbyNetworkManager.playerInfo.LockType == 3)
        {
            long nTime = LobbyNetworkManager.playerInfo.LockEffectTime - Global.GetCurServerTime();
            if (nTime > 0L)
            {
                return nTime;
            }
        }
        return 0;
    }

    /// <summary>
    /// 将相机的内容绘制到RT上
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="renderTexture"></param>
    public static void CameraToRenderTexture(Camera camera, RenderTexture renderTexture)
    {
        // This is a one-shot capture. The camera is enabled just long enough to render once into
        // the texture. The active render texture and the camera target are then reset to null, and
        // the camera ends disabled even if it was active before.
        if (camera != null && renderTexture != null)
        {
            camera.gameObject.SetActive(true);
            camera.targetTexture = renderTexture;
            RenderTexture.active = renderTexture;
            camera.Render();
            RenderTexture.active = null;
            camera.targetTexture = null;
            camera.gameObject.SetActive(false);
        }
    }

    public static void SetRenderTexture(Camera camera, RenderTexture renderTexture, float time = 0.1f, ActionManager actionManager = null)
    {
        // Both branches bind the texture to the camera. Devices with fewer than four cores also
        // get a new GameObject with DynamicRenderTexture initialised from the camera, texture,
        // interval and action manager.
        if (IsNeedHightEffect())
        {
            camera.targetTexture = renderTexture;
        }
        else
        {
            camera.targetTexture = renderTexture;

            GameObject obj = new GameObject();

            DynamicRenderTexture d = obj.AddComponent<DynamicRenderTexture>();
            d.Init(camera, renderTexture, time, actionManager);

        }
    }

    public static void SetLayerRecursively(GameObject go, int layerNumber)
    {
        // Passing true includes inactive descendants, and the root's own Transform is in the
        // result too.
        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = layerNumber;
        }
    }

    /// <summary>
    /// 3d物体相机跟2d相机结合
    /// </summary>
    public static void Change3DObjInto2D(Camera camera3d, Camera camera2d, Transform model3d, Transform anchor2d, float distance3D)
    {
        // Uses the anchor's current world position.
        Change3DObjInto2D(camera3d, camera2d, model3d, anchor2d.position, distance3D);
    }


    public static void Change3DObjInto2D(Camera camera3d, Camera camera2d, Transform model3d, Vector3 anchor2dPos, float distance3D)
    {
        // The anchor is projected to pixels through the 2D camera and then tested against the 3D
        // camera's pixel rectangle.
        Vector3 tmpScreenPos = camera2d.WorldToScreenPoint(anchor2dPos);

        // The bounds are strict, so a point exactly on an edge of the rectangle leaves the model
        // where it is.
        if (tmpScreenPos.x > camera3d.pixelRect.xMin && tmpScreenPos.x < camera3d.pixelRect.xMin + camera3d.pixelRect.width)
        {
            if (tmpScreenPos.y > camera3d.pixelRect.yMin && tmpScreenPos.y < camera3d.pixelRect.yMin + camera3d.pixelRect.height)
            {
                // The model is placed distance3D world units along the 3D camera's ray through
                // that pixel. The ray's direction is unit length.
                Ray ray = camera3d.ScreenPointToRay(tmpScreenPos);
                float dist = distance3D;
                Vector3 pos3D = ray.origin + ray.direction * dist;
                model3d.transform.position = pos3D;
            }
        }
    }

    /// <summary>
    /// 计算字符串真实长度(3D文字)
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int StringTrueLength(string str)
    {
        // Characters above 127 count as two and ASCII as one, so "ab" followed by one CJK
        // character measures 4. Each UTF-16 code unit is counted separately.
        int length = 0;
        int nLen = str.Length;
        string sSubStr = string.Empty;

        for (int i = 0; i < nLen; ++i)
        {
            // Each one-character substring is turned back into its char, whose code is compared
            // against 127.
            sSubStr = str.Substring(i, 1);
            int iCharNumber = System.Convert.ToChar(sSubStr);
            if (iCharNumber < 0 || iCharNumber > 127)
            {
                length += 2;
            }
            else
            {
                length += 1;
            }
        }

        return length;
    }

    /// <summary>
    /// NGUI上颜色转化为Hex
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static string ColorToUIHex(Color color)
    {
        // Components are scaled by 255 and truncated by the byte cast. (1, 0.5, 0) becomes 255,
        // 127, 0, which gives "[FF7F00]". Alpha is computed but left out of the tag.
        Color32 color32 = new Color32((byte)(color.r * 255f), (byte)(color.g * 255f), (byte)(color.b * 255f), (byte)(color.a * 255f));
        string hex = "[" + color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2") + "]";
        return hex;
    }
    /// <summary>
    /// 正数绿色的字符串
    /// </summary>
    /// <returns></returns>
    public static string GetGreenColorString()
    {
        // Wraps the table-configured colour in an NGUI colour tag.
        string str = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive);        
        return str;
    }
    /// <summary>
    /// 负数红色字符串
    /// </summary>
    /// <returns></returns>
    public static string GetRedColorString()
    {
        // Wraps the table-configured colour in an NGUI colour tag.
        string str = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Red_Negative);
        return str;
    }

    /// <summary>
    /// 动态产生tweenColor用于颜色闪烁，默认1-2-1闪烁
    /// </summary>
    /// <param name="go"></param>
    /// <param name="duration"></param>
    /// <param name="colorFrom"></param>
    /// <param name="colorTo"></param>
    /// <returns></returns>
    public static TweenColor Begin(GameObject go, float duration, Color colorFrom, Color colorTo)
    {
        // UITweener.Begin supplies the TweenColor on the object. Only its endpoints are set here.
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = colorFrom;
        comp.to = colorTo;

        // A zero or negative duration snaps straight to the end colour and disables the tween, so
        // no animation runs.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }




    //计算发起攻击NPC部队阵营ID，法则，那个君主不同使用那个
    //只考虑了玩家与NPC对抗的情况，玩家与玩家对抗不影响，NPCVsNPC以后作处理
    public static int GetCreateNpcArmyForceId(NwFoothold fh, NwSlgArmy attacker)
    {
        // The foothold's current owner is returned when it differs from the attacker's owner type.
        // The default owner is tried next. If both match the attacker, the result is -1.
        int attackerForceId = -1;

        if (fh.m_currentOwnerType != attacker.ArmyOwnerType)
        {
            attackerForceId = (int)fh.m_currentOwnerType;
        }
        else if (fh.m_defaultOwnerType != attacker.ArmyOwnerType)
        {
            attackerForceId = (int)fh.m_defaultOwnerType;
        }

        return attackerForceId;
    }

    //计算发起攻击NPC部队阵营ID，法则，那个君主不同使用那个
    //只考虑了玩家与NPC对抗的情况，玩家与玩家对抗不影响，NPCVsNPC以后作处理
    public static int GetCreateNpcArmyForceId(NwFoothold fh, NwNvnBattleInfo attacker)
    {
        // Same rule keyed on the battle's attack force id, but the fallback when both owners match
        // is 0, not -1.
        int attackerForceId = 0;

        if (attacker.attack_froceId != (int)fh.m_currentOwnerType)
        {
            attackerForceId = (int)fh.m_currentOwnerType;
        }
        else if (attacker.attack_froceId != (int)fh.m_defaultOwnerType)
        {
            attackerForceId = (int)fh.m_defaultOwnerType;
        }

        return attackerForceId;
    }

    #region 统一货币检测


    //一般检查，检查指挥官的行动力是否够，不够就弹处理界面
    public static bool CheckCommandOK(int needCP, UIGlobalManager.ExchangeNextOperation no)
    {
        // NextOperation is changed only when the check fails. On success it keeps whatever it held
        // before.
        bool b = CheckCommandOK(needCP, true);

        if (!b)
        {
            UIGlobalManager.Active.NextOperation = no;
        }

        return b;
    }

    //一般检查，检查指挥官的行动力是否够，不够就弹处理界面
    public static bool CheckCommandOK(int needCP, bool needMsg = true , string content="",string title="", GameObject cancelObj = null, string cancelFunction = "", string cancelParam = "")
    {

        //右策划的要求固定hc isCanCharge参数是真假都可以
        int lackCP = needCP - LobbyNetworkManager.playerInfo.CommandPoint;
        // Need 10 with 7 in hand gives a shortfall of 3. The exchange dialog opens with 3 and the
        // method returns false. A requirement at or below the stock returns true and shows
        // nothing.
        if (lackCP > 0)
        {
            UIGlobalManager.Active.ShowExchangeWarningDialog(8, lackCP, content,title,cancelObj,cancelFunction,cancelParam);
            return false;
        }
        else
        {
            return true;
        }
    }


    /// <summary>
    /// 检查是否有可领取的贡献奖励
    /// </summary>
    /// <param name="mapAtlars"></param>
    /// <param name="warIndex"></param>
    /// <param name="mapTempletId"></param>
    /// <param name="nodeScale"></param>
    /// <returns></returns>
    public static bool CheckCanGainNvnContributAward(int mapAtlars, int warIndex, int mapTempletId, int nodeScale)
    {
        // The record is per map and war index. A missing record or a nonzero gainFinished means
        // nothing is claimable.
        NwPlayerNvnInfo data = LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(mapAtlars, warIndex);

        if (data != null && data.gainFinished == 0)
        {
            Tab_MapTemplet tab_Mapdata = TableManager.GetMapTempletByID(mapTempletId);
            if (tab_Mapdata != null)
            {
                int forceIndex = data.force;

                // The player's force index must fall inside the template's force list before its
                // NPC force row is read.
                if (forceIndex >= 0 && forceIndex < tab_Mapdata.GetForcesCount())
                {
                    Tab_NPCForce tab_NPC = TableManager.GetNPCForceByID(tab_Mapdata.GetForcesbyIndex(forceIndex));
                    Tab_AwardLvSetting tab_ContributionLv = TableManager.GetAwardLvSettingByID(tab_Mapdata.ContributionGrade);
                    Tab_AwardLvSetting tab_BaseLv = TableManager.GetAwardLvSettingByID(tab_Mapdata.ForceNodeRatio);
                    int contributIndex = 0;
                    int nodeIndex = 0;
                    int mapAtlarsIndex = mapAtlars;
                    int warIndexInner = warIndex;
                    int ContributNeed = 0;

                    // All three rows must exist. Otherwise the method returns false.
                    if (tab_NPC != null && tab_ContributionLv != null && tab_BaseLv != null)
                    {
                        //配置的贡献奖励
                        for (int i = 0; i < tab_ContributionLv.GetLvCount(); i++)
                        {
                            // The thresholds are read as ascending. The count stops at the first
                            // one not met. With [100, 300, 600] and 350 contribution,
                            // contributIndex is 2.
                            if (data.contributAvailable >= tab_ContributionLv.GetLvbyIndex(i))
                            {
                                contributIndex = i + 1;
                                ContributNeed = tab_ContributionLv.GetLvbyIndex(i);
                            }
                            else
                            {
                                break;
                            }

                        }
                        //配置明确的基础进度奖励
                        for (int i = 0; i < tab_BaseLv.GetLvCount(); i++)
                        {

                            // Node progress is counted the same way: thresholds [10, 20, 30] with
                            // nodeScale 25 give nodeIndex 2.
                            if (nodeScale >= tab_BaseLv.GetLvbyIndex(i))
                            {
                                nodeIndex = i + 1;
                            }
                            else
                            {
                                break;
                            }

                        }

                        //选择可以领取奖励中等级较小的那一个
                        int maxIndex = Mathf.Min(contributIndex, nodeIndex);

                        //检查已经领取的奖励是否是可领取奖励的子集，如果不是子集，终止循环
                        //如果maxIndex=0 那么全部领取后，也是这个条件，所以返回的时候还要检查一下maxIndex是不是0
                        bool isSubSet = true;
                        // Award levels are 1-based here. With maxIndex 2 and gainList {1}, level 2
                        // is unclaimed, so the method returns true.
                        for (int i = 1; i <= maxIndex; i++)
                        {
                            if (!data.gainList.Contains(i))
                            {
                                isSubSet = false;
                                break;
                            }
                        }

                        if (isSubSet)
                        {
                            return false;
                        }
                        //防止可能出现的错误
                        if (contributIndex == 0)
                        {
                            // A contribution below the first threshold never counts as claimable,
                            // even when node progress is high.
                            return false;
                        }

                        return true;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// 检测单级奖励是否可领
    /// </summary>
    public static bool CheckCanGainNvnContributAwardOnLevel(int mapAtlars, int warIndex, int mapTempletId, int nodeScale, int level)
    {
        // Same record, template and row checks as CheckCanGainNvnContributAward, but gainList is
        // not consulted, so an already claimed level still returns true.
        NwPlayerNvnInfo data = LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(mapAtlars, warIndex);

        if (data != null && data.gainFinished == 0)
        {
            Tab_MapTemplet tab_Mapdata = TableManager.GetMapTempletByID(mapTempletId);
            if (tab_Mapdata != null)
            {
                int forceIndex = data.force;
                if (forceIndex >= 0 && forceIndex < tab_Mapdata.GetForcesCount())
                {
                    Tab_NPCForce tab_NPC = TableManager.GetNPCForceByID(tab_Mapdata.GetForcesbyIndex(forceIndex));
                    Tab_AwardLvSetting tab_ContributionLv = TableManager.GetAwardLvSettingByID(tab_Mapdata.ContributionGrade);
                    Tab_AwardLvSetting tab_BaseLv = TableManager.GetAwardLvSettingByID(tab_Mapdata.ForceNodeRatio);

                    if (tab_NPC != null && tab_ContributionLv != null && tab_BaseLv != null)
                    {
                        // Here the level is a zero-based index into both threshold lists. The
                        // node list is read from the ForceNodeRatio row.
                        if (data.contributAvailable >= tab_ContributionLv.GetLvbyIndex(level) && nodeScale >= tab_BaseLv.GetLvbyIndex(level))
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    //处理HC不足的情况，只要满足检测条件，才会弹界面
    public static bool CheckGotoBuyHC(int needHC)
    {
        // The return value is inverted from CheckCommandOK: true means the shop was opened because
        // HC falls short. Need 50 with 30 in hand opens the shop with 20.
        int lackHC = needHC - LobbyNetworkManager.playerInfo.GetHc();
        if (lackHC > 0)
        {
            UIGlobalManager.Active.ShowGotoHCShop(lackHC);
            return true;
        }

        return false;
    }

    //根据需求的HC数据，去找出一个合适的HC商家
    public static int GetHCIdInShop(int needHC)
    {
        // Two passes over the shop table. Class 9 shops come first, then class 1, and only rows
        // with Valid 1 count. The first shop whose items total enough wins, in the order the
        // table's Values enumerate. -1 means none qualified.
        int hcShopId = -1;
        bool hasHCShopID = false;
        //先在HC商店里面找
        foreach (Tab_Shop tab in TableManager.GetShop().Values)
        {
            if (tab.Class == 9 && tab.Valid == 1)
            {
                //如果有多个商品，先取出所有商品的那HC数量再说

                float sumHCValue = 0f;

                for (int i = 0; i < tab.GetItemCount(); i++)
                {

                    // Item ids of zero or less are empty slots and add nothing to the total.
                    if (tab.GetItembyIndex(i) > 0)
                    {
                        Tab_ShopItem item = TableManager.GetShopItemByID(tab.GetItembyIndex(i));
                        // A shop's value is the sum of SellNum plus FixSellNum over its items.
                        // Items of 60+10 and 30+0 total 100, which covers a need of 80.
                        sumHCValue += item.SellNum + item.FixSellNum;
                    }
                }

                if (sumHCValue >= needHC)
                {
                    hcShopId = tab.ID;
                    hasHCShopID = true;
                    break;
                }
            }
        }

        if(!hasHCShopID)
        {
            foreach (Tab_Shop tab in TableManager.GetShop().Values)
            {
                if (tab.Class == 1 && tab.Valid == 1)
                {
                    float sumHCValue = 0f;

                    for (int i = 0; i < tab.GetItemCount(); i++)
                    {

                        if (tab.GetItembyIndex(i) > 0)
                        {
                            Tab_ShopItem item = TableManager.GetShopItemByID(tab.GetItembyIndex(i));
                            sumHCValue += item.SellNum + item.FixSellNum;
                        }
                    }

                    if (sumHCValue >= needHC)
                    {
                        hcShopId = tab.ID;

                        break;
                    }
                }
            }
        }


        return hcShopId;
    }

    /// <summary>
    /// 找到遵从加法处理的装备包
    /// </summary>
    public static int GetEquipPackIdInShop()
    {
        // Returns a shop item ID, not a shop ID: the first item of type 19 in a valid class-3 shop
        // whose SellNum passes IsValidEquipPackAddNum. -1 when none does.
        int productId = -1;
        bool hasFind = false;
        foreach (Tab_Shop tab in TableManager.GetShop().Values)
        {
            if (tab.Class == 3 && tab.Valid == 1)
            {
                for (int i = 0; i < tab.GetItemCount(); i++)
                {
                    int index = tab.GetItembyIndex(i);
                    Tab_ShopItem item = TableManager.GetShopItemByID(index);

                    if (item != null && item.ItemType == 19)
                    {
                        //满足加法处理
                        bool isValid = IsValidEquipPackAddNum((int)item.SellNum);
                        if (isValid)
                        {
                            productId = item.ID;
                            hasFind = true;
                            break;
                        }
                    }
                }

                // Ends the outer scan as soon as the inner loop has found an item.
                if (hasFind)
                {
                    break;
                }
            }
        }
        return productId;
    }

    #endregion
	
#region NVN性能优化使用函数



	//判断是不是Boss
	public static bool IsBoss(int unitattributeid)
	{
		// The unit's IsNpc value serves as the NPC setting row id. Only an IsBoss of exactly 1
		// counts here, while GetMainUnitIDInArmy accepts any positive value.
		VelbeRio.Table.Tab_UnitAttribute attribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitattributeid);
		if( attribute != null )
		{
			VelbeRio.Table.Tab_NpcUnitSetting npcUnitSetting = VelbeRio.Table.TableManager.GetNpcUnitSettingByID(attribute.IsNpc);
			if(npcUnitSetting != null && npcUnitSetting.IsBoss == (int)1)
			{
				return true;
			}
		}
		return false;
	}
	
	//判断自己是哪一方的入口节点
	public static bool IsNvNMyEntrance(NwFoothold fh, Global.FthOwnerType myForceType)
	{
		// The foothold's current build id keys the Location table here. The entrance side is
		// matched by the force type's integer value.
		VelbeRio.Table.Tab_Location slgBuildingData = VelbeRio.Table.TableManager.GetLocationByID(fh.m_currentBuildId);
		if(slgBuildingData != null && slgBuildingData.Entrance == (int)myForceType)
		{
			return true;
		}
		
		return false;
	}
#endregion

}
