/*
 * Plays a point effect along a path one position at a time, then marks the destination foothold.
 * InitParam hands over the positions and effect ids; Update spawns the point effect at the head of
 * the list every m_Interval seconds and removes that position. When the list is empty it spawns
 * the foothold effect, parents it to the foothold, attaches FhEffect to remove it later, and
 * destroys this manager.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

public class PathEffectManager : MonoBehaviour
{
    private int                     m_pointEffectId; //线路接近点的特效
    private int                     m_fhid;
    private int                     m_fhEffectId;    //占领后据点的特效
    private float                   m_Timer;
    private float                   m_Interval = 0.3f;
    private GameObject              m_fhEffectObj;

    private List<Vector3>           m_posList = new List<Vector3>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        m_Timer -= Time.deltaTime;

        if (m_Timer < 0)
        {
            if (m_posList.Count > 0)
            {
                Tab_AnimationEffect tabAnimationEffect = DataTables.GetAnimationEffectData(m_pointEffectId);
                if (tabAnimationEffect != null)
                {
                    // The spawned effect is not tracked here, and the position is consumed even
                    // when the effect id has no table row.
                    GlobalFunction.CreateGameObjFromResource(tabAnimationEffect.EffectPath, m_posList[0], Quaternion.identity);
                }

                m_posList.RemoveAt(0);
                // With 0.3 s spacing, four positions finish about 0.9 s after the first one
                // appears.
                m_Timer = m_Interval;
            }
            else
            {
                // If the foothold's owner is not found yet, this step is retried every frame,
                // since the timer stays below zero.
                if (m_fhEffectObj == null)
                {
                    ClientFoothold clientFh = SlgManager.FindFhDataById(m_fhid).GetOwner(); 
                    if (clientFh != null)
                    {
                        Vector3 pos = clientFh.transform.position;
                        
                        FhEffect fhEffect = clientFh.GetComponentInChildren<FhEffect>();
                        // An FhEffect already under the foothold means it is marked, so no second
                        // effect is made, yet this manager still destroys itself.
                        if (fhEffect == null)
                        {
                            Tab_AnimationEffect tabAnimationEffect = DataTables.GetAnimationEffectData(m_fhEffectId);
                            if (tabAnimationEffect != null)
                            {
                                Tab_Location locationInfo = TableManager.GetLocationByID(clientFh.data.m_currentBuildId);
                                // In PvE mode a boss location gets no foothold effect, but it
                                // still plays the point animation below.
                                if (!SlgManager.IsInPvEMode() || locationInfo == null || locationInfo.IsBoss != 1)
                                {
                                    m_fhEffectObj = GlobalFunction.CreateGameObjFromResource(tabAnimationEffect.EffectPath, pos, Quaternion.identity);

                                    // Only the GameConst foothold effect is registered with
                                    // SlgGame; FhEffect unregisters the same object later because
                                    // it is attached to it.
                                    if (m_fhEffectId == DataTables.GameConst.FootholdEffectId)
                                    {
                                        SlgGame.Active.AddFhEffect(m_fhEffectObj);
                                    }
                                    
                                    m_fhEffectObj.transform.parent = clientFh.transform;
                                    fhEffect = m_fhEffectObj.gameObject.AddComponent<FhEffect>();
                                    fhEffect.Init(m_fhEffectObj, m_fhid);
                                }

                                clientFh.PlayPointAnimation();
                                GlobalFunction.ProductAnimEffectToObj(clientFh.gameObject, 5114);
                            }
                        }

                        Destroy(this.gameObject);
                    }
                }  
            }
        }
    }

    public void InitParam(int pointEffectId,List<Vector3> posList,int fhid,int fhEffectId)
    {
        m_pointEffectId = pointEffectId;
        // The caller's list is kept by reference, so RemoveAt in Update empties that list too.
        m_posList = posList;
        m_fhEffectId = fhEffectId;
        m_fhid = fhid;
        // A zero timer makes the first point effect appear on the next Update.
        m_Timer = 0;
    }
}
