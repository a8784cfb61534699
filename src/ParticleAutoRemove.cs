/*
 * Plays BornSound on Start and keeps the returned AudioSource so that disabling stops it. The
 * object is destroyed at once when it is an optimized effect and high effects are off.
 */
using UnityEngine;

public class ParticleAutoRemove : MonoBehaviour 
{
	public bool SoundLoop;
	public float DestroyDelay = 0.2f;
	public bool IsOptimizeEffect = false;
	public string BornSound = string.Empty;

	public AudioSource aSource;

	void Start()
	{
		if (IsOptimizeEffect && !GlobalFunction.IsNeedHightEffect()) 
		{
			Destroy(gameObject);
		}else
		{
		aSource=GlobalFunction.GetSoundManager().PlaySoundEffect(BornSound, transform.position,SoundLoop);
		}
	}

	void LateUpdate() 
	{
		if (particleSystem && !particleSystem.IsAlive())
		{
			EffectOperater eo = GetComponent<EffectOperater>();
			// An EffectOperater on the same object keeps it alive, leaving destruction to that
			// component's own timer.
			if (eo == null)
			{
				Destroy(gameObject);
			}
		}
	}
	void OnDisable()
	{
		if(aSource!=null)
			aSource.Stop ();
	}
}
