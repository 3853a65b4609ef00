// Stand-in for the Noodle Android permission plugin (global NoodlePermissionGranter): every permission is granted.
using System;
using UnityEngine;

public class NoodlePermissionGranter : MonoBehaviour {
    public enum NoodleAndroidPermission {
        WRITE_EXTERNAL_STORAGE,
        ACCESS_FINE_LOCATION,
        READ_PHONE_STATE,
        RECEIVE_SMS
    }

    // Told the answer after GrantPermission asked for a permission.
    public static Action<bool> PermissionRequestCallback;

    public static bool CheckPermission(NoodleAndroidPermission permission) {
        return true;
    }

    // A granted permission needs no rationale.
    public static bool CanShowRationale(NoodleAndroidPermission permission) {
        return false;
    }

    public static void GrantPermission(NoodleAndroidPermission permission) {
        Debug.Log("NoodlePermissionGranter: " + permission + " granted");
        if (PermissionRequestCallback != null) PermissionRequestCallback(true);
    }

    public static void RedirectToAppSettings() {
        Debug.Log("NoodlePermissionGranter: open app settings");
    }
}
