using System;
using UnityEngine;

/// <summary>
/// Plays every clip on this object at a random slow speed, then re-rolls speed and hold count once
/// the hold time runs out.
/// </summary>
public class AnimationClipSpeed : MonoBehaviour {
    private Animation am;
    public int minHoldTime = 2;
    public int maxHoldTime = 4;
    public float minSpeedScale = 0.2f;
    public float maxSpeedScale = 0.5f;

    float totalAMTime = -1;
	// Use this for initialization
	void Start () 
    { 
        am = this.animation;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (am == null)
        {
            am = this.animation;
        }
        
        // The counter starts at -1, so the first Update rolls values at once.
        totalAMTime -= Time.deltaTime;
        if(am !=null && totalAMTime < 0 )
        {
            // With NGUI's inclusive range, the defaults 2..4 give 2, 3 or 4 passes.
            int holdTime = NGUITools.RandomRange(minHoldTime,maxHoldTime);
            float speed = UnityEngine.Random.Range(minSpeedScale,maxSpeedScale);
            float t =0 ;
            foreach (AnimationState state in this.animation)
            {
                state.speed = speed;
                t = Mathf.Max( t , state.length );
            }
            // Time is scaled by speed. For example, a 3 s clip with hold 2 and speed 0.5 gives 12 s
            // of waiting before the next roll.
            totalAMTime =  t  * holdTime  / speed;
        }
	}
}
