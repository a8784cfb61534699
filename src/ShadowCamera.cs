/*
 * A MonoBehaviour whose Start, Update and OnPreRender methods all have empty bodies.
 */
using UnityEngine;

public class ShadowCamera : MonoBehaviour {
	
	void Start () 
	{

	}

	void Update () 
	{
	
	}
	
	public void OnPreRender()
	{
	}
}
