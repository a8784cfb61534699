/*
 * Runs a share dialog that either shows a result tip by itself or opens a message panel, which is
 * the reward variant while the player's firstShare flag is false. The reward variant fills a grid
 * from config gift ids and reuses pooled item objects between refreshes. Sharing hides the dialog,
 * takes the typed message and starts a coroutine that captures the screen as a PNG at the end of
 * the frame. ShowTip starts a countdown that Update runs down. When it reaches zero, a disappear
 * animation plays, and its finish callback closes the window if ShowTip asked for that.
 */
using UnityEngine;
using System.Globalization;
using System.Collections;

public class UiShare : UIControl
{
	/// <summary>
	/// Set in Awake and cleared in ReleaseMemory, so it holds the live instance only between those
	/// calls.
	/// </summary>
	public static UiShare Active;
	public GameObject Panel;
	public GameObject ShareWithRewardPanel;
	public GameObject BeforePanel;
	public GameObject AfterPanel;
	public GameObject RewardGridPanel;
	public GameObject RewardGridItem;
	public UIInput FirstShareMessageInput;
	public UILabel FirstShareMessageDefaultLabel;
	public GameObject SharePanel;
	public UIInput NonFirstShareMessageInput;
	public UILabel NonFirstShareMessageDefaultLabel;
	/// <summary>
	/// Set by ShowSharePanel and read by GetShareMessage to pick which input field the message
	/// comes from.
	/// </summary>
	private bool isFirstShare;
	public enum SharePosition
	{
		None = 0,
		BattleResult = 1,
		RaidResult = 2,
		AncientTower = 3,
		Hero = 4,
		EquipmentTips = 5,
		HeroLimitAttribute = 6,
	}
	public static SharePosition sharePosition;
	public GameObject Tip;
	public GameObject SendingTip;
	public GameObject SuccessTip;
	public GameObject FailureTip;
	/// <summary>
	/// showTip gates the countdown in Update, and showTipTime holds the seconds left; needCloseUI
	/// is read once the disappear animation ends.
	/// </summary>
	private bool showTip;
	private bool needCloseUI;
	private float showTipTime;
	public enum ShareResult
	{
		Sending = 0,
		Success = 1,
		Failure = 2,
	}
	public static ShareResult TipResult = ShareResult.Failure;
	/// <summary>
	/// Callers set this and TipResult before the window opens; InitUIData consumes the flag once,
	/// resetting it so the next open shows the normal panel.
	/// </summary>
	public static bool ShowTipOnly;
	/// <summary>
	/// Pool of cloned grid items that refreshes reuse by index; it grows to the largest gift count
	/// seen and is never trimmed.
	/// </summary>
	private System.Collections.Generic.List<GameObject> m_rewardGridItems = new System.Collections.Generic.List<GameObject>();
	
	public override void InitUIData(int fhId, int dbIndex)
	{
		base.InitUIData(fhId, dbIndex);
		
		if (ShowTipOnly)
		{
			ShowTipOnly = false;
			ShowTip(TipResult, true, true);
			return;
		}
		
		// While playerMisc.firstShare is false, the reward panel opens in its pre-share state
		// (getReward false).
		bool showReward = !LobbyNetworkManager.playerMisc.firstShare;
		ShowSharePanel(showReward, false);
	}
	
	public override void ReleaseUIData()
	{
		base.ReleaseUIData();
	}
	
	public override void ReleaseMemory()
	{
		Active = null;
	}
	
	private void Awake()
	{
		Active = this;
	}
	
	private void Update()
	{
		if (showTip)
		{
			// ShowTip sets this to 2; once it reaches zero or below, CloseTip clears showTip, so
			// the close runs a single time.
			if (showTipTime > 0f)
			{
				showTipTime -= Time.deltaTime;
			}
			else
			{
				CloseTip();
			}
		}
	}
	
	public void ShowSharePanel(bool sendReward, bool getReward)
	{
		// Hides any tip left over from an earlier share before the panel shows again.
		Tip.SetActive(false);
		Panel.SetActive(true);
		
		if (sendReward)
		{
			SharePanel.SetActive(false);
			ShareWithRewardPanel.SetActive(true);
			
			// The after-reward state hides the input and leaves isFirstShare as it was.
			if (getReward) // get reward
			{
				BeforePanel.SetActive(false);
				AfterPanel.SetActive(true);
				FirstShareMessageInput.gameObject.SetActive(false);
			}
			else
			{
				BeforePanel.SetActive(true);
				AfterPanel.SetActive(false);
				// Clearing the text and showing the default label restores the placeholder that
				// OnSelectInput hides.
				FirstShareMessageInput.text = string.Empty;
				FirstShareMessageInput.gameObject.SetActive(true);
				FirstShareMessageDefaultLabel.gameObject.SetActive(true);
				isFirstShare = true;
			}
			
			RefreshRewardList();
		}
		else
		{
			SharePanel.SetActive(true);
			ShareWithRewardPanel.SetActive(false);
			NonFirstShareMessageInput.text = string.Empty;
			NonFirstShareMessageInput.gameObject.SetActive(true);
			NonFirstShareMessageDefaultLabel.gameObject.SetActive(true);
			isFirstShare = false;
		}
	}
	
	private void RefreshRewardList()
	{
		GiftPackage gp = new GiftPackage();
		// Reads config slots 2 to 11 (ten slots) and keeps only positive ids; if only slots 2, 3
		// and 5 are positive, the grid gets three gifts.
		for (int i = 2; i < 12; ++i)
		{
			int gift = Global.GetGameConfigInt(Global.GameConfigType.FacebookShareAward, i);
			if (gift > 0)
			{
				gp.giftList.Add(gift);
			}
		}

		// Hides every pooled item first, so extras stay hidden; with 5 pooled and 3 gifts, items 3
		// and 4 remain off.
		for (int i = 0; i < m_rewardGridItems.Count; ++i)
		{
			m_rewardGridItems[i].SetActive(false);
		}

		// The template is shown while items are built and hidden again after the loop, so it never
		// stays visible among them.
		RewardGridItem.SetActive(true);
		for (int i = 0; i < gp.giftList.Count; ++i)
		{
			GameObject go = null;

			if (i < m_rewardGridItems.Count)
			{
				go = m_rewardGridItems[i];
			}
			else
			{
				go = NGUITools.AddChild(RewardGridPanel, RewardGridItem, false);
				m_rewardGridItems.Add(go);
			}

			// Gives names like template name plus "_007"; OnSelectGiftItem later finds the item by
			// this exact name.
			go.name = string.Format("{0}_{1:D3}", RewardGridItem.name, i);
			go.SetActive(true);

			UILabel labNum = go.GetComponent<WalnutUiStructure>().GetObj<UILabel>("num");
			UISprite spIcon = go.GetComponent<WalnutUiStructure>().GetObj<UISprite>("icon");
			UISprite spFrame = go.GetComponent<WalnutUiStructure>().GetObj<UISprite>("frame");
			UIButtonMessage buttonMessage = go.GetComponent<UIButtonMessage>();

			// A click sends strParam, always written as "itemName|nameID", to OnSelectGiftItem.
			buttonMessage.functionName = "OnSelectGiftItem";
			
			VelbeRio.Table.Tab_Gift tabGift = VelbeRio.Table.TableManager.GetGiftByID(gp.giftList[i]);
			if (tabGift != null)
			{
				// GiftType decides which parameter indices are read; int.Parse throws if a
				// parameter is not numeric.
				switch (tabGift.GiftType)
				{
				case 1: // resource
					int resID = int.Parse(tabGift.GetGiftParbyIndex(0));
					int num = int.Parse(tabGift.GetGiftParbyIndex(1));
					
					int spriteID = VelbeRio.Table.TableManager.GetResourcesSettingByID(resID).BonusIcon;
                    int nameID = VelbeRio.Table.TableManager.GetResourcesSettingByID(resID).Name;
					
					labNum.text = string.Empty + num;
					GlobalFunction.ChangeSpriteAtlas(spIcon, spriteID);
					buttonMessage.strParam = go.name + "|" + nameID;
					break;
				case 2: // resource percent
					int resID2 = int.Parse(tabGift.GetGiftParbyIndex(0));
					// A parameter of "25" becomes 0.25, so a resource maximum of 8000 shows 2000,
					// truncated by the int cast.
					float percent = float.Parse(tabGift.GetGiftParbyIndex(1), CultureInfo.InvariantCulture) / 100;
					
					int spriteID2 = VelbeRio.Table.TableManager.GetResourcesSettingByID(resID2).BonusIcon;
					int nameID2 = VelbeRio.Table.TableManager.GetResourcesSettingByID(resID2).Name;
	
					int maxValue = GlobalFunction.GetResMaxNum((PlayerRes.RES_TYPE)resID2,
					        gp.lordLevel, gp.cityLevel, gp.barrackLevel);
					labNum.text = string.Empty + (int)(maxValue * percent);
					GlobalFunction.ChangeSpriteAtlas(spIcon, spriteID2);
					buttonMessage.strParam = go.name + "|" + nameID2;
					break;
				case 3:
					int vip = int.Parse(tabGift.GetGiftParbyIndex(0));
					int vipSpriteId = 3202;
					int vipNameId = 4801;
					
					labNum.text = string.Empty + vip;
					GlobalFunction.ChangeSpriteAtlas(spIcon, vipSpriteId);
					buttonMessage.strParam = go.name + "|" + vipNameId;
					break;
				case 4:
					int successNum = 1;
					int success_spriteID = 3210;
					int success_nameID = 22151;
					
					labNum.text = string.Empty + successNum;
					GlobalFunction.ChangeSpriteAtlas(spIcon, success_spriteID);
					buttonMessage.strParam = go.name + "|" + success_nameID;
					break;
				case 5:
					int itemID = int.Parse(tabGift.GetGiftParbyIndex(0));
					int itemNum = int.Parse(tabGift.GetGiftParbyIndex(1));
					
					int itemSpriteID = 600;
					int itemNameID = 0;
					VelbeRio.Table.Tab_Item tabItem = VelbeRio.Table.TableManager.GetItemByID(itemID);
					if (tabItem != null)
					{
						itemSpriteID = tabItem.HaveIcon;
						itemNameID = tabItem.Name;
					}
					
					labNum.text = string.Empty + itemNum;
					GlobalFunction.ChangeSpriteAtlas(spIcon, itemSpriteID);
					buttonMessage.strParam = go.name + "|" + itemNameID;
					break;
				case 6:
					// Equipment reads its icon from index 1, name from index 2 and grade from
					// index 3; the count label is left blank and the frame is tinted by grade.
					int equipNameID = int.Parse(tabGift.GetGiftParbyIndex(2));
					int equipIcon = int.Parse(tabGift.GetGiftParbyIndex(1));
					int grade = int.Parse(tabGift.GetGiftParbyIndex(3));

					labNum.text = string.Empty;
					GlobalFunction.ChangeSpriteAtlas(spIcon, equipIcon);
					spFrame.color = UIEquipment.GetEquipColorByRank(grade);
					buttonMessage.strParam = go.name + "|" + equipNameID;
					break;
				}
			}
		}

		RewardGridItem.SetActive(false);
		
		// Reposition re-lays the grid after items were shown or hidden.
		UIGrid grid = (UIGrid) RewardGridPanel.transform.GetComponent<UIGrid>();
		if (grid) grid.Reposition();
	}
	
	private void OnSelectGiftItem(string param)
	{
		// Splits "itemName|nameID"; the part after the first '|' must parse as an int.
		string[] tmp = param.Split('|');
		string wigetName = tmp[0];
		int nameID = int.Parse(tmp[1]);
		
		string tip = Global.GetString(nameID);
		
		// Looks only among the direct children of RewardGridPanel for the name set in
		// RefreshRewardList.
		Transform target = RewardGridPanel.transform.FindChild(wigetName);
		if (target != null)
		{
			UiItemBubbleManager.CreateItemBubble(target.gameObject, tip, false, true, new Vector3(0, 0.1f, 0));
		}
	}
	
	private void OnSelectInput()
	{
		// Hides both placeholders whichever input was selected.
		FirstShareMessageDefaultLabel.gameObject.SetActive(false);
		NonFirstShareMessageDefaultLabel.gameObject.SetActive(false);
	}
	
	private string GetShareMessage()
	{
		string msg = string.Empty;
		if (isFirstShare)
		{
			msg = FirstShareMessageInput.text;
			// Reading the message also clears the field, so the next share starts empty.
			FirstShareMessageInput.text = string.Empty;
		}
		else
		{
			msg = NonFirstShareMessageInput.text;
			NonFirstShareMessageInput.text = string.Empty;
		}
		return msg;
	}
	
	private void ShareOnFacebook()
	{
		Tip.SetActive(false);
		// Both are hidden in the same frame the capture is queued, so the dialog is not drawn into
		// the screenshot.
		Panel.SetActive(false);
		TakeScreenShot();
	}
	
	private void CloseUI()
	{
		needCloseUI = false;
		// needCloseUI is cleared first, so a later tip does not close the window again unless
		// asked.
		GlobalFunction.GetUIManager().CloseUI(68, true);
	}
	
	public void ShowTip(ShareResult progress, bool closeUI, bool hidePanel = false)
	{
		if (hidePanel)
		{
			Panel.SetActive(false);
		}
		
		Tip.SetActive(true);
		switch (progress)
		{
		case ShareResult.Sending:
			SetTip(SendingTip);
			break;
		case ShareResult.Success:
			SetTip(SuccessTip);
			break;
		case ShareResult.Failure:
			SetTip(FailureTip);
			break;
		}
		// The tip stays up for 2 seconds of Update time before its disappear animation starts.
		showTipTime = 2f;
		
		ActiveAnimation.Play(Tip.animation,"Message_appear",AnimationOrTween.Direction.Forward);
		// Closing waits for CloseTipCallback rather than happening here.
		needCloseUI = closeUI;
		showTip = true;
	}
	
	private void SetTip(GameObject obj)
	{
		// Exactly one tip child ends up active when obj is one of the three.
		SendingTip.SetActive(obj == SendingTip);
		SuccessTip.SetActive(obj == SuccessTip);
		FailureTip.SetActive(obj == FailureTip);
	}
	
	private void CloseTip()
	{
		showTip = false;
		
		// Close handling runs only after the disappear animation reports it has finished.
		ActiveAnimation anima = ActiveAnimation.Play(Tip.animation, "Message_Disappear", AnimationOrTween.Direction.Forward);
		anima.onFinished = CloseTipCallback;
	}
	
	private void CloseTipCallback(ActiveAnimation anim)
	{
		if (needCloseUI)
		{
			CloseUI();
		}
	}
	
	/***************** Snap shot *****************/
	
	private void TakeScreenShot()
	{
		string messageText = GetShareMessage();
		StartCoroutine(TakeScreenShotEnum(messageText));
	}
	
	IEnumerator TakeScreenShotEnum(string message)
	{
		// Waiting for the end of the frame lets rendering finish, so ReadPixels reads a complete
		// frame.
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		// A full-screen RGB24 texture without mipmaps; Apply commits the read pixels before
		// EncodeToPNG.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] screenShot = tex.EncodeToPNG();
	}
	
	public static void HideFacebookButton(GameObject button)
	{
		// Unity's bool conversion skips a null or destroyed button.
		if (button)
		{
			int login_platform = 0;
			PlayerSetting.LoadPlayerSelectLoginPlatform(ref login_platform);
			if (login_platform == (int)Global.LoginPlatformType.Facebook)
			{
				button.SetActive(false);
			}
			else
			{
				button.SetActive(false);
			}
		}
	}
}
