/*
 * Runs the flip of one lottery card and then shows its result. A StartItemAnimation overload
 * stores the card's WalnutUiStructure and the chosen ids, stops the idle animation and plays
 * "Rotate". It then uses Invoke to call ChangeItemToShow after 0.25 s, which in turn calls
 * ChangeItemToOver 0.5 s later. Callers poll IsAnimationOver to learn when the flip is done.
 * SetPrivilegeId should be called before a flip or ShowGachaItem, because a privilege of level 2
 * or more turns on the "luck" object.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;


public class UILotteryItemAni : MonoBehaviour
{
    private WalnutUiStructure wus;
    private List<int> selectList;
    private int selectId;
    /// <summary>
    /// Starts at 0, is set back to 0 when a flip starts, and is set to 1 only in ChangeItemToOver.
    /// </summary>
    private int state;//0 doing 1done
    /// <summary>
    /// Looked up in the privilege table; a missing entry or a level below 2 keeps "luck" off.
    /// </summary>
    private int privilegeId;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// With one id, the id is both the list's only member and selectId, so the Contains checks that
    /// follow always pass and "Effect" and "Yours" are shown.
    /// </summary>
    public void StartItemAnimation(WalnutUiStructure _wus, int _selectId)
    {
        wus = _wus;
        selectList = new List<int>();
        selectList.Add(_selectId);
        selectId = _selectId;
        state = 0;
        wus.GetObj<GameObject>("LotteryMeAni").animation.Stop();
        ActiveAnimation.Play(wus.GetObj<GameObject>("BoardRotate").animation, "Rotate", AnimationOrTween.Direction.Forward);
        Invoke("ChangeItemToShow", 0.25f);
    }

    /// <summary>
    /// Keeps the caller's list object itself, so later changes to that list affect which cards
    /// count as selected.
    /// </summary>
    public void StartItemAnimation(WalnutUiStructure _wus, List<int> _selectList, int _selectId)
    {
        wus = _wus;
        selectList = _selectList;
        selectId = _selectId;
        state = 0;
        wus.GetObj<GameObject>("LotteryMeAni").animation.Stop();
        wus.GetObj<GameObject>("BoardRotate").animation.Play("Rotate");

        Invoke("ChangeItemToShow", 0.25f);
    }

    public void ChangeItemToShow()
    {
        ChangeItemToShow(selectId);
    }

    /// <summary>
    /// Null checks let a card without some of these child objects still flip.
    /// </summary>
    public void ChangeItemToShow(int id)
    {
        if (selectList.Contains(id))
        {
            if (wus.GetObj<GameObject>("Effect") != null)
                NGUITools.SetActive(wus.GetObj<GameObject>("Effect"), true);
        }
        if (wus.GetObj<GameObject>("LotteryMe") != null)
            NGUITools.SetActive(wus.GetObj<GameObject>("LotteryMe"), false);

        if (wus.GetObj<GameObject>("LottervOver") != null)
            NGUITools.SetActive(wus.GetObj<GameObject>("LottervOver"), true);

        Tab_Privilege privilege1 = TableManager.GetPrivilegeByID(privilegeId);
        if (privilege1 != null && privilege1.Level >= 2 && wus.GetObj<GameObject>("luck") != null)
        {
            NGUITools.SetActive(wus.GetObj<GameObject>("luck"), true);
        }
        // The second step of the timed chain, 0.5 s after the card face is shown.
        Invoke("ChangeItemToOver", 0.5f);
    }

    public void ChangeItemToOver()
    {
        ChangeItemToOver(selectId);
    }

    public void ChangeItemToOver(int id)
    {
        if (selectList.Contains(id))
        {
            if (wus.GetObj<GameObject>("Yours") != null)
                NGUITools.SetActive(wus.GetObj<GameObject>("Yours"), true);
        }
        // Marks the card as finished for IsAnimationOver; it is cleared when the next flip starts.
        state = 1;

    }

    /// <summary>
    /// Puts the card back to its unflipped look; falls back to the WalnutUiStructure on this
    /// GameObject when no flip has stored one.
    /// </summary>
    public void ResetItem()
    {
        if (wus == null)
            wus = GetComponent<WalnutUiStructure>();

        if (wus != null)
        {
            NGUITools.SetActive(wus.GetObj<GameObject>("Effect"), false);
            NGUITools.SetActive(wus.GetObj<GameObject>("LotteryMe"), true);
            NGUITools.SetActive(wus.GetObj<GameObject>("LottervOver"), false);
            NGUITools.SetActive(wus.GetObj<GameObject>("luck"), false);
            NGUITools.SetActive(wus.GetObj<GameObject>("Yours"), false);
            NGUITools.SetActive(wus.GetObj<GameObject>("NotYours"), false);
        }
    }

    /// <summary>
    /// Shows a card's result without animation. "NotYours" is hidden when this index is in the
    /// player's gachaGetIndex list and shown when it is not.
    /// </summary>
    public void ShowGachaItem(int index)
    {
        if (wus == null)
            wus = GetComponent<WalnutUiStructure>();

        if (wus != null)
        {
            wus.GetObj<GameObject>("LottervOver").SetActive(true);
            Tab_Privilege privilege1 = TableManager.GetPrivilegeByID(privilegeId);
            if (privilege1 != null && privilege1.Level >= 2)
            {
                wus.GetObj<GameObject>("luck").SetActive(true);
            }
            else
            {
                wus.GetObj<GameObject>("luck").SetActive(false);
            }
            if (LobbyNetworkManager.playerMisc.gachaGetIndex.Contains(index))
            {
                wus.GetObj<GameObject>("NotYours").SetActive(false);
            }
            else
            {
                wus.GetObj<GameObject>("NotYours").SetActive(true);
            }
        }
    }

    public bool IsAnimationOver()
    {
        return state == 1;
    }

    public void SetPrivilegeId(int id)
    {
        privilegeId = id;
    }
}
