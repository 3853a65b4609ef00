using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene object (tagged "ExpenseSpriter") that shows spent amounts as floating labels, e.g. "-20"
/// over a dispenser that was refilled. Labels are ExpenseSprite objects made from a prefab and
/// reused: a label comes back when its animation ends (ExpenseSprite.DidFinishAnimation), or after
/// displayTime at the latest.
/// </summary>
public class ExpenseSpriter : MonoBehaviour {

    [SerializeField]
    private GameObject expensePrefab;

    /// <summary>
    /// Parent of the labels; this object when not set.
    /// </summary>
    [SerializeField]
    private Transform container;

    [SerializeField]
    private float displayTime = 1.5f;

    private Stack<GameObject> pool = new Stack<GameObject>();
    private List<GameObject> shown = new List<GameObject>();

    /// <summary>
    /// Counts the uses of each label, so a late timeout does not take back a label that was
    /// reused in the meantime.
    /// </summary>
    private Dictionary<GameObject, int> uses = new Dictionary<GameObject, int>();

    public void MakeExpense(string text, Vector3 worldPosition) {
        GameObject expense = null;
        // Labels destroyed with their scene are dropped from the pool.
        while (pool.Count > 0 && expense == null) {
            expense = pool.Pop();
        }
        if (expense == null) {
            if (expensePrefab == null) {
                Debug.Log("EXPENSE: " + text);
                return;
            }
            expense = Instantiate(expensePrefab);
            expense.transform.SetParent(container != null ? container : transform);
        }

        expense.transform.position = worldPosition;
        expense.SetActive(true);

        ExpenseSprite sprite = expense.GetComponent<ExpenseSprite>();
        if (sprite != null) {
            sprite.SetValue(text);
        }

        shown.Add(expense);
        int use = uses.ContainsKey(expense) ? uses[expense] + 1 : 1;
        uses[expense] = use;

        StartCoroutine(RecycleLater(expense, use));
    }

    /// <summary>
    /// A label has finished its animation: it hides and goes back to the pool. A label that is not
    /// shown is ignored.
    /// </summary>
    public void DidAnimate(GameObject expense) {
        if (expense == null || !shown.Contains(expense)) {
            return;
        }
        shown.Remove(expense);
        expense.SetActive(false);
        pool.Push(expense);
    }

    private IEnumerator RecycleLater(GameObject expense, int use) {
        yield return new WaitForSeconds(displayTime);
        if (expense != null && uses.ContainsKey(expense) && uses[expense] == use) {
            DidAnimate(expense);
        }
    }
}
