/*
 * Populates a scene with hero and troop models under fixed anchor transforms. Start gathers the
 * hero anchors into nodeList and clears every anchor. Update rebuilds the hero displays whenever
 * the player's hero count differs from heroNum: usedHero, keyed by race, lets each race appear
 * once per rebuild, and each model is loaded from Resources under Art/, added with
 * NGUITools.AddChild and set looping an animation. Patrol anchors get a hero now and two follower
 * troops from a coroutine. ShowGoldMiner starts a coroutine that sends two carrier models along a
 * mine anchor's animation in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PositionHero : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the latest instance wins.
    /// </summary>
    public static PositionHero Instance;
    public Transform NPC_Relic;
    public Transform Mage_StarGate;
    public Transform AnyHero_Barrack;
    public Transform Shadow_Wall;
    public Transform Gunlance_DragonTower;

    public Transform NPC_GoldMine_1;
    public Transform NPC_GoldMine_2;
    public Transform NPC_GoldMine_3;
    public Transform NPC_GoldMine_4;
    public Transform NPC_GoldMine_5;
    public Transform NPC_GoldMine_6;

    public Transform Knight_Patrol_Hero;
    public Transform Knight_Patrol_Follow1;
    public Transform Knight_Patrol_Follow2;

    public Transform Dwarf_Patrol_Hero;
    public Transform Dwarf_Patrol_Follow1;
    public Transform Dwarf_Patrol_Follow2;

    public GameObject relicTriggerPrefab;

    public GameObject shadow_pile;
    public GameObject mage_pile;


    /// <summary>
    /// The hero count the scene was last built for; setting it to 0 forces a rebuild on the next
    /// Update.
    /// </summary>
    public int heroNum = 0;

    private GameObject relicTrigger;
    private List<Transform> nodeList = new List<Transform>();
    private int todayRelicNum = 2;
    /// <summary>
    /// Races already placed in the current rebuild; FindHero and FindBarrackHero skip them unless
    /// told otherwise.
    /// </summary>
    private List<int> usedHero = new List<int>();
    private List<NwArmyTroop> troopList = new List<NwArmyTroop>();
    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        // NPC_Relic and the gold mines are kept out of nodeList, so hero rebuilds leave them
        // alone.
        nodeList.Add(Mage_StarGate);
        nodeList.Add(AnyHero_Barrack);
        nodeList.Add(Shadow_Wall);
        nodeList.Add(Gunlance_DragonTower);

        nodeList.Add(Knight_Patrol_Hero);
        nodeList.Add(Knight_Patrol_Follow1);
        nodeList.Add(Knight_Patrol_Follow2);

        nodeList.Add(Dwarf_Patrol_Hero);
        nodeList.Add(Dwarf_Patrol_Follow1);
        nodeList.Add(Dwarf_Patrol_Follow2);

        heroNum = 0;
        RemoveAllChild();
	}

    void RemoveAllChild()
    {
        foreach (Transform t in nodeList)
        {
            RemoveChild(t);
        }
        RemoveChild(NPC_Relic);
        RemoveChild(NPC_GoldMine_1);
        RemoveChild(NPC_GoldMine_2);
        RemoveChild(NPC_GoldMine_3);
        RemoveChild(NPC_GoldMine_4);
        RemoveChild(NPC_GoldMine_5);
        RemoveChild(NPC_GoldMine_6);
    }

    void RemoveHeroChild()
    {
        foreach (Transform t in nodeList)
        {
            RemoveChild(t);
        }
    }

    void RemoveChild(Transform t)
    {
        // Children are walked from the end because detaching one shifts later indices down.
        // shadow_pile and mage_pile are kept so they can be toggled instead of rebuilt, so both
        // must be assigned.
        int childCount = t.childCount;
        for (int i = childCount - 1; i > -1; i--)
		{
            Transform child = t.GetChild(i);
            if (child != shadow_pile.transform && child != mage_pile.transform)
            {
                // Detaching first drops the child from childCount at once, since Destroy only
                // takes effect at the end of the frame.
                child.parent = null;
                Destroy(child.gameObject);
            }
		}
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Any change in hero count, up or down, triggers a full rebuild of the hero anchors.
        if (heroNum != LobbyNetworkManager.playerHero.heroLists.Count)
        {
            usedHero.Clear();
            troopList.Clear();

            RemoveHeroChild();

            // The barrack is filled first and its race is marked used, so that race cannot also
            // appear at the race-specific anchors below.
            NwHero barrackHero = FindBarrackHero(false);
            AddNewHero(AnyHero_Barrack, barrackHero, "recruit_SLG");

            barrackHero = FindHero(21);
            bool flag = AddNewHero(Mage_StarGate, barrackHero, "idle_SLG");
            // The mage pile is shown only when a race 21 hero was actually placed.
            NGUITools.SetActive(mage_pile, flag);

            barrackHero = FindHero(22);
            flag = AddNewHero(Shadow_Wall, barrackHero, "idle_SLG");
            NGUITools.SetActive(shadow_pile, flag);

            barrackHero = FindHero(23);
            AddNewHero(Gunlance_DragonTower, barrackHero, "idle_SLG");

            // Fetched before the patrols, whose coroutines draw their followers from this list.
            troopList = LobbyNetworkManager.playerArmyTroop.GetRecruitEnableArmyTroopList();


            barrackHero = FindHero(20);
            AddNewPatrol(Dwarf_Patrol_Hero, Dwarf_Patrol_Follow1, Dwarf_Patrol_Follow2, barrackHero);

            barrackHero = FindHero(24);
            AddNewPatrol(Knight_Patrol_Hero, Knight_Patrol_Follow1, Knight_Patrol_Follow2, barrackHero);


            heroNum = LobbyNetworkManager.playerHero.heroLists.Count;
        }

        // If no barrack hero qualifies any more but the barrack still shows one, heroNum is zeroed
        // to rebuild next frame; this call still adds the found race to usedHero, which the next
        // rebuild clears.
        if (FindBarrackHero(true) == null && AnyHero_Barrack.childCount > 0)
        {
            heroNum = 0;
        }
	}

    /// <summary>
    /// 供外部调用的重置已招募英雄场景
    /// </summary>
    public void UpdateBarrackHero()
    {
        // Unlike the Update path, ignoreUse is true here, so the barrack hero may share a race
        // with a hero at another anchor.
        RemoveChild(AnyHero_Barrack);
        NwHero barrackHero = FindBarrackHero(true);
        AddNewHero(AnyHero_Barrack, barrackHero, "recruit_SLG");
    }

    void AddNewWorker(Transform parent, string prefabName)
    {
        // Loads Art/ plus prefabName without the Art_ prefix used elsewhere, plays idle_SLG, and
        // places a relic trigger at the model's first head node, facing along the camera; clicking
        // it is wired through UIButtonMessage to call OpenRelic on this object.
        Object o = Resources.Load("Art/" + prefabName);
        if (o != null)
        {
            GameObject go = NGUITools.AddChild(parent.gameObject, o as GameObject, true);

            ActionManagerGuider am=go.GetComponent<ActionManagerGuider>();
            am.InitActionManager();
            am.m_actionManager.PlayLoop("idle_SLG");



            relicTrigger = Instantiate(relicTriggerPrefab) as GameObject;
            AnimationAndBindViewer bindPoints=  go.GetComponentInChildren<AnimationAndBindViewer>();
            List<GameObject> lists = bindPoints.GetNodeListByName(Global.NodeHeadName);
            relicTrigger.transform.position = lists[0].transform.position;
            relicTrigger.transform.forward = Camera.main.transform.forward;
            relicTrigger.SetActive(true);
            UIButtonMessage btnMsg = relicTrigger.AddComponent<UIButtonMessage>();
            btnMsg.target = this.gameObject;
            btnMsg.functionName = "OpenRelic";
        }
    }

    void AddNewPatrol(Transform h, Transform f1, Transform f2, NwHero hero)
    {
        if (hero != null)
        {
            AddNewHero(h, hero, "patrol_SLG");
            // The patrol hero appears at once; its followers are added by the coroutine.
            StartCoroutine(IEAddNewObj(h, f1, f2));
        }
    }

    IEnumerator IEAddNewObj(Transform h, Transform f1, Transform f2)
    {
        // The troop is picked before the first yield, so this runs inside StartCoroutine, and both
        // followers use the same troop. Removing it while more than one remain keeps the two
        // patrols on different troops; a single troop is shared.
        NwArmyTroop troop = troopList[Random.Range(0, troopList.Count)];
        if (troopList.Count > 1)
        {
            troopList.Remove(troop);
        }

        // Followers appear in turn, the first 0.8 s and the second 1.6 s after the hero.
        yield return new WaitForSeconds(0.8f);
        AddNewObj(f1, troop.m_UnitAttributeid, "patrol_SLG");

        yield return new WaitForSeconds(0.8f);
        AddNewObj(f2, troop.m_UnitAttributeid, "patrol_SLG");
    }

    void AddNewObj(Transform parent, int unitId, string animationName)
    {
        // A unit id of 0 or less means no follower is shown.
        if (unitId > 0 )
        {
            VelbeRio.Table.Tab_UnitAttribute tabUnitAtrribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
            if (tabUnitAtrribute != null)
            {
                string prefabName = GlobalFunction.GetMySelfPrefabName(tabUnitAtrribute);

                Object o = Resources.Load("Art/Art_" + prefabName);

                if (o != null)
                {
                    GameObject go = NGUITools.AddChild(parent.gameObject, o as GameObject, true);
                    ActionManagerGuider am = go.GetComponent<ActionManagerGuider>();
                    if (am != null && !string.IsNullOrEmpty(animationName))
                    {
                        am.InitActionManager();
                        am.m_actionManager.PlayLoop(animationName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the model was created and its animation started; a model without
    /// ActionManagerGuider stays in the scene but returns false, which hides the matching pile.
    /// </summary>
    bool AddNewHero(Transform parent, NwHero hero, string animationName)
    {
        bool flag = false;
        if (hero != null)
        {
            var perfab = VelbeRio.Table.TableManager.GetActorPrefabByID(hero.PerfabId);
            if (perfab != null)
            {
                Object obj = Resources.Load("Art/Art_" + perfab.ActorPrefab);
                if (obj != null)
                {
                    GameObject go = NGUITools.AddChild(parent.gameObject, obj as GameObject, true);
                    ActionManagerGuider am = go.GetComponent<ActionManagerGuider>();
                    if (am != null)
                    {
                        am.InitActionManager();
                        am.m_actionManager.PlayLoop(animationName);
                        flag = true;
                    }
                    else
	                {
                        // The numbered logs mark where creation stopped: 1 for no
                        // ActionManagerGuider, 2 for a missing resource, 3 for no actor prefab
                        // row.
                        Debug.Log("AddNewHero 1");
	                }
                }
                else
                {
                    Debug.Log("AddNewHero 2 " + perfab.ActorPrefab);
                }
            }
            else
            {
                Debug.Log("AddNewHero 3 " + hero.PerfabId);
            }
        }

        return flag;
    }

    IEnumerator AddNewMiner(Transform parent)
    {
        // Runs only when the mine anchor is empty, so calls made while carriers are out do
        // nothing; an unknown mine id arrives here as null and is skipped.
        if (parent != null && parent.childCount < 1)
        {
            Object o = Resources.Load("Art/Art_NPC_Carrier_Gold");
            if (o != null)
            {
                // The anchor's own Animation drives the carrier's path and is replayed from the
                // start for each of the two runs.
                ActiveAnimation aa = ActiveAnimation.Play(parent.animation, AnimationOrTween.Direction.Forward);
                if (aa != null)
                {
                    aa.Recover();
                    for (int i = 0; i < 2; i++)
                    {
                        aa = ActiveAnimation.Play(parent.animation, AnimationOrTween.Direction.Forward);
                        aa.ignoreTimeScale = false;
                        aa.Reset();
                        yield return new WaitForEndOfFrame();

                        GameObject go = NGUITools.AddChild(parent.gameObject, o as GameObject, true);
                        ActionManagerGuider am = go.GetComponent<ActionManagerGuider>();
                        am.InitActionManager();
                        am.m_actionManager.PlayLoop("Carrier_NPC_move");
                        // The carrier loops its move animation while the anchor animation plays,
                        // then plays the arrive clip once and is removed after that clip's length,
                        // before the next run starts.
                        while (aa.isPlaying)
                        {
                            yield return null;
                        }
                        am.m_actionManager.Play("Carrier_NPC_arrive");
                        yield return new WaitForSeconds(am.m_actionManager.GetActionLength("Carrier_NPC_arrive"));
                        RemoveChild(parent);
                    }
                }
            }
        }
    }

    /// <summary>
    /// With fewer than 3 armies, picks the highest-level hero whose race has no army, level coming
    /// from GlobalFunction.CountUnitLevel and ties keeping the earlier hero. Otherwise, or if none
    /// qualifies, takes the first army with fewer troops than 60% of its hero's leadership:
    /// leadership 100 with 59 troops qualifies, with 60 it does not. ignoreUse skips the usedHero
    /// filter, but the chosen race is added to usedHero either way.
    /// </summary>
    NwHero FindBarrackHero(bool ignoreUse)
    {
        NwHero result = null;

        if (LobbyNetworkManager.playerArmy.GetArmyList().Count < 3 )
        {
            foreach (NwHero hero in LobbyNetworkManager.playerHero.heroLists)
            {
                if (LobbyNetworkManager.playerArmy.ArmyByHeroRace(hero.Race) == null)
                {
                    if (ignoreUse == true || usedHero.Contains(hero.Race) == false)
                    {
                        if (result == null || GlobalFunction.CountUnitLevel(result.UnitId, 0) < GlobalFunction.CountUnitLevel(hero.UnitId, 0))
                        {
                            result = hero;
                        }
                    }
                }
            }

            if (result != null)
            {
                usedHero.Add(result.Race);
            }
        }

        if (result == null)
        {
            foreach (NwSlgArmy army in LobbyNetworkManager.playerArmy.GetArmyList()) 
            {
                if (army.GetArmyNum() < army.m_newHero.GetHeroAttribute(Global.HeroAttribute.LeaderShip) * 0.6f)
                {
                    if (ignoreUse == true || usedHero.Contains(army.m_newHero.Race) == false)
                    {
                        result = army.m_newHero;
                        usedHero.Add(army.m_newHero.Race);
                        break;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Picks at random among heroes of raceId unless that race is already used, then marks the race
    /// used.
    /// </summary>
    NwHero FindHero(int raceId)
    {
        NwHero result = null;

        List<NwHero> heroList = new List<NwHero>();
        foreach (NwHero hero in LobbyNetworkManager.playerHero.heroLists)
        {
            if (hero.Race == raceId && usedHero.Contains(hero.Race) == false)
            {
                heroList.Add(hero);
            }
        }

        if (heroList.Count > 0)
        {
            result = heroList[Random.Range(0, heroList.Count)];
            usedHero.Add(result.Race);
        }

        return result;
    }

    /// <summary>
    /// Returns the army led by a raceId hero unless that race is used; unlike FindHero it does not
    /// mark the race used.
    /// </summary>
    NwSlgArmy FindArmy(int raceId)
    {
        NwSlgArmy result = null;

        if (usedHero.Contains(raceId) == false)
        {
            result = LobbyNetworkManager.playerArmy.ArmyByHeroRace(raceId);       
        }

        return result;
    }

    void OpenRelic()
    {
        Debug.Log("OpenRelic");
    }

    public void ShowGoldMiner(int id)
    {
        Transform goldMineT = null;
        // Ids 11 to 16 select mines 1 to 6; any other id leaves goldMineT null.
        switch (id)
        {
            case 11:
                goldMineT = NPC_GoldMine_1;
                break;
            case 12:
                goldMineT = NPC_GoldMine_2;
                break;
            case 13:
                goldMineT = NPC_GoldMine_3;
                break;
            case 14:
                goldMineT = NPC_GoldMine_4;
                break;
            case 15:
                goldMineT = NPC_GoldMine_5;
                break;
            case 16:
                goldMineT = NPC_GoldMine_6;
                break;
            default:
                break;
        }

        StartCoroutine(AddNewMiner(goldMineT));
    }
}
