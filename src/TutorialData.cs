using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ordered tutorial script. Each step raises its actions as TutorialActionEvents (the game's
/// handlers obey them) and shows their prefabs, then waits for its condition key (a
/// TutorialConditionEvent the game raises, such as "DID_TAP_NEXT" or "CUP_END_FILL"), seen
/// conditionCount times. A step without a condition key goes on at once. After the last step the
/// tutorial ends through TutorialManager.EndTutorial, which writes its complete key and saves.
/// </summary>
[Serializable]
public class TutorialData {

    public const string TapNextKey = "DID_TAP_NEXT";

    [Serializable]
    public class TutorialStep {
        /// <summary>
        /// The condition key that ends the step; empty goes on at once.
        /// </summary>
        public string conditionKey;
        /// <summary>
        /// How many times the condition must be seen; 0 counts as 1.
        /// </summary>
        public int conditionCount;
        /// <summary>
        /// Raised in order when the step starts.
        /// </summary>
        public List<TutorialActionData> actions = new List<TutorialActionData>();
        /// <summary>
        /// Values stored in TutorialManager's table when the step starts.
        /// </summary>
        public List<ActionKeyPair> storeValues = new List<ActionKeyPair>();
    }

    public string key;
    public List<TutorialStep> steps = new List<TutorialStep>();
    /// <summary>
    /// Raised when the tutorial ends, to put back what the steps locked.
    /// </summary>
    public List<TutorialActionData> endActions = new List<TutorialActionData>();

    [NonSerialized]
    private int stepIndex = -1;
    [NonSerialized]
    private int conditionSeen;
    [NonSerialized]
    private bool running;
    [NonSerialized]
    private bool advancing;
    [NonSerialized]
    private List<GameObject> stepActions = new List<GameObject>();
    [NonSerialized]
    private List<GameObject> tutorialActions = new List<GameObject>();

    public int StepIndex { get { return stepIndex; } }

    public bool IsRunning { get { return running; } }

    /// <summary>
    /// The condition key the current step waits for, or null.
    /// </summary>
    public string WaitingFor() {
        if (!running || stepIndex < 0 || stepIndex >= Count()) {
            return null;
        }
        return steps[stepIndex].conditionKey;
    }

    public void StartTutorial() {
        EnsureLists();
        ExitActions(tutorialActions);
        stepIndex = -1;
        conditionSeen = 0;
        running = true;
        EventManager.Instance.TriggerEvent(new TutorialPhaseChange(TutorialPhase.Started));
        NextStep();
    }

    /// <summary>
    /// Called by TutorialManager.EndTutorial: removes the shown prefabs and raises the end actions.
    /// </summary>
    public void EndTutorial() {
        if (!running) {
            return;
        }
        running = false;
        EnsureLists();
        ExitActions(stepActions);
        ExitActions(tutorialActions);
        if (endActions != null) {
            foreach (TutorialActionData action in endActions) {
                RaiseAction(action, false);
            }
        }
        stepIndex = -1;
        conditionSeen = 0;
    }

    /// <summary>
    /// A condition the game raised: the current step goes on once it has seen its key enough
    /// times.
    /// </summary>
    public void DidReceiveEvent(string eventKey) {
        if (!running || advancing || stepIndex < 0 || stepIndex >= Count()) {
            return;
        }
        TutorialStep step = steps[stepIndex];
        if (step.conditionKey == null || step.conditionKey != eventKey) {
            return;
        }
        conditionSeen++;
        if (conditionSeen >= Math.Max(1, step.conditionCount)) {
            NextStep();
        }
    }

    private int Count() {
        return steps == null ? 0 : steps.Count;
    }

    /// <summary>
    /// Ends the current step and starts the next; steps without a condition run through at once.
    /// Conditions raised while a step's actions run are not taken for that step.
    /// </summary>
    private void NextStep() {
        advancing = true;
        try {
            while (running) {
                ExitActions(stepActions);
                stepIndex++;
                conditionSeen = 0;

                if (stepIndex >= Count()) {
                    break;
                }

                TutorialStep step = steps[stepIndex];
                if (step == null) {
                    continue;
                }
                BeginStep(step);

                if (step.conditionKey != null && step.conditionKey.Length > 0) {
                    return;
                }
            }
        } finally {
            advancing = false;
        }

        if (running && stepIndex >= Count()) {
            TutorialManager.Instance.EndTutorial();
        }
    }

    private void BeginStep(TutorialStep step) {
        if (step.storeValues != null) {
            foreach (ActionKeyPair pair in step.storeValues) {
                if (pair != null && pair.key != null) {
                    TutorialManager.SetStringValue(pair.key, pair.value);
                }
            }
        }

        if (step.conditionKey == TapNextKey) {
            TutorialManager.Instance.EnableTap();
        } else {
            TutorialManager.Instance.DisableTap();
        }

        if (step.actions != null) {
            foreach (TutorialActionData action in step.actions) {
                if (!running) {
                    return;
                }
                RaiseAction(action, true);
            }
        }
    }

    /// <summary>
    /// Shows the action's prefab, if any, and raises its TutorialActionEvent.
    /// </summary>
    private void RaiseAction(TutorialActionData action, bool show) {
        if (action == null) {
            return;
        }
        if (action.table == null) {
            action.table = new ActionSearchTable();
        }
        GameObject prefab = action.Prefab();

        if (show && prefab != null) {
            GameObject shown = GameObject.Instantiate(prefab);
            if (TutorialManager.Instance != null) {
                shown.transform.SetParent(TutorialManager.Instance.transform);
            }
            if (action.keepUntilEnd) {
                tutorialActions.Add(shown);
            } else {
                stepActions.Add(shown);
            }
            TutorialAction tutorialAction = shown.GetComponent<TutorialAction>();
            if (tutorialAction != null) {
                tutorialAction.LoadTutorialActionData(action);
            }
        }

        if (action.key != null && action.key.Length > 0) {
            EventManager.Instance.TriggerEvent(new TutorialActionEvent(action.key, prefab, action.table));
        }
    }

    /// <summary>
    /// Shown prefabs leave through their TutorialAction; one without it is destroyed.
    /// </summary>
    private static void ExitActions(List<GameObject> shown) {
        List<GameObject> exiting = new List<GameObject>(shown);
        shown.Clear();
        foreach (GameObject obj in exiting) {
            if (obj == null) {
                continue;
            }
            TutorialAction action = obj.GetComponent<TutorialAction>();
            if (action != null) {
                action.ExitTutorialAction();
            } else {
                GameObject.Destroy(obj);
            }
        }
    }

    private void EnsureLists() {
        if (stepActions == null) {
            stepActions = new List<GameObject>();
        }
        if (tutorialActions == null) {
            tutorialActions = new List<GameObject>();
        }
    }
}
