/*
 * Switches groups of scene objects on or off as colliders pass through this object's trigger box.
 * Awake resolves each serialized GateAction into a change type and a trigger type from its In or
 * Out setting, and switches off any list marked as disabled on start. Unity's enter and exit
 * callbacks call Trigger. Trigger walks every action whose trigger type matches and changes its
 * list only when the action's stored enabled flag says the list is in the opposite state.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class Gate : MonoBehaviour
{
    #region Fields

        #region Public
        public enum GateActionType
        {
            In,
            Out
        }

        public enum ChangeType
        {
            Enable,
            Disable
        }

        public enum TriggerType
        {
            Enter,
            Exit
        }

        /// <summary>
        /// One configurable entry: a list of objects, plus whether crossing the gate turns them on
        /// (In) or off (Out). Instantiate must run before the change type and trigger type
        /// accessors return anything meaningful.
        /// </summary>
        [System.Serializable]
        public class GateAction
        {
            #region Public Fields
                [SerializeField] [Header("Should this be disabled on start")] private  bool _disabledOnStart;

                [Header ("The action type")]
                [SerializeField] private GateActionType _gateActionType;

                [SerializeField] [Header ("List to adjust when going through the gate.")] private GameObject[] _listToAdjust;
            #endregion

            #region Private Fields

                private ChangeType _changeType;
                private TriggerType _triggerType;
                private bool _isEnabled;
            #endregion

            #region Accessors
                public bool DisabledOnStart {
                    get {
                        return _disabledOnStart;
                    }
                }
                public bool IsEnabled {
                    get {
                        return _isEnabled;
                    }
                }
                public GateActionType GetActionType {
                    get {
                        return _gateActionType;
                    }
                }

                public ChangeType ChangeType {
                    get {
                        return _changeType;
                    }
                }
                public TriggerType TriggerType {
                    get {
                        return _triggerType;
                    }
                }
                public GameObject[] ListToAdjust {
                    get {
                        return _listToAdjust;
                    }
                }
            #endregion

            #region Public Methods
                /// <summary>
                /// Derives the hidden settings from the action type: In means enable on enter, and
                /// Out means disable on exit. Only Out seeds the enabled flag, as the inverse of
                /// disabled-on-start, so an Out list that starts visible can still be switched off.
                /// An In action keeps the default false, so its first enter always enables its
                /// list.
                /// </summary>
                public void Instantiate ()
                {
                    if (_gateActionType.Equals (GateActionType.In))
                    {
                        _changeType = ChangeType.Enable;
                        _triggerType = TriggerType.Enter;
                    }

                    if (_gateActionType.Equals (GateActionType.Out))
                    {
                        _changeType = ChangeType.Disable;
                        _triggerType = TriggerType.Exit;
                        _isEnabled = !_disabledOnStart;
                    }
                }

                public void SetEnabledState(bool isEnabled)
                    {
                    _isEnabled = isEnabled;
                }
            #endregion
        }



        #endregion

        #region Inspector

        [SerializeField] [Header ("All the gate actions")] private GateAction[] _gateActions;

        #endregion
    #endregion

    #region Unity Methods
        void Awake ()
        {
            foreach (GateAction gateAction in _gateActions)
            {
                gateAction.Instantiate ();

                if (gateAction.DisabledOnStart)
                {
                    Disable(gateAction.ListToAdjust);
                }
            }
        }
    #endregion

    #region Collision Methods


        void OnTriggerEnter (Collider other)
        {
            // Any collider counts; no tag or layer is checked.
            Trigger(TriggerType.Enter);
        }

        void OnTriggerExit (Collider other)
        {
          Trigger(TriggerType.Exit);
        }
    #endregion

    #region Private Methods

    private void Trigger (TriggerType triggerType)
        {

        foreach (GateAction gateAction in _gateActions)
        {
            if (gateAction.TriggerType.Equals(triggerType))
            {
                // The flag guard makes each change happen once. Nothing in this class sets the
                // flag back, so once an Out list is disabled later exits skip it, and once an In
                // list is enabled later enters skip it.
                if (gateAction.ChangeType.Equals(ChangeType.Disable) && gateAction.IsEnabled)
                {
                    // Disable it
                    gateAction.SetEnabledState(false);
                    Disable(gateAction.ListToAdjust);
                }

                if (gateAction.ChangeType.Equals(ChangeType.Enable) && !gateAction.IsEnabled)
                {
                    //Enable it
                    gateAction.SetEnabledState(true);
                    Enable(gateAction.ListToAdjust);
                }
            }
        }
        }

        private void Enable(GameObject[] list)
        {
            foreach(GameObject gameObject in list)
            {
                gameObject.SetActive(true);
            }
        }

        private void Disable(GameObject[] list)
        {
            foreach (GameObject gameObject in list)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor. It makes the
        /// required box collider an enabled trigger so the enter and exit callbacks fire.
        /// </summary>
        void Reset ()
        {
            BoxCollider col = GetComponent<BoxCollider> ();
            col.enabled = true;
            col.isTrigger = true;
        }
    #endregion
}
