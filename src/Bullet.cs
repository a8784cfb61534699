/*
 * Drives one projectile from spawn to removal. InitBullet reads the missile table row for its id
 * and sets the motion mode, target, tuning values and the layer filter used for collisions.
 * FixedUpdate then moves the bullet each physics step according to that mode, while Update counts
 * down its flight time and calls Explode when it runs out. OnTriggerEnter uses the penetration
 * setting to decide whether to call Hit, Explode and Destroy. Hit rolls dodge, may spawn one
 * rebound bullet toward a nearby actor not yet hit, and applies the hit skill behavior. Destroy
 * clears the actor data, so later Hit and Explode calls do nothing, and Update removes the object
 * once m_removeTime runs out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Movement goes through the attached rigidbody and collisions through the attached collider's
/// trigger callback. Ray bullets also use a LineRenderer in a child object and, if present, a
/// BoxCollider on this object.
/// </summary>
public class Bullet : MonoBehaviour
{
    //------------------------------------------
    public enum Type
    {
        /// <summary>
        /// Each value picks both a setup branch in InitBullet and a mover in FixedUpdate. Pairs
        /// share a mover: the two rectilinear kinds, the two parabola kinds, the two ray kinds, and
        /// TRACK_INERTIA_MOTION with TRACK_INERTIA_MOTION_MYSELF.
        /// </summary>
        NO_MOTION = 0,//无运动
        RECTILINEAR_MOTION = 1,//直线运动
        TRACK_NO_INERTIA_MOTION = 2,//追踪无惯性
        TRACK_INERTIA_MOTION = 3,//追踪有惯性
        PARABOLA_MOTION = 4,//抛物线
        TARGET_RECTILINEAR_MOTION = 5,//朝目标直线运动
        PARABOLA_MOTION_NO_TARGET = 6,//无目标抛物线运动
        RAY_MOTION = 7,						//射线型
        RAY_MOTION_NO_TARGET = 8,						//无目标射线型
        TRACK_INERTIA_MOTION_MYSELF = 9,//追踪自己
    }

    //------------------------------------------

    public GameObject m_DestroyMesh;
    /// <summary>
    /// Sound names passed to the sound manager: BornSound at the end of InitBullet, HitSound in
    /// Hit, DestoySound in Explode.
    /// </summary>
    public string BornSound = string.Empty;
    public string HitSound = string.Empty;
    public string DestoySound = string.Empty;
    /// <summary>
    /// Grace period in seconds between Destroy and removal of the whole GameObject, counted down in
    /// Update. The bullet stays visible (except m_DestroyMesh) while it runs.
    /// </summary>
    public float m_removeTime = 0.5f;
    private Type m_type;

    private int m_skillBulletId;
    /// <summary>
    /// Read in OnTriggerEnter. 0 hits, explodes and stops; 2 hits and stops without exploding; any
    /// other value keeps flying through targets.
    /// </summary>
    private int m_Penetrate;
    /// <summary>
    /// Remaining flight seconds, counted down in UpdateFlyTime. m_maxFlyTime keeps the starting
    /// value for GetMaxFlyTime.
    /// </summary>
    private float m_flyTime;
    private float m_maxFlyTime = 1.0f;
    private float m_Speed;
    private int m_hitBehaviorId;
    private int m_explodeBehaviorId;
    private ActorData m_data;
    public Actor m_targetActor;
    /// <summary>
    /// Aim point for parabola and ray modes. For parabolas its y is forced to -1, and
    /// m_targetDistance is the horizontal distance measured at launch.
    /// </summary>
    private Vector3 m_targetPos;
    private float m_targetDistance;

    /// <summary>
    /// Maximum pitch in degrees added above the line to the target in UpdateParabolaMotion.
    /// Overwritten from table parameter 0 for both parabola modes.
    /// </summary>
    private float m_ParabolaAngle = 45.0f;  //投掷抛物角度参数

    /// <summary>
    /// Filled by GlobalFunction.FindCheckLayer from the hit behavior's target setting, or from the
    /// explode behavior's if there is no hit behavior. Tested against each collider's layer in
    /// OnTriggerEnter.
    /// </summary>
    private int checkLayer;
    /// <summary>
    /// Set only at the end of InitBullet. Until then OnTriggerEnter ignores every contact,
    /// including when the table lookup fails and InitBullet returns early.
    /// </summary>
    private bool isInit = false;

    /// <summary>
    /// Slerp rate for the tracking modes. Multiplied by the fixed step, so it is a fraction of the
    /// remaining turn per physics step, not degrees per second.
    /// </summary>
    private float m_rotationSpeed;
    /// <summary>
    /// Set by Destroy. It stops movement in FixedUpdate and the flight timer in Update, and it
    /// switches Update to the removal countdown.
    /// </summary>
    private bool m_isRemove = false;

	private LineRenderer m_LineRender = null;
    private GameObject m_sendNode = null;
    /// <summary>
    /// Damage-over-time settings for NO_MOTION: the interval comes from table parameter 0 and the
    /// behavior id from parameter 1.
    /// </summary>
    private float m_dotInterval;
    private float m_dotTimer;
    private int m_dotSkillBehaviorId;
    /// <summary>
    /// Ground contacts are ignored until this drops below zero, which is 0.5 s after InitBullet.
    /// This keeps a bullet spawned at floor level from exploding at once.
    /// </summary>
    private float m_checkGroundCd = 0.5f;   //检查地板时间

    private int m_IsReboundShot = 0;  //是否为弹射子弹  1是弹射
    /// <summary>
    /// Rebounds still allowed in the chain. It is copied to each spawned rebound bullet after being
    /// decremented.
    /// </summary>
    private int m_ReboundCount = 0;   //弹射次数
    private int m_ReboundBehaviorId = 0;  //弹射技能Id
    /// <summary>
    /// Actors already hit by this bullet and by earlier bullets in its rebound chain. They are
    /// removed from the candidate list when a rebound target is chosen.
    /// </summary>
    private List<Actor> m_HitActorList = new List<Actor>();   //已击中的敌人
    /// <summary>
    /// Lets each bullet spawn at most one rebound bullet, even if it penetrates and hits again.
    /// </summary>
    private bool m_IsAlreadyRebound = false;  //是否已产生弹射

    /// <summary>
    /// Set when this bullet is a ray spawned by a ray rebound. Ray origins then use this
    /// transform's position instead of m_sendNode.
    /// </summary>
    private bool m_IsReboundRay = false;//是否弹射射线
    private bool m_hitMySelf = false;
	
	

	/// <summary>
	/// 初始化子弹
	/// </summary>
	/// <param name="accepter">接受攻击者</param>
	/// <param name="bulletId">子弹id</param>
	/// <param name="actorData">发送攻击者数据</param>
	/// <param name="type">子弹类型</param>
	/// <param name="Penetrate">子弹穿透类别</param>
	/// <param name="flyTime">子弹飞行时间</param>
	/// <param name="speed">子弹移动速度</param>
	/// <param name="hitSkillBehaviorId">子弹碰撞效果ID</param>
	/// <param name="explodeSkillBehaviorId">子弹爆炸效果ID</param>
    public void InitBullet(Actor accepter, int bulletId, ActorData actorData,
                            Type type,
                            int Penetrate,
                            float flyTime,
                            float speed,
                            int hitSkillBehaviorId,
                            int explodeSkillBehaviorId,
                            GameObject sendNode)
    {
        // Caller values are stored before the table lookup, so they are set even if the missile
        // row is missing. Everything after the lookup is then skipped, including isInit.
        m_skillBulletId = bulletId;
        m_type = type;
        m_Penetrate = Penetrate;
        m_flyTime = flyTime;
        m_maxFlyTime = flyTime;
        m_Speed = speed;
        m_hitBehaviorId = hitSkillBehaviorId;
        m_explodeBehaviorId = explodeSkillBehaviorId;
        m_data = actorData;
        m_sendNode = sendNode;
        // The missile row supplies rebound settings and the mode-specific parameters read by index
        // below.
        VelbeRio.Table.Tab_Missile tabdata = DataTables.GetMissileData(bulletId);
        if (tabdata == null)
        {
            return;
        }
        m_IsReboundShot = tabdata.IsReboundShot;
        m_ReboundCount = tabdata.ReboundCount;
        m_ReboundBehaviorId = tabdata.ReboundBehavior;
        // Clears the list of hit actors because the bullet starts a new flight. A rebound bullet
        // gets its chain's list afterwards from SetBulletReboundParam.
        m_HitActorList.Clear();
		//-------------------------------------------------------
		///找不到目标目标自转
		if(accepter != null && accepter.IsEmptyTarget){
			// A tracking bullet whose accepter reports an empty target becomes a straight shot
			// aimed at the accepter's position.
			if(type == Type.TRACK_NO_INERTIA_MOTION ||
			   type == Type.TRACK_INERTIA_MOTION )
			{
				m_type = Type.RECTILINEAR_MOTION;
				transform.LookAt(accepter.Position, Vector3.up);
				// Keeps only yaw and roll from LookAt, so the straight shot flies level instead of
				// diving or climbing toward the point.
				transform.eulerAngles = new Vector3(0.0f, transform.eulerAngles.y, transform.eulerAngles.z);

			
			}
		}
		//-------------------------------------------------------		
        if (m_hitBehaviorId > 0)
        {
            VelbeRio.Table.Tab_SkillBehavior dataBehavior = DataTables.GetSkillBehaviorData(m_hitBehaviorId);
            if (dataBehavior != null)
            {
                bool filter = false;
                // The filter flag is discarded; only checkLayer is kept for collision tests.
                GlobalFunction.FindCheckLayer(actorData.m_layer, ref filter, ref checkLayer, dataBehavior.Target);
            }
        }
        else if (m_explodeBehaviorId > 0)
        {
            VelbeRio.Table.Tab_SkillBehavior dataBehavior = DataTables.GetSkillBehaviorData(m_explodeBehaviorId);
            if (dataBehavior != null)
            {
                bool filter = false;
                GlobalFunction.FindCheckLayer(actorData.m_layer, ref filter, ref checkLayer, dataBehavior.Target);
            }
        }

        // The switch uses m_type, not type, so a tracking bullet turned rectilinear above takes
        // the rectilinear branch.
        switch (m_type)
        {
            case Type.NO_MOTION:
				{
					// The timer starts at the full interval, so the first tick comes one interval
					// after spawn, not on spawn.
					m_dotInterval = tabdata.GetParambyIndex(0);		//触发效果间隔
					m_dotTimer = m_dotInterval;
					m_dotSkillBehaviorId = (int)tabdata.GetParambyIndex(1);  //触发效果
				}
                break;
            case Type.RECTILINEAR_MOTION:
            case Type.TARGET_RECTILINEAR_MOTION:
                break;
            case Type.TRACK_NO_INERTIA_MOTION:
                // Tracking and parabola modes need an accepter; without one the bullet is
                // destroyed right away, and isInit and the born sound are skipped.
                if (accepter == null)
                {
                    Destroy();
                    return;
                }
                m_targetActor = accepter;
				{
					m_rotationSpeed = tabdata.GetParambyIndex(0);
				}
                break;
            case Type.TRACK_INERTIA_MOTION:
            case Type.TRACK_INERTIA_MOTION_MYSELF:
                if (accepter == null)
                {
                    Destroy();
                    return;
                }
                m_targetActor = accepter;
				{
                    m_rotationSpeed = tabdata.GetParambyIndex(0);
				}
                break;
            case Type.PARABOLA_MOTION:
                if (accepter == null)
                {
                    Destroy();
                    return;
                }
                if (accepter.gameObject.collider)
                    m_targetPos = accepter.gameObject.collider.bounds.center;
                else
                    m_targetPos = accepter.gameObject.transform.position;
                // The aim point is dropped to y = -1, while distances use only the horizontal
                // plane, with both y values set to 0.
                m_targetPos.y = -1;
                Vector3 myPos = transform.position;
                Vector3 targetPos = m_targetPos;
                myPos.y = targetPos.y = 0;
                m_targetDistance = Vector3.Distance(myPos, targetPos);
                m_ParabolaAngle = tabdata.GetParambyIndex(0);
                {
					
                    float dis = tabdata.GetParambyIndex(1);
                    // Enforces a minimum throw distance. With parameter 1 = 10 and a target 4
                    // units away, the aim point is moved 10 units out along the same direction.
                    if (m_targetDistance < dis)
                    {
                        Vector3 dir = targetPos - myPos;
                        // When the target is under 2 units away, the direction to it is too short
                        // to trust, so the owner's facing is used instead.
                        if (m_targetDistance < 2f && actorData.m_ownerActor != null)
                        {
                            dir = actorData.m_ownerActor.gameObject.transform.forward;
                        }

                        m_targetPos = transform.position + dir.normalized * dis;
                        m_targetPos.y = -1;
                        // Distance is now measured from the real 3D position to the point at y =
                        // -1, not on the flat plane used above.
                        m_targetDistance = Vector3.Distance(transform.position, m_targetPos);
                    }
                }
                break;
            case Type.PARABOLA_MOTION_NO_TARGET:
                {
					float MaxDis =  tabdata.GetParambyIndex(1);
					
                    // With no target, the landing point is parameter 1 units straight ahead of the
                    // spawn facing.
                    m_targetPos = transform.position + transform.forward * MaxDis;
                    m_targetPos.y = -1;
                    Vector3 myPos1 = transform.position; ;
                    Vector3 targetPos1 = m_targetPos;
                    myPos1.y = targetPos1.y = 0;
                    m_targetDistance = Vector3.Distance(myPos1, targetPos1);
                    m_ParabolaAngle = tabdata.GetParambyIndex(0);
                }
                break;
            case Type.RAY_MOTION:
            case Type.RAY_MOTION_NO_TARGET:
                // Both ray kinds share DoRayMotionInit, which is also called again for ray
                // rebounds.
                DoRayMotionInit(accepter);
                break;
            default:
                break;
        }

        GlobalFunction.GetSoundManager().PlaySoundEffect(BornSound, transform.position);
        // Arms collisions and resets removal state and ground cooldown, so a reused bullet starts
        // clean.
        isInit = true;
        m_isRemove = false;
        m_checkGroundCd = 0.5f;

    }

    public void DoRayMotionInit(Actor accepter)
    {
        // Reads the missile row again because this method is also called from
        // SetBulletReboundRayMotionParam, outside InitBullet.
        VelbeRio.Table.Tab_Missile tabdata = DataTables.GetMissileData(m_skillBulletId);
        if (tabdata == null)
        {
            return;
        }
        m_targetActor = accepter;
		// With no accepter the ray has a fixed length, from table parameter 0, straight along the
		// current facing.
		if(accepter == null)
		{
			float rayLength = tabdata.GetParambyIndex(0);

			m_targetPos = transform.position + transform.forward * rayLength;
			m_targetDistance = rayLength;
		}
		else
		{	
			m_targetActor = accepter;
			// Aim-point order: the actor's hit node, then its collider bounds centre, then its
			// transform position. The tracking and ray movers use the same order.
			GameObject hitObj = accepter.m_animationViewer.GetNodeObjByName(Global.NodeHit);
			if(hitObj != null)
			{
				m_targetPos = hitObj.transform.position;
			}
			else if(accepter.gameObject.collider)
			{
				m_targetPos = accepter.gameObject.collider.bounds.center;
			}
			else
			{
				m_targetPos = accepter.gameObject.transform.position;
			}

			Vector3 callPos = Vector3.zero;
            // Ray origin: this bullet for rebound rays, otherwise the send node, which must exist
            // for non-rebound rays with a target.
            if (m_IsReboundRay)
                callPos = this.transform.position;
            else
                callPos = m_sendNode.transform.position;
			Vector3 dir = (m_targetPos - callPos).normalized;
            // Faces the ray toward its target so the BoxCollider stretched along local z in
            // DrawLineRender lies along the beam.
            this.transform.rotation = Quaternion.LookRotation(dir);
		}

        // Draws the beam once right away, so it shows before the first FixedUpdate.
        m_LineRender = gameObject.GetComponentInChildren<LineRenderer>();
        DrawLineRender();
    }

    public void SetBulletReboundParam(Bullet newBullet)
    {
        if (newBullet != null)
        {
            // Copies the already decremented rebound count, so the chain ends once the count
            // reaches 0. With count 3, three rebound bullets are spawned one after another.
            newBullet.m_IsReboundShot = m_IsReboundShot;
            newBullet.m_ReboundCount = m_ReboundCount;

            // The new bullet gets its own list holding the same actors, so later additions on
            // either bullet don't affect the other.
            newBullet.m_HitActorList.Clear();
            for (int i = 0; i < m_HitActorList.Count; i++)
            {
                newBullet.m_HitActorList.Add(m_HitActorList[i]);
            }
        }
    }

    public void SetBulletReboundRayMotionParam(Bullet newBullet)
    {
        // Must be set before DoRayMotionInit so the new ray starts at the new bullet's own
        // position rather than at a send node.
        newBullet.m_IsReboundRay = true;
        newBullet.DoRayMotionInit(newBullet.m_targetActor);
    }

    public ActorData GetActorData()
    {
        return m_data;
    }
	// Update is called once per frame
	void Update () 
    {
        // While live, only the flight timer runs. After Destroy, Update counts down m_removeTime
        // and then destroys the GameObject.
        if (m_isRemove == false)
        {
            UpdateFlyTime();
        }
        else
        {
            m_removeTime -= Time.deltaTime;
            if (m_removeTime < 0)
            {
                DestroyImmediately();
            }
        }

        // Runs in both states, so the ground cooldown keeps falling after removal; OnTriggerEnter
        // still ignores contacts because m_isRemove is set.
        m_checkGroundCd -= Time.deltaTime;
	}

    public float GetFlyTime()
    {
        return m_flyTime;
    }

    public float GetMaxFlyTime()
    {
        return m_maxFlyTime;
    }
	
    void FixedUpdate()
    {
        // Movement stops once removed. Destroy also removes the rigidbody, so the movers would
        // have nothing to move.
        if (m_isRemove == true)
        {
            return;
        }
        switch (m_type)
        {
            case Type.NO_MOTION:
                UpdateNoMotion();
                break;
            case Type.RECTILINEAR_MOTION:
            case Type.TARGET_RECTILINEAR_MOTION:
                UpdateRectilinearMotion();
                break;
            case Type.TRACK_NO_INERTIA_MOTION:
                UpdateTrackMotionNoInertia();
                break;
            case Type.TRACK_INERTIA_MOTION:
            case Type.TRACK_INERTIA_MOTION_MYSELF:
                UpdateTrackMotion();
                break;
            case Type.PARABOLA_MOTION:
            case Type.PARABOLA_MOTION_NO_TARGET:
                UpdateParabolaMotion();
                break;
            case Type.RAY_MOTION:
            case Type.RAY_MOTION_NO_TARGET:
                UpdateRayMotion();
                break;
            default:
                break;
        }
    }

    void UpdateFlyTime()
    {
        // Reaching zero calls Explode, which calls Destroy. Because m_isRemove is then set, this
        // method isn't called again.
        m_flyTime -= Time.deltaTime;
        if (m_flyTime <= 0)
        {
            Explode();
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (isInit && m_isRemove == false)
        {
            // Ground contacts after the cooldown end the bullet no matter the layer filter.
            // Destroy is also called directly because Explode does nothing when m_data is already
            // null.
            if (m_checkGroundCd < 0 && collider.gameObject.layer == Global.LAYER_GROUND)
            {
                Explode();
                Destroy();
                return;
            }
            bool IsCheckLayer = GlobalFunction.CheckLayer(checkLayer, collider.gameObject.layer);
            // A self-tracking bullet with a live target accepts contacts on any layer, not only
            // those in checkLayer.
            if (IsCheckLayer == true 
                || (m_type == Type.TRACK_INERTIA_MOTION_MYSELF && m_targetActor))
            {
                // Non-penetrating bullets (0 and 2) stop at the first matching contact. Only 0
                // also triggers the explode behavior.
                if (m_Penetrate == 0 || m_Penetrate == 2)
                {
                    Hit(collider.gameObject);
                    if (m_Penetrate==0)
                    {
                        Explode();
                    }
                    Destroy();
                }
                else if ((m_type == Type.TRACK_NO_INERTIA_MOTION && m_targetActor) || (m_type == Type.TRACK_INERTIA_MOTION_MYSELF && m_targetActor))
                {
                    // Penetrating tracking bullets ignore everything but their own target, then
                    // hit, explode and stop on reaching it.
                    if (collider.gameObject == m_targetActor.gameObject)
                    {
                        Hit(collider.gameObject);
                        Explode();
                        Destroy();
                    }
                }
                else if (m_type == Type.RAY_MOTION && m_targetActor)
                {
                    // A penetrating target ray hits only its target and keeps existing, so it can
                    // hit again on later trigger entries.
                    if (collider.gameObject == m_targetActor.gameObject)
                    {
                        Hit(collider.gameObject);
                    }
                }
                else
                {
                    // Other penetrating bullets hit every matching collider they pass through and
                    // keep flying.
                    Hit(collider.gameObject);
                }
            }
        }
    }

    void UpdateNoMotion()
    {
        // FixedUpdate calls this, so Time.deltaTime is the fixed step here. With interval 0.5 and
        // a 0.02 step, the behavior fires about every 26 steps.
        if (m_dotSkillBehaviorId > 0)
        {
            m_dotTimer -= Time.deltaTime;
            if (m_dotTimer < 0)
            {
                GlobalFunction.DoSkillBehavior(m_data.m_ownerActor, gameObject, m_data, m_dotSkillBehaviorId);
                m_dotTimer = m_dotInterval;
            }
        }
    }

    void UpdateRectilinearMotion()
    {
        // Without a rigidbody the bullet doesn't move. It moves along its current facing, which
        // InitBullet may have set.
        if (rigidbody)
        {
            Vector3 dir = transform.forward;
            rigidbody.MovePosition(rigidbody.position + dir * m_Speed * Time.fixedDeltaTime);
        }
    }

    void UpdateTrackMotion()
    {
        // Explodes once the target is gone; Unity's null check also treats a destroyed actor as
        // null.
        if (m_targetActor != null )
        {
            Vector3 hitPos = Vector3.zero;
            GameObject hitObj = m_targetActor.m_animationViewer.GetNodeObjByName(Global.NodeHit);
            if (hitObj != null)
            {
                hitPos = hitObj.transform.position;
            }
            else if (m_targetActor.collider != null)
            {
                hitPos = m_targetActor.collider.bounds.center;
            }
            else
            {
                hitPos = m_targetActor.Position;
            }

            MoveTowards(hitPos);
        }
        else
        {
            Explode();
        }
    }

    void UpdateTrackMotionNoInertia()
    {
        // Same aim point and target-lost handling as UpdateTrackMotion; only the mover differs.
        if (m_targetActor)
        {
            Vector3 hitPos = Vector3.zero;
            GameObject hitObj = m_targetActor.m_animationViewer.GetNodeObjByName(Global.NodeHit);
            if (hitObj != null)
            {
                hitPos = hitObj.transform.position;
            }
            else if (m_targetActor.collider != null)
            {
                hitPos = m_targetActor.collider.bounds.center;
            }
            else
            {
                hitPos = m_targetActor.Position;
            }

            MoveTowardsNoInertia(hitPos);
        }
        else
        {
            Explode();
        }
    }

    void UpdateParabolaMotion()
    {
        Vector3 myPos = transform.position;
        Vector3 targetPos = m_targetPos;
        myPos.y = targetPos.y = 0;
        // Horizontal distance left to the landing point, used both to shape the arc and to cap the
        // step.
        float distance = Vector3.Distance(myPos, targetPos);
        transform.LookAt(m_targetPos);
        // Pitch added above the line to the target. With angle 45 and launch distance 10, it is
        // 22.5° at the start (capped by 45/90) and 9° with 2 units left, so the arc flattens and
        // dips near the end.
        float angle = Mathf.Min(1, Mathf.Min(distance / m_targetDistance, m_ParabolaAngle / 90)) * m_ParabolaAngle;
        transform.rotation = transform.rotation * Quaternion.Euler(-angle, 0, 0);

        if (rigidbody)
        {
            // The step is capped at the horizontal distance left, so a fast bullet doesn't
            // overshoot the landing point in one step.
            rigidbody.MovePosition(rigidbody.position + rigidbody.gameObject.transform.forward * Mathf.Min(m_Speed * Time.fixedDeltaTime, distance));
        }
    }

	void UpdateRayMotion()
	{
		Vector3 callPos = Vector3.zero;
        // Computed every step so the beam follows a moving send node or rebound bullet.
        if (m_IsReboundRay)
            callPos = this.transform.position;
        else
            callPos = m_sendNode.transform.position;
		if(m_type == Type.RAY_MOTION_NO_TARGET)
		{

			// A no-target ray keeps the length set at init and turns with the bullet's facing.
			m_targetPos = callPos + transform.forward * m_targetDistance;
			DrawLineRender();
			return;
		}
		else if(m_type == Type.RAY_MOTION)
		{	
			// A target ray is re-aimed at the target's current hit point every step, with the same
			// fallbacks as DoRayMotionInit.
			if(m_targetActor)
			{
				
				GameObject hitObj = m_targetActor.m_animationViewer.GetNodeObjByName(Global.NodeHit);
				if(hitObj != null)
				{
					m_targetPos = hitObj.transform.position;
				}
				else if(m_targetActor.transform.collider)
				{
					m_targetPos = m_targetActor.transform.collider.bounds.center;
				}
				else
				{
					m_targetPos = m_targetActor.transform.position;
				}
				Vector3 dir = (m_targetPos - callPos).normalized;
				transform.rotation = Quaternion.LookRotation(dir);
				
			}
			else if (m_sendNode)
			{
				// If the target is gone, the beam stays at m_targetDistance along the last facing.
				m_targetPos = callPos + transform.forward * m_targetDistance;
			}


			DrawLineRender();
		}
	}
	
    public void DrawLineRender()
    {
		// Non-ray bullets have no LineRenderer, so this does nothing for them.
		if(m_LineRender)
		{
            Vector3 callPos = Vector3.zero;
            if (m_IsReboundRay)
                callPos = this.transform.position;
            else
                callPos = m_sendNode.transform.position;
			m_LineRender.SetPosition(0, callPos);
			m_LineRender.SetPosition(1, m_targetPos);
			BoxCollider collider = gameObject.GetComponent<BoxCollider>();
			if(collider)
			{
				// Stretches the box along local z from 0 to the beam length. For a beam 8 long,
				// size.z is 8 and center.z is 4.
				Vector3 size = collider.size;
				size.z = Vector3.Distance(callPos, m_targetPos);
				collider.size = size;
				
				Vector3 pos = collider.center;
				pos.z = size.z / 2;
				collider.center = pos;
			}
		}
    }



    public void MoveTowards(Vector3 position)
    {
        // Inertia mode: the bullet turns part of the way toward the target each step and then
        // moves along its new facing, so it curves in.
        Vector3 dir = (position - transform.position).normalized;
        // With rotation speed 5 and a 0.02 step, the slerp factor is 0.1, so each step closes 10%
        // of the remaining turn.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), m_rotationSpeed * Time.fixedDeltaTime);
        if (rigidbody)
        {
            rigidbody.MovePosition(rigidbody.position + transform.forward * m_Speed * Time.fixedDeltaTime);
        }
    }


    public void MoveTowardsNoInertia(Vector3 position)
    {
        // Non-inertia mode: movement uses the direction to the target, and the rotation only
        // changes how the bullet looks.
        Vector3 dir = (position - transform.position).normalized;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), m_rotationSpeed * Time.fixedDeltaTime);

        Vector3 inertaDir = dir;
        float dot = Vector3.Dot(inertaDir, dir);
        dot = Mathf.Clamp01(dot);
        // inertaDir equals dir, so for any non-zero direction the dot is 1 and the step is the
        // full direction. At the target itself, dir is zero and the bullet stays put.
        dir = inertaDir * (dot * dot);

        if (rigidbody)
        {
            rigidbody.MovePosition(rigidbody.position + dir * m_Speed * Time.fixedDeltaTime);
        }
    }

    public void Explode()
    {
        // m_data is null after Destroy, so an explosion happens at most once per flight.
        if (m_data != null)
        {
            // The explode behavior runs even when m_explodeBehaviorId is 0 or less; what that does
            // is up to DoSkillBehavior.
            GlobalFunction.DoSkillBehavior(m_data.m_ownerActor, gameObject, m_data, m_explodeBehaviorId);
            GlobalFunction.GetSoundManager().PlaySoundEffect(DestoySound, transform.position);
            Destroy();
        }
    }

    void Hit(GameObject obj)
    {
        if (m_data != null)
        {
            // The contacted object may not be an actor. Then there is no dodge, no hit list entry
            // and no owner notification, but the hit behavior still runs.
            Actor accepter = obj.GetComponent<Actor>();
            float dodgeRate = 0;
            if (accepter)
            {
                // The actor is added before the dodge roll, so a dodging actor is also excluded
                // from later rebound targets.
                m_HitActorList.Add(accepter);
                //计算闪避 并播文本
                dodgeRate = PublicAttribute.GetDodgeRate(accepter, m_data);
            }
            
            bool isDodge = false;
            // Self-tracking bullets can't be dodged. Otherwise the hit is dodged when a uniform
            // random value in [0,1] is below the rate, so a 0.25 rate dodges about a quarter of
            // hits.
            if (dodgeRate > 0 && m_type != Type.TRACK_INERTIA_MOTION_MYSELF)
            {
                float ff = UnityEngine.Random.Range(0f, 1.0f);
                if (ff < dodgeRate)
                {
                    // Dodge text goes on the dragon node for dragon bosses and on the head node
                    // otherwise, using the self layer for the player's actor and the enemy layer
                    // for others.
                    GameObject obj2 = accepter.m_animationViewer.GetNodeObjByName(accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
                    int layer = Global.LAYER_MYSELF;
                    if (!accepter.ActorIsMySelf())
                    {
                        layer = Global.LAYER_ENEMY;
                    }
                    GlobalFunction.CreateAndShowBattleInfoText(obj2, string.Empty, (int)CFBattleInfoCreator.ImageType.YIHUO, layer);
                    accepter.BufferDodgeTrigger(m_data.m_ownerActor);
                    isDodge = true;
                }
            }

            // A dodge skips rebound, hit behavior, hit sound and the owner notification.
            if (isDodge == false)
            {
                //DoReboundBullet
                if (m_IsReboundShot == 1 && m_ReboundCount > 0 && !m_IsAlreadyRebound)
                {
                    //获得弹射子弹
                    VelbeRio.Table.Tab_SkillBehavior tabdata = DataTables.GetSkillBehaviorData(this.m_ReboundBehaviorId);

                    if (tabdata != null)
                    {
                        // The expansion data holds the ten creation parameters passed in order to
                        // CreateMultiBullet below.
                        SkillBehaviorParaData paraData = GlobalFunction.CreateSkillParaData(tabdata.Expansion, m_data);
                        if (paraData != null)
                        {
                            List<Actor> hitList = new List<Actor>();
                            // Rebound targets are searched around the bullet, or around the target
                            // for a ray, since a ray bullet sits at its origin.
                            GameObject skillTarget = this.gameObject;
                            if (m_type == Type.RAY_MOTION && m_targetActor)
                                skillTarget = m_targetActor.gameObject;

                            GlobalFunction.FindSkillTargetList(m_data.m_ownerActor,
                                skillTarget,
                                m_data,
                                tabdata,
                                null,
                                ref hitList,
                                false);
                            //过滤已经命中的敌人
                            for (int i = 0; i < m_HitActorList.Count; i++)
                            {
                                // Removes every actor already in the chain's hit list, so a
                                // rebound never returns to an actor the chain has hit.
                                hitList.Remove(m_HitActorList[i]);
                            }
                            
                            //在列表中随机筛选出目标
                            Actor AtkTarget = null;
                            if (hitList.Count > 0)
                            {
                                // Picks uniformly among the candidates left; Random.Range with
                                // ints excludes the upper bound.
                                AtkTarget = hitList[UnityEngine.Random.Range(0, hitList.Count)];
                            }

                            if (AtkTarget != null)
                            {
                                Vector3 bulletPos = Vector3.zero;
                                // Only ray rebounds start at the hit object's centre. Others pass
                                // Vector3.zero, leaving the position to CreateMultiBullet.
                                if (m_type == Type.RAY_MOTION)
                                {
                                    if (obj.transform.collider)
                                    {
                                        bulletPos = obj.transform.collider.bounds.center;
                                    }
                                    else
                                    {
                                        bulletPos = obj.transform.position;
                                    }
                                }
                                Bullet newBullet = GlobalFunction.CreateMultiBullet(AtkTarget,
                                                                                      m_data,
                                                                                      this.gameObject,
                                                                                      bulletPos,
                                                                                      paraData.GetParam(0),
                                                                                      paraData.GetParam(1),
                                                                                      paraData.GetParam(2),
                                                                                      paraData.GetParam(3),
                                                                                      paraData.GetParam(4),
                                                                                      paraData.GetParam(5),
                                                                                      paraData.GetParam(6),
                                                                                      paraData.GetParam(7),
                                                                                      paraData.GetParam(8),
                                                                                      paraData.GetParam(9));
                                // Decremented before SetBulletReboundParam, so the child carries
                                // the reduced count.
                                m_ReboundCount -= 1;
                                m_IsAlreadyRebound = true;

                                SetBulletReboundParam(newBullet);

                                // A ray rebounding into another ray gets a rebound-ray origin and
                                // is re-aimed at once.
                                if (m_type == Type.RAY_MOTION && newBullet.m_type == Type.RAY_MOTION)
                                {
                                    SetBulletReboundRayMotionParam(newBullet);
                                }
                            }
                        }
                    }
                }

                // The hit behavior gets the contacted object as an extra argument, unlike the
                // explode behavior.
                GlobalFunction.DoSkillBehavior(m_data.m_ownerActor, gameObject, m_data, m_hitBehaviorId, obj);


                GlobalFunction.GetSoundManager().PlaySoundEffect(HitSound, transform.position);

                // Tells the owner which actor this bullet hit; skipped for objects that aren't
                // actors.
                if (m_data.m_ownerActor != null && accepter != null)
                {
                    m_data.m_ownerActor.BufferCareWeaponBoxOrBulletHit(accepter);
                }
            }
        }
    }

    public void Destroy()
    {
        // Clearing m_data makes later Hit and Explode calls do nothing, since both check it.
        m_data = null;
        m_isRemove = true;
        // Destroy(collider) and Destroy(rigidbody) resolve to UnityEngine.Object.Destroy, not this
        // parameterless method. Removing the components ends triggers and movement while the
        // object stays for m_removeTime.
        if (collider != null)
        {
            Destroy(collider);
        }

        if (rigidbody != null)
        {
            Destroy(rigidbody);
        }
        // Hides the destroy mesh at once, while the rest of the object, such as particles, stays
        // until removal.
        if (m_DestroyMesh != null)
        {
            m_DestroyMesh.SetActive(false);
        }
    }

    public void DestroyImmediately()
    {
        // Removes the whole bullet object; Update calls this when the removal countdown ends.
        GameObject.Destroy(gameObject);
    }
}
