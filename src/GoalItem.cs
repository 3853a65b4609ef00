/*
 * Serializable pair of a goal's label and its progress fill image.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GoalItem
{

    #region Member Variables

	public Text goalText;
	public Image goalProgressFill;

	#endregion Public Members

}
