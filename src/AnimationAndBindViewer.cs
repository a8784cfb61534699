/*
 * Receives the model's animation events and turns them into actions: showing or hiding weapon hit
 * boxes and blade trails from BoxAndPointList by name, playing sounds, spawning effects and
 * starting the next or default action. Event names may hold several entries separated by '|'. When
 * m_actor has an event manager, events are forwarded to it; otherwise the ActionManagerGuider's
 * action manager, or the sound manager directly, is used. Open attack windows form a first-in,
 * first-out list that AttackStart fills and AttackEnd drains. Looping particle effects are kept in
 * m_loopEffectList, given a countdown when ended, and destroyed by Update when it runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The script should be install in the root gameObject of the model.
public class AnimationAndBindViewer : MonoBehaviour
{
    //当前的Actor对象
    [HideInInspector]
    public Actor m_actor;

    //如果这个动作是AI，那么需要从这个对象拿到对应的动作上的关键点
    [HideInInspector]
    public ActionManagerGuider m_actionGuider;
    
    //自己的动画 Mesh,方便处理动画事件执行遮蔽关系
    public GameObject m_mainSkinMeshRender;
    
    //不同状态下的动画播放声音控制
    public bool m_isPlaySFX;
    /// <summary>
    /// Set through SetSpecialListener; when true and m_specialPos is non-null, positional sounds go
    /// through PlaySoundEffectAtPos with m_specialPos as the extra argument.
    /// </summary>
    private bool m_isPlaySFXSpecialPos = false;
    private Transform m_specialPos = null;
    //自己的攻击点
    public List<BoxAndBindPoint> BoxAndPointList = new List<BoxAndBindPoint>();

    /// <summary>
    /// AttackEnd takes no argument, so it always closes the oldest entry, index 0.
    /// </summary>
    private List<string> m_AttackStartNameList = new List<string>();//范围开始冥名字，范围结束用这个名字排除

    //当前的关键点是否显示出来
    public bool IsBoxUiShowFlag = true;
    public bool IsPointUiShowFlag = true;
    /// <summary>
    /// ActionOver destroys this whole GameObject only when this is true.
    /// </summary>
    public bool m_isNeedRemoveActionOver = false;

    /// <summary>
    /// One spawned looping particle instance: isEnd marks that its fade-out countdown has begun,
    /// and remainTime holds the seconds left before Update destroys it.
    /// </summary>
    private class LoopEffect
    {
        public int effectId;
        public GameObject effect;
        public bool isEnd;
        public float remainTime;
    };
    /// <summary>
    /// Only effects whose ParticleSystem loops are added, in CreateEffectByEvent.
    /// </summary>
    private List<LoopEffect> m_loopEffectList = new List<LoopEffect>();
    // Use this for initialization

    void Start()
    {
        m_AttackStartNameList.Clear();
        // Hides every BOX entry and binds each WeaponBoxOnHit to m_actor when both exist, so boxes
        // start inactive and know their owner.
        DisactiveAllWeaponBox();

        if (m_actor && m_actor.m_eventManager)
        {
            // Subscribes to the same event type that PlaySfx raises through RespondEvent; this
            // handler plays the sound at this model's position.
            m_actor.m_eventManager.SoundPlaySFX += this.DealPlaySFXEvent;
        }
        // Overwrites the field with this GameObject's own component, or null if it has none.
        m_actionGuider = gameObject.GetComponent<ActionManagerGuider>();
        if(m_actionGuider!=null)
        {
            m_actionGuider.InitActionManager();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_loopEffectList != null && m_loopEffectList.Count > 0)
        {
            // Iterates a copy because finished entries are removed from m_loopEffectList inside
            // the loop, which would break enumeration of the list itself.
            List<LoopEffect> temp = new List<LoopEffect>(m_loopEffectList);
            foreach (LoopEffect effect in temp)
            {
                // Example: remainTime 0.5 and a steady deltaTime of 0.2 give 0.3, 0.1, then -0.1,
                // so the effect is destroyed on the third frame.
                if (effect.isEnd && effect.remainTime > 0.0f)
                {
                    effect.remainTime -= Time.deltaTime;
                    if (effect.remainTime <= 0.0f)
                    {
                        Destroy(effect.effect);
                        m_loopEffectList.Remove(effect);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Disabling clears only the flag and keeps m_specialPos; enabling with a null listener reuses
    /// any earlier listener, and with none set, sounds still take the ordinary path.
    /// </summary>
    public void SetSpecialListener(bool isEnable, Transform listener = null)
    {
        if(isEnable == false)
        {
            m_isPlaySFXSpecialPos = false;
        }
        else
        {
            if (listener != null)
            {
                m_isPlaySFXSpecialPos = true;
                m_specialPos = listener;
            }
            else
            {
                m_isPlaySFXSpecialPos = true;
            }
        }
    }

    //-------------------根据动画里关键点进行的操作开始---------------

        // 下面这些事件是在动画中进行的，不能随意修改名字和参数

    //伤害开始范围
    void AttackStart(string name)
    {
        // The whole '|' string is queued as one entry, so the matching AttackEnd hides the same
        // set of boxes.
        m_AttackStartNameList.Add(name);
        ActiveWeaponBox(name);
    }

    //伤害结束范围
    void AttackEnd()
    {
        // Example: AttackStart("A"), AttackStart("B"), AttackEnd hides A and leaves B active; an
        // AttackEnd with no open window does nothing.
        if (m_AttackStartNameList.Count > 0)
        {
            string name = m_AttackStartNameList[0];
            DisActiveWeaponBox(name);
            m_AttackStartNameList.RemoveAt(0);
        }
    }

    //播放下一个动作
    void AnimationPlayNext()
    {
        if (m_actor && m_actor.m_eventManager)
        {
            // The actor path raises the event before advancing; the guider path only advances, and
            // with neither nothing plays.
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Animation_PlayNext);
            m_actor.m_actionManager.PlayNext();
        }
        else if (m_actionGuider && m_actionGuider.m_actionManager)
        {
            m_actionGuider.m_actionManager.PlayNext();
        }
        // Forgets open attack windows without hiding their boxes.
        m_AttackStartNameList.Clear();
    }

    //当前动作播放完成
    void AnimationOver()
    {
        if (m_actor && m_actor.m_eventManager)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Animation_Over);
            m_actor.m_actionManager.PlayOver();//播放默认的动作
        }
        else if (m_actionGuider && m_actionGuider.m_actionManager)
        {
            m_actionGuider.m_actionManager.PlayOver();//播放默认的动作
        }


        m_AttackStartNameList.Clear();
    }

    //播放声音
    void PlaySfx(string name)
    {
        // With an actor event manager the sound is handed to the event and m_isPlaySFX is not
        // checked; otherwise playback needs m_isPlaySFX.
        if (m_actor && m_actor.m_eventManager)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SoundPlaySFX, name);
        }
        else if (m_isPlaySFX)
        {
            if (m_isPlaySFXSpecialPos && m_specialPos != null)
            {
                GlobalFunction.GetSoundManager().PlaySoundEffectAtPos(name, transform.position , m_specialPos);
            }
            else
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect(name, transform.position);
            }
        }

    }

    //播放2D声音
    void PlaySFX2D(string name)
    {
        // Plays without a position, regardless of m_isPlaySFX or any actor.
        GlobalFunction.GetSoundManager().PlaySoundEffect(name);
    }

    //播放领主语音
    void PlayLordSfx(string name)
    {
        // In NVN mode, a unit whose guider marks it as not the player's army stays silent while
        // Spawner.Active is false; without a guider the voice always goes on.
        if (SlgManager.IsInNVNMode() && m_actionGuider != null && m_actionGuider.isMyselfArmy == false && Spawner.Active == false)
        {
            return;
        }
        if (m_actor && m_actor.m_eventManager)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SoundPlaySFX, name);
        }
        else if (m_isPlaySFX)
        {
            if (m_isPlaySFXSpecialPos && m_specialPos != null)
            {
                GlobalFunction.GetSoundManager().PlaySoundEffectAtPos(name, transform.position, m_specialPos);
            }
            else
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect(name, transform.position);
            }
        }
    }

    //播放循环声音
    void PlaySfxLoop(string name)
    {
        // Unlike PlaySfx this needs an actor, which keeps the returned loop handle so StopSfxLoop
        // can stop it.
        if (m_isPlaySFX && m_actor)
        {
            if (m_isPlaySFXSpecialPos && m_specialPos != null)
            {
                m_actor.currentLoopAudio = GlobalFunction.GetSoundManager().PlaySoundEffectAtPos(name, transform.position, m_specialPos, true);
            }
            else
            {
                m_actor.currentLoopAudio = GlobalFunction.GetSoundManager().PlaySoundEffect(name, transform.position, true);
            }
        }
    }
    //停止循环播放
    void StopSfxLoop(string name)
    {
        if (m_actor)
        {
            // Stops whatever loop the actor holds, whichever name was passed.
            m_actor.StopLoopSfx();
        }
    }

    //技能生效
    void SkillActive()
    {
        // Each SkillActive variant raises its own event type and does nothing without an actor
        // event manager.
        if (m_actor && m_actor.m_eventManager)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillActive);
        }
    }

    void SkillActive1()
    {
        if (m_actor && m_actor.m_eventManager)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillActive1);
        }
    }

    void SkillActive2()
    {
        if (m_actor && m_actor.m_eventManager)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillActive2);
        }
    }

    void SkillActive3()
    {
        if (m_actor && m_actor.m_eventManager)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillActive3);
        }
    }
    /// <summary>
    /// The parameter must be a string, or the cast throws InvalidCastException.
    /// </summary>
    public void DealPlaySFXEvent(object param)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect((string)param, transform.position);
    }

    // 激活指定的weaponBox
    public void ActiveWeaponBox(string name)
    {
        // Each list entry is checked against every split name with exact, case-sensitive equality,
        // so one entry may match and be switched more than once.
        string[] names = name.Split('|');
        foreach (BoxAndBindPoint baim in BoxAndPointList)
        {
            foreach (string someName in names)
            {
                if (baim.Name == someName)
                {
                    baim.go.SetActive(true);
                }
            }
        }
    }

	// 非激活
	public void DisActiveWeaponBox(string name)
	{
        // Same matching as ActiveWeaponBox, but switches matches off.
        string[] names = name.Split('|');
        foreach (BoxAndBindPoint baim in BoxAndPointList)
        {
            foreach (string someName in names)
            {
                if (baim.Name == someName)
                {
                    baim.go.SetActive(false);
                }
            }
        }
	}

    // 关闭所有的weaponBox
    public void DisactiveAllWeaponBox()
    {
        // Only BOX entries are hidden; POINT entries are left untouched.
        foreach (BoxAndBindPoint baim in BoxAndPointList)
        {
            if (baim.type == BoxAndBindPoint.TYPE.BOX)
            {
                if (baim.go != null)
                {
                    WeaponBoxOnHit weaponBox = baim.go.GetComponent<WeaponBoxOnHit>();
                    if (weaponBox && m_actor)
                    {
                        weaponBox.SetMyOwner(m_actor);
                    }

                    baim.go.SetActive(false);
                }
            }
        }

        // Open attack windows are dropped too, so a later AttackEnd finds nothing to close.
        m_AttackStartNameList.Clear();
    }

    public void BladeTrailStart(string name)
    {
        // Blade trails are switched only when high effects are enabled; otherwise the event is
        // ignored.
        if (GlobalFunction.IsNeedHightEffect())
        {
            string[] names = name.Split('|');
            foreach (BoxAndBindPoint baim in BoxAndPointList)
            {
                foreach (string someName in names)
                {
                    if (baim.Name == someName)
                    {
                        BladeSlide slide = baim.go.GetComponent<BladeSlide>();
                        if (slide)
                        {
                            slide.SetEffectEnable = true;
                            // Clearing old fragments makes the new trail start fresh instead of
                            // joining the previous swing.
                            slide.ClearFragment();
                        }
                    }
                }
            }
        }
    }

    public void BladeTrailEnd(string name)
    {
        // Same quality check as BladeTrailStart, so a trail started under one setting may not be
        // ended under the other.
        if (GlobalFunction.IsNeedHightEffect())
        {
            string[] names = name.Split('|');
            foreach (BoxAndBindPoint baim in BoxAndPointList)
            {
                foreach (string someName in names)
                {
                    if (baim.Name == someName)
                    {
                        BladeSlide slide = baim.go.GetComponent<BladeSlide>();
                        if (slide)
                        {
                            slide.SetEffectEnable = false;
                            slide.ClearFragment();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignores the quality setting and any names, turning off trails on every BOX entry.
    /// </summary>
    public void ClearBladeTrail()
    {
        foreach (BoxAndBindPoint baim in BoxAndPointList)
        {
            if (baim.type == BoxAndBindPoint.TYPE.BOX)
            {
                if (baim.go != null)
                {
                    BladeSlide slide = baim.go.GetComponent<BladeSlide>();
                    if (slide)
                    {
                        slide.SetEffectEnable = false;
                        slide.ClearFragment();
                    }
                }
            }
        }
    }

    /// <summary>
    /// "Root" yields this GameObject alone; otherwise only POINT entries with a live object are
    /// collected, and an empty list means no match.
    /// </summary>
    public List<GameObject> GetNodeListByName(string name)
    {
        List<GameObject> list = new List<GameObject>();
        if (name == "Root")
        {
            list.Add(gameObject);
            return list;
        }
        string[] names = name.Split('|');
        foreach (BoxAndBindPoint baim in BoxAndPointList)
        {
            if (baim.type == BoxAndBindPoint.TYPE.POINT)
            {
                foreach (string someName in names)
                {
                    // Example: "A|A" with one entry named A adds that object twice, once per
                    // matching split name.
                    if (baim.Name == someName && baim.go)
                    {
                        list.Add(baim.go);
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Returns the first match in BoxAndPointList order, not name order: "B|A" with list [A, B]
    /// returns A; with no match it falls back to this GameObject.
    /// </summary>
    public GameObject GetNodeObjByName(string name)
    {
        if (name == "Root")
        {
            return gameObject;
        }

        string[] names = name.Split('|');
        foreach (BoxAndBindPoint baim in BoxAndPointList)
        {
            if (baim.type == BoxAndBindPoint.TYPE.POINT)
            {
                foreach (string someName in names)
                {
                    if (baim.Name == someName && baim.go)
                    {
                        return baim.go;
                    }
                }
            }
        }

        return gameObject;
    }
    /// <summary>
    /// 根据ActorID设置的类型来选择合适的播放特效，战斗模型播放
    /// </summary>
    /// <param name="strId"></param>
    public void PlayEffectBattle(string strId)
    {
        // int.Parse throws FormatException on a non-numeric id; the effect goes on the actor's
        // GameObject and only for a battle model.
        int id = int.Parse(strId);

        if (m_actor && (m_actor.m_modelType == Actor.ModelType.BattleModel))
        {
            CreateEffectByEvent(m_actor.gameObject, id);
        }
    }
    /// <summary>
    /// 根据ActorID设置的类型来选择合适的播放特效，展示模型播放
    /// </summary>
    /// <param name="strId"></param>
    public void PlayEffectShow(string strId)
    {
        // Same as PlayEffectBattle, but only for a show model.
        int id = int.Parse(strId);

        if (m_actor && (m_actor.m_modelType == Actor.ModelType.ShowModel))
        {
            CreateEffectByEvent(m_actor.gameObject, id);
        }
    }

    /// <summary>
    /// 根据ActorID设置的类型来选择合适的播放特效，UI模型播放
    /// </summary>
    /// <param name="strId"></param>
    public void PlayEffectUI(string strId)
    {
        // Same as PlayEffectBattle, but only for a UI model.
        int id = int.Parse(strId);

        if (m_actor && (m_actor.m_modelType == Actor.ModelType.UIModel))
        {
            CreateEffectByEvent(m_actor.gameObject, id);
        }
    }

    /// <summary>
    /// 不根据ActorID设置的类型来选择合适的播放特效，全部播放
    /// </summary>
    /// <param name="strId"></param>
    public void PlayEffectBuild(string strId)
    {
        int id = int.Parse(strId);

        // No actor or model-type check; the effect goes on this GameObject.
        CreateEffectByEvent(gameObject, id);
    }

    public void PlayerAnimationEffect(int id)
    {
        // Spawns directly, so a looping effect is not tracked in m_loopEffectList.
        GlobalFunction.ProductAnimEffectToObj(gameObject, id);
    }

    public void PlayHeroEffect(int id)
    {
        if (m_actor != null)
        {
            // Only heroes or bosses get this effect.
            if (m_actor.m_isHero || m_actor.IsBoss())
            {
                GlobalFunction.ProductAnimEffectToObj(gameObject, id);
            }
        }
    }

    /// <summary>
    /// 播放动作相机震动（id为配置表id）
    /// </summary>
    /// <param name="id"></param>
    public void PlayCameraShake(int id)
    {
        // Ignored when no battle process is active.
        if (BattleProcess.Active)
        {
            BattleProcess.Active.PlayShake(id);
        }
    }

    /// <summary>
    /// A destroy here also destroys any children, including spawned effects attached under this
    /// object.
    /// </summary>
    public void ActionOver()
    {
        if(m_isNeedRemoveActionOver)
        {
            Destroy(gameObject);
        }
    }

    public void EndPlayEffect(string strId)
    {
        int id = int.Parse(strId);
        // Marks every tracked entry with this id, so Update fades each, using the effect's own
        // DestroyDelay when it has ParticleAutoRemove, else the shared constant.
        foreach (LoopEffect effect in m_loopEffectList)
        {
            if (effect.effectId == id)
            {
                effect.isEnd = true;
                ParticleAutoRemove par = effect.effect.GetComponent<ParticleAutoRemove>();
                if (par != null)
                {
                    effect.remainTime = par.DestroyDelay;
                }
                else
                {
                    effect.remainTime = DataTables.GameConst.AnimLoopEffectOutTime;
                }
            }
        }
    }

    public void CreateEffectByEvent(GameObject actorObj,int id)
    {
        // Re-triggering an id cancels pending fade-outs of existing entries with that id, keeping
        // them alive; a new instance is still spawned and may add a second entry.
        foreach (LoopEffect effect in m_loopEffectList)
        {
            if (effect.effectId == id)
            {
                effect.isEnd = false;
                effect.remainTime = 0.0f;
            }
        }
        GameObject obj = GlobalFunction.ProductAnimEffectToObj(actorObj, id);
        if (obj)
        {
            ParticleSystem particleSystem = obj.GetComponent<ParticleSystem>();
            // Non-looping effects are not tracked.
            if (particleSystem != null && particleSystem.loop)
            {
                LoopEffect effect = new LoopEffect();
                effect.effectId = id;
                effect.effect = obj;

                m_loopEffectList.Add(effect);
            }
        }
    }

    /// <summary>
    /// Ends all entries whose object still exists; entries whose object is gone are left as they
    /// are.
    /// </summary>
    public void EndLoopEffect()
    {
        foreach (LoopEffect effect in m_loopEffectList)
        {
            if (effect.effect)
            {
                effect.isEnd = true;
                ParticleAutoRemove par = effect.effect.GetComponent<ParticleAutoRemove>();
                if (par != null)
                {
                    effect.remainTime = par.DestroyDelay;
                }
                else
                {
                    effect.remainTime = DataTables.GameConst.AnimLoopEffectOutTime;
                }
            }
        }
    }

    /// <summary>
    /// Destroys every tracked effect at once, with no fade-out, and empties the list.
    /// </summary>
    public void ClearLoopEffect()
    {
        foreach (LoopEffect effect in m_loopEffectList)
        {
            if (effect.effect)
            {
                Destroy(effect.effect);
            }
        }
        m_loopEffectList.Clear();
    }


    public void FreezeFrame()
    {
        // Freeze frames happen only through the actor event manager.
        if (m_actor && m_actor.m_eventManager)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.FreezeFrame);
        }
    }

    public void PlaySoul(float time)
    {
        // Forwarded only while the train UI exists and is active.
        if (UITrainControl.Active != null && UITrainControl.Active.gameObject.activeSelf)
        {
            UITrainControl.Active.PlaySoul(time);
        }
    }

    public void SpeechBubble_Chat(int duration)
    {
        // Each SpeechBubble event does nothing when this GameObject has no SpeechBubble component.
        SpeechBubble bubble = gameObject.GetComponent<SpeechBubble>();
        if (bubble != null)
        {
            bubble.Bubble_Chat(duration);
        }
    }

    public void SpeechBubble_Battle(int duration)
    {
        SpeechBubble bubble = gameObject.GetComponent<SpeechBubble>();
        if (bubble != null)
        {
            bubble.Bubble_Battle(duration);
        }
    }
    public void SpeechBubble_Barrack(int duration)
    {
        SpeechBubble bubble = gameObject.GetComponent<SpeechBubble>();
        if (bubble != null)
        {
            bubble.Bubble_Barrack(duration);
        }
    }

    /// <summary>
    /// Needs m_actor to be set.
    /// </summary>
    public void StopRigibodyForce()
    {
        m_actor.ClearRigibodyAddForce();
    }
}
