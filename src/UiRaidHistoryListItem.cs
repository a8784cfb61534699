/*
 * Holds Inspector-assigned references to the widgets of one raid history row; UiRaidHistory fills
 * them per record through GetComponent on each pooled clone.
 */
using UnityEngine;

public class UiRaidHistoryListItem : MonoBehaviour
{
	public UISprite Icon;

	public UILabel Name;

	public UILabel Power;

	public GameObject ResultDefeat;

	public GameObject ResultVictory;

	public UILabel Time;

	public GameObject ButtonDetail;

	public GameObject ButtonRevenge;

	public GameObject RevengeDone;

	public GameObject LabelNew;

	public GameObject ButtonAlly;

	public UIButtonMessage ButtonAllyMessage;

	public UILabel BossKillLabel;

	public UILabel HcSpentLabel;

	public UILabel LvLabel;

	public UILabel VipLabel;

	public UILabel NoVipLabel;

	public GameObject VipIcon;

	public GameObject Guild;

	public UILabel GuildLabel;

	public UISprite GuildBg;

	public UISprite GuildFg;

	public GameObject NoGuild;
}
