/*
 * Toggles on each click between two targets, A and B, so only one of them is shown at a time.
 * Before the next target's enter animation starts, the current target's leave animation plays.
 * ChangeState records the wanted state and calls EndState, which plays the current target's clip
 * in reverse. That clip's finish message calls EndAnimationIsOver, which runs BeginState.
 * BeginState plays the next clip forward, and its finish calls BeginAnimationIsOver, which clears
 * m_nextState. An empty clip name skips the animation and calls the finish step directly.
 */
using UnityEngine;

public class MutexButton : MonoBehaviour {
	
	public GameObject m_targetA;
	public string m_appearClipName_A;
	public string m_disappearClipName_A;

	public GameObject m_targetB;
	public string m_appearClipName_B;
	public string m_disappearClipName_B;

	public enum State{
		None,
		A_State,
		B_State,
	}
	/// <summary>
	/// Current state; it starts as None, so the first click begins A without ending anything.
	/// </summary>
	private State m_state;
	/// <summary>
	/// Target of the transition in progress; reset to None once the begin animation finishes.
	/// </summary>
	private State m_nextState;


	public void ChangeState()
	{
		// Any state other than A, including None, goes to A.
		if( m_state == State.A_State )
		{
			ChangeState(State.B_State);
		}else{
			ChangeState(State.A_State);
		}
	}

	public void ChangeState(State state)
	{
		SetNextState(state);
		EndState(m_state);
	}

	void EndState(State state)
	{
		if( state == State.A_State )
		{
			if( m_appearClipName_A == string.Empty )
			{
				EndAnimationIsOver();
			}else{
				// The leave animation is A's appear clip played in reverse.
				Play(m_targetA,m_appearClipName_A,false,"EndAnimationIsOver");
			}
		}else if( state == State.B_State ){
			if( m_appearClipName_B == string.Empty )
			{
				EndAnimationIsOver();
			}else{
				Play(m_targetB, m_appearClipName_B,false,"EndAnimationIsOver");
			}
		}else{
			// With no current state there is nothing to hide, so the next state begins at once.
			BeginState(m_nextState);
		}
	}
	void SetNextState(State state)
	{
		m_nextState = state;
	}

	public void EndAnimationIsOver()
	{
		if( m_state == State.A_State )
		{
			// Only A's target is deactivated here; B's target stays active.
			NGUITools.SetActive(m_targetA,false);
			BeginState(m_nextState);
		}else if( m_state == State.B_State ){
			BeginState(m_nextState);
		}
	}

	public void BeginAnimationIsOver()
	{
		if( m_state == State.A_State )
		{
			NGUITools.SetActive(m_targetA,true);
			SetNextState(State.None);
		}else if( m_state == State.B_State ){
			SetNextState(State.None);
		}
	}

	void BeginState(State state)
	{
		// m_state is set before playing, so the finish callback acts on the new state.
		m_state = state;
		if( state == State.A_State )
		{
			if( m_appearClipName_A == string.Empty )
			{
				BeginAnimationIsOver();
			}else{
				Play(m_targetA,m_appearClipName_A,true, "BeginAnimationIsOver");
			}
		}else if( state == State.B_State ){
			if( m_appearClipName_B == string.Empty )
			{
				BeginAnimationIsOver();
			}else{
				Play(m_targetB, m_appearClipName_B,true, "BeginAnimationIsOver");
			}

		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}


	void Play(GameObject target, string clipName ,bool forward, string callWhenFinished)
	{
		// Falls back to the first Animation under this button when the target has none; with none
		// at all, nothing plays and no finish message is sent.
		Animation anim = target.GetComponent<Animation>();
		if( anim == null )
		{
			anim = GetComponentInChildren<Animation>();
		}

		if( anim != null )
		{
			AnimationOrTween.Direction dir = forward? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
			ActiveAnimation ac = ActiveAnimation.Play(anim,clipName,dir,AnimationOrTween.EnableCondition.EnableThenPlay,AnimationOrTween.DisableCondition.DoNotDisable);
			if( ac != null )
			{
				ac.callWhenFinished = callWhenFinished;
				// The finish message is sent by name to this object.
				ac.eventReceiver = this.gameObject;
			}

			// Makes sure the target carries a MutexClientButton linked back to this button, adding
			// one when missing.
			MutexClientButton mcb = target.GetComponent<MutexClientButton>();
			if( mcb != null )
			{
				mcb.m_mutexButton = GetComponent<MutexButton>();
			}else{
				mcb = target.AddComponent<MutexClientButton>();
				mcb.m_mutexButton = GetComponent<MutexButton>();
			}
		}
	}

	void OnClick()
	{
		ChangeState();
	}

}
