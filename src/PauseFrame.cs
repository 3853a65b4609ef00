/*
 * Pause menu: while shown it pauses the game when a GameManager exists, loads the volume sliders
 * from AudioManager and disables touches, remembering the previous touch setting in lastState so
 * DidHide can restore it and unpause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Lanretor.Touch;
using TalnoRa.UI;

public class PauseFrame : ScalingFrame
{
    public Slider musicSlider, sfxSlider;
    bool lastState;
    /// <summary>
    /// Saves settings, exits the game, clears every frame and loads MapScene, then stops the
    /// background music.
    /// </summary>
    public void DidPressExit() {
        PlayerManager.Instance.SaveSettings();
        GameManager.Instance.WillExit();
        PPFrameManager.Instance.HideAll(true);
        PPFrameManager.Instance.NavigateToScene("MapScene");
		BGMPlayer.Instance.bgmSource.Stop();
    }

    public override void DidPressBack () {
		base.DidPressBack ();

		// Closes only when it is the top frame; after hiding, it sets shouldHide back to true on
		// the frame now on top, undoing the clear made before ShowPause.
		if (PPFrameManager.Instance.CurrentFrame == this) {
            PlayerManager.Instance.SaveSettings();
            PPFrameManager.Instance.HideCurrent(true);
            PPFrameManager.Instance.CurrentFrame.shouldHide = true;
        }
	}

    protected override void WillShow() {
        base.WillShow();
        if (FindObjectOfType(typeof(GameManager)) != null)
        {
            GameManager.Instance.PauseGame(true);
        }

        musicSlider.value = AudioManager.musicVolume;
        sfxSlider.value = AudioManager.sfxVolume;
        lastState = TouchManager.AllowTouches;
        TouchManager.SetTouchEnabled(false);
    }


    protected override void DidHide() {
        base.DidHide();
        if (FindObjectOfType(typeof(GameManager)) != null)
        {
            GameManager.Instance.PauseGame(false);
        }
        TouchManager.SetTouchEnabled(lastState);
    }

    public void DidChangeMusicVolume(float progress) {
        AudioManager.Instance.SetMusicVolume(progress);
    }

	public void DidChangeSFXVolume(float progress) {
        AudioManager.Instance.SetSFXVolume(progress);
    }
}
