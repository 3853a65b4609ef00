// Stand-in for the PlayFab client SDK's request and result models (PlayFab.ClientModels). The SDK's results derive
// from PlayFab.Internal.PlayFabResultCommon, which lives in the game's own assembly and so can't be a base here; each
// result carries the same two fields (Request, CustomData) instead.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels {
    public class LoginWithIOSDeviceIDRequest {
        public string TitleId;
        public string DeviceId;
        public string OS;
        public string DeviceModel;
        public bool? CreateAccount;
    }

    public class LoginWithAndroidDeviceIDRequest {
        public string TitleId;
        public string AndroidDeviceId;
        public string OS;
        public string AndroidDevice;
        public bool? CreateAccount;
    }

    public class LoginWithFacebookRequest {
        public string TitleId;
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class GetUserDataRequest {
        public string PlayFabId;
        public List<string> Keys;
    }

    public class UpdateUserDataRequest {
        public Dictionary<string, string> Data;
    }

    public class ValidateGooglePlayPurchaseRequest {
        public string ReceiptJson;
        public string Signature;
        public string CurrencyCode;
        public uint? PurchasePrice;
    }

    public class UserDataRecord {
        public string Value;
        public DateTime LastUpdated;
    }

    public class LoginResult {
        public object Request;
        public object CustomData;
        public string PlayFabId;
        public string SessionTicket;
        public bool NewlyCreated;
    }

    public class GetUserDataResult {
        public object Request;
        public object CustomData;
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataResult {
        public object Request;
        public object CustomData;
    }

    public class ValidateGooglePlayPurchaseResult {
        public object Request;
        public object CustomData;
    }

    public class ValidateIOSReceiptResult {
        public object Request;
        public object CustomData;
    }
}
