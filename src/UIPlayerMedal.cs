/*
 * Shows the player's medals grouped by unit class. InitUIData builds a dictionary of the player's
 * troops keyed by each troop's table save UnitSaveId, then ChooseClass picks a class and refreshes
 * the 3D medal models on medal3Root and each class icon's collection rate. When medal3Root reports
 * that an item is shown, OnItemShow walks that troop's medal chain back through PreID to fill the
 * sub-medal slots, greys out the unused slots with the basic medal, and selects a slot. Selecting
 * a slot swaps the nearest item's model to that medal. Every refresh reads currentId and
 * medalArmyDict, so the dictionary must be built before ChooseClass runs.
 */
using VelbeRio.Table;
using System.Collections.Generic;
using UnityEngine;

public class UIPlayerMedal : UIControl
{
    /// <summary>
    /// One owned troop as the view shows it: enabled flag, current medal id, level, portrait sprite
    /// and colored name; name stays empty when no actor prefab row is found.
    /// </summary>
    private class MedalArmyInfo
    {
        public bool enabled;
        public int medalId;
        public int level;
        public int portrait;
        public string name = string.Empty;
    }
    public UIMedalRoot medal3Root;
    public UIPlayerMedalIcon[] icons;
    public UIPlayerMedalSelect[] medals;
    public UISlider infoSlider;
    public UILabel infoBadgeRage;
    public UILabel infoBadgeName;
    public UILabel infoCurrentLevel;
    public UILabel infoUnlockNext;
    public UISprite infoPortrait;
    public UILabel infoArmyName;
    /// <summary>
    /// Set to the latest instance on each InitUIData call.
    /// </summary>
    public static UIPlayerMedal Active = null;

    /// <summary>
    /// Class currently shown. InitUIData resets it to 0 so that the first ChooseClass refreshes,
    /// because ChooseClass skips an unchanged id.
    /// </summary>
    private int currentId;
    //archerid -> armyinfo
    private Dictionary<int, List<MedalArmyInfo>> medalArmyDict = new Dictionary<int, List<MedalArmyInfo>>();

    public override void InitUIData(int fhId, int dbIndex)
    {
        Active = this;
        base.InitUIData(fhId, dbIndex);
        currentId = 0;
        // Registered before ChooseClass so the medal root's show callback reaches OnItemShow.
        medal3Root.onItemShow = OnItemShow;
        // The first class icon starts checked, matching the class chosen at the end of InitUIData.
        icons[0].checkbox.isChecked = true;
        // Must run before ChooseClass, which reads the dictionary.
        BuildArmyDictionary();

        foreach (UIMedalItem item in medal3Root.medalItem)
        {
            if (item.billboard != null)
            {
                // Stops the existing billboards from rotating; ChangeMedal copies this mode onto
                // replacement models.
                item.billboard.m_RatationMode = NcBillboard.ROTATION.NONE;
            }
        }

        // The class id is the icon's button-message string parameter, parsed in ChooseClass.
        ChooseClass(icons[0].checkbox.GetComponent<UIButtonMessage>().strParam);
    }

    /// <summary>
    /// 建立兵種個體的字典
    /// </summary>
    void BuildArmyDictionary()
    {
        // Rebuilt from scratch, so repeated InitUIData calls don't add duplicate entries.
        medalArmyDict.Clear();
        List<NwArmyTroop> nwArmyList = LobbyNetworkManager.playerArmyTroop.GetArmyTroopList();
        foreach (NwArmyTroop nwArmy in nwArmyList)
        {
            // A troop maps to its class key through two tables: unit attribute, then DBSaveId,
            // then army-troop save, then UnitSaveId; a troop missing either row is skipped.
            int unitAttributeId = nwArmy.m_UnitAttributeid;
            Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(unitAttributeId);
            if (unitAttribute != null)
            {
                int dbSaveId = unitAttribute.DBSaveId;
                Tab_DBArmyTroopSave dbArmyTroopSave = TableManager.GetDBArmyTroopSaveByID(dbSaveId);
                if (dbArmyTroopSave != null)
                {
                    int dbId = dbArmyTroopSave.UnitSaveId;
                    List<MedalArmyInfo> tmpList = null;
                    // Troops with the same UnitSaveId share one list in network-list order; a list
                    // index is the carousel item index used elsewhere.
                    if (!medalArmyDict.TryGetValue(dbId, out tmpList))
                    {
                        tmpList = new List<MedalArmyInfo>();
                        medalArmyDict.Add(dbId, tmpList);
                    }

                    MedalArmyInfo mai = new MedalArmyInfo();
                    mai.enabled = nwArmy.m_enable == 1;
                    mai.medalId = unitAttribute.Medal;
                    mai.level = unitAttribute.Level;
                    
                    // A non-zero effect model id overrides the unit's default prefab for the
                    // portrait and the name.
                    int prefabId = nwArmy.GetMySelfEffectModelId() != 0 ? nwArmy.GetMySelfEffectModelId() : unitAttribute.Prefab;
                    Tab_ActorPrefab actorPrefab = TableManager.GetActorPrefabByID(prefabId);
                    if (actorPrefab != null)
                    {
                        mai.portrait = actorPrefab.Portrait;
                        mai.name = GlobalFunction.GetPrefabNameWithColor(actorPrefab);
                    }
                    tmpList.Add(mai);
                }
            }
        }
    }

    /// <summary>
    /// 切換兵種
    /// 更新模型與圖示資訊
    /// </summary>
    public void ChooseClass(string classId)
    {
        int intClassId = 0;
        // Non-numeric ids are ignored.
        if (int.TryParse(classId, out intClassId))
        {
            // Choosing the current class again does nothing.
            if (currentId != intClassId)
            {
                currentId = intClassId;
                RefreshModelInfo();
                RefreshIconInfo();
                // Resets the carousel to item 0 and calls OnItemShow(0) directly, so the slots
                // match without waiting for the animation callback.
                medal3Root.MoveToFirstOne();
                OnItemShow(0);
            }
        }
    }

    /// <summary>
    /// 依目前兵種
    /// 更新各個體的模型
    /// </summary>
    private void RefreshModelInfo()
    {
        List<MedalArmyInfo> archerList = null;
        // A class with no troops leaves the models as they are.
        if (medalArmyDict.TryGetValue(currentId, out archerList))
        {
            int startIdx = 0;
            foreach (UIMedalItem item in medal3Root.medalItem)
            {
                // Item i of the medal root shows the medal of troop i in the class list.
                int medalId = archerList[startIdx].medalId;
                ChangeMedal(medalId, item);
                startIdx++;
            }
        }
    }

    /// <summary>
    /// 更換個體模型與當下旋轉角度，為了讓新的模型的角度與之前一模一樣
    /// </summary>
    /// <param name="medalPrefabId"></param>
    /// <param name="item"></param>
    void ChangeMedal(int medalPrefabId, UIMedalItem item)
    {
        Tab_MedalPrefab medalPrefab = TableManager.GetMedalPrefabByID(medalPrefabId);
        if (medalPrefab != null)
        {
            // Reloading is skipped when the current model's name already contains the prefab's
            // Mode string, compared case-insensitively, so the same medal keeps its model.
            if (item.model == null || !item.model.name.ToLower().Contains(medalPrefab.Mode.ToLower()))
            {
                // Loads the model from Resources under Art/Medal_Art and parents a new instance
                // under the item.
                GameObject go = Resources.Load("Art/Medal_Art/" + medalPrefab.Mode) as GameObject;
                GameObject model = NGUITools.AddChild(item.gameObject, go, false);
                NcBillboard billboard = model.GetComponentInChildren<NcBillboard>();
                billboard.cam = medal3Root.cam;

                // Copying the old billboard's local rotation and rotation settings keeps the new
                // model at the old angle.
                if (item.billboard != null)
                {
                    Quaternion rot = item.billboard.transform.localRotation;
                    billboard.transform.localRotation = rot;
                    billboard.stopWhenFaceCamera = item.billboard.stopWhenFaceCamera;
                    billboard.m_RatationMode = item.billboard.m_RatationMode;
                    billboard.m_RatationAxis = item.billboard.m_RatationAxis;
                }

                // Items not in front get a ping-pong tween from zero to the root's animation
                // position, using the root's duration and curve.
                if (!item.front)
                {
                    TweenPosition tp = billboard.GetComponent<TweenPosition>();
                    tp = TweenPosition.Begin(billboard.gameObject,
                        medal3Root.animationDuration, medal3Root.animaitonPos);
                    tp.from = Vector3.zero;
                    tp.style = UITweener.Style.PingPong;
                    tp.animationCurve = medal3Root.animationCurve;
                    tp.delay = 0;
                    tp.Reset();
                }

                // The old model is destroyed only after the new one has taken its rotation.
                if (item.model != null)
                {
                    Destroy(item.model);
                    item.model = null;
                }
                item.model = model;
                item.billboard = billboard;
            }
        }
    }

    /// <summary>
    /// 更換模型後，重新整理個體圖示
    /// </summary>
    private void RefreshIconInfo()
    {
        //collectRate的文字部份改為該徽章的達成率
        foreach (UIPlayerMedalIcon item in icons)
        {
            List<MedalArmyInfo> archerList = null;
            int rate = 0;
            // Parsed with int.Parse, so every class icon's string parameter must be numeric.
            int classId = int.Parse(item.checkbox.GetComponent<UIButtonMessage>().strParam);
            if (medalArmyDict.TryGetValue(classId, out archerList))
            {
                foreach (MedalArmyInfo info in archerList)
                {
                    int medalId = info.medalId;
                    Tab_MedalPrefab medalPrefab = TableManager.GetMedalPrefabByID(medalId);
                    if (medalPrefab != null)
                    {
                        // A class's rate is the sum, over all its troops, of each medal chain's
                        // collection rates; two troops whose chains sum to 10 and 15 give 25%.
                        rate += TotalRate(0, medalPrefab);
                    }
                }
            }
            item.collectRate.text = string.Format("{0}%", rate);
            if (currentId == classId)
            {
                // Only the selected class drives the info slider, scaled from percent to 0-1, so
                // 25 becomes 0.25.
                infoSlider.sliderValue = rate / 100f;
                infoBadgeRage.text = string.Format("{0}%", rate);
            }
        }
    }
    /// <summary>
    /// 計算獎章的達成率
    /// 傳入最高級的id，一路倒回去最低可達成的獎章
    /// </summary>
    private int TotalRate(int rate, Tab_MedalPrefab tabMedalPrefab)
    {
        // Adds this medal's CollectionRate, then recurses through PreID until a lookup returns
        // null; rates 5, 3 and 2 along a chain give 10.
        rate += tabMedalPrefab.CollectionRate;
        int preId = tabMedalPrefab.PreID;
        Tab_MedalPrefab preMedalPrefab = TableManager.GetMedalPrefabByID(preId);
        if (preMedalPrefab != null)
        {
            rate = TotalRate(rate, preMedalPrefab);
        }
        return rate;
    }

    /// <summary>
    /// 每個模型得動畫播完後會callback這個function
    /// 當收到這個index後，我要去撈玩家擁有的個體資訊
    /// 並設定下方的子獎章
    /// </summary>
    private void OnItemShow(int index)
    {
        List<MedalArmyInfo> archerList = null;
        if (medalArmyDict.TryGetValue(currentId, out archerList))
        {
            // index is the carousel item index, which is also the troop's index in the class list.
            MedalArmyInfo info = archerList[index];
            //取得有效徽章的數量
            int count = ValidMedalCount(info);
            int medalId = info.medalId;
            UICheckbox firstTime = null;

            //validIndex代表目前有的子獎章數量，從3個陣列中由後往前抓
            //若已經沒有有效獎章了就是基礎獎章
            for (int validIndex = count - 1; validIndex > -1; validIndex--)
            {
                // Slots are filled from count-1 down to 0 following PreID, so the highest filled
                // slot holds the troop's current medal and slot 0 the lowest; a chain of 2 fills
                // slot 1 and then slot 0.
                Tab_MedalPrefab medalPrefab = TableManager.GetMedalPrefabByID(medalId);
                if (medalPrefab != null)
                {
                    GlobalFunction.ChangeSpriteAtlas(medals[validIndex].bgCheck, medalPrefab.Icon);
                    GlobalFunction.ChangeSpriteAtlas(medals[validIndex].bg, medalPrefab.Icon);
                    medals[validIndex].languageId = medalPrefab.IconTips;
                    medals[validIndex].medalId = medalPrefab.ID;
                    // Steps back along the chain for the next lower slot.
                    medalId = medalPrefab.PreID;
                }

                //這裡的firstTime是用來設定ToggleButton跳到第一個上面的
                if (firstTime == null)
                {
                    // Set on the first pass, so when count > 0 the slot selected below is count-1,
                    // the current medal.
                    firstTime = medals[validIndex].GetComponent<UICheckbox>();
                }
            }

            // One tip string id for each empty slot, indexed by slot position.
            int[] medalTips = new int[] { 19154, 19155, 19156 };
            // Every empty slot uses medal id 1, the basic medal.
            Tab_MedalPrefab basicPrefab = TableManager.GetMedalPrefabByID(1);

            //設置沒有有效子獎章下的灰色圖示
            for (int validIndex = count; validIndex < medals.Length; validIndex++)
            {
                if (basicPrefab != null)
                {
                    GlobalFunction.ChangeSpriteAtlas(medals[validIndex].bgCheck, basicPrefab.Icon);
                    GlobalFunction.ChangeSpriteAtlas(medals[validIndex].bg, basicPrefab.Icon);
                    medals[validIndex].languageId = medalTips[validIndex];
                    medals[validIndex].medalId = 1;
                }
                //這裡的firstTime是用來設定ToggleButton跳到第一個上面的
                if (firstTime == null)
                {
                    // Reached only when count is 0, so slot 0 is selected.
                    firstTime = medals[validIndex].GetComponent<UICheckbox>();
                }
            }

            //硬是把選項移回第一個
            if (firstTime != null)
            {
                firstTime.isChecked = true;
                // Calling the handler directly sets the unlock text and swaps the nearest item's
                // model to the selected slot's medal.
                OnMedalSelect(firstTime);
            }
            // Enabled troops show their level through a format string; disabled ones show a
            // red-colored string.
            infoCurrentLevel.text = info.enabled ? string.Format(Global.GetString(460), info.level) : GlobalFunction.GetRedColorString() + Global.GetString(204);
            
            GlobalFunction.ChangeSpriteAtlas(infoPortrait, info.portrait);
            // Maps the current class id to the string id for the badge name; the indexer throws
            // for any id other than 20 to 25.
            Dictionary<int, int> archerDict = new Dictionary<int, int>() { { 20, 45 }, { 21, 46 }, { 22, 47 }, { 23, 48 }, { 24, 49 }, { 25, 50 } };
            infoBadgeName.text = string.Format(Global.GetString(19150), Global.GetString(archerDict[currentId]));
            // Resets every item to its troop's current medal; ChangeMedal skips items whose model
            // already matches.
            RefreshModelInfo();
        }
    }

    /// <summary>
    /// 選項被選上
    /// </summary>
    private void OnMedalSelect(UICheckbox checkbox)
    {
        // Each slot carries its slot index as the button-message string parameter.
        UIButtonMessage buttonMessage = checkbox.GetComponent<UIButtonMessage>();
        if (buttonMessage != null)
        {
            OnMedalSelect(buttonMessage.strParam);
        }
    }

    /// <summary>
    /// 用UIButtonMessage
    /// </summary>
    private void OnMedalSelect(string strIndex)
    {
        // Entry point for button messages; it always allows the model swap.
        OnMedalSelect(strIndex, true);
    }

    /// <summary>
    /// 選到選項直接跳到該圖標位置
    /// </summary>
    public void MedalSelect(int medalId)
    {
        // Moves to the first troop in the current class whose medal chain contains medalId, almost
        // instantly (0.01 s); if no troop matches, nothing moves.
        int nearIndex = 0;
        List<MedalArmyInfo> archerList = null;
        if (medalArmyDict.TryGetValue(currentId, out archerList))
        {
            for (nearIndex = 0; nearIndex < archerList.Count; nearIndex++)
            {
                MedalArmyInfo info = archerList[nearIndex];
                List<int> validMedalList = ValidMedalList(info);
                if (validMedalList.Contains(medalId))
                {
                    MoveItem(nearIndex.ToString(), 0.01f);
                    break;
                }
            }
        }
        // Re-syncs the class icons so that only the current class is checked.
        foreach (UIPlayerMedalIcon item in icons)
        {
            string str = item.checkbox.GetComponent<UIButtonMessage>().strParam;
            int classId = int.Parse(str);
            item.checkbox.isChecked = (classId == currentId);
        }
    }

    /// <summary>
    /// 選項點選後設置訊息
    /// </summary>
    private void OnMedalSelect(string strIndex, bool changeModel)
    {
        int intIndex = 0;
        if (int.TryParse(strIndex, out intIndex))
        {
            // Shows the selected slot's tip text.
            infoUnlockNext.text = Global.GetString(medals[intIndex].languageId);
            // The model swap is skipped when the medal root reports no nearest item (-1).
            if (changeModel && medal3Root.nearestIndex != -1)
            {
                List<MedalArmyInfo> archerList = null;
                if (medalArmyDict.TryGetValue(currentId, out archerList))
                {
                    MedalArmyInfo info = archerList[medal3Root.nearestIndex];
                    // Swaps the nearest item to the slot's medal and keeps its rotation.
                    ChangeMedal(medals[intIndex].medalId, medal3Root.medalItem[medal3Root.nearestIndex]);
                    infoArmyName.text = info.name;
                }
            }
        }
    }

    /// <summary>
    /// 取得有效獎章的數量
    /// 將3個子獎章往回歸靠
    /// </summary>
    private int ValidMedalCount(MedalArmyInfo medalArmyInfo)
    {
        // Counts the steps from the troop's medal back through PreID, stopping at 0 or the basic
        // medal 1, which is not counted; medal A with PreID B, whose PreID is 1, gives 2.
        int count = 0;
        Tab_MedalPrefab medalPrefab = null;
        int medalId = medalArmyInfo.medalId;
        //1是基礎獎章
        while (medalId != 0 && medalId != 1)
        {
            medalPrefab = TableManager.GetMedalPrefabByID(medalId);
            medalId = medalPrefab.PreID;
            count++;
        }
        return count;
    }

    /// <summary>
    /// 取得有效獎章的ID列表
    /// 將3個子獎章往回歸靠
    /// </summary>
    private List<int> ValidMedalList(MedalArmyInfo medalArmyInfo)
    {
        // Same walk as ValidMedalCount but collects the ids, from the current medal down to the
        // lowest one above the basic medal.
        List<int> vallidList = new List<int>();
        Tab_MedalPrefab medalPrefab = null;
        int medalId = medalArmyInfo.medalId;
        //1是基礎獎章
        while (medalId != 0 && medalId != 1)
        {
            medalPrefab = TableManager.GetMedalPrefabByID(medalId);
            vallidList.Add(medalId);
            medalId = medalPrefab.PreID;
        }
        return vallidList;
    }

    /// <summary>
    /// 用UIButtonMessage移動
    /// </summary>
    private void MoveItem(string strIndex)
    {
        // Button messages move over 0.3 s.
        MoveItem(strIndex, 0.3f);
    }

    /// <summary>
    /// 要呼叫UIMedalRoot移動
    /// </summary>
    private void MoveItem(string strIndex, float duration)
    {
        int intIndex = 0;
        if (int.TryParse(strIndex, out intIndex))
        {
            medal3Root.MoveToSpecialOne(intIndex, duration);
        }
    }

    private void CloseUI()
    {
        // Closes UI 39, then restores the general unit UI.
        GlobalFunction.GetUIManager().CloseUI(39, true);
        UIUnitGeneral.RecoverUI();
    }

}
