using UnityEngine;

/// <summary>
/// Ends a looping effect over time: it counts down durationTime while running, then turns off
/// emission and counts down disappearTime so live particles can fade. The base Update then fires
/// the finished callback and destroys the object.
/// </summary>
public class LoopParticleControl : ParticleControl 
{

    protected override void Update()
    {
        if(!valid)
        {
            return;
        }

        // Running is checked before Stoping, so when InRunning switches to Stoping the disappear
        // countdown starts in the same frame. For example, with Init(10, 2), emission stops after
        // about 10 s and the object is gone after about 12 s.
        if (IsRunning())
        {
            InRunning();
        }

        if (IsStoping())
        {
            InStoping();
        }

        // The base Update must run after the countdowns, so a switch to Stoped made here is
        // handled this frame.
        base.Update();
    }
	
	/// <summary>
	/// Stopping early skips the rest of durationTime, but disappearTime still has to run out before
	/// the object is destroyed.
	/// </summary>
	public override void StopParticle()
    {
		base.StopParticle();
		
        if(particleSystem != null)
        {
            particleSystem.enableEmission = false;
        }
    }

    protected override void InStoping()
    {
        disappearTime -= Time.deltaTime;
        if(disappearTime < 0)
        {
            SetState(ParticleState.Stoped);
        }
    }

    protected override void InRunning()
    {
        durationTime -= Time.deltaTime;
        if(durationTime < 0)
        {
            if(particleSystem != null)
            {
                particleSystem.enableEmission = false;
            }

            SetState(ParticleState.Stoping);
        }
    }
}
