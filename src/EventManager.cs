using UnityEngine;

/// <summary>
/// Per-actor event hub, made from the actor's event manager prefab. Managers and buffers
/// subscribe to the named events with += and unsubscribe with -= or RemoveObjEventFromType;
/// RespondEvent calls everything subscribed to the event of that type.
/// </summary>
public class EventManager : MonoBehaviour
{
	public enum Event_Type
	{
		Action_Over,
		Action_Section_Over,
		Animation_PlayNext,
		Animation_Over,
		Movement_Completed,
		Movement_Interrupted,
		Movement_Suspended,
		Movement_Resumed,
		SkillActive,
		SkillActive1,
		SkillActive2,
		SkillActive3,
		SkillHit,
		SkillOver,
		SkillStop,
		SkillVanish,
		HurtOver,
		HurtStop,
		BeHit,
		BeCure,
		BeStun,
		BeDread,
		BeKnockFlyOrBack,
		ActorDie,
		ActorOnUseSkill,
		ActorOnFinishedSkill,
		ActorOnApplyDamage,
		FreezeFrame,
		SoundPlaySFX,
	}

	/// <summary>
	/// Handler of an event that carries one value (an action name, a skill id, an actor...).
	/// </summary>
	public delegate void EventCallback(object param);

	/// <summary>
	/// Handler of an animation event that carries nothing.
	/// </summary>
	public delegate void EventCallbackNoParam();

	[HideInInspector]
	public Actor m_actor;

	public event EventCallback ActionOver;
	public event EventCallback ActionSectionOver;
	public event EventCallbackNoParam AnimationPlayNextEvent;
	public event EventCallbackNoParam AnimationOverEvent;
	public event EventCallback MovementCompleted;
	public event EventCallback MovementInterrupted;
	public event EventCallbackNoParam SkillActive;
	public event EventCallbackNoParam SkillActive1;
	public event EventCallbackNoParam SkillActive2;
	public event EventCallbackNoParam SkillActive3;
	public event EventCallback SkillHit;
	public event EventCallback SkillOver;
	public event EventCallback SkillStop;
	public event EventCallback SkillVanish;
	public event EventCallback HurtOver;
	public event EventCallback HurtStop;
	public event EventCallback BeHitEvent;
	public event EventCallback ActorDie;
	public event EventCallback ActorOnUseSkill;
	public event EventCallback ActorOnFinishedSkill;
	public event EventCallback ActorOnApplyDamage;
	public event EventCallbackNoParam FreezeFrameEvent;
	public event EventCallback SoundPlaySFX;

	/// <summary>
	/// Calls the handlers of the event of this type in the order they subscribed. A handler may
	/// unsubscribe itself while it runs; the handlers of this call are fixed when it starts.
	/// Movement_Suspended, Movement_Resumed, BeCure, BeStun, BeDread and BeKnockFlyOrBack have no
	/// event to subscribe to, so raising them calls nothing.
	/// </summary>
	public void RespondEvent(Event_Type type, object param = null)
	{
		switch (type)
		{
			case Event_Type.Action_Over:
				Call(ActionOver, param);
				break;
			case Event_Type.Action_Section_Over:
				Call(ActionSectionOver, param);
				break;
			case Event_Type.Animation_PlayNext:
				Call(AnimationPlayNextEvent);
				break;
			case Event_Type.Animation_Over:
				Call(AnimationOverEvent);
				break;
			case Event_Type.Movement_Completed:
				Call(MovementCompleted, param);
				break;
			case Event_Type.Movement_Interrupted:
				Call(MovementInterrupted, param);
				break;
			case Event_Type.SkillActive:
				Call(SkillActive);
				break;
			case Event_Type.SkillActive1:
				Call(SkillActive1);
				break;
			case Event_Type.SkillActive2:
				Call(SkillActive2);
				break;
			case Event_Type.SkillActive3:
				Call(SkillActive3);
				break;
			case Event_Type.SkillHit:
				Call(SkillHit, param);
				break;
			case Event_Type.SkillOver:
				Call(SkillOver, param);
				break;
			case Event_Type.SkillStop:
				Call(SkillStop, param);
				break;
			case Event_Type.SkillVanish:
				Call(SkillVanish, param);
				break;
			case Event_Type.HurtOver:
				Call(HurtOver, param);
				break;
			case Event_Type.HurtStop:
				Call(HurtStop, param);
				break;
			case Event_Type.BeHit:
				Call(BeHitEvent, param);
				break;
			case Event_Type.ActorDie:
				Call(ActorDie, param);
				break;
			case Event_Type.ActorOnUseSkill:
				Call(ActorOnUseSkill, param);
				break;
			case Event_Type.ActorOnFinishedSkill:
				Call(ActorOnFinishedSkill, param);
				break;
			case Event_Type.ActorOnApplyDamage:
				Call(ActorOnApplyDamage, param);
				break;
			case Event_Type.FreezeFrame:
				Call(FreezeFrameEvent);
				break;
			case Event_Type.SoundPlaySFX:
				Call(SoundPlaySFX, param);
				break;
		}
	}

	/// <summary>
	/// Drops every handler of the event of this type that belongs to obj (a manager, skill or
	/// actor unsubscribing all of its methods at once). Other subscribers stay.
	/// </summary>
	public void RemoveObjEventFromType(Event_Type type, object obj)
	{
		switch (type)
		{
			case Event_Type.Action_Over:
				ActionOver = Remove(ActionOver, obj);
				break;
			case Event_Type.Action_Section_Over:
				ActionSectionOver = Remove(ActionSectionOver, obj);
				break;
			case Event_Type.Animation_PlayNext:
				AnimationPlayNextEvent = Remove(AnimationPlayNextEvent, obj);
				break;
			case Event_Type.Animation_Over:
				AnimationOverEvent = Remove(AnimationOverEvent, obj);
				break;
			case Event_Type.Movement_Completed:
				MovementCompleted = Remove(MovementCompleted, obj);
				break;
			case Event_Type.Movement_Interrupted:
				MovementInterrupted = Remove(MovementInterrupted, obj);
				break;
			case Event_Type.SkillActive:
				SkillActive = Remove(SkillActive, obj);
				break;
			case Event_Type.SkillActive1:
				SkillActive1 = Remove(SkillActive1, obj);
				break;
			case Event_Type.SkillActive2:
				SkillActive2 = Remove(SkillActive2, obj);
				break;
			case Event_Type.SkillActive3:
				SkillActive3 = Remove(SkillActive3, obj);
				break;
			case Event_Type.SkillHit:
				SkillHit = Remove(SkillHit, obj);
				break;
			case Event_Type.SkillOver:
				SkillOver = Remove(SkillOver, obj);
				break;
			case Event_Type.SkillStop:
				SkillStop = Remove(SkillStop, obj);
				break;
			case Event_Type.SkillVanish:
				SkillVanish = Remove(SkillVanish, obj);
				break;
			case Event_Type.HurtOver:
				HurtOver = Remove(HurtOver, obj);
				break;
			case Event_Type.HurtStop:
				HurtStop = Remove(HurtStop, obj);
				break;
			case Event_Type.BeHit:
				BeHitEvent = Remove(BeHitEvent, obj);
				break;
			case Event_Type.ActorDie:
				ActorDie = Remove(ActorDie, obj);
				break;
			case Event_Type.ActorOnUseSkill:
				ActorOnUseSkill = Remove(ActorOnUseSkill, obj);
				break;
			case Event_Type.ActorOnFinishedSkill:
				ActorOnFinishedSkill = Remove(ActorOnFinishedSkill, obj);
				break;
			case Event_Type.ActorOnApplyDamage:
				ActorOnApplyDamage = Remove(ActorOnApplyDamage, obj);
				break;
			case Event_Type.FreezeFrame:
				FreezeFrameEvent = Remove(FreezeFrameEvent, obj);
				break;
			case Event_Type.SoundPlaySFX:
				SoundPlaySFX = Remove(SoundPlaySFX, obj);
				break;
		}
	}

	static void Call(EventCallback handlers, object param)
	{
		if (handlers != null)
		{
			handlers(param);
		}
	}

	static void Call(EventCallbackNoParam handlers)
	{
		if (handlers != null)
		{
			handlers();
		}
	}

	static EventCallback Remove(EventCallback handlers, object obj)
	{
		if (handlers == null)
		{
			return null;
		}
		foreach (System.Delegate d in handlers.GetInvocationList())
		{
			if (d.Target == obj)
			{
				handlers -= (EventCallback)d;
			}
		}
		return handlers;
	}

	static EventCallbackNoParam Remove(EventCallbackNoParam handlers, object obj)
	{
		if (handlers == null)
		{
			return null;
		}
		foreach (System.Delegate d in handlers.GetInvocationList())
		{
			if (d.Target == obj)
			{
				handlers -= (EventCallbackNoParam)d;
			}
		}
		return handlers;
	}
}
