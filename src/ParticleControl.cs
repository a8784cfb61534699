/*
 * Holds a None, Running, Stoping, Stoped state for a particle effect. Start sets Running, and
 * subclasses move the state forward in InRunning and InStoping. Nothing happens until Init stores
 * the two times and sets valid. Once the state reaches Stoped, Update calls onparticleFinished and
 * destroys the whole GameObject.
 */
using UnityEngine;

public abstract class ParticleControl : MonoBehaviour
{
	/// <summary>
	/// 特效播放结束回调委托
	/// </summary>
	public delegate void OnParticleFinished();

	/// <summary>
	/// 粒子特效播放结束回调
	/// </summary>
	public OnParticleFinished onparticleFinished;

	protected enum ParticleState
	{
		None,
		Running,
		Stoping,
		Stoped
	}

	protected ParticleState particleState = ParticleState.None;

	/// <summary>
	/// Update does nothing until Init sets this, so the times are never read before they are
	/// assigned.
	/// </summary>
	protected bool valid = false;

	/// <summary>
	/// 持续时间
	/// </summary>
	public float durationTime = -1;

	/// <summary>
	/// 消失时间(停止发射粒子时间)
	/// </summary>
    public float disappearTime = -1;

	/// <summary>
	/// Start sets Running even if Init ran first; Init does not change the state itself.
	/// </summary>
	protected void Start()
	{
		particleState = ParticleState.Running;
	}

	protected virtual void Update()
	{
		if (!valid)
		{
			return;
		}

        if(IsStoped())
        {
            if (onparticleFinished != null)
            {
                onparticleFinished();
            }
            // This destroys the GameObject, not just this component, so the effect and all its
            // children go with it.
            Destroy(gameObject);
        }
	}

	/// <summary>
	/// The base class has no countdown of its own, so in a subclass that does not override
	/// InStoping the state stays at Stoping.
	/// </summary>
	public virtual void StopParticle()
	{
		SetState(ParticleState.Stoping);
	}

	protected bool IsStoping()
	{
		return particleState == ParticleState.Stoping;
	}

	protected bool IsStoped()
	{
		return particleState == ParticleState.Stoped;
	}

	protected bool IsRunning()
	{
		return particleState == ParticleState.Running;
	}

	protected void SetState(ParticleState _state)
	{
		particleState = _state;
	}

	protected virtual void InStoping()
	{
	}

	protected virtual void InRunning()
	{
	}


	/// <summary>
	/// This must be called for the effect to start updating; the times are in seconds.
	/// </summary>
	public void Init(float _durationTime, float _disappearTime)
	{
        durationTime = _durationTime;
        disappearTime = _disappearTime;
		
		valid = true;
	}
}
