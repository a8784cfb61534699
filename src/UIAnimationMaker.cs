/*
 * Lets UI events switch groups of objects on or off after a delay, optionally scaled by a speed
 * factor. Per-index flags can skip one activation or deactivation. A result-driven path waits each
 * frame for BattleResult, then shows either the normal group or the special group.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAnimationMaker : MonoBehaviour
{
	public List<GameObject> activeList;
	public List<GameObject> deactiveList;
	public List<GameObject> playAnimationList;
	public List<GameObject> tweenAlphaList;

	public List<GameObject> specialActiveList;

	/// <summary>
	/// Parallel to activeList and deactiveList and filled with false in Start. A true entry skips
	/// that object once.
	/// </summary>
	List<bool> activeIgnoreList = new List<bool>();
	List<bool> deactiveIgnoreList = new List<bool>();

	bool needUpdate = false;
	float invokeTime = 0f;
	float invokeSpeed = 1f;

	/// <summary>
	/// Out-of-range indexes are ignored. This includes every index before Start has filled the
	/// lists.
	/// </summary>
	public void SetActiveFlag(int idx, bool b)
	{
		if(idx >= 0 && idx < activeIgnoreList.Count)
			activeIgnoreList[idx] = b;
	}

	public void SetDeactiveFlag(int idx, bool b)
	{
		if(idx >= 0 && idx < deactiveIgnoreList.Count)
			deactiveIgnoreList[idx] = b;
	}

    void Start()
    {
		for(int i = 0; i < activeList.Count; ++i)
			activeIgnoreList.Add(false);

		for(int i = 0; i < deactiveList.Count; ++i)
			deactiveIgnoreList.Add(false);
    }
	
	public void SetInvokeSpeed(float speed)
	{
		invokeSpeed = speed;
	}
	
	public void ResetInvokeSpeed()
	{
		invokeSpeed = 1f;
	}
	
	/// <summary>
	/// A speed of 2 turns a 1.0 s delay into 0.5 s.
	/// </summary>
	float AdjustWithSpeed(float time)
	{
		return time / invokeSpeed;
	}
	
    /// <summary>
    /// This delay is not scaled by invokeSpeed.
    /// </summary>
    public void InvokeActiveWithResult(float time)
	{
		invokeTime = time;
		needUpdate = true;
	}
	
	bool HasNameInActiveList(string name)
	{
		for(int i = 0; i < activeList.Count; ++i)
		{
			if(activeList[i] && activeList[i].name.Equals(name) && !activeIgnoreList[i])
			{
				return true;
			}
		}
		
		return false;
	}

    void Update()
    {
		// Keeps polling until a result object exists. HasReward schedules DoActive. Otherwise
		// RewardFail schedules DoSpecialActive and is cleared so it fires once. With neither set,
		// it keeps waiting.
		if(needUpdate && BattleResult.Active)
		{
			if(BattleResult.Active.HasReward)
			{
				Invoke("DoActive", invokeTime);
				needUpdate = false;
			}
			else if(BattleResult.Active.RewardFail)
			{
				Invoke("DoSpecialActive", invokeTime);
				needUpdate = false;

				BattleResult.Active.RewardFail = false;
			}
		}
    }
	
	public void InvokeActive(float time)
	{
		time = AdjustWithSpeed(time);
		Invoke("DoActive", time);
	}
	
    public void InvokeDisActive(float time)
	{
		time = AdjustWithSpeed(time);
		Invoke("DoDisactive", time);
	}
	
	/// <summary>
	/// A flagged entry is skipped and its flag reset, so the next call activates it. With an empty
	/// flag list, such as before Start, every non-null entry is activated.
	/// </summary>
	public void DoActive()
	{
		for(int i = 0; i < activeList.Count; ++i)
		{
			if(activeList[i])	
			{
				if(activeIgnoreList != null && activeIgnoreList.Count > 0)
				{
					if(i < activeIgnoreList.Count && !activeIgnoreList[i])
					{
						activeList[i].SetActive(true);
					}
					else if(i < activeIgnoreList.Count)
					{
						activeIgnoreList[i] = false;
					}
				}
				else
				{
					activeList[i].SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Works like DoActive but deactivates, using deactiveIgnoreList as its one-shot skip flags.
	/// </summary>
	public void DoDisactive()
	{
		for(int i = 0; i < deactiveList.Count; ++i)
		{
			if(deactiveList[i])
			{
				if(deactiveIgnoreList != null && deactiveIgnoreList.Count > 0)
				{
					if(i < deactiveIgnoreList.Count && !deactiveIgnoreList[i])
					{
						deactiveList[i].SetActive(false);
					}
					else if(i < deactiveIgnoreList.Count)
					{
						deactiveIgnoreList[i] = false;
					}	
				}
				else
				{
					deactiveList[i].SetActive(false);
				}
			}
		}
	}
	
	public void DoSpecialActive()
	{
		for(int i = 0; i < specialActiveList.Count; ++i)
		{
			if(specialActiveList[i])	
			{
				specialActiveList[i].SetActive(true);
			}
		}
	}
	
	public void InvokeTweenAlphaAutoStart(float time)
	{
		time = AdjustWithSpeed(time);
		Invoke("DoTweenAlphaAutoStart", time);
	}
	
	void DoTweenAlphaAutoStart()
	{
	}
		
	/// <summary>
	/// Only objects active in the hierarchy play the clip. Each needs an Animation component.
	/// </summary>
	public void PlayAnimation(string aniName)
	{
		for(int i = 0; i < playAnimationList.Count; ++i)
		{
			if(playAnimationList[i].activeInHierarchy)
				playAnimationList[i].animation.Play(aniName);
		}	
	}
}
