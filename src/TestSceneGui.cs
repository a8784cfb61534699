/*
 * Drives the NGUI widgets of a battle screen: a begin button, one row of unit slots for each side,
 * a balance bar, a result button, level-up and transfer buttons, level labels, an experience bar
 * and an enemy name label, all assigned in the inspector. Awake stores the first instance in the
 * static Active, so other scripts reach the screen through it. Call order matters: InitFieldMyself
 * and InitFieldEnemy record how many slots the matching Update methods read, and InitBalanceBar
 * caches the slider that UpdateBalanceBar moves. The Update field methods run the other way from
 * Init: they parse the count labels back into the caller's lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestSceneGui : MonoBehaviour
{
    // begin button
    public GameObject           m_buttonBegin                       = null;

    // fields
    public GameObject           m_fieldsMyself                      = null;
    /// <summary>
    /// Set from the prefab count in InitFieldMyself and used as the loop bound in
    /// UpdateFieldMyself, so nothing is read back before init; it must not exceed the slot count or
    /// GetChild fails there.
    /// </summary>
    private int                 m_fieldsMyselfNumber                = 0;
    public GameObject           m_fieldsEnemy                       = null;
    private int                 m_fieldsEnemyNumber                 = 0;

    // bar
    public GameObject           m_balanceBar                        = null;
    /// <summary>
    /// Cached by InitBalanceBar; while it is null, UpdateBalanceBar does nothing.
    /// </summary>
    private UISlider            m_balanceBarSlider                  = null;

    // result
    public GameObject           m_resultButton                      = null;

    // attribute
    public GameObject           m_lvUpButton0                       = null;
    public GameObject           m_transferButton0                   = null;
    public GameObject           m_lvUpButton1                       = null;
    public GameObject           m_transferButton1                   = null;

    // level display
    public GameObject           m_levelDisplay                      = null;

    // exp
    public GameObject           m_ExpBar                            = null;

    // enemy username
    public UILabel enmeyName    = null;

    // singleton
    public static TestSceneGui Active = null;
    
    /// <summary>
    /// The first instance to wake becomes Active; any later one removes itself and logs an error,
    /// so Active keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        //We need singleton pattern names Active.
        if (Active == null)
            Active = this;
        else if (Active != this)
        {
            // Destroy takes the whole GameObject, so any other component on a duplicate goes with
            // it.
            Destroy(gameObject);
            Debug.LogError("Error! Destroyed a second TestSceneGui.");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Shows or hides the begin button; does nothing if none is assigned.
    /// </summary>
    public void SetBeginButtonActive(bool active)
    {
        if (m_buttonBegin)
        {
            m_buttonBegin.SetActive(active);
        }
    }

    /// <summary>
    /// Walks every child slot under m_fieldsMyself: slot i gets prefabs[i].name as its title and
    /// counts[i] as its count. Slots past the end of prefabs, or with a null prefab, are hidden and
    /// never reactivated here. counts needs an entry for each slot that stays shown.
    /// </summary>
    public void InitFieldMyself(List<GameObject> prefabs, List<int> counts)
    {
        if (m_fieldsMyself)
        {
            m_fieldsMyselfNumber = prefabs.Count;

            Transform parent = m_fieldsMyself.transform;

            for (int childIndex = 0; childIndex < parent.childCount; ++childIndex)
            {
                // Example: with three child slots and two prefabs, slot 2 is hidden; a null at
                // prefabs[1] would hide slot 1 too.
                if (childIndex >= prefabs.Count || prefabs[childIndex] == null)
                {
                    parent.GetChild(childIndex).gameObject.SetActive(false);
                    continue;
                }

                Transform label = parent.GetChild(childIndex).FindChild("Label_Title");
                if (label)
                {
                    UILabel title = label.GetComponent<UILabel>();
                    if (title)
                    {
                        title.text = prefabs[childIndex].name;
                    }
                }

                label = parent.GetChild(childIndex).FindChild("Label");
                if (label)
                {
                    UILabel count = label.GetComponent<UILabel>();
                    if (count)
                    {
                        // Concatenation with the empty string turns the int into text, e.g. 5
                        // becomes "5", which UpdateFieldMyself later parses back.
                        count.text = "" + counts[childIndex];
                    }
                }
            }
        }
    }

    public void SetFieldMyselfActive(bool active)
    {
        if (m_fieldsMyself)
        {
            m_fieldsMyself.SetActive(active);
        }
    }

    /// <summary>
    /// Copies the number shown on each of the first m_fieldsMyselfNumber count labels into counts
    /// at the same index. While the row is inactive in the hierarchy it returns at once and leaves
    /// counts unchanged; slots without a Label child or UILabel keep their old value.
    /// </summary>
    public void UpdateFieldMyself(ref List<int> counts)
    {
        if (m_fieldsMyself && m_fieldsMyself.activeInHierarchy)
        {
            Transform parent = m_fieldsMyself.transform;

            for (int childIndex = 0; childIndex < m_fieldsMyselfNumber; ++childIndex)
            {
                Transform label = parent.GetChild(childIndex).FindChild("Label");
                if (label)
                {
                    UILabel count = label.GetComponent<UILabel>();
                    if (count)
                    {
                        // NGUI markup is stripped and '|' removed so decorated text still parses;
                        // anything that still isn't an integer is stored as 0.
                        string originalNumberString = NGUITools.StripSymbols(count.text);
                        originalNumberString = originalNumberString.Replace("|", string.Empty);
                        int originalNumber = 0;
                        if (int.TryParse(originalNumberString, out originalNumber))
                        {
                            counts[childIndex] = originalNumber;
                        }
                        else
                        {
                            counts[childIndex] = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as InitFieldMyself, for the enemy row, and it sets m_fieldsEnemyNumber for
    /// UpdateFieldEnemy.
    /// </summary>
    public void InitFieldEnemy(List<GameObject> prefabs, List<int> counts)
    {
        if (m_fieldsEnemy)
        {
            m_fieldsEnemyNumber = prefabs.Count;

            Transform parent = m_fieldsEnemy.transform;

            for (int childIndex = 0; childIndex < parent.childCount; ++childIndex)
            {
                if (childIndex >= prefabs.Count || prefabs[childIndex] == null)
                {
                    parent.GetChild(childIndex).gameObject.SetActive(false);
                    continue;
                }

                Transform label = parent.GetChild(childIndex).FindChild("Label_Title");
                if (label)
                {
                    UILabel title = label.GetComponent<UILabel>();
                    if (title)
                    {
                        title.text = prefabs[childIndex].name;
                    }
                }

                label = parent.GetChild(childIndex).FindChild("Label");
                if (label)
                {
                    UILabel count = label.GetComponent<UILabel>();
                    if (count)
                    {
                        count.text = "" + counts[childIndex];
                    }
                }
            }
        }
    }

    public void SetFieldEnemyActive(bool active)
    {
        if (m_fieldsEnemy)
        {
            m_fieldsEnemy.SetActive(active);
        }
    }

    /// <summary>
    /// Same as UpdateFieldMyself, for the enemy row; it reads only as many slots as InitFieldEnemy
    /// recorded.
    /// </summary>
    public void UpdateFieldEnemy(ref List<int> counts)
    {
        if (m_fieldsEnemy && m_fieldsEnemy.activeInHierarchy)
        {
            Transform parent = m_fieldsEnemy.transform;

            for (int childIndex = 0; childIndex < m_fieldsEnemyNumber; ++childIndex)
            {
                Transform label = parent.GetChild(childIndex).FindChild("Label");
                if (label)
                {
                    UILabel count = label.GetComponent<UILabel>();
                    if (count)
                    {
                        string originalNumberString = NGUITools.StripSymbols(count.text);
                        originalNumberString = originalNumberString.Replace("|", string.Empty);
                        int originalNumber = 0;
                        if (int.TryParse(originalNumberString, out originalNumber))
                        {
                            counts[childIndex] = originalNumber;
                        }
                        else
                        {
                            counts[childIndex] = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the first UISlider found on the bar object or its children; it must run before
    /// UpdateBalanceBar has any effect.
    /// </summary>
    public void InitBalanceBar()
    {
        if (m_balanceBar)
        {
            m_balanceBarSlider = m_balanceBar.GetComponentInChildren<UISlider>();
        }
    }

    public void SetBalanceBarActive(bool active)
    {
        if (m_balanceBar)
        {
            m_balanceBar.SetActive(active);
        }
    }

    public void UpdateBalanceBar(int myselfDieCount, int enemyDieCount)
    {
        if(m_balanceBar && m_balanceBar.activeInHierarchy)
        {
            if (m_balanceBarSlider)
            {
                // The bar starts at the midpoint and moves 1/30 for each death of difference,
                // toward 1 as enemy deaths lead. Example: enemy 10, myself 4 gives 0.5 + 6/30 =
                // 0.7. A lead of 15 or more is clamped to 1 or 0. Dividing by 30f keeps the
                // fraction from integer truncation.
                m_balanceBarSlider.sliderValue = Mathf.Clamp01(0.5f + (enemyDieCount - myselfDieCount) / 30f);
            }
        }
    }

    public void InitResultButton()
    {
        SetResultButtonActive(false);
    }

    // display interface
    public void ShowResultButton(string result)
    {
        // The game is paused only when a result button is assigned; the result text then goes to
        // the first UILabel under the button.
        if(m_resultButton)
        {
            // game pause
            BattleScene.Active.GamePause();

            m_resultButton.SetActive(true);
            UILabel label = m_resultButton.GetComponentInChildren<UILabel>();
            if(label)
            {
                label.text = result;
            }
        }
    }

    public void SetResultButtonActive(bool active)
    {
        if(m_resultButton)
        {
            m_resultButton.SetActive(active);
        }
    }

    /// <summary>
    /// Shows or hides the four attribute buttons and the level display together; each button helper
    /// skips a missing object.
    /// </summary>
    public void SetAttributeActive(bool active)
    {
        SetLvUpBtn0(active);
        SetLvUpBtn1(active);
        SetTransferBtn0(active);
        SetTransferBtn1(active);

        if(m_levelDisplay)
        {
            m_levelDisplay.SetActive(active);
        }

        SetExpBarValue(active);
    }

    /// <summary>
    /// Each button has an Init, Show and Set method: Init hides it, Show shows it, and Set does the
    /// work, doing nothing when the button is unassigned.
    /// </summary>
    public void InitLvUpBtn0()
    {
        SetLvUpBtn0(false);
    }
    public void ShowLvUpBtn0()
    {
        SetLvUpBtn0(true);
    }       

    public void SetLvUpBtn0(bool active)
    {
        if(m_lvUpButton0)
        {
            m_lvUpButton0.SetActive(active);
        }
    }

    public void InitTransferBtn0()
    {
        SetTransferBtn0(false);
    }
    public void ShowTransferBtn0()
    {
        SetTransferBtn0(true);
    }
    public void SetTransferBtn0(bool active)
    {
        
        if(m_transferButton0)
        {
            m_transferButton0.SetActive(active);
        }
    }

    public void InitLvUpBtn1()
    {
        SetLvUpBtn1(false);
    }
    public void ShowLvUpBtn1()
    {
        SetLvUpBtn1(true);
    }
    public void SetLvUpBtn1(bool active)
    {
        if(m_lvUpButton1)
        {
            m_lvUpButton1.SetActive(active);
        }
    }

    public void InitTransferBtn1()
    {
        SetTransferBtn1(false);
    }
    public void ShowTransferBtn1()
    {
        SetTransferBtn1(true);
    }
    public void SetTransferBtn1(bool active)
    {
        if(m_transferButton1)
        {
            m_transferButton1.SetActive(active);
        }
    }

    /// <summary>
    /// Sets the title of slot index under m_fieldsMyself to name, then writes level to the matching
    /// label under m_levelDisplay. It expects m_fieldsMyself and m_levelDisplay to be assigned and
    /// index to be a valid child index, as neither is checked before use.
    /// </summary>
    public void SetMyselfLevelDisplay(int index, int level, string name)
    {
        Transform label = m_fieldsMyself.transform.GetChild(index).FindChild("Label_Title");
        if (label)
        {
            UILabel title = label.GetComponent<UILabel>();
            if (title)
            {
                title.text = name;
            }
        }

        string levelString = level.ToString();

        // Only slots 0 and 1 have level labels; e.g. index 1 and level 7 put "7" on
        // MyselfLvLabel1.
        switch (index)
        {
            case 0:
                {
                    Transform tf = m_levelDisplay.transform.FindChild("MyselfLvLabel0");
                    if(tf)
                    {
                        UILabel label0 = tf.GetComponent<UILabel>();
                        if(label0)
                        {
                            label0.text = levelString;
                        }
                    }
                    return;
                }
            case 1:
                {
                    Transform tf = m_levelDisplay.transform.FindChild("MyselfLvLabel1");
                    if(tf)
                    {
                        UILabel label0 = tf.GetComponent<UILabel>();
                        if(label0)
                        {
                            label0.text = levelString;
                        }
                    }
                    return;
                }
            // For index 2 or more, the title has already changed, but no level is shown.
            default:
                {
                    return;
                }
        }
    }

    /// <summary>
    /// Same as SetMyselfLevelDisplay for the enemy row, writing EnemyLvLabel0 or EnemyLvLabel1
    /// under the same m_levelDisplay.
    /// </summary>
    public void SetEnemyLevelDisplay(int index, int level, string name)
    {
        Transform label = m_fieldsEnemy.transform.GetChild(index).FindChild("Label_Title");
        if(label)
        {
            UILabel title = label.GetComponent<UILabel>();
            if(title)
            {
                title.text = name;
            }
        }

        string levelString = level.ToString();

        switch (index)
        {
            case 0:
                {
                    Transform tf = m_levelDisplay.transform.FindChild("EnemyLvLabel0");
                    if (tf)
                    {
                        UILabel label0 = tf.GetComponent<UILabel>();
                        if (label0)
                        {
                            label0.text = levelString;
                        }
                    }
                    return;
                }
            case 1:
                {
                    Transform tf = m_levelDisplay.transform.FindChild("EnemyLvLabel1");
                    if (tf)
                    {
                        UILabel label0 = tf.GetComponent<UILabel>();
                        if (label0)
                        {
                            label0.text = levelString;
                        }
                    }
                    return;
                }
            default:
                {
                    return;
                }
        }
    }

    /// <summary>
    /// Shows the raw exp number on the LabelValue child and the fill ratio on the Slider child,
    /// e.g. 30 of 120 gives 0.25. m_ExpBar must be assigned. maxExp should be positive: float
    /// division by zero gives Infinity or NaN rather than throwing.
    /// </summary>
    public void SetExp(int exp, int maxExp)
    {
        string expString = exp.ToString();

        Transform tf = m_ExpBar.transform.FindChild("LabelValue");
        if(tf)
        {
            UILabel label = tf.GetComponent<UILabel>();
            if(label)
            {
                label.text = expString;
            }
        }

        tf = m_ExpBar.transform.FindChild("Slider");
        if(tf)
        {
            UISlider slider = tf.GetComponent<UISlider>();
            if(slider)
            {
                slider.sliderValue = ((float)exp / (float)maxExp);
            }
        }
    }

    public void SetExpBarValue(bool active)
    {
    }

    /// <summary>
    /// Expects enmeyName to be assigned in the inspector, as it is used without a check.
    /// </summary>
    public void SetEnemyName(string name)
    {
        enmeyName.text = name;
    }
}
