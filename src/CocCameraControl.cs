/*
 * Moves and zooms a camera transform from mouse, scroll-wheel and touch input, in either an SLG
 * map mode or a battle-scene mode, and keeps it inside limits taken from a bounds collider.
 * InitParam must run first, because it stores the camera, the mode and the limits that the other
 * methods read. Each frame a caller drives ProcessMouseZoom, ProcessMouseMove and
 * ProcessMouseMomentum. Drags and flings feed ProcessMove, which shifts the camera and then runs
 * the mode's bound check. In SLG mode the checks raycast the screen edges onto the edge layer and
 * push the camera back by any overshoot, while battle mode clamps the position directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class CocCameraControl
{
    /// <summary>
    /// Names the four screen edges; CountEdgePos turns each into the midpoint of that screen edge
    /// before raycasting.
    /// </summary>
    public enum BorderLine
    {
        LEFT,
        RIGHT,
        TOP,
        BOTTOM,
    }

    public enum Mode
    {
        SLG,
        BATTLE_SCENE,
    }

    /// <summary>
    /// Screen position from the previous drag frame; each held frame's pan is this minus the
    /// current point, in pixels.
    /// </summary>
    Vector2 LastMousePos;
    /// <summary>
    /// Ground or edge point hit when the press began; ProcessMouseFix measures drift against it for
    /// the whole drag, and it is not updated while the drag goes on.
    /// </summary>
    Vector3 PressMouseWorldPos;
    float mouseStartMoveTime;
    /// <summary>
    /// Finger positions the pinch ratio is measured against; they are reset after every applied
    /// zoom step, so each ratio is frame to frame.
    /// </summary>
    Vector2 ScaleLastTouchPos1 = Vector2.zero;
    Vector2 ScaleLastTouchPos2 = Vector2.zero;
    GameObject BoundsObj;
    GameObject EdgeObj;
    Transform CameraTran;
    /// <summary>
    /// After InitParam, GroundLeft is the largest x and GroundRight the smallest, so the x limits
    /// read as GroundRight &lt;= x &lt;= GroundLeft.
    /// </summary>
    float GroundLeft;
    float GroundRight;
    float GroundTop;
    float GroundBottom;
    float GroundForward;
    float GroundBack;
    float MinWheelScale = -1f;
    float MaxWheelScale = 5f;
    float MinNameScale = 23.5f;
    float MaxNameScale = 35f;
    float DefaultWheelScale;
    float m_wheelScale;
    /// <summary>
    /// World height change per wheel unit; the zoom shift is divided by the absolute value of
    /// forward.y so the vertical part comes out as exactly this times the change in scale.
    /// </summary>
    float zoomYAdjusting = 10f;
    /// <summary>
    /// Fling velocity; it is set on release and then decayed by ProcessMouseMomentum.
    /// </summary>
    Vector3 mMomentum = Vector3.zero;
    /// <summary>
    /// Holds at most the last five per-frame drag vectors, in screen pixels, with no deltaTime
    /// applied.
    /// </summary>
    List<Vector3> mouseTrack = new List<Vector3>();
    Mode selectMode;
    /// <summary>
    /// True once the start positions of the current two-finger pinch are captured; it goes back to
    /// false whenever fewer than two touches remain.
    /// </summary>
    bool isMouseZonnInited;
    float mouseHoldTime;
    #region Flag
    bool IsMouseMoveEnable;
    bool IsNeedScroll;  //拖曳過程中需要Smooth
    bool IsXDirector;
    #endregion

    /// <summary>
    /// Must be called before any other method. In SLG mode the z extents give GroundTop (smallest
    /// z) and GroundBottom (largest z). In battle mode GroundForward and GroundBack get the z
    /// range, and GroundTop and GroundBottom are built around center.y. The start scale becomes
    /// both the current scale and the default that the GetDefault helpers measure against.
    /// </summary>
    public void InitParam(Mode mode, Transform cameraTran, GameObject bounds, float MinZommScale, float MaxZoomScale, float startWheelScale, float zoomYOffset, float _minNameScale, float _maxNameScale)
    {
        CameraTran = cameraTran;
        BoundsObj = bounds;
        selectMode = mode;

        if (selectMode == Mode.SLG)
        {
            GroundLeft = BoundsObj.collider.bounds.center.x + BoundsObj.collider.bounds.extents.x;
            GroundRight = BoundsObj.collider.bounds.center.x - BoundsObj.collider.bounds.extents.x;
            GroundTop = BoundsObj.collider.bounds.center.z - BoundsObj.collider.bounds.extents.z;
            GroundBottom = BoundsObj.collider.bounds.center.z + BoundsObj.collider.bounds.extents.z;
        }
        else
        {
            GroundLeft = BoundsObj.collider.bounds.center.x + BoundsObj.collider.bounds.extents.x;
            GroundRight = BoundsObj.collider.bounds.center.x - BoundsObj.collider.bounds.extents.x;
            GroundTop = BoundsObj.collider.bounds.center.y + BoundsObj.collider.bounds.extents.z;
            GroundBottom = BoundsObj.collider.bounds.center.y - BoundsObj.collider.bounds.extents.z;
            GroundForward = BoundsObj.collider.bounds.center.z - BoundsObj.collider.bounds.extents.z;
            GroundBack = BoundsObj.collider.bounds.center.z + BoundsObj.collider.bounds.extents.z;
        }
        MinWheelScale = MinZommScale;
        MaxWheelScale = MaxZoomScale;
        DefaultWheelScale = startWheelScale;
        m_wheelScale = startWheelScale;
        zoomYAdjusting = zoomYOffset;
        MinNameScale = _minNameScale;
        MaxNameScale = _maxNameScale;
    }
    #region Mouse Zoom
    /// <summary>
    /// Returns true only when a zoom step was applied this frame. A positive wheel value raises the
    /// scale and moves the camera backward along its view direction. After the step, the mode's
    /// bound check runs so the zoom cannot expose space outside the limits.
    /// </summary>
    public bool ProcessMouseZoom()
    {
        //Touch的zoom特殊處理
        if (Input.touchCount >=2)
        {
            // Captures the finger positions only on the first frame of a pinch, so the first ratio
            // compares against where the pinch began.
            if (!isMouseZonnInited)
            {
                ScaleLastTouchPos1 = GameInput.GetMousePoint(0);
                ScaleLastTouchPos2 = GameInput.GetMousePoint(1);
                isMouseZonnInited = true;
            }            
        }
        else {
            isMouseZonnInited = false;
        }

        float wheelScroll = 0;
        // Negated so that scrolling the wheel forward lowers the scale.
        wheelScroll -= Input.GetAxis("Mouse ScrollWheel");

        if (Input.touchCount >= 2)
        {
            // During a pinch the wheel input is discarded and only the finger distance counts.
            wheelScroll = 0;
            if (GameInput.OnHeld(0) && GameInput.OnHeld(1))
            {
                var newTouchPos1 = GameInput.GetMousePoint(0);
                var newTouchPos2 = GameInput.GetMousePoint(1);

                float newDistance = Vector2.Distance(newTouchPos2, newTouchPos1);
                float oriDistance = Vector2.Distance(this.ScaleLastTouchPos2, ScaleLastTouchPos1);
                // Spreading the fingers lowers the scale. Example: the distance goes from 100 to
                // 120 pixels, so wheelScroll = -2 * (1.2 - 1) = -0.4.
                wheelScroll = -2* (newDistance / oriDistance - 1);
              
                
            }

        }
         

        // The range test reads the scale before this step; SetWheelScaleWithPos clamps the new
        // value, so the scale stays inside [Min, Max].
        if (wheelScroll != 0 && (m_wheelScale <= MaxWheelScale && m_wheelScale >= MinWheelScale))
        {
            SetWheelScaleWithPos(wheelScroll + m_wheelScale);

            if (selectMode == Mode.SLG)
                ProcessAllEdgeBoundsLimit(CameraTran);
            else
                ProcessBattleSceneBoundsLimit(CameraTran);

            //更新缩放之前Touch Sacle后的结果
            if (Input.touchCount >= 2)
            {
                // Rebases the pinch on this frame's positions, so the next step measures only
                // further finger movement.
                ScaleLastTouchPos1 = Input.GetTouch(0).position;
                ScaleLastTouchPos2 = Input.GetTouch(1).position;
            }

            return true;
        }
        return false;
    }

    public float GetWheelScale() {
        return m_wheelScale;
    }

    public void SetWheelScale(float scale)
    {
        m_wheelScale = scale;
        UpdateFootHoldNameScale();
    }

    /// <summary>
    /// Maps the wheel scale linearly onto the name-label scale, and only on the new city map with
    /// an active SlgGame. Example: wheel range -1..5, name range 23.5..35, wheel at 2: |2 - (-1)| /
    /// 6 = 0.5, so the label scale is 23.5 + 0.5 * 11.5 = 29.25.
    /// </summary>
    public void UpdateFootHoldNameScale()
    {
        if (SlgManager.IsNewCityMap() && SlgGame.Active != null)
        {
            float newScaleNum = Mathf.Abs(m_wheelScale - MinWheelScale);
            float oriNum = MaxWheelScale - MinWheelScale;
            float originDistance = MaxNameScale - MinNameScale;
            float destScale = MinNameScale + (newScaleNum / oriNum) * originDistance;
            SlgGame.Active.UpdateFootholdNameScale(destScale);
        }
    }

    public void SetWheelScaleWithPos(float scale)
    {
        if (scale >= MaxWheelScale)
        {
            scale = MaxWheelScale;
        }
        else if (scale <= MinWheelScale)
        {
            scale = MinWheelScale;
        }
        // Moves the camera by the clamped change only. Example: zoomYAdjusting 10, forward.y -0.5,
        // scale rising by 1: the camera backs 20 units along its view direction, which raises it
        // by 10.
        CameraTran.position += (-CameraTran.forward) * zoomYAdjusting * (scale - m_wheelScale) / Mathf.Abs(CameraTran.forward.y);
        SetWheelScale(scale);
    }
    /// <summary>
    /// Sets only the field; it neither moves the camera nor refreshes the name scale.
    /// </summary>
    public void SetWheelScaleToMin() 
    {
        m_wheelScale = MinWheelScale;
    }
   
    /// <summary>
    /// Unlike the other helpers, this one applies no zoomYAdjusting factor to the offset.
    /// </summary>
    public Vector3 GetBattlePositionIgnoreAdjust(Vector3 pos)
    {
        return pos + CameraTran.forward * (m_wheelScale - SlgCameraControl.BattleWheelScale) / Mathf.Abs(CameraTran.forward.y);
    }
    public Vector3 GetDefaultWheelPositionIgnoreAdjust(Vector3 pos)
    {
        return pos + CameraTran.forward  * (m_wheelScale - DefaultWheelScale) / Mathf.Abs(CameraTran.forward.y);
    }
    /// <summary>
    /// Undoes the SetWheelScaleWithPos shift between MinWheelScale and the current scale, giving
    /// where pos would sit at the closest zoom.
    /// </summary>
    public Vector3 GetNearestPosition(Vector3 pos)
    {
        return pos + CameraTran.forward * zoomYAdjusting * (m_wheelScale - MinWheelScale) / Mathf.Abs(CameraTran.forward.y);
    }

    public Vector3 GetDefaultWheelPosition(Vector3 pos)
    {
        return pos + CameraTran.forward * zoomYAdjusting* (m_wheelScale - DefaultWheelScale) / Mathf.Abs(CameraTran.forward.y);
    }
    #endregion
    #region Move Limit
    //戰場無法Scroll所以直接判斷
    public void ProcessBattleSceneBoundsLimit(Transform tran)
    {
        Vector3 lookAtPosition = tran.position;
        // Clamps each axis separately, so a position outside the bounds lands on the nearest face
        // of the box.
        if (lookAtPosition.x < GroundRight)
        {
            lookAtPosition.x = GroundRight;
        }
        if (lookAtPosition.x > GroundLeft)
        {
            lookAtPosition.x = GroundLeft;
        }
        if (lookAtPosition.y > GroundTop)
        {
            lookAtPosition.y = GroundTop;
        }
        if (lookAtPosition.y < GroundBottom)
        {
            lookAtPosition.y = GroundBottom;
        }
        if (lookAtPosition.z < GroundForward)
        {
            lookAtPosition.z = GroundForward;
        }
        if (lookAtPosition.z > GroundBack)
        {
            lookAtPosition.z = GroundBack;
        }

        tran.position = lookAtPosition;
    }
    //SLG場景由於Map並不一定與Camera畫面同比例，所以即使失去邊界判斷點，依然判定可縮小，將地圖外露
    //以過去GrounLeft與GroundRight向量差做判斷，所以單象限是不行的，需補上象限把兩個象限分別判斷
    //讓Camera Position在包含象限情況下只要有最低限度就可以
    public void ProcessAllEdgeBoundsLimit(Transform tran)
    {
        Vector3 countPos = Vector3.zero;
        Vector3 AdjustVector = Vector3.zero;
        CountEdgePos(BorderLine.LEFT, out countPos);
        // A ray through the left screen edge that meets the edge layer beyond GroundLeft gives the
        // overshoot. Example: hit x 105, GroundLeft 100, so the camera moves -5 on x.
        if (countPos.x > GroundLeft)
        {
           AdjustVector.x = countPos.x - GroundLeft;
        }
        // On each axis the second check overwrites the first when both fire, so RIGHT wins over
        // LEFT and BOTTOM wins over TOP.
        CountEdgePos(BorderLine.RIGHT, out countPos);
        if (countPos.x < GroundRight)
        {
           AdjustVector.x = countPos.x - GroundRight;
        }
        CountEdgePos(BorderLine.TOP, out countPos);        
        if (countPos.z < GroundTop)
        {
           AdjustVector.z = countPos.z - GroundTop;
        }
        CountEdgePos(BorderLine.BOTTOM, out countPos);        
        if (countPos.z > GroundBottom)
        {
           AdjustVector.z = countPos.z - GroundBottom;
        }

        tran.position -= AdjustVector;
    }
    //SLG場景由Camera的位置決定，所以用camera的單方向有無到Edge為主
    public void ProcessEdgeBoundsLimit(Transform tran,float xDirctor,float yDirctor)
    {
        Vector3 countPos = Vector3.zero;
        Vector3 AdjustVector = Vector3.zero;
        // Tests only the edges the move heads toward. The direction values are the negated track,
        // so a negative xDirctor means the camera moved toward smaller x and meets the RIGHT
        // limit.
        if (xDirctor > 0)
        {
            CountEdgePos(BorderLine.LEFT, out countPos);
            if (countPos.x > GroundLeft)
            {
                AdjustVector.x = countPos.x - GroundLeft;
            }
        }
        if(xDirctor<0)
        {
            CountEdgePos(BorderLine.RIGHT, out countPos);
            if (countPos.x < GroundRight)
            {
                AdjustVector.x = countPos.x - GroundRight;
            }
        }
        if (yDirctor < 0)
        {
            CountEdgePos(BorderLine.TOP, out countPos);
            if (countPos.z < GroundTop)
            {
                AdjustVector.z = countPos.z - GroundTop;
            }
        }
        if (yDirctor > 0)
        {
            CountEdgePos(BorderLine.BOTTOM, out countPos);
            if (countPos.z > GroundBottom)
            {
                AdjustVector.z = countPos.z - GroundBottom;
            }
        }
        tran.position -= AdjustVector;
    }

    #endregion
    #region MouseMove
    /// <summary>
    /// In battle mode x and z are swapped before storing, so the averaged momentum is already in
    /// battle axes.
    /// </summary>
    void AddMouseTrack(Vector3 track)
    {
        if (selectMode == Mode.BATTLE_SCENE)
        {
            Vector3 fixTrack = track;
            track.x = fixTrack.z;
            track.z = fixTrack.x;
        }
        //紀錄拖曳5次，取平均向量為動量
        if (mouseTrack.Count < 5)
        {
            mouseTrack.Add(track);
        }
        else
        {
            // Drops the oldest entry to keep the window at five.
            mouseTrack.RemoveAt(0);
            mouseTrack.Add(track);
        }
    }

    public void ClearMouseTrack()
    {
        mouseTrack.Clear();
    }

    public void ClearMouseMomentum()
    {
        mMomentum = Vector3.zero;
    }

    Vector3 CountMouseTrackMomentum()
    {
        Vector3 momentum = Vector3.zero;
        for (int i = 0; i < mouseTrack.Count; i++)
        {
            momentum += mouseTrack[i];
        }
        // Divides by the entry count, so it expects at least one recorded drag frame.
        momentum /= mouseTrack.Count;
        return momentum;
    }

    /// <summary>
    /// Runs only while no finger is down. NGUI's SpringDampen shrinks mMomentum through the ref and
    /// yields this frame's step, until the magnitude drops under 0.01 and scrolling stops.
    /// </summary>
    public void ProcessMouseMomentum()
    {
        if (Input.touchCount <= 0)
        {
            if (IsNeedScroll)
            {
                if (mMomentum.magnitude > 0.01f)
                {
                    Vector3 fixMomentum = NGUIMath.SpringDampen(ref mMomentum, 9f, Time.deltaTime);
                    ProcessMove(fixMomentum, -fixMomentum.x, -fixMomentum.z, true, true);
                }
                else
                {
                    IsNeedScroll = false;
                }
            }
        }
    }

    /// <summary>
    /// Runs nothing while the pointer is over NGUI, which leaves drag disabled. A press that misses
    /// the ground or edge layer recentres SlgCameraControl.Active on the origin instead of
    /// recording a press point. Either way, momentum, scroll, track and hold time are reset for a
    /// new drag.
    /// </summary>
    public void DoMousePerssed()
    {
        //取游標Trigger 點
        IsMouseMoveEnable = false;
        if (GlobalFunction.IsInNguiArea() == false) //do nothing if mouse on NGUI
        {
            LastMousePos = GameInput.GetMousePoint(0);

            RaycastHit hit;
            Ray ray = CameraTran.camera.ScreenPointToRay(LastMousePos);
            // SLG drags are anchored on the ground layer and battle drags on the edge layer.
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, selectMode == Mode.SLG ? 1 << Global.LAYER_GROUND : 1 << Global.LAYER_EDGE))
            {
                PressMouseWorldPos = hit.point;
            }
            else if (SlgCameraControl.Active)
            {
                SlgCameraControl.Active.FocusPosImmediate(Vector3.zero);
            }

            mMomentum = Vector3.zero;
            mouseStartMoveTime = Time.realtimeSinceStartup;
            IsMouseMoveEnable = true;
            IsNeedScroll = false;
            ClearMouseTrack();
            mouseHoldTime = 0;
        }
    }


    public void ProcessMouseMove()
    {
        // A pinch cancels panning, so two fingers only zoom.
        if (Input.touchCount >= 2) { IsMouseMoveEnable = false; return; }

        if (GameInput.OnPressed(0))
        {
            DoMousePerssed();
            
        }else if (GameInput.OnHeld(0))
        {
            if (IsMouseMoveEnable)
            {
                Vector2 mousePos = GameInput.GetMousePoint(0);
                // Pixel delta inverted so the view follows the finger; screen y becomes world z.
                Vector2 moveVector = LastMousePos - mousePos;
                Vector3 Track = new Vector3(moveVector.x, 0, moveVector.y);
                AddMouseTrack(Track);

                // The track is recorded before scaling by deltaTime, so the momentum window holds
                // pixels per frame.
                Track *= Time.deltaTime;
                if (selectMode == Mode.BATTLE_SCENE)
                {
                    var fixTrack = Track;                    
                    Track.x = fixTrack.z;
                    Track.z = fixTrack.x;
                }
                // Drag steps are speed-clamped in ProcessMove, while the ProcessMouseFix pass that
                // follows is not clamped.
                ProcessMove(Track, -Track.x, -Track.z, true, false);
                LastMousePos = GameInput.GetMousePoint(0);

                ProcessMouseFix();
                mouseHoldTime += Time.deltaTime;

                if (SlgCameraControl.Active != null) {
                    SlgCameraControl.Active.ClearFollowTarget();
                }
            }
            else
            {
                // A held pointer with drag disabled, for example after a press over NGUI, retries
                // the press each frame until it lands off the UI.
                DoMousePerssed();
            }
        }
        else if (GameInput.OnReleased(0))
        {
            LastMousePos = GameInput.GetMousePoint(0);
            IsMouseMoveEnable = false;
            mMomentum = CountMouseTrackMomentum();
            // A fling needs an average above 5 pixels per frame and a drag held longer than 0.5
            // seconds; the momentum is then scaled to world units by deltaTime.
            if (mMomentum.magnitude>5f&& mouseHoldTime > 0.5f)
            {
               
                mMomentum *= Time.deltaTime;
                IsNeedScroll = true;
            }
            else
            {
                IsNeedScroll = false;
            }
            // Battle mode never flings.
            if (selectMode == Mode.BATTLE_SCENE)
            {
                IsNeedScroll = false;
            }
            ClearMouseTrack();
        }
    }
    //鏡頭距離改變,原本設定移速屆時NGUI錯誤,使用Press到當前長度再次確認突出的移動量來修正
    public void ProcessMouseFix()
    {
        if (GameInput.OnHeld(0))
        {
            Vector2 mousePos = GameInput.GetMousePoint(0);

            Vector3 worldPos = Vector3.zero;
            RaycastHit hit;
            Ray ray = CameraTran.camera.ScreenPointToRay(mousePos);
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, selectMode == Mode.SLG ? 1 << Global.LAYER_GROUND : 1 << Global.LAYER_EDGE))
            {
                worldPos = hit.point;

                // Height is dropped, so the correction pans only on the ground plane and pulls the
                // hit under the cursor back toward the pressed point.
                Vector3 moveVector = worldPos - PressMouseWorldPos;
                moveVector.y = 0;

                Vector3 Track = new Vector3(moveVector.x, 0, moveVector.z);
                ProcessMove(Track, -Track.x, -Track.z, false, false);

            }
        }
    }
    #endregion
    /// <summary>
    /// Subtracts the vector from the camera position; xFix and yFix only choose which SLG edges are
    /// checked.
    /// </summary>
    void ProcessMove(Vector3 fixVecotr, float xFix, float yFix, bool IsNeedSpeedFix, bool IsScroll)
    {

        float xpos = CameraTran.position.x;
        float ypos = CameraTran.position.z;


        // Per-frame pan caps shrink as the resolution ratio grows. Example: ratio 1 gives ±0.4 for
        // drags and ±0.6 for flings on each axis.
        float vectorXFix = 0.4f * (1f / GlobalFunction.GetRealResolutionWidthRatio());
        float vectorZFix = 0.4f * (1f / GlobalFunction.GetRealResolutionHightRatio());

        float vectorXFix2 = 0.6f / GlobalFunction.GetRealResolutionWidthRatio();
        float vectorZFix2 = 0.6f / GlobalFunction.GetRealResolutionHightRatio();

        if (IsNeedSpeedFix)
        {
            if (IsScroll == false)
            {
                fixVecotr.x = Mathf.Clamp(fixVecotr.x, -vectorXFix, vectorXFix);
                fixVecotr.z = Mathf.Clamp(fixVecotr.z, -vectorZFix, vectorZFix);
            }
            else
            {
                fixVecotr.x = Mathf.Clamp(fixVecotr.x, -vectorXFix2, vectorXFix2);
                fixVecotr.z = Mathf.Clamp(fixVecotr.z, -vectorZFix2, vectorZFix2);
            }
        }

        CameraTran.position -= fixVecotr;
         
		if(selectMode == Mode.SLG)
			ProcessEdgeBoundsLimit(CameraTran,xFix, yFix);
		else
			ProcessBattleSceneBoundsLimit(CameraTran);
    }


    /// <summary>
    /// True when the ray through the midpoint of the chosen screen edge meets the ground layer.
    /// </summary>
    bool CheckBorderline(BorderLine type)
    {
        Vector3 pos = Vector3.zero;
        switch (type)
        {
            case BorderLine.LEFT:
                pos = new Vector3(0, Screen.height / 2, 0);
                break;
            case BorderLine.RIGHT:
                pos = new Vector3(Screen.width, Screen.height / 2, 0);
                break;
            case BorderLine.TOP:
                pos = new Vector3(Screen.width / 2, 0, 0);
                break;
            case BorderLine.BOTTOM:
                pos = new Vector3(Screen.width / 2, Screen.height, 0);
                break;
        }
        RaycastHit hit;
        Ray ray = CameraTran.camera.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << Global.LAYER_GROUND))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the edge-layer hit point for the chosen screen-edge midpoint, with pos left at the
    /// origin on a miss. In Unity screen space y = 0 is the bottom, so TOP uses Screen.height.
    /// </summary>
    bool CountEdgePos(BorderLine type,out Vector3 pos)
    {
        Vector3 testPos = Vector3.zero;
        pos = Vector3.zero;
        switch (type)
        {
            case BorderLine.LEFT:
                testPos = new Vector3(0, Screen.height / 2, 0);
                break;
            case BorderLine.RIGHT:
                testPos = new Vector3(Screen.width, Screen.height / 2, 0);
                break;
            case BorderLine.TOP:
                testPos = new Vector3(Screen.width / 2, Screen.height, 0);
                break;
            case BorderLine.BOTTOM:
                testPos = new Vector3(Screen.width / 2, 0, 0);
                break;
        }

        RaycastHit hit;
        Ray ray = CameraTran.camera.ScreenPointToRay(testPos);
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << Global.LAYER_EDGE))
        {
            pos = hit.point;
            return true;
        }
        return false;
    }
}
