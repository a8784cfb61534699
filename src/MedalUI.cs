/*
 * Drives a rotating carousel of medal items. UIMedalDragCollision sums each drag gesture and
 * reports it on release, and UIMedalRoot picks a front index and tweens the target object's Y
 * rotation to bring that item forward. In Awake, UIMedalRoot hooks its own MoveToFront and
 * StartDrag into the root collider and into every item's collider, so all of them share one
 * isMoving flag and one nearestIndex. When a rotation ends, RotationItem marks the chosen item as
 * front, disables its collider, makes its billboard spin about Y and reports the index through
 * onItemShow. StartDrag undoes that by restarting the staggered bob on every item.
 */
using UnityEngine;

/// <summary>
/// Sums drag movement from the first OnDrag of a gesture to the release that OnPress(false)
/// reports, so listeners get one total offset per gesture.
/// </summary>
public class UIMedalDragCollision : MonoBehaviour
{
    private bool mIsDragging;
    private Vector2 dragTotalDelta = Vector2.zero;
    public OnDragFinished onDragFinished;
    public OnDragStarted onDragStarted;

    private void OnDrag(Vector2 delta)
    {
        // The first delta of a gesture clears the running total and raises onDragStarted once;
        // later deltas only add to the total.
        if (!this.mIsDragging)
        {
            this.mIsDragging = true;
            this.dragTotalDelta = Vector2.zero;
            if (this.onDragStarted != null)
            {
                this.onDragStarted();
            }
        }
        this.dragTotalDelta += delta;
    }

    private void OnPress(bool isPressed)
    {
        // A release clears the drag flag even when no drag happened, so a plain tap reports a zero
        // total. The total is reset here only when a listener exists; otherwise it stays until the
        // next drag start clears it.
        if (!isPressed)
        {
            this.mIsDragging = false;
            if (this.onDragFinished != null)
            {
                this.onDragFinished(this.dragTotalDelta);
                this.dragTotalDelta = Vector2.zero;
            }
        }
    }

    public delegate void OnDragFinished(Vector2 left);

    public delegate void OnDragStarted();
}

/// <summary>
/// Per-medal state that UIMedalRoot reads and writes. front marks the item currently shown, and
/// Awake looks up the billboard among the children.
/// </summary>
public class UIMedalItem : MonoBehaviour
{
    public NcBillboard billboard;
    public bool front;
    public bool lastFront;
    public GameObject model;

    private void Awake()
    {
        this.billboard = base.GetComponentInChildren<NcBillboard>();
    }
}

/// <summary>
/// Owns the carousel. It turns drag results into a front index, rotates target so that item faces
/// forward, and runs the bob animation on every item's billboard.
/// </summary>
public class UIMedalRoot : MonoBehaviour
{
    public UIMedalDragCollision dragCollision;
    public UIMedalItem[] medalItem;
    /// <summary>
    /// The default curve goes from 0 at time 0 to 1 at time 1, with slope 1 leaving the first key
    /// and entering the last, so the bob moves linearly.
    /// </summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f) });
    public float animationDuration = 1f;
    public Vector3 animaitonPos = new Vector3(0f, 0.1f, 0f);
    public float rotationDuration = 2f;
    private Transform camT;
    /// <summary>
    /// Degrees between neighbouring items, set in Awake to 360 divided by the item count; for
    /// example, 6 items give 60.
    /// </summary>
    private float angle;
    /// <summary>
    /// Blocks new moves while a rotation is running; only RotationItem clears it.
    /// </summary>
    private bool isMoving;
    /// <summary>
    /// Index of the item in front; MoveToFront sets it to -1 when it finds no target.
    /// </summary>
    public int nearestIndex;
    public Camera cam;
    public GameObject target;
    public OnItemShow onItemShow;

    private void Awake()
    {
        this.isMoving = false;
        // The root collider and each item's own collider report to the same handlers, so a drag
        // anywhere turns the whole carousel.
        this.dragCollision.onDragFinished = new UIMedalDragCollision.OnDragFinished(this.MoveToFront);
        this.dragCollision.onDragStarted = new UIMedalDragCollision.OnDragStarted(this.StartDrag);
        foreach (UIMedalItem item in this.medalItem)
        {
            item.GetComponent<UIMedalDragCollision>().onDragFinished = new UIMedalDragCollision.OnDragFinished(this.MoveToFront);
            item.GetComponent<UIMedalDragCollision>().onDragStarted = new UIMedalDragCollision.OnDragStarted(this.StartDrag);
        }
        // With no items the angle stays 0, which avoids dividing by zero.
        if (this.medalItem.Length != 0)
        {
            this.angle = 360f / this.medalItem.Length;
        }
        this.camT = this.cam.transform;
    }

    private void MoveToFront(Vector2 left)
    {
        // A drag that ends while a rotation is running is ignored, and its delta is lost.
        if (this.isMoving)
        {
            return;
        }
        int previousIndex = this.nearestIndex;
        // First steps one item in the drag direction, wrapping around. With 5 items at index 0, a
        // leftward drag gives (0+5-1)%5 = 4 and a rightward drag gives 1; a zero x leaves -1.
        this.nearestIndex = -1;
        if (left.x < 0f)
        {
            this.nearestIndex = (previousIndex + this.medalItem.Length - 1) % this.medalItem.Length;
        }
        else if (left.x > 0f)
        {
            this.nearestIndex = (previousIndex + 1) % this.medalItem.Length;
        }
        // Then finds the item physically closest to the camera. If it is not the previous front
        // item, it overrides the step, so after a free rotation the nearest item wins.
        int closestIndex = 0;
        float closestDistance = float.MaxValue;
        for (int num = 0; num < this.medalItem.Length; num++)
        {
            float distance = Vector3.Distance(this.medalItem[num].transform.position, this.camT.position);
            if (distance < closestDistance)
            {
                closestIndex = num;
                closestDistance = distance;
            }
        }
        if (closestIndex != previousIndex)
        {
            this.nearestIndex = closestIndex;
        }
        // The target angle is -angle*index about Y; at 60 degrees per item, index 4 gives -240.
        // The rotation takes 0.3 seconds and calls RotationItem when it finishes.
        if (this.nearestIndex != -1)
        {
            this.isMoving = true;
            TweenRotation.Begin(this.target, 0.3f, Quaternion.Euler(new Vector3(0f, -this.angle * this.nearestIndex, 0f))).onFinished = new UITweener.OnFinished(this.RotationItem);
        }
    }

    public void MoveToFirstOne()
    {
        if (!this.isMoving)
        {
            // Clears front state through StartDrag, snaps the rotation with a zero-duration tween
            // and calls RotationItem directly instead of waiting for a finish callback, so
            // isMoving is cleared again within this call.
            this.isMoving = true;
            this.StartDrag();
            this.nearestIndex = 0;
            TweenRotation.Begin(this.target, 0f, Quaternion.Euler(new Vector3(0f, -this.angle * this.nearestIndex, 0f)));
            this.RotationItem();
        }
    }

    public void MoveToSpecialOne(int index, float duration)
    {
        if (!this.isMoving)
        {
            // index is not range-checked here. It must be a valid medalItem index, because
            // RotationItem indexes the array with it.
            this.isMoving = true;
            this.StartDrag();
            this.nearestIndex = index;
            TweenRotation.Begin(this.target, duration, Quaternion.Euler(new Vector3(0f, -this.angle * this.nearestIndex, 0f))).onFinished = new UITweener.OnFinished(this.RotationItem);
        }
    }

    private void RotationItem()
    {
        // isMoving is cleared first, so even the -1 early return unblocks further moves.
        this.isMoving = false;
        if (this.nearestIndex == -1)
        {
            return;
        }
        this.medalItem[this.nearestIndex].front = true;
        this.medalItem[this.nearestIndex].billboard.stopWhenFaceCamera = false;
        // Every item other than the front one keeps its stop-when-facing-camera setting and its
        // collider. The front item's collider is disabled, so it no longer starts drags.
        for (int num = 0; num < this.medalItem.Length; num++)
        {
            this.medalItem[num].billboard.stopWhenFaceCamera = num != this.nearestIndex;
            this.medalItem[num].collider.enabled = num != this.nearestIndex;
        }
        this.medalItem[this.nearestIndex].billboard.m_RatationMode = NcBillboard.ROTATION.ROTATE;
        this.medalItem[this.nearestIndex].billboard.m_RatationAxis = NcBillboard.AXIS.Y;
        // The front item's bob tween is set to play once in reverse, so it settles instead of
        // ping-ponging.
        TweenPosition tweenPosition = this.medalItem[this.nearestIndex].billboard.GetComponent<TweenPosition>();
        if (tweenPosition != null)
        {
            tweenPosition.style = UITweener.Style.Once;
            tweenPosition.Play(false);
        }
        if (this.onItemShow != null)
        {
            this.onItemShow(this.nearestIndex);
        }
    }

    /// <summary>
    /// Overload with the UITweener.OnFinished signature, so it can serve as the rotation tween's
    /// callback.
    /// </summary>
    private void RotationItem(UITweener tweener)
    {
        this.RotationItem();
    }

    private void Start()
    {
        // Staggers each item's bob by index*duration/count; 4 items with a 1-second duration start
        // at 0, 0.25, 0.5 and 0.75 seconds.
        int num = 0;
        foreach (UIMedalItem m in this.medalItem)
        {
            TweenPosition tweenPosition = TweenPosition.Begin(m.billboard.gameObject, this.animationDuration, this.animaitonPos);
            tweenPosition.from = Vector3.zero;
            tweenPosition.style = UITweener.Style.PingPong;
            tweenPosition.animationCurve = this.animationCurve;
            tweenPosition.delay = (num * this.animationDuration) / this.medalItem.Length;
            num++;
        }
    }

    private void StartDrag()
    {
        // Gives every item the same staggered ping-pong bob as Start and clears front, undoing
        // what RotationItem did to the shown item.
        int num = 0;
        foreach (UIMedalItem m in this.medalItem)
        {
            m.front = false;
            TweenPosition tweenPosition = m.billboard.GetComponent<TweenPosition>();
            tweenPosition = TweenPosition.Begin(m.billboard.gameObject, this.animationDuration, this.animaitonPos);
            tweenPosition.from = Vector3.zero;
            tweenPosition.style = UITweener.Style.PingPong;
            tweenPosition.animationCurve = this.animationCurve;
            tweenPosition.delay = (num * this.animationDuration) / this.medalItem.Length;
            // Rewinds each tween so it restarts from its from position with its stagger.
            tweenPosition.Reset();
            m.billboard.stopWhenFaceCamera = true;
            num++;
        }
    }

    public delegate void OnItemShow(int index);
}
