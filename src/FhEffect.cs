/*
 * Bound to a foothold id by Init, it checks that foothold every frame. Once the foothold is the
 * local player's with exploration over, or its path is inactive, it unregisters from SlgGame and
 * destroys the effect object and itself.
 */
using UnityEngine;

public class FhEffect : MonoBehaviour
{
    private int   m_fhid;
    private GameObject m_fhEffectObj;
	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Nothing happens until Init has supplied an effect object.
        if (m_fhEffectObj != null)
        {
            NwFoothold fh = SlgManager.FindFhDataById(m_fhid);
            if ((SlgManager.CheckFhOwnerIsMySelf(m_fhid) && SlgManager.CheckExploreOver(m_fhid))
                || (fh != null && fh.m_pathActive == false)
                )
            {
                SlgGame.Active.RemoveFhEffect(this.gameObject);
                
                Destroy(m_fhEffectObj);
                Destroy(this.gameObject);
            }
        }
	}

    public void Init(GameObject Effect,int fhid)
    {
        m_fhEffectObj = Effect;
        m_fhid = fhid;
    }
}
