/*
 * Per-device audio settings and a permission flag, both volumes starting at full. Instance reads
 * the copy held by PlayerManager. UpdateSettings pulls the current volumes from AudioManager.
 */
using System;
using UnityEngine;

[Serializable]
public class PhoneSettings {
    public float musicVolume;
    public float sfxVolume;
    public bool permissionPermanentlyDenied;

    public PhoneSettings() {
        musicVolume = 1.0f;
        sfxVolume = 1.0f;
        permissionPermanentlyDenied = false;
    }

    public static PhoneSettings Instance { get { return PlayerManager.Instance.PhoneSettings; } }

    public void UpdateSettings(){
        // Copies rather than pushes, so AudioManager must already hold the new volumes.
        musicVolume = AudioManager.musicVolume;
        sfxVolume = AudioManager.sfxVolume;
    }
}
