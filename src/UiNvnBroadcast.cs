/*
 * Queues NVN broadcast messages in a static list and shows them one at a time while the game is in
 * NVN mode. Update drives a three-state loop. State 0 takes the head of the queue, fills the
 * matching panel, plays the "Broadcast" animation and moves to 1. State 1 waits MaxTime seconds,
 * then plays "Broadcast_Disappear" and moves to 2. State 2 returns to 0 once that animation stops.
 * AddShadowMsg caps the queue and drops messageType 0 entries first when there is no room.
 */
using System.Collections.Generic;
using UnityEngine;

public class NvnShadowMessage
{
	public int messageType;
	public int enemyPlayerHeroId;
	public string enemyPlayerName = string.Empty;
}

/// <summary>
/// Ui for slg.
/// </summary>
public class UiNvnBroadcast : UIControl
{
	/// <summary>
	/// Static, so messages queued while no instance exists are still shown once one is active in
	/// NVN mode.
	/// </summary>
	public static List<NvnShadowMessage> ShadowMsgList = new List<NvnShadowMessage>();
    public Camera UiCamera;
	public static UiNvnBroadcast Active;
	/// <summary>
	/// 0 means idle or checking the queue, 1 means shown and timing, and 2 means the disappear
	/// animation is playing.
	/// </summary>
	private int shadowMsgState = 0;

	public GameObject UiPanleObj;
	public WalnutUiStructure shadowWinWus;
	public WalnutUiStructure shadowLoseWus;
	public WalnutUiStructure shadowFailWus;
	public ActiveAnimation activeAni;

	private float MaxTime = 5f;
	private float m_Timer = 0;

	public static int m_width;
	public static int m_height;

    /// <summary>
    /// Vector3.zero means the camera's original scale has not been captured yet.
    /// </summary>
    private Vector3 m_scale = Vector3.zero;

	void Awake()
    {
        Active = this;
	}

    public override void ReleaseMemory()
    {
        Active = null;
    }

    void Update()
    {
		// Outside NVN mode the panel is hidden and the queue is left untouched, so it resumes
		// where it stopped.
		if (!SlgManager.IsInNVNMode())
		{
			if (UiPanleObj.activeInHierarchy)
			{
				UiPanleObj.SetActive(false);
			}
			return;
		}

        UpdateOrientation();

        switch(shadowMsgState)
        {
			case 0:
				CheckAndInitMsg();
				break;
			case 1:
				UpdateTime();
				break;
			case 2:
				CheckDisappaerOk();
				break;
        }
    }

    void UpdateOrientation()
    {
        if (Screen.width != m_width || Screen.height != m_height)
        {
            CheckResolution();
        }
    }

    /// <summary>
    /// Unlike an incremental rescale, this sets the camera to its captured original scale times the
    /// current ratio. Repeated resizes therefore do not compound.
    /// </summary>
    void CheckResolution()
    {
        if (Global.UiNeedScale && UiCamera != null && UiCamera.isOrthoGraphic)
        {
            if (m_scale == Vector3.zero)
            {
                m_scale = UiCamera.transform.localScale;
            }
            
            float ratio = GlobalFunction.GetResolutionRatio();
            Vector3 v = m_scale;
            UiCamera.transform.localScale = new Vector3(v.x * ratio, v.y * ratio, v.z);
            
            m_width = Screen.width;
            m_height = Screen.height;
        }
    }


	void UpdateTime()
	{
		m_Timer += Time.deltaTime;
		if (m_Timer > MaxTime) {
			activeAni = ActiveAnimation.Play (this.UiPanleObj.animation, "Broadcast_Disappear", AnimationOrTween.Direction.Forward);	
			shadowMsgState = 2;
		}
	}

	void CheckDisappaerOk()
	{
		// activeAni is set in UpdateTime before the state becomes 2, so it refers to the disappear
		// animation here.
		if (!activeAni.isPlaying) {
			shadowMsgState = 0;
		}
	}

	/// <summary>
	/// Type 0 passes the hero id straight to ChangeSpriteAtlas, type 1 looks the hero up and passes
	/// its Icon, and type 2 fills only the desc label. Any other type is never removed from the
	/// head of the queue. A non-empty queue turns the panel on, and an empty one hides it.
	/// </summary>
	void CheckAndInitMsg()
	{
		if (ShadowMsgList.Count > 0) {
			this.UiPanleObj.SetActive (true);
			NvnShadowMessage shadowMessage = ShadowMsgList [0];
			if (shadowMessage.messageType == 0) {
				this.shadowFailWus.gameObject.SetActive (true);
				this.shadowWinWus.gameObject.SetActive (false);
				this.shadowLoseWus.gameObject.SetActive (false);
				UILabel WayInfo = this.shadowFailWus.GetObj<UILabel> ("desc");
				UILabel name = this.shadowFailWus.GetObj<UILabel> ("name");
				UISprite icon = this.shadowFailWus.GetObj<UISprite> ("icon");
				GlobalFunction.ChangeSpriteAtlas (icon, shadowMessage.enemyPlayerHeroId);
				name.text = string.Format (Global.GetString (679), shadowMessage.enemyPlayerName);

				ShadowMsgList.RemoveAt (0);
				activeAni = ActiveAnimation.Play (this.UiPanleObj.animation,"Broadcast", AnimationOrTween.Direction.Forward);	
				shadowMsgState = 1;
				m_Timer = 0;
				GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Pop_menu_2");
			} else if (shadowMessage.messageType == 1) {
				this.shadowFailWus.gameObject.SetActive (false);
				this.shadowWinWus.gameObject.SetActive (false);
				this.shadowLoseWus.gameObject.SetActive (true);
				UILabel WayInfo = this.shadowLoseWus.GetObj<UILabel> ("desc");
				UILabel name = this.shadowLoseWus.GetObj<UILabel> ("name");
				UISprite icon = this.shadowLoseWus.GetObj<UISprite> ("icon");
				VelbeRio.Table.Tab_HeroAttribute simple = VelbeRio.Table.TableManager.GetHeroAttributeByID(shadowMessage.enemyPlayerHeroId);
				// If the hero is not in the table the message is dropped without being shown.
				if (null != simple) {
					GlobalFunction.ChangeSpriteAtlas (icon, simple.Icon);
					name.text = string.Format (Global.GetString (679), shadowMessage.enemyPlayerName);
					
					ShadowMsgList.RemoveAt (0);
					activeAni = ActiveAnimation.Play (this.UiPanleObj.animation,"Broadcast", AnimationOrTween.Direction.Forward);	
					shadowMsgState = 1;
					m_Timer = 0;
					GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Pop_menu_Bad");
				} else {
					ShadowMsgList.RemoveAt (0);
				}
			} else if (shadowMessage.messageType == 2) {
				this.shadowFailWus.gameObject.SetActive (false);
				this.shadowWinWus.gameObject.SetActive (true);
				this.shadowLoseWus.gameObject.SetActive (false);
				UILabel WayInfo = this.shadowWinWus.GetObj<UILabel> ("desc");
				WayInfo.text = string.Format (Global.GetString (677), shadowMessage.enemyPlayerName);
				
				ShadowMsgList.RemoveAt (0);
				activeAni = ActiveAnimation.Play (this.UiPanleObj.animation,"Broadcast", AnimationOrTween.Direction.Forward);	
				shadowMsgState = 1;
				m_Timer = 0;
				GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
			}
		} else {
			this.UiPanleObj.SetActive (false);
		}
	}

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

    /// <summary>
    /// For example, with 6 queued entries a new message first removes the earliest type 0 entry. If
    /// that frees a slot it is appended. Otherwise a type above 0 replaces the entry at index 4 and
    /// goes to the end, and a type 0 message is dropped. With 5 or fewer entries, a type 0 message
    /// replaces the earliest existing type 0 entry.
    /// </summary>
    public void AddShadowMsg(int type, int heroId, string playerName, int vipLevel)
    {
		int MaxMessageCount = 5;
		int messageCount = ShadowMsgList.Count;
		NvnShadowMessage info = new NvnShadowMessage();
		info.messageType = type;
		info.enemyPlayerName = playerName;
		info.enemyPlayerHeroId = heroId;
		if (messageCount > MaxMessageCount) {
			RemoveFailMsg();
			messageCount = ShadowMsgList.Count;
			if (messageCount <= MaxMessageCount) {
				ShadowMsgList.Add(info);
			} else if (type > 0){
				ShadowMsgList.RemoveAt(MaxMessageCount - 1);
				ShadowMsgList.Add(info);
			}
		} else if (type == 0) {
			RemoveFailMsg();
			ShadowMsgList.Add(info);
		} else {
			ShadowMsgList.Add(info);
		}
    }

	/// <summary>
	/// Only the earliest messageType 0 entry is removed; if there is none, the list is unchanged.
	/// </summary>
	private void RemoveFailMsg()
	{
		for (int index = 0; index < ShadowMsgList.Count; index ++) {
			if (ShadowMsgList[index].messageType == 0) {
				ShadowMsgList.RemoveAt(index);
				break;
			}
		}
	}
}
