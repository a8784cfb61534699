/*
 * A scene-wide publish/subscribe hub: the first DataManager to run Awake stores itself in the
 * static Active field, and any later instance destroys its own GameObject. Components add handlers
 * to the typed events, and any code calls TriggerEvent with a DataEventType and an optional
 * payload. The switch in TriggerEvent passes both values to the subscribers of the one event that
 * matches the type. The payload is an untyped object, so the code that triggers an event and the
 * code that handles it must agree on its runtime type. Until some instance's Awake has run, Active
 * is null.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {


    /// <summary>
    /// Each value except None has exactly one matching event and one case in TriggerEvent. None (0)
    /// has neither, so triggering it does nothing. A new value needs both a new event and a new
    /// case; without them, its triggers are dropped silently.
    /// </summary>
    public enum DataEventType
    {
        None = 0,
        ChooseSkillChange = 1,
        AttributeChange = 2,
        TransferChange = 3,
        CDTimeUpdate = 4,
        ChooseArmyChange = 5,
        UnitChange = 6,
        ArmyUnitChange = 7,
        CommandSkillUpdate =8,
        BattleUnitChange = 9,
        BattleUnit1Minus = 10,
        BattleUnit2Minus = 11,
        BattleOpponentMinus = 12,
        BattleSpChange = 13,

        BattleResourcesNumChange = 14,
        BattleMyselfMinus = 15,
        BattleUnitInit = 16,
        BattleEnemy1Minus = 17,
        BattleEnemy2Minus = 18,
        TrainUnitChange = 19,
        ChooseClassChange = 20,
        EnterChangeUnitPanel = 21,
        UnitNumChange = 22,
        QuitChangeUnitPanel = 23,
        ChooseUnitChange = 24,
        AddUnitNumSuccess = 25,
    }
   
      /// <summary>
      /// Assigned only in Awake. Publishers and subscribers reach the hub through this field, so
      /// anything that reads it before the first Awake, such as another component's earlier Awake,
      /// gets null.
      /// </summary>
      public static DataManager Active = null;
      /// <summary>
      /// Every handler receives the same type value that was passed to TriggerEvent. One method can
      /// therefore be added to several of these events and branch on that first argument.
      /// </summary>
      public event System.Action<DataEventType, object> ChooseSkillChangeEvent;
      public event System.Action<DataEventType, object> AttributeChangeEvent;//属性数值改变
      public event System.Action<DataEventType, object> TransferChangeEvent;
      public event System.Action<DataEventType, object> CDTimeUpdateEvent;
      public event System.Action<DataEventType, object> ChooseArmyChangeEvent;
      public event System.Action<DataEventType, object> UnitChangeEvent;
      public event System.Action<DataEventType, object> ArmyUnitChangeEvent;

      public event System.Action<DataEventType, object> CommandSkillUpdateEvent;
      public event System.Action<DataEventType, object> BattleUnitChangeEvent;
      public event System.Action<DataEventType, object> BattleUnit1MinusEvent;
      public event System.Action<DataEventType, object> BattleUnit2MinusEvent;
      public event System.Action<DataEventType, object> BattleOpponentMinusEvent;
      public event System.Action<DataEventType, object> BattleSpChangeEvent;

      public event System.Action<DataEventType, object> BattleResourcesNumChangeEvent;
      public event System.Action<DataEventType, object> BattleMyselfMinusEvent;
      public event System.Action<DataEventType, object> BattleUnitInitEvent;
      public event System.Action<DataEventType, object> BattleEnemy1MinusEvent;
      public event System.Action<DataEventType, object> BattleEnemy2MinusEvent;
      public event System.Action<DataEventType, object> TrainUnitChangeEvent;
      public event System.Action<DataEventType, object> ChooseClassChangeEvent;
      public event System.Action<DataEventType, object> EnterChangeUnitPanelEvent;
      public event System.Action<DataEventType, object> UnitNumChangeEvent;
      public event System.Action<DataEventType, object> QuitChangeUnitPanelEvent;
      public event System.Action<DataEventType, object> ChooseUnitChangeEvent;
      public event System.Action<DataEventType, object> AddUnitNumSuccessEvent;
       //任何实体都可以注册事件
       

               
         
       
       



      private void Awake()
      {
          // Unity overloads == for its objects, so a previous instance that has been destroyed
          // compares equal to null here. A new DataManager then replaces it instead of destroying
          // itself.
          if (DataManager.Active == null)
          {
              DataManager.Active = this;
          }
          else if (DataManager.Active != this)
          {
              Debug.LogError("Error! Destroyed a second DataManager: " + gameObject.name);
              // This destroys the whole GameObject, not just this component, so any other
              // components on the duplicate's object are removed too.
              UnityEngine.Object.Destroy(this.gameObject);
          }   
      }    
    // Use this for initialization
 	void Start () {
     
	}
      
	// Update is called once per frame
	void Update () {
	 
	}

        /// <summary>
        /// Dispatch is synchronous: all handlers run on the caller's stack before this returns.
        /// They run in the order they were added. If a handler throws, the exception reaches the
        /// caller and the remaining handlers of that event are skipped. param1 defaults to null
        /// when no payload is given.
        /// </summary>
        public void TriggerEvent(DataEventType eventType, object param1 = null)
        {
             
            // There is no default case, so None, or an integer cast to DataEventType outside the
            // listed values, passes through without any effect.
            switch (eventType)
            {
                case DataEventType.ChooseSkillChange:
                    {
                        // The null check makes a trigger with no subscribers a no-op rather than a
                        // NullReferenceException.
                        if (ChooseSkillChangeEvent != null) ChooseSkillChangeEvent(eventType, param1);
                    }
                    break;
                    #region 属性数值改变
                // For example, TriggerEvent(DataEventType.AttributeChange, x) calls only the
                // handlers added to AttributeChangeEvent, each with (AttributeChange, x). Handlers
                // on every other event are not called.
                case DataEventType.AttributeChange:
                    {
                        if (AttributeChangeEvent != null) AttributeChangeEvent(eventType, param1);
                    }
                    break;
                    #endregion
                case DataEventType.TransferChange:
                    {
                        if (TransferChangeEvent != null) TransferChangeEvent(eventType, param1);
                    }
                     break;
                case DataEventType.CDTimeUpdate:
                    {
                        if (CDTimeUpdateEvent != null) CDTimeUpdateEvent(eventType, param1);
                    }
                    break;
                case DataEventType.ChooseArmyChange:
                    {
                        if (ChooseArmyChangeEvent != null) ChooseArmyChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.UnitChange:
                    {
                        if (UnitChangeEvent != null) UnitChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.ArmyUnitChange:
                    {
                        if (ArmyUnitChangeEvent != null) ArmyUnitChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.CommandSkillUpdate :
                    {
                         if (CommandSkillUpdateEvent != null) CommandSkillUpdateEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleUnitChange:
                    {
                        if (BattleUnitChangeEvent != null) BattleUnitChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleUnit1Minus:
                    {
                        if (BattleUnit1MinusEvent != null) BattleUnit1MinusEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleUnit2Minus:
                    {
                        if (BattleUnit2MinusEvent != null) BattleUnit2MinusEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleOpponentMinus:
                    {
                        if (BattleOpponentMinusEvent != null) BattleOpponentMinusEvent(eventType, param1);
                    }
                    break;
              
                case DataEventType.BattleSpChange:
                    {
                        if (BattleSpChangeEvent != null) BattleSpChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleResourcesNumChange:
                    {
                        if (BattleResourcesNumChangeEvent != null) BattleResourcesNumChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleMyselfMinus:
                    {
                        if (BattleMyselfMinusEvent != null) BattleMyselfMinusEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleUnitInit:
                    {
                        if (BattleUnitInitEvent != null) BattleUnitInitEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleEnemy1Minus:
                    {
                        if (BattleEnemy1MinusEvent != null) BattleEnemy1MinusEvent(eventType, param1);
                    }
                    break;
                case DataEventType.BattleEnemy2Minus:
                    {
                        if (BattleEnemy2MinusEvent != null) BattleEnemy2MinusEvent(eventType, param1);
                    }
                    break;
                case DataEventType.TrainUnitChange:
                    {
                        if (TrainUnitChangeEvent != null) TrainUnitChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.ChooseClassChange :
                    {
                        if (ChooseClassChangeEvent != null) ChooseClassChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.EnterChangeUnitPanel :
                    {
                        if (EnterChangeUnitPanelEvent != null) EnterChangeUnitPanelEvent(eventType, param1);
                    }
                    break;
                case DataEventType.UnitNumChange:
                    {
                        if (UnitNumChangeEvent != null) UnitNumChangeEvent(eventType, param1);
                    }
                    break;
                case DataEventType.QuitChangeUnitPanel:
                    {
                        if (QuitChangeUnitPanelEvent != null) QuitChangeUnitPanelEvent(eventType, param1);
                    }
                    break;
                case DataEventType.ChooseUnitChange:
                    {
                        if (ChooseUnitChangeEvent != null) ChooseUnitChangeEvent(eventType, param1);
                    }
                    break;
                // The last case follows the same pattern as all the others. Any type added to the
                // enum after this one needs its own case here.
                case DataEventType.AddUnitNumSuccess :
                    {
                        if (AddUnitNumSuccessEvent != null) AddUnitNumSuccessEvent(eventType, param1);
                    }
                    break;
                     
            }
        }
}
