/*
 * Reports drags that start on this object's collider. On press it raycasts the drag-event layer
 * through checkCmr and records the pointer if this object was hit. Once the pointer has moved at
 * least fixParam screen units and is still over the collider, it cancels NGUI's click for touch 0.
 * On release it sends activeFunc to eventReceiver with the movement vector and plays a click
 * sound.
 */
using UnityEngine;

public class UIDragEvent : MonoBehaviour {
	
	public GameObject eventReceiver;
	public string activeFunc;
	
	public Camera checkCmr;
	
	private Vector2 lastPressedPos= Vector2.zero;
	
	public float fixParam = 30.0f;

    private bool isClicked;
	
	void Update()
	{
		if (GameInput.OnPressed(0))
		{
			RaycastHit hit;
			
			Ray ray = checkCmr.ScreenPointToRay(GameInput.GetMousePoint(0));
			
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1<< Global.LAYER_DRAG_EVENT))
			{
				if (hit.collider.gameObject == this.gameObject)
				{
					lastPressedPos = GameInput.GetMousePoint(0);
                    isClicked = true;
				}
			}
            else
            {
                // A press that misses the layer clears the drag; a press on another object in the
                // layer leaves the flag as it was.
                isClicked = false;
            }
		}
        else if(isClicked)
        {
            RaycastHit hit;

            Ray ray = checkCmr.ScreenPointToRay(GameInput.GetMousePoint(0));

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << Global.LAYER_DRAG_EVENT))
            {
                if (hit.collider.gameObject == this.gameObject && isClicked)
                {
                    Vector2 cur_pos = GameInput.GetMousePoint(0);
                    // Compares squared lengths: with fixParam 30 the threshold is 900, so a move
                    // of (20,25), giving 1025, passes.
                    if ((cur_pos - lastPressedPos).sqrMagnitude >= fixParam * fixParam)
                    {
                        UICamera.MouseOrTouch touch = UICamera.GetTouch(0);

                        if (touch != null)
                        {
                            touch.clickNotification = UICamera.ClickNotification.None;
                        }

                        if (GameInput.OnReleased(0))
                        {
                            eventReceiver.SendMessage(activeFunc, (cur_pos - lastPressedPos));
							GlobalFunction.GetSoundManager().PlaySoundEffect("Button_Click");
                        }
                    }
                }
            }
            else
            {
                // Moving off the layer while held cancels the drag.
                isClicked = false;
            }
        }
	}
}
