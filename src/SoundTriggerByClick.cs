using UnityEngine;

public class SoundTriggerByClick : MonoBehaviour {
	
	public string	clickSoundName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ClickPlaySound() {
		if( GlobalFunction.GetSoundManager() != null )
		{
			// Position-based play uses the main camera as listener. It returns null when no main
			// camera exists.
			GlobalFunction.GetSoundManager().PlaySoundEffect( clickSoundName, this.transform.position );
		}
	}
}
