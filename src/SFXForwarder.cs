/*
 * Lets a UI event play the button-press sound by finding the AudioManager-tagged object on each
 * click.
 */
using UnityEngine;

public class SFXForwarder : MonoBehaviour
{
    public void PlayButtonPress(){
        GameObject audioManagerObject = GameObject.FindWithTag("AudioManager");
        AudioManager audioManagerScript = audioManagerObject.GetComponent<AudioManager>();
        audioManagerScript.PlayButtonPress();
    }
}
