/*
 * Moves the strategy-map camera so a chosen ground point lands at screen centre. Each focus call
 * raycasts from the screen centre to the ground layer, takes the horizontal offset to the target,
 * and LateUpdate eases the camera there over a time picked from distance and game mode. Requests
 * made while a move is running are stored in five parallel lists and replayed one at a time as
 * each move ends, together with any FocusOver handlers added meanwhile. When no move is running,
 * LateUpdate hands drag, zoom and momentum to CocCameraControl and tracks an optional follow
 * target. Awake publishes the instance as Active, and Start adds a child camera that draws the
 * front UI layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SlgCameraControl : MonoBehaviour
{
    /// <summary>
    /// Created in Start only when CameraColiision is assigned, so every use checks it for null and
    /// falls back to plain positions.
    /// </summary>
    private CocCameraControl cocControl;
    private int lastCullingMask;

    public float MinWheelScale = -1.0f;          // the min wheel scale of control
    public float MaxWheelScale = 5f;           // the max wheel scale of control
    public float MinNameScale = 23.5f;         // the min name scale
    public float MaxNameScale = 35f;         // the max name scale
    public float zoomYAdjusting = 10.0f;
    public float FocusMoveTotalTime = 1.0f;
    public float DefaultWheelScale;

    /// <summary>
    /// FocusMove is set by FocusPos and FocusBattleMove by the combat and default focus calls.
    /// Either one makes IsAutoMoving true, and both are cleared together when a move finishes.
    /// </summary>
    public bool FocusMove = false;
    public bool FocusBattleMove = false;
    public float FocusMoveCurTime = 0.0f;
    public Vector3 FocusMoveEndPos = Vector3.zero;
    public Vector3 FocusMoveStartPos = Vector3.zero;
    /// <summary>
    /// Foothold whose build UI opens when the current move finishes; null for moves that do not
    /// target a foothold.
    /// </summary>
    public ClientFoothold FocusCHF = null;
    public GameObject CameraColiision;
    private Vector3 refVelocityVec3 = Vector3.zero;

    private GameObject followTarget = null;
    private bool isFollowing = false;
    private bool isFocusFollowTargetOK = false;                 // whether camera has focused on follow target for once

    /// <summary>
    /// A positive value means a delayed focus is pending; UpdateFocusDelay counts it down each
    /// frame and focuses on focusDelayPos once it reaches zero.
    /// </summary>
    private float focusDelayTimer = 0f;
    private Vector3 focusDelayPos = new Vector3();

    // pvp camera position memory
    public static float m_wheelScale = 0.0f;
    public static float BattleWheelScale = -3f; //战斗记忆放大倍数

    /// <summary>
    /// Set by StartNearFocus when it starts a move; Start then recentres on it through
    /// PositionMemory unless it still equals Global.InvalidPosition.
    /// </summary>
    public static Vector3 m_lastAttackPos = Global.InvalidPosition;
    /// <summary>
    /// Index i of methods, positions, footholds, moveTimes and focusActions together describes one
    /// queued request. Every enqueue adds to all five lists and every dequeue removes index 0 from
    /// all five, which keeps them aligned.
    /// </summary>
    private List<string> methods = new List<string>();
    private List<Vector3> positions = new List<Vector3>();
    private List<ClientFoothold> footholds = new List<ClientFoothold>();
    private List<float> moveTimes = new List<float>();
    private List<List<Action>> focusActions = new List<List<Action>>();

    public static float m_scale = 0.0f;
    public static bool m_updatePos = true;

    public static SlgCameraControl Active;
    /// <summary>
    /// While requests are queued, a new handler is attached to the last queued entry, so it fires
    /// after that later move rather than the current one. Remove acts only on m_focusOver, not on
    /// handlers still waiting in focusActions.
    /// </summary>
    public event Action FocusOver
    {
        add
        {
            if (focusActions != null && focusActions.Count > 0)
            {
                focusActions[focusActions.Count - 1].Add(value);
            }
            else
            {
                m_focusOver += value;
            }
        }
        remove
        {
            m_focusOver -= value;
        }
    }

    /// <summary>
    /// Invoked on the frame a timed move reaches its end; handlers stay attached afterwards unless
    /// removed through FocusOver.
    /// </summary>
    public event Action m_focusOver;

    void Awake()
    {
        Active = this;
    }

    // Use this for initialization
    void Start()
    {
        this.cocControl = null;
        if (this.cocControl == null && this.CameraColiision != null)
        {
            this.cocControl = new CocCameraControl();
            this.cocControl.InitParam(CocCameraControl.Mode.SLG, this.transform, this.CameraColiision, MinWheelScale, MaxWheelScale, m_wheelScale, zoomYAdjusting, MinNameScale, MaxNameScale);
        }
        // StartDefaultFocus later restores the wheel to this scale.
        this.DefaultWheelScale = m_wheelScale;

        // memory last position
        PositionMemory();

        // The main camera stops drawing the front UI layer, and a child camera draws only that
        // layer. It clears depth only, sits one depth higher and copies projection and clip
        // planes, so it renders on top and lines up with the main view.
        camera.cullingMask &= ~(1 << Global.LAYER_UI_FRONT);
        GameObject obj = new GameObject();
        Camera cameraFront = obj.AddComponent<Camera>();
        obj.name = "CameraFront";
        obj.transform.parent = transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localPosition = Vector3.zero;
        cameraFront.clearFlags = CameraClearFlags.Depth;
        cameraFront.cullingMask = 1 << Global.LAYER_UI_FRONT;
        cameraFront.orthographic = camera.orthographic;
        cameraFront.fieldOfView = camera.fieldOfView;
        cameraFront.nearClipPlane = camera.nearClipPlane;
        cameraFront.farClipPlane = camera.farClipPlane;
        cameraFront.depth = camera.depth + 1;
    }

    public void EnableCamera()
    {
        enabled = true;
    }

    public void DisableCamera()
    {
        enabled = false;
    }

    /// <summary>
    /// Shifts the camera horizontally so the ground point at screen centre becomes m_lastAttackPos.
    /// If the centre hits (10,0,5) and the stored point is (4,0,2), the displacement is (6,0,3) and
    /// the camera moves by (-6,0,-3). Nothing happens if the ray misses the ground.
    /// </summary>
    public void PositionMemory()
    {
        if (m_lastAttackPos != Global.InvalidPosition)
        {
            RaycastHit hitinfo;
            Ray ray = camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            if (Physics.Raycast(ray, out hitinfo, float.PositiveInfinity, 1 << Global.LAYER_GROUND))
            {
                Vector3 point = hitinfo.point;
                Vector3 displace = point - m_lastAttackPos;
                displace.y = 0.0f;
                this.transform.position -= displace;
            }
        }
    }

    public bool IsAutoMoving()
    {
        return FocusMove || FocusBattleMove;
    }

    /// <summary>
    /// Accelerates uniformly for the first half of totalTime and decelerates symmetrically for the
    /// second. With dv = D/h² and h = totalTime/2, the position reaches start + D/2 at h and start
    /// + D at totalTime.
    /// </summary>
    private Vector3 GetSmoothPos(Vector3 startPos, Vector3 endPos, float curTime, float totalTime)
    {
        Vector3 pos = Vector3.zero;
        float halfTime = totalTime * 0.5f;
        Vector3 dv = (endPos - startPos) / (halfTime * halfTime);
        if (curTime < halfTime)
        {
            pos = startPos + dv * curTime * curTime * 0.5f;
        }
        else
        {
            float dp = curTime - halfTime;
            Vector3 v0 = dv * halfTime;
            pos = startPos + (endPos - startPos) * 0.5f + v0 * dp - dv * dp * dp * 0.5f;
        }
        return pos;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Runs before the movement logic so a delayed focus that expires during an auto-move is
        // queued instead of starting at once.
        this.UpdateFocusDelay();

        if (this.IsAutoMoving())
        {
            if (this.FocusMoveCurTime < this.FocusMoveTotalTime)
            {
                this.FocusMoveCurTime += Time.deltaTime;
                Vector3 lastPos = this.transform.position;
                Vector3 pos = Vector3.zero;
                // Sine ease-out: progress is sin(π/2·t/T), so halfway through time the camera has
                // covered about 71% of the distance. The last frame can overshoot T, which the
                // snap below corrects.
                pos = FocusMoveStartPos + (FocusMoveEndPos - FocusMoveStartPos) * Mathf.Sin(Mathf.PI * FocusMoveCurTime / FocusMoveTotalTime / 2);
                this.transform.position = pos;
                if (this.FocusMoveCurTime >= this.FocusMoveTotalTime)
                {
                    this.transform.position = FocusMoveEndPos;
                    if (m_focusOver != null)
                    {
                        m_focusOver();
                    }
                }
            }

            // Applied on every auto-moving frame, so a target near the edge ends inside the bounds
            // CocCameraControl enforces.
            if (this.cocControl != null)
            {
                this.cocControl.ProcessAllEdgeBoundsLimit(this.transform);
            }

            // Finishing needs the elapsed time to be strictly past the total; usually this happens
            // on the same frame as the snap above.
            if (this.FocusMoveCurTime > this.FocusMoveTotalTime)
            {
                // Opens the build UI for the targeted foothold and reports the tutorial selection
                // event with its id. FocusCHF is then cleared so this runs once per move.
                if (this.FocusCHF && UiSlgManager.Active)
                {
                    UiSlgManager.Active.ShowBuildUi(this.FocusCHF);
                    if (SlgMissionManager.Active)
                    {
                        SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_NODE_SELECTED_END, (int)FocusCHF.data.m_id);
                    }
                    this.FocusCHF = null;
                }
                this.FocusMove = false;
                this.FocusBattleMove = false;

                // Drops drag history and momentum left over from before the move, so the camera
                // does not drift once manual control resumes.
                if (this.cocControl != null)
                {
                    this.cocControl.ClearMouseTrack();
                    this.cocControl.ClearMouseMomentum();
                }

                // auto invoke queue target if any
                if (methods.Count > 0)
                {
                    // Both move flags were just cleared, so the dispatched call starts a real move
                    // instead of queueing again. The entry's handlers are attached after the move
                    // begins, so they fire when that move ends. "StartCombatFocus" entries run
                    // through StartNearFocus.
                    switch (methods[0])
                    {
                        case "FocusPos":
                            FocusPos(positions[0], footholds[0], moveTimes[0]);
                            break;
                        case "StartCombatFocus":
                            StartCombatFocus(positions[0]);
                            break;
                        case "StartDefaultFocus":
                            StartDefaultFocus(positions[0]);
                            break;
                    }
                    // add actions
                    foreach (Action action in focusActions[0])
                    {
                        m_focusOver += action;
                    }
                    // remove queue target
                    methods.RemoveAt(0);
                    positions.RemoveAt(0);
                    footholds.RemoveAt(0);
                    moveTimes.RemoveAt(0);
                    focusActions.RemoveAt(0);
                }
            }
        }
        else
        {
            // Manual path: an ignoring UI or a paused game skips both input and follow tracking
            // for this frame, while the tutorial flag blocks only drag, zoom and momentum.
            if (GlobalFunction.GetUIManager() && GlobalFunction.GetUIManager().IgnoreOperation)
            {
                return;
            }

            if (SlgManager.IsPaused)
            {
                return;
            }

            if (Tutorial.IgnoreCameraDrag == false && this.cocControl != null)
            {
                this.cocControl.ProcessMouseMove();
                this.cocControl.ProcessMouseZoom();
                this.cocControl.ProcessMouseMomentum();
            }

            this.UpdateFollowTarget();
        }
    }

    /// <summary>
    /// Ignored while already following, so switching targets requires ClearFollowTarget first.
    /// </summary>
    public void SetFollowTarget(GameObject target)
    {
        if (target != null && !this.isFollowing)
        {
            this.followTarget = target;
            this.isFollowing = true;
            this.isFocusFollowTargetOK = false;
        }
    }

    public void ClearFollowTarget()
    {
        this.followTarget = null;
        this.isFollowing = false;
        this.isFocusFollowTargetOK = false;
    }

    /// <summary>
    /// This function will focus on follow target immediately if previously has focused on target once, otherwise it will firstly
    /// focus on target and then update focusing immediately to avoid jitter.
    /// </summary>
    private void UpdateFollowTarget()
    {
        // Runs only from the non-moving branch of LateUpdate, so snapping begins only after the
        // first eased move has finished.
        if (isFollowing && followTarget != null)
        {
            if (isFocusFollowTargetOK == true)
            {
                this.FocusPosImmediate(followTarget.transform.position);
            }
            else
            {
                this.FocusPos(followTarget.transform.position, null);
                this.isFocusFollowTargetOK = true;
            }
        }
    }

    private void UpdateFocusDelay()
    {
        if (this.focusDelayTimer > 0.0f)
        {
            this.focusDelayTimer -= Time.deltaTime;
            if (this.focusDelayTimer <= 0.0f)
            {
                this.FocusPos(focusDelayPos, null);
            }
        }
    }

    /// <summary>
    /// A second call before the timer expires replaces both the pending position and the remaining
    /// time; a time of zero or less focuses at once.
    /// </summary>
    public void DelayFocusPos(Vector3 pos, float time)
    {
        if (time > 0.0f)
        {
            this.focusDelayTimer = time;
            this.focusDelayPos = pos;
        }
        else
        {
            this.FocusPos(pos, null);
        }
    }

    /// <summary>
    /// Skips a new focus on the foothold already being moved to. During a move the request is
    /// queued with its position, foothold and move time; a replayed request runs with isNormalSpeed
    /// false. Otherwise a ground hit starts a move whose time comes from specMoveTime if positive,
    /// else from the distance. A missed raycast changes nothing.
    /// </summary>
    public void FocusPos(Vector3 pos, ClientFoothold cfh = null, float specMoveTime = 0f, bool isNormalSpeed = false)
    {
        // 点击相同地块，不重新聚焦
        if (this.FocusMove && this.FocusCHF != null && cfh != null && cfh.data.m_id == this.FocusCHF.data.m_id)
        {
            return;
        }

        if (this.IsAutoMoving())
        {
            // put in focus queue
            methods.Add("FocusPos");
            positions.Add(pos);
            footholds.Add(cfh);
            moveTimes.Add(specMoveTime);
            focusActions.Add(new List<Action>());
        }
        else
        {
            RaycastHit hitinfo;
            Ray ray = this.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            if (Physics.Raycast(ray, out hitinfo, float.PositiveInfinity, 1 << Global.LAYER_GROUND))
            {
                Vector3 point = hitinfo.point;
                Vector3 displace = point - pos;
                displace.y = 0.0f;
                this.FocusMove = true;
                this.FocusMoveStartPos = this.transform.position;
                this.FocusMoveEndPos = this.transform.position - displace;
                this.FocusMoveCurTime = 0.0f;
                if (specMoveTime > 0.0f)
                {
                    this.FocusMoveTotalTime = specMoveTime;
                }
                else
                {
                    this.FocusMoveTotalTime = GetFocusMoveTotalTime(this.FocusMoveEndPos, this.FocusMoveStartPos, isNormalSpeed);
                }
                this.FocusCHF = cfh;
            }
        }
    }

    /// <summary>
    /// Slides the camera along its forward axis so the view axis passes through pos while keeping
    /// the current height. With camera y 20, pos y 0 and forward.y -0.5, k is 40 and the new y is 0
    /// + 0.5·40 = 20. Both move flags are cleared.
    /// </summary>
    public void FocusPosImmediate(Vector3 pos)
    {
        float k = (this.transform.position - pos).y / Mathf.Abs(this.transform.forward.y);
        this.transform.position = pos - this.transform.forward * k;
        this.FocusMove = false;
        this.FocusBattleMove = false;
    }

    /// <summary>
    /// When queued, returns an estimated wait: the time left on the current move plus a
    /// normal-speed move from its end to pos. For total 0.5, elapsed 0.2 and a 3-unit gap, that is
    /// 0.3 + 0.25 = 0.55; entries already queued ahead are not counted.
    /// </summary>
    public float StartNearFocus(Vector3 pos)
    {
        if (this.IsAutoMoving())
        {
            methods.Add("StartCombatFocus");
            positions.Add(pos);
            footholds.Add(null);
            moveTimes.Add(0f);
            focusActions.Add(new List<Action>());

            return this.FocusMoveTotalTime - this.FocusMoveCurTime + GetFocusMoveTotalTime(FocusMoveEndPos, pos, true);
        }
        else
        {
            m_lastAttackPos = pos;

            // Set before the raycast, so the method returns 0.1 when the ground is missed.
            FocusMoveTotalTime = 0.1f;
            RaycastHit hitinfo;
            Ray ray = this.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            if (Physics.Raycast(ray, out hitinfo, float.PositiveInfinity, 1 << Global.LAYER_GROUND))
            {
                Vector3 point = hitinfo.point;
                Vector3 displace = point - pos;
                displace.y = 0.0f;
                this.FocusBattleMove = true;
                this.FocusMoveStartPos = this.transform.position;
                // In PvE the move uses a battle position, the fixed BattleWheelScale zoom and a
                // one-second duration. Other modes snap to the nearest allowed position, zoom
                // fully in and use distance-based timing.
                if (SlgManager.IsInPvEMode())
                {
                    this.FocusMoveEndPos = cocControl != null ? cocControl.GetBattlePositionIgnoreAdjust(this.transform.position - displace) : this.transform.position - displace;
                    if (cocControl != null)
                    {
                        cocControl.SetWheelScale(BattleWheelScale);
                    }
                    this.FocusMoveCurTime = 0.0f;
                    this.FocusMoveTotalTime = 1.0f;    //战局记录镜头  延迟时间写死 1s
                }
                else
                {
                    this.FocusMoveEndPos = cocControl != null ? cocControl.GetNearestPosition(this.transform.position - displace) : this.transform.position - displace;
                    if (cocControl != null)
                    {
                        cocControl.SetWheelScaleToMin();
                    }
                    this.FocusMoveCurTime = 0.0f;
                    this.FocusMoveTotalTime = GetFocusMoveTotalTime(this.FocusMoveEndPos, this.FocusMoveStartPos, true);
                }
                this.FocusCHF = null;
            }
            return this.FocusMoveTotalTime;
        }
    }

    /// <summary>
    /// Kept as a separate name because queued entries dispatch by the string "StartCombatFocus".
    /// </summary>
    public float StartCombatFocus(Vector3 pos)
    {
        return this.StartNearFocus(pos);
    }

    /// <summary>
    /// Mirrors StartNearFocus but returns the wheel to DefaultWheelScale and records no attack
    /// position. It returns nothing, and queued calls give no time estimate.
    /// </summary>
    public void StartDefaultFocus(Vector3 pos)
    {
        if (this.IsAutoMoving())
        {
            methods.Add("StartDefaultFocus");
            positions.Add(pos);
            footholds.Add(null);
            moveTimes.Add(0f);
            focusActions.Add(new List<Action>());
        }
        else
        {
            RaycastHit hitinfo;
            Ray ray = this.camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            if (Physics.Raycast(ray, out hitinfo, float.PositiveInfinity, 1 << Global.LAYER_GROUND))
            {
                Vector3 point = hitinfo.point;
                Vector3 displace = point - pos;
                displace.y = 0.0f;
                this.FocusBattleMove = true;
                this.FocusMoveStartPos = this.transform.position;
                if (SlgManager.IsInPvEMode())
                {
                    this.FocusMoveEndPos = cocControl != null ? cocControl.GetDefaultWheelPositionIgnoreAdjust(this.transform.position - displace) : this.transform.position - displace;
                    if (cocControl != null)
                    {
                        cocControl.SetWheelScale(this.DefaultWheelScale);
                    }
                    this.FocusMoveCurTime = 0.0f;
                    this.FocusMoveTotalTime = 1.0f;    //战局记录镜头 延迟时间写死 1s
                }
                else
                {
                    this.FocusMoveEndPos = cocControl != null ? cocControl.GetDefaultWheelPosition(this.transform.position - displace) : this.transform.position - displace;
                    if (cocControl != null)
                    {
                        cocControl.SetWheelScale(this.DefaultWheelScale);
                    }
                    this.FocusMoveCurTime = 0.0f;
                    this.FocusMoveTotalTime = GetFocusMoveTotalTime(this.FocusMoveEndPos, this.FocusMoveStartPos, true);
                }
                this.FocusCHF = null;
            }
        }
    }

    /// <summary>
    /// Only the distance matters, so argument order is irrelevant. In self mode or at normal speed,
    /// distances under 1, under 5 and beyond take 0.1, 0.25 and 0.5 seconds, so a gap of 3 takes
    /// 0.25. Otherwise every move takes 1 second.
    /// </summary>
    private float GetFocusMoveTotalTime(Vector3 start, Vector3 end, bool isNormalSpeed)
    {
        float distance = Vector3.Distance(start, end);
        float ret = 0.1f;
        if (SlgManager.IsInSelfMode() || isNormalSpeed)
        {
            if (distance < 1.0f)
            {
                ret = 0.1f;
            }
            else if (distance < 5.0f)
            {
                ret = 0.25f;
            }
            else
            {
                ret = 0.5f;
            }
        }
        else
        {
            // slow down in BattleField and PvE mode
            ret = 1.0f;
        }
        return ret;
    }

    /// <summary>
    /// Acts only when there is no CocCameraControl. It backs the camera along its forward axis by
    /// the full wheel range; with zoomYAdjusting 10, MaxWheelScale 5 and forward.y -0.5 the camera
    /// moves 100 units and rises 50. It then records the maximum as the static wheel scale.
    /// </summary>
    public void SetDefaultWheelScaleToMax()
    {
        if (this.cocControl == null)
        {
            m_wheelScale = 0;
            this.transform.position += -this.transform.forward * this.zoomYAdjusting * (MaxWheelScale - m_wheelScale) / Mathf.Abs(this.transform.forward.y);
            m_wheelScale = MaxWheelScale;
        }
    }

    public void UpdateFootHoldNameScale()
    {
        if (this.cocControl != null)
        {
            this.cocControl.UpdateFootHoldNameScale();
        }
    }
}
