/*
 * Panel that shows two quantities read from PlayerData level keys, and a buy handler that only
 * writes a log message.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyGemsPanel : MonoBehaviour
{
	[SerializeField]
	private Text rubyCountText;

	[SerializeField]
	private Text sapphireCountText;

	[SerializeField]
	private Button buyGemsButton;

	public void SetData()
	{
		// Appending string.Empty turns the level into text.
		rubyCountText.text = PlayerData.Instance.LevelForKey("BOOSTER1_QUANTITY") + string.Empty;
		sapphireCountText.text = PlayerData.Instance.LevelForKey("BOOSTER2_QUANTITY") + string.Empty;
	}

	public void DidPressBuyButton()
	{
		Debug.Log("YOU BOUGHT GEMS!! THANKS!!");
	}
}
