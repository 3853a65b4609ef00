/*
 * Shows an expense label's text and, when its animation calls DidFinishAnimation, hands its game
 * object back to the ExpenseSpriter found by tag.
 */
using Lanretor.Touch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExpenseSprite : MonoBehaviour
{
    [SerializeField]
	Text text;
    [SerializeField]
	Animator animator;

	ExpenseSpriter expenseSpriter;

	// Use this for initialization
	void Awake ()
	{
		expenseSpriter = GameObject.FindWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();
	}

	public void SetValue(string value)
	{
		text.text = value;
	}

	public void DidFinishAnimation()
	{
		expenseSpriter.DidAnimate(gameObject);
	}

}
