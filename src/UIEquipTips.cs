/*
 * Shows a tooltip panel for one equipment item. ShowEquip stores the item, activates the tips UI
 * and calls InitEquipUi, which fills the icon, name, score, level, main attribute, strengthen
 * limit, refine stars, up to four extra properties and a skill line from the item table and the
 * item's own data. The level and experience animations then restart each other through their
 * finish callbacks. Closing plays a disappear clip whose finish callback closes the UI, and the
 * isClose flag makes ShowEquip and repeated close requests do nothing until that callback runs.
 */
using UnityEngine;
using VelbeRio.Table;
public class UIEquipTips : UIControl
{
	public static UIEquipTips Active;
	
	/// <summary>
	/// Plays the panel's own appear and disappear clips.
	/// </summary>
	public Animation animation;
	// 是否正在关闭界面
	private bool isClose;
	
	public UISprite EquipIcon;
	public UISprite EquipFrame;
	public UILabel EquipName;
	public UILabel EquipScroe;
	public UILabel EquipLv;
	public GameObject EquipRaceObj;
	
	public UIGrid EquipExPGrid;
	public GameObject ExPObj1;
	public GameObject ExPObj2;
	public GameObject ExPObj3;
	public GameObject ExPObj4;
	public GameObject SkillObj;
	
	public UILabel ExPLable1;
	public UILabel ExPLable2;
	public UILabel ExPLable3;
	public UILabel ExPLable4;
	public UILabel SkillLable;
	
	public UILabel EquipMPName;
	public UILabel EquipMPValue;
	
	public UILabel EquipStrengthenMax;
	public UILabel EquipStrengthenMaxNum;
	
	public GameObject EquipRefineStarObj;
	public UILabel EquipRefineStarNum;
	
	public GameObject EquipStrengthenObj;
	public UILabel LbRecast;
	/// <summary>
	/// The item on display; only ShowEquip sets it, once its guards pass, and InitEquipUi reads it
	/// throughout.
	/// </summary>
	private EquipItem showEquipItem;

    public GameObject FacebookButton;
	void Awake()
	{
		Active = this;
	}

	public override void InitUIData (int fhId, int dbIndex)
	{
		// The base call switches the UI manager's operation ignoring off before the share button
		// is hidden.
		base.InitUIData (fhId, dbIndex);
        HideFacebookButton();
	}

	public void ShowEquip(EquipItem equip)
	{
		// Ignored while the close animation runs, and for null items or ids of zero or less, e.g.
		// an item with id 0 opens nothing.
		if(isClose||equip == null)
		{
			return ;
		}
		if (equip.id <= 0)
			return;

		showEquipItem = equip;
		
		GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.Member_Equipment_Tips, false, true);
		InitEquipUi();
	}

	#region 播放特效
	/// <summary>
	/// Rewinds both clips with Recover, then starts only the level clip. Its finish callback starts
	/// the experience clip, whose callback starts the level clip again, so the two alternate in a
	/// loop.
	/// </summary>
	private void PlayExpAndLevelAnimation(WalnutUiStructure expStructure)
	{
		GameObject lvObj = expStructure.GetObj<GameObject>("lvObj");
		GameObject expObj = expStructure.GetObj<GameObject>("expObj");
		Animation lvAnim = lvObj.transform.GetComponentInChildren<Animation>();
		Animation expAnim = expObj.transform.GetComponentInChildren<Animation>();
		// Here each animation is checked before it is used, since either one may be absent from
		// the children.
		if(lvAnim)
		{
			ActiveAnimation.Recover(lvAnim,"Strengthen_Lv");
		}
		if(expAnim)
		{
			ActiveAnimation.Recover(expAnim,"Strengthen_ Experience");
		}

		if(lvAnim)
		{
			ActiveAnimation anima = ActiveAnimation.Play(lvAnim.animation,"Strengthen_Lv",AnimationOrTween.Direction.Forward);
			anima.onFinished = WhenLevelAnimationPlayOver;
		}
	}

	/// <summary>
	/// Looks up the experience animation again from EquipStrengthenObj instead of keeping the
	/// reference from PlayExpAndLevelAnimation.
	/// </summary>
	private void WhenLevelAnimationPlayOver(ActiveAnimation anim)
	{
		WalnutUiStructure expStructure = EquipStrengthenObj.GetComponent<WalnutUiStructure>();
		GameObject expObj = expStructure.GetObj<GameObject>("expObj");
		Animation expAnim = expObj.transform.GetComponentInChildren<Animation>();

		ActiveAnimation anima = ActiveAnimation.Play(expAnim.animation,"Strengthen_ Experience",AnimationOrTween.Direction.Forward);
		anima.onFinished = WhenExpAnimationPlayOver;
	}
	
	private void WhenExpAnimationPlayOver(ActiveAnimation anim)
	{
		WalnutUiStructure expStructure = EquipStrengthenObj.GetComponent<WalnutUiStructure>();
		GameObject lvObj = expStructure.GetObj<GameObject>("lvObj");
		Animation lvAnim = lvObj.transform.GetComponentInChildren<Animation>();
	
		ActiveAnimation anima = ActiveAnimation.Play(lvAnim.animation,"Strengthen_Lv",AnimationOrTween.Direction.Forward);
		anima.onFinished = WhenLevelAnimationPlayOver;
	}
	
	#endregion

	public void InitEquipUi()
	{
		// With no table row for the id, InitEquipUi returns early and the already activated panel
		// keeps whatever content it had.
		VelbeRio.Table.Tab_Item item = TableManager.GetItemByID(showEquipItem.id);
		if (item == null)
			return;

		GlobalFunction.ChangeSpriteAtlas(EquipIcon, (int)item.HaveIcon);
		 // 颜色是图片合成的没有用自身的alpha值
        Color InitAlhpa = UIEquipment.GetEquipColorByRank(showEquipItem.rank);
        EquipFrame.color = InitAlhpa;
        EquipName.text = Global.GetString(item.Name);
		EquipName.color = UIEquipment.GetEquipColorByRank(showEquipItem.rank);
		// Score and required level are formatted into localized templates chosen by string id.
		EquipScroe.text = string.Format(Global.GetString(24312),showEquipItem.GetScore());
		EquipLv.text = string.Format(Global.GetString(24313),showEquipItem.limitLv);
		UIEquipment.UpdateNeedUnitInfoByType(EquipRaceObj, showEquipItem.id);
		EquipMPName.text = UIEquipment.GetEquipmentMainAttrbuteExplain(showEquipItem.mainProperty);
		// One decimal place, e.g. 12.34 shows as "12.3".
		EquipMPValue.text = showEquipItem.mpValue.ToString("0.0");

		UIEquipment.ShowRecastInfo(showEquipItem,LbRecast);
		#region 强化信息
		bool isReachMax = false;
		if(showEquipItem.rank==1)	// 白装判断单次强化次数
		{
			if(showEquipItem.IsReachStrengthenMaxTimesInOneRound())
			{
				isReachMax = true;
			}
		}
		else	// 绿装往上判断总次数
		{
			isReachMax = showEquipItem.IsReachStrengthenMaxTimes();
		}
		
		// When the limit is reached, both maximum-value labels hide; otherwise they show the main
		// property value at full strengthening, e.g. 48.26 shows as "48.3".
		if(isReachMax)
		{
			EquipStrengthenMax.gameObject.SetActive(false);
			EquipStrengthenMaxNum.gameObject.SetActive(false);
		}
		else
		{
			EquipStrengthenMaxNum.text = GlobalFunction.GetEquipmentStrengthenMaxMainPropertyValue(showEquipItem).ToString("0.0");
			EquipStrengthenMax.gameObject.SetActive(true);
			EquipStrengthenMaxNum.gameObject.SetActive(true);
		}
		
		// 精炼信息
		if(showEquipItem.refineTime==0)
		{
			EquipRefineStarObj.SetActive(false);
		}
		else 
		{
			// Any nonzero refine count shows the star with its number, and zero hides the star.
			EquipRefineStarNum.text = showEquipItem.refineTime.ToString();
			EquipRefineStarObj.SetActive (true);
		}
		
		// Strengthen values are written into the structure before the looping animation starts on
		// the same objects.
		WalnutUiStructure expStructure = EquipStrengthenObj.GetComponent<WalnutUiStructure>();
		UIEquipment.ShowStrengthenValue (showEquipItem, expStructure);
		PlayExpAndLevelAnimation (expStructure);
		#endregion
		int[] propArray;
		// propArray comes back parallel to the returned values, so slot n pairs property n with
		// value n.
		float[] valueArray = showEquipItem.GetSortedExtraPropertyValues(out propArray);
		
		// Four slots exist, e.g. two entries fill slots 1 and 2 and hide 3 and 4; entries after
		// the fourth are not shown.
		if(propArray.Length>0)
		{
			ExPLable1.text = UIEquipment.GetEquipmentExplainStringById(propArray[0], valueArray[0]);
			ExPObj1.SetActive (true);
		}
		else
		{
			ExPObj1.SetActive (false);
		}
		if(propArray.Length>1)
		{
			ExPLable2.text = UIEquipment.GetEquipmentExplainStringById(propArray[1], valueArray[1]);
			ExPObj2.SetActive (true);
		}
		else
		{
			ExPObj2.SetActive (false);
		}
		if(propArray.Length>2)
		{
			ExPLable3.text = UIEquipment.GetEquipmentExplainStringById(propArray[2], valueArray[2]);
			ExPObj3.SetActive (true);
		}
		else
		{
			ExPObj3.SetActive (false);
		}
		if(propArray.Length>3)
		{
			ExPLable4.text = UIEquipment.GetEquipmentExplainStringById(propArray[3], valueArray[3]);
			ExPObj4.SetActive (true);
		}
		else
		{
			ExPObj4.SetActive (false);
		}
		
		// The skill is also looked up in the item table, keyed by skillId; when there is no row,
		// the skill line is hidden.
		VelbeRio.Table.Tab_Item skillConfig = VelbeRio.Table.TableManager.GetItemByID(showEquipItem.skillId);
		if(skillConfig!=null)
		{
			SkillLable.text = UIEquipment.GetSkillExplanText (skillConfig);
			SkillObj.SetActive(true);
		}
		else
		{
			SkillObj.SetActive(false);
		}
		
		// Repositions after every slot is toggled, so hidden rows leave no gaps.
		EquipExPGrid.repositionNow = true;
		isClose = false;

        ActiveAnimation.Play(animation, "InforPanel_Appear", AnimationOrTween.Direction.Forward);
	}
	
	public void CloseEquipUi()
	{
		// The flag makes repeated close requests during the disappear clip do nothing, and
		// ShowEquip ignores new items until CloseUI runs.
		if(isClose==false)
		{
			isClose = true;
            ActiveAnimation.Play(animation, "InforPanel_Disappear", AnimationOrTween.Direction.Forward).onFinished = CloseUI ;
		}
	}
	
	/// <summary>
	/// Finish callback of the disappear clip: it closes the tips UI, then clears isClose so the
	/// next ShowEquip is accepted.
	/// </summary>
	public void CloseUI(ActiveAnimation anim)
	{
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.Member_Equipment_Tips, true);
		isClose = false;
	}

    void  OpenShareUI()
    {
    }
    void HideFacebookButton()
	{
		// Hides the share button through UiShare each time the panel is initialized.
		UiShare.HideFacebookButton (this.FacebookButton);
	}
}
