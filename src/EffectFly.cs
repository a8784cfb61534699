/*
 * Moves its GameObject in a straight line from originPos to targetPos over moveTime seconds. At
 * the end it sends one optional SendMessage with this component as argument and, by default,
 * destroys the object. AddEffectFly or Init must set a positive moveTime first. SetFinishFunction
 * may register the receiver at any time before the end.
 */
using UnityEngine;

public class EffectFly : MonoBehaviour 
{
    public enum FLY_TYPE
    {
        DIRECTION = 0,
    };

    FLY_TYPE type;

    Vector3 originPos;
    Vector3 targetPos;

    float moveTime;
    float curMoveTime;

    GameObject eventReceiver;
    string callWhenFinished;

    public string param1;
    public string param2;
    public string param3;

    public bool needDestroySelf = true;

    void Start () 
    {

    }

    public static EffectFly AddEffectFly(GameObject go, Vector3 originPos, Vector3 targetPos, float moveTime, FLY_TYPE type = FLY_TYPE.DIRECTION)
    {
        EffectFly flyEffect = go.AddComponent<EffectFly>();
        flyEffect.Init(originPos, targetPos, moveTime, type);
        return flyEffect;
    }

    public void Init(Vector3 originPos, Vector3 targetPos, float moveTime, FLY_TYPE type = FLY_TYPE.DIRECTION)
    {
        this.originPos = originPos;
        this.targetPos = targetPos;
        this.moveTime = moveTime;
        this.type = type;
    }

    /// <summary>
    /// The receiver reads param1 to param3 from the EffectFly it is passed.
    /// </summary>
    public void SetFinishFunction(GameObject go, string functionName, string param1 = "", string param2 = "", string param3 = "")
    {
        this.eventReceiver = go;
        this.callWhenFinished = functionName;
        this.param1 = param1;
        this.param2 = param2;
        this.param3 = param3;
    }

    void Update () 
    {
        // With moveTime zero or below the component stays idle: no movement, no message and no
        // destruction.
        if (moveTime > 0)
        {
            // The finish is seen one frame after arrival. Example: moveTime 1 with 0.4 s frames
            // gives curMoveTime 0.4, 0.8 and 1.2. Vector3.Lerp clamps the 1.2 step onto targetPos,
            // and the next frame finishes.
            if (curMoveTime > moveTime)
            {                
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                {
                    eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
                    // Cleared so the message goes out only once, even when needDestroySelf is
                    // false and Update keeps running.
                    eventReceiver = null;
                    callWhenFinished = string.Empty;
                }

                if (needDestroySelf)
                {
                    Destroy(gameObject);
                }
            }
            else if (type == FLY_TYPE.DIRECTION)
            {
                PlayDirection();
            }
        }
    }

    void PlayDirection()
    {
        curMoveTime += Time.deltaTime;
        this.gameObject.transform.position = Vector3.Lerp(originPos, targetPos, curMoveTime / moveTime);
    }

    /// <summary>
    /// Only the position is reset; curMoveTime is untouched.
    /// </summary>
    public void RecoverPos()
    {
        transform.position = originPos;
    }
}
