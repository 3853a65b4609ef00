/*
 * Shows a credits screen whose text is built once in Start from localized headings and fixed name
 * lists, styled with rich-text size and color tags. A double tap or the back action asks the frame
 * manager to hide the current frame. DidTap keeps the time of the previous tap between calls, so
 * two taps close together count as a double tap.
 */
using UnityEngine;
using UnityEngine.UI;

using Lanretor.UI;
using Lanretor.AssetLoader;

using SmartLocalization;

public class AboutFrame : FadeInFrame
{
	public ScrollRect scrollRect;

	public Text creditsText;

	private Coroutine lastRoutine;

	/// <summary>
	/// Time.time of the previous tap, starting at zero. DidTap overwrites it on every tap, whether
	/// or not that tap closed the frame.
	/// </summary>
	private float lastTapTime = 0f;
	/// <summary>
	/// Window in seconds within which a second tap counts as a double tap.
	/// </summary>
	private float doubleTapTime = 0.2f;

	protected override void WillShow()
	{
		base.WillShow();
	}

	protected override void DidShow()
	{
		base.DidShow();
	}

	protected override void DidHide()
	{
		base.DidHide();
	}

	public void DidTap()
	{
		// Example: a tap at 5.00 stores 5.00. A tap at 5.15 is below 5.20, so it hides the frame.
		// A tap at 5.30 only becomes the new reference. Because lastTapTime starts at 0, a single
		// tap within 0.2 seconds of startup also closes the frame.
		if(Time.time < lastTapTime + doubleTapTime)
		{
			PPFrameManager.Instance.HideCurrent(true);
		}
		lastTapTime = Time.time;
	}

	public override void DidPressBack()
	{
		PPFrameManager.Instance.HideCurrent(true);
	}

	// Use this for initialization
	void Start()
	{
		// The leading newlines push the title down inside the text. The headings are looked up
		// only once, because Start runs once per component, so a later language change does not
		// reach this text.
		creditsText.text = "\n\n\n\n\n\n\n\n\n\n\n\n\n\n \n\n\n " +
							"<size=92><color=#82D6FA>P</color>" +
							"<color=#4471B4>O</color>" +
							"<color=#C23361>T</color>" +
							"<color=#87205D>I</color>" +
							"<color=#e9aD4c>O</color>" +
							"<color=#C54A1D>N</color>" +
							"<color=#E6D02E>P</color>" +
							"<color=#CD8C24>U</color>" +
							"<color=#A254FA>N</color>" +
							"<color=#5e2da8>C</color>" +
							"<color=#71B757>H</color></size>\n\n\n" + LanguageManager.Instance.GetTextValue("Credits.By the crazy creatures at Lanretor") + "\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.Game Designer") + "</size></color>\nAvery Holt\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.Developers") + "</size></color>\nBlake Morrow\nCasey Dunn\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.Art Director") + "</size></color>\nDana Whitfield\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.Artists") + "</size></color>\nDana Whitfield\nElliot Park\nFinley Reyes\nGwen Harper\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.Sound Designer") + "</size></color>\nHugo Lindqvist\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.Voiceover Talents") + "</size></color>\nGwen Harper\nBlake Morrow\nDana Whitfield\nHugo Lindqvist\nIvan Brooks\nJules Carver\nCasey Dunn\nKai Lowell\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.QA Testers") + "</size></color>\nAvery Holt\nJules Carver\nIvan Brooks\nLeo Stanton\nMilo Ferris\nNico Albright\nOwen Pryce\nPiper Vance\nQuinn Archer\nRowan Keats\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.Beta Testers") + "</size></color>\nSam Whitley\nTara Quill\nUma Fenwick\nVera Lockhart\nWade Ingram\nXander Pell\nYara Dalton\nZoe Marsh\nAdele Voss\nBianca Thorne\nCody Renner\n\n" +
							"<color=#00FF1EFF><size=64>" + LanguageManager.Instance.GetTextValue("Credits.Special Thanks To") + "</size></color>\nSample Taco Stand\nSample Table Tennis Hall\nSample Coffee House\nSample Noodle Shop\nSample Grocery\nDiane Hollis\n© 2016 Lanretor Inc. All Rights Reserved.";
	}
}
