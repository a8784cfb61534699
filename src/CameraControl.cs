/*
 * Moves and aims the attached camera in one of three modes held in m_controlMode. Start scales the
 * button rectangles from an 800 by 480 layout and records the starting angles and position. When a
 * collision object is set, Start also builds a CocCameraControl for drag, zoom and momentum in
 * global mode. Update applies global angles, nudges object-mode follow angles or slides toward a
 * hero, and LateUpdate then places the camera around a followed object. SetLookAtHero saves the
 * mode and target that ResetCamera restores.
 */
using UnityEngine;
using System;

public class CameraControl:MonoBehaviour{

	public bool IsDebug = false;

	#region 摄像机移动控制
	public enum ControlMode{
		GLOBLE,
		OBJECT,
		HERO,
	}

	/// <summary>
	/// The default value of an enum is its first member, so the camera starts in GLOBLE mode.
	/// </summary>
	private ControlMode m_controlMode = new ControlMode();
	
	private int buttonW;
	private int buttonH;

	private float GlobleRotationX;
	private float GlobleRotationY;
	private float GlobleRotationZ;

	private float FollowRotationX = 20;
	private float FollowRotationY;
	private float FollowRotationZ;
	private float FollowHeight;

	private float HeroCameraSpeed = 5;
	private float OffsetHeroX = -6;
	private float OffsetHeroZMin = 20;
	private float OffsetHeroZMax = 25;
	/// <summary>
	/// Drives LateUpdate's object follow: -1 idle, 0 approaching the target with damping, 1 locked
	/// to the angles and height captured when the approach settled.
	/// </summary>
	private int FollowState = -1;

	private Vector3 LastGloblePos = Vector3.zero;
	private Quaternion LastGlobleRotation = Quaternion.identity;
	
	private Rect MoveLeftRect;
	private Rect MoveRightRect;
	private Rect MoveForwardRect;
	private Rect MoveBackRect;
	private Rect MoveSelfForwardRect;
	private Rect MoveSelfBackRect;
	private Rect ChangeModeRect;
	
	private Rect RotationLeftRect;
	private Rect RotationRightRect;
	private Rect RotationUpRect;
	private Rect RotationDownRect;

	private Transform followGameObjTr;
	
	private Vector2 LastMousePos;
	private Vector2 m_lastTouchPos1 = Vector2.zero;
	private Vector2 m_lastTouchPos2 = Vector2.zero;
	
	private ControlMode m_lastControlMode = new ControlMode();
	private Transform m_lastFollowGameObjTr;
	private float widthStandard = 800f;
	private float heightStandard = 480f;
	private float xUnit = 1f;
	private float yUnit = 1f;

	[HideInInspector] public Vector3 m_InitCameroPos = Vector3.zero;
	// 滑轮值
	private float m_wheelScale = 0f;
	
	public float MinWheelScale = 0f;
	public float MaxWheelScale = 2f;
	public float MinNameScale = 23.5f;
	public float MaxNameScale = 35f;
	
	private string m_showlog = string.Empty;

	#endregion
	public bool IsHaveMoveLimit = false;
	
	private float accum = 0f;
	private float frames = 0f;
	private float timeleft;
	private float updateInterval = 0.5F;
	
	public static CameraControl Active;
	
	private CocCameraControl cocControl = null;

	public GameObject CameraColiision; 
	public bool IgnoreControl = false;
	private bool m_isAboutToSelect = false;

	public static bool IsHideGui = false;
	
	
	void Start ()
	{
		timeleft = updateInterval;
		// Scale against an 800 by 480 layout: on a 1600 by 960 screen xUnit and yUnit are 2, so
		// buttonW is 400 and buttonH 50, and each side button is 200 by 100.
		xUnit = Screen.width / widthStandard * xUnit;
		yUnit = Screen.height / heightStandard * yUnit;
		buttonW = (int)(xUnit * 200);
		buttonH = (int)(yUnit * 25);
		// GUI rectangles measure y from the top, so these stack down the right edge while the
		// rotation buttons stack down the left edge.
		MoveLeftRect = new Rect(Screen.width - buttonW/2, 0, buttonW/2, buttonH*2);
		MoveRightRect = new Rect(Screen.width - buttonW/2, buttonH*2, buttonW/2, buttonH*2);
		MoveForwardRect = new Rect(Screen.width - buttonW/2, buttonH*4, buttonW/2, buttonH*2);
		MoveBackRect = new Rect(Screen.width - buttonW/2, buttonH*6, buttonW/2, buttonH*2);
		MoveSelfForwardRect = new Rect(Screen.width - buttonW/2, buttonH*8, buttonW/2, buttonH*2);
		MoveSelfBackRect = new Rect(Screen.width - buttonW/2, buttonH*10, buttonW/2, buttonH*2);
		ChangeModeRect = new Rect(Screen.width/2 - buttonW/2, Screen.height-buttonH*2, buttonW, buttonH*2);
		
		RotationLeftRect = new Rect(0, buttonH*2, buttonW/2, buttonH*2);
		RotationRightRect = new Rect(0, buttonH*4, buttonW/2, buttonH*2);
		RotationUpRect = new Rect(0, buttonH*6, buttonW/2, buttonH*2);
		RotationDownRect = new Rect(0, buttonH*8, buttonW/2, buttonH*2);
		
		GlobleRotationX = transform.eulerAngles.x;
		GlobleRotationY = transform.eulerAngles.y;
		GlobleRotationZ = transform.eulerAngles.z;
		
		m_InitCameroPos = transform.position;
		
		Active = this;
		cocControl = null;
		
		// Without a collision object no CocCameraControl is made, and global mode then applies
		// only the stored angles, with no drag or zoom.
		if (cocControl == null && CameraColiision != null)
		{
			cocControl = new CocCameraControl();
			cocControl.InitParam(CocCameraControl.Mode.BATTLE_SCENE, transform, CameraColiision, MinWheelScale, MaxWheelScale, m_wheelScale, zoomYAdjusting, MinNameScale, MaxNameScale);
		}
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 ) {
			timeleft = updateInterval;
			accum = 0f;
			frames = 0f;
		}

        // While the skill state is shown, the pending drag track and momentum are cleared and no
        // mode runs, so a drag made then does not move the camera afterwards.
        if (BattleProcess.Active.IsShowSkillState())
        {
			if (cocControl != null)
			{
				cocControl.ClearMouseTrack();
				cocControl.ClearMouseMomentum();
			}
            return;
        }

		switch (m_controlMode)
		{
		case ControlMode.GLOBLE:
			// Reapplied every frame so the stored Globle angles, which the rotation buttons
			// change, set the view before input is processed.
			transform.eulerAngles = new Vector3(GlobleRotationX, GlobleRotationY, GlobleRotationZ);
			if (IsAboutToSelect)
			{
				return ;
			}
			else if (cocControl != null && IgnoreControl == false) 
			{
				cocControl.ProcessMouseMove();
				cocControl.ProcessMouseZoom();
				cocControl.ProcessMouseMomentum();
			}

			break;
		
		case ControlMode.OBJECT:
			// The else-if chain lets only one held area act per frame, by one degree per frame, so
			// the turn rate follows frame rate; LateUpdate applies these angles in FollowState 1.
			if (!IsHideGui && IsMouseInRect(RotationLeftRect))
			{
				FollowRotationY--;
			}
			else if (!IsHideGui && IsMouseInRect(RotationRightRect))
			{
				FollowRotationY ++;
			}
			else if (!IsHideGui && IsMouseInRect(RotationUpRect))
			{
				FollowRotationX   --;
			}
			else if (!IsHideGui && IsMouseInRect(RotationDownRect))
			{
				FollowRotationX ++;
			}			
			break;
			
		case ControlMode.HERO:
			if (followGameObjTr)
			{
				Vector3 targetPos = followGameObjTr.position;

				RaycastHit hit;
				// Screen coordinates start at the bottom left, so this ray passes through the
				// horizontal centre, 40 percent up the screen.
				Ray ray = camera.ScreenPointToRay(new Vector3(Screen.width /2 ,Screen.height * 40 / 100,0f));
				// If the ground layer is not hit, targetPos stays at the hero and the camera holds still.
				if(Physics.Raycast(ray,out hit,Mathf.Infinity, 1<< Global.LAYER_GROUND))
				{
					targetPos = hit.point; 
				}

				// Using the hero's height makes the offset horizontal, so the camera slides
				// without rising or sinking.
				targetPos.y = followGameObjTr.position.y;
				
				if (followGameObjTr)
				{
					Vector3 offset = (followGameObjTr.position - targetPos);
					
					// Covers a fraction of the gap each frame, so the ground under the aim point
					// eases toward the hero: a 2 unit offset with a 0.02 second frame moves the
					// camera 0.2 units.
					transform.position += offset * HeroCameraSpeed * Time.deltaTime;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Derives the wheel scale from height above the start: with start y 10 and zoomYAdjusting 4, y
	/// 16 gives 1.5, and y 20 gives 2.5, clamped to 2 by default.
	/// </summary>
	public void UpdatePosition(Vector3 pos)
	{
		transform.position = pos;
		
		m_wheelScale = (pos.y - m_InitCameroPos.y) / zoomYAdjusting;
		m_wheelScale = Mathf.Clamp(m_wheelScale, MinWheelScale, MaxWheelScale);
		if (cocControl != null)
		{
			cocControl.SetWheelScale(m_wheelScale);
		}
	}
	
	public bool IsAboutToSelect
	{
		get { return m_isAboutToSelect; }
		set { m_isAboutToSelect = value;}
	}
	
	public void UpdateCameraPos()
	{
		
	}
	
	/// <summary>
	/// Levels differ in height by zoomYAdjusting per step; m_zoom starts at Zoom1 and must match
	/// the camera's real level, because each move is relative to the current one.
	/// </summary>
	private enum Zoom
	{
		Zoom1,
		Zoom2,
		Zoom3
	};
	
	private Zoom m_zoom = Zoom.Zoom1;
	
	/// <summary>
	/// Moving along forward by k/|forward.y| changes height by exactly k: with forward.y -0.5 and
	/// zoomYAdjusting 4, one level is 8 units along the view and 4 units of height.
	/// </summary>
	public void Zoom1()
	{
		if (m_zoom != Zoom.Zoom1)
		{
			if (m_zoom == Zoom.Zoom2)
			{
				camera.transform.position -= -transform.forward * zoomYAdjusting/Mathf.Abs(transform.forward.y);
			}
			else if (m_zoom == Zoom.Zoom3)
			{
				camera.transform.position -= -transform.forward * zoomYAdjusting*2/Mathf.Abs(transform.forward.y);
			}

			m_zoom = Zoom.Zoom1;
		}
	}

	/// <summary>
	/// Rises one level from Zoom1, lowers one from Zoom3, and does nothing when already at Zoom2.
	/// </summary>
	public void Zoom2()
	{
		if (m_zoom != Zoom.Zoom2)
		{
           if (m_zoom == Zoom.Zoom1)
			{
                camera.transform.position += -transform.forward * zoomYAdjusting/Mathf.Abs(transform.forward.y);
			}
			else if (m_zoom == Zoom.Zoom3)
			{
                camera.transform.position -= -transform.forward * zoomYAdjusting/Mathf.Abs(transform.forward.y);
			}

			m_zoom = Zoom.Zoom2;
		}
	}

	public void Zoom3()
	{
		if (m_zoom != Zoom.Zoom3)
		{
           if (m_zoom == Zoom.Zoom1)
			{
                camera.transform.position += -transform.forward * zoomYAdjusting*2/Mathf.Abs(transform.forward.y);
			}
			else if (m_zoom == Zoom.Zoom2)
			{
                camera.transform.position += -transform.forward * zoomYAdjusting/Mathf.Abs(transform.forward.y);
			}

			m_zoom = Zoom.Zoom3;
		}
	}

   
	
	/*本地摄像机跟随Follow指定对象*/ 
	private float distance = 10.0f;
	private float height = 5.0f;
	private float heightDamping = 2.0f;
	private float rotationDamping = 3.0f;
	private float shapeRadius = 4f;
	public float cameraScrollSpeed = 5f;
	public float edgePercantage = 0.25f;
	public float zoomYAdjusting = 4f;
	void LateUpdate()
	{
		if (!followGameObjTr || m_controlMode == ControlMode.GLOBLE || m_controlMode == ControlMode.HERO)
		{
			return;			
		}
		
		if (FollowState == 0)
		{
			float wantedRotationAngle = followGameObjTr.eulerAngles.y;
			float wantedHeight = followGameObjTr.position.y + height;
			
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			// Each frame covers a share of the remaining gap set by damping times deltaTime, so
			// the approach slows as it closes and needs the tolerances below to end.
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			transform.position = followGameObjTr.position;

			transform.position -= currentRotation * Vector3.forward * distance;
			transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
	
			transform.LookAt (followGameObjTr);
			
			// Within 1 degree and 0.1 units the pose is captured; after that the camera no longer
			// follows the object's yaw or later height changes.
			if (Mathf.Abs(currentRotationAngle-wantedRotationAngle) < 1f && Mathf.Abs(currentHeight-wantedHeight) < 0.1f)
			{
				FollowRotationX = transform.eulerAngles.x;
				FollowRotationY = transform.eulerAngles.y;
				FollowRotationZ = transform.eulerAngles.z;
				FollowHeight = wantedHeight;
				FollowState = 1;
			}
		}
		else if (FollowState == 1)
		{	
		
			transform.position = followGameObjTr.position;
			
			// The follow angles, which the object-mode rotation areas may change, replace the
			// look-at, so the camera orbits at distance around the object's position.
			transform.eulerAngles = new Vector3(FollowRotationX, FollowRotationY, FollowRotationZ);
			
			transform.position -= transform.rotation * Vector3.forward * distance;
			transform.position = new Vector3(transform.position.x, FollowHeight, transform.position.z);
		}
	}
	private void OnGUI()
	{
	}
	
	
	/// <summary>
	/// On a press, casts up to 100 units from the main camera and takes the first Actor in the
	/// returned array, not necessarily the nearest; FollowState 0 restarts the damped approach.
	/// </summary>
	private void FllowActorProcess()
	{
        if (!IsHideGui)
        {
		    if (GameInput.OnPressed(0))
		    {
			    Ray ray = Camera.main.ScreenPointToRay(GameInput.GetMousePoint(0));
			    foreach(RaycastHit hit in Physics.RaycastAll(ray, 100f))
			    {
				    Actor actor = hit.collider.gameObject.GetComponent<Actor>();
				    if (actor)
				    {
					    Debug.Log(" Name: " + actor.gameObject.name);
					    followGameObjTr = actor.gameObject.transform;
					    FollowState = 0;
					    break;
				    }
			    }
		    }
		    if (GUI.Button(RotationLeftRect, "Rotat Left"))
		    {
			    GlobleRotationY--;
		    }
		    if (GUI.Button(RotationRightRect, "Rotat Right"))
		    {
			    GlobleRotationY ++;
		    }
		    if (GUI.Button(RotationUpRect, "Rotat Up"))
		    {
			    GlobleRotationX   --;
		    }
		    if (GUI.Button(RotationDownRect, "Rotat Down"))
		    {
			    GlobleRotationX ++;
		    }
		    // Restores the saved global pose, and FollowState -1 stops LateUpdate from placing the
		    // camera.
		    if (GUI.Button(ChangeModeRect, "GlobelCamera"))
		    {
			    transform.position = this.LastGloblePos;
			    transform.rotation = this.LastGlobleRotation;
			    followGameObjTr = null;
			    FollowState = -1;
			    m_controlMode = ControlMode.GLOBLE;
		    }
        }
	}
	
	private void GlobleGuiProcess()
	{
        if (!IsHideGui)
        {
		    if (GUI.Button(RotationLeftRect, "Rotat Left"))
		    {
			    GlobleRotationY--;
		    }
		    if (GUI.Button(RotationRightRect, "Rotat Right"))
		    {
			    GlobleRotationY ++;
		    }
		    if (GUI.Button(RotationUpRect, "Rotat Up"))
		    {
			    GlobleRotationX   --;
		    }
		    if (GUI.Button(RotationDownRect, "Rotat Down"))
		    {
			    GlobleRotationX ++;
		    }
        }
	}
	
	/// <summary>
	/// True only while button 0 is held over the rect; y is flipped because pointer positions count
	/// from the bottom: on a 480 high screen, pointer y 430 becomes 50.
	/// </summary>
	public bool IsMouseInRect(Rect rect)
	{
		if (GameInput.OnHeld(0))
		{
			Vector2 mousePoint = GameInput.GetMousePoint(0);
			mousePoint.y = Screen.height - mousePoint.y;
			if (rect.Contains(mousePoint))
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A null object is ignored and leaves the saved state alone; calling again in hero mode saves
	/// HERO as the previous mode, so ResetCamera then stays in hero mode.
	/// </summary>
	public void SetLookAtHero(GameObject heroObj)
	{
		if (heroObj != null)
		{
			m_lastControlMode = m_controlMode;
			m_lastFollowGameObjTr = followGameObjTr;

			followGameObjTr = heroObj.transform;
			m_controlMode = ControlMode.HERO;
		}
	}

	public void SetGlobal()
	{
		m_controlMode = ControlMode.GLOBLE;

	}
	
	public void ResetCamera()
	{
		followGameObjTr = m_lastFollowGameObjTr;
		m_controlMode = m_lastControlMode;
	}
	
	public bool IsHeroMode()
	{
		if (m_controlMode == ControlMode.HERO)
			return true;
		return false;
	}
	
	/// <summary>
	/// Passes the name on to BattleProcess.Active, which must exist when this runs.
	/// </summary>
	private void CameraAnimationOver(string animName)
	{
		BattleProcess.Active.CameraAnimationOver(animName);
	}
}
