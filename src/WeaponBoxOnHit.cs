/*
 * Detects hits from a weapon trigger and reports them to the owning Actor's event manager.
 * SetMyOwner must be called first; until then every trigger is ignored.
 */
using UnityEngine;

public class WeaponBoxOnHit : MonoBehaviour
{
    private Actor myOwner;

    public bool IsTriggerHurtManager = true;

    //声音
    public string soundName;

    void Start()
    {
        
    }

    void OnTriggerEnter(Collider collider)
    {
        if (myOwner == null || myOwner.m_hurtManager == null)
        {
            return;
        }

        if (myOwner.m_hurtManager.CurType == HurtManager.HurtType.Freeze)
        {
            return;
        }

        // The target layer is the opposite of the owner's: an owner on the enemy layer hits
        // LAYER_MYSELF, and any other owner hits LAYER_ENEMY.
        int displayLayer = Global.LAYER_ENEMY;
        if (myOwner.gameObject.layer == Global.LAYER_ENEMY)
        {
            displayLayer = Global.LAYER_MYSELF;
        }

        // Colliders without an attached Rigidbody are ignored. A hit raises SkillHit with the
        // struck object, then SoundPlaySFX with soundName.
        if (myOwner && collider.gameObject.layer == displayLayer && collider.attachedRigidbody)
        {
            myOwner.m_eventManager.RespondEvent(EventManager.Event_Type.SkillHit, collider.gameObject);
            myOwner.m_eventManager.RespondEvent(EventManager.Event_Type.SoundPlaySFX, soundName);
        }
    }

    public void SetMyOwner(Actor actor)
    {
        myOwner = actor;
    }
}
