// Stand-in for the PlayFab client SDK (PlayFab.PlayFabClientAPI), playing a game server: every call answers at once
// through its callbacks. A login gives a stable player id derived from the device or Facebook identity; each player's
// user data is kept in the server's folder (GAME_SERVER_DIR, which several save folders may share as devices share a
// server; else Application.persistentDataPath/playfab) under <playerId>/userdata.json and given back. Receipt
// validation always answers an error: no purchase is ever verified here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab {
    public static class PlayFabClientAPI {
        // The player logged in by the last successful login of this run, and the save folder it was made in (a login
        // holds only while the game keeps that save folder).
        static string loginPlayerId;
        static string loginFolder;

        static string LoggedInPlayerId {
            get { return loginFolder == Application.persistentDataPath ? loginPlayerId : null; }
        }

        static string PlayerFolder(string playFabId) {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
            return Path.Combine(string.IsNullOrEmpty(server) ? Path.Combine(Application.persistentDataPath, "playfab") : server, playFabId);
        }

        static string DataFile(string playFabId) {
            return Path.Combine(PlayerFolder(playFabId), "userdata.json");
        }

        static string PlayerIdFor(string identity) {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(identity));
            // Keeps the first 8 bytes of the hash, so an id is 16 uppercase hex characters and the
            // same identity always gives the same id, whereas the real service assigns ids itself.
            return Convert.ToHexString(hash, 0, 8);
        }

        static PlayFabError MakeError(int httpCode, string httpStatus, string error, string message, object customData) {
            return new PlayFabError { HttpCode = httpCode, HttpStatus = httpStatus, Error = error, ErrorMessage = message, CustomData = customData };
        }

        static void Fail(Action<PlayFabError> errorCallback, PlayFabError error) {
            Debug.Log("PlayFab: " + error.Error + " - " + error.ErrorMessage);
            if (errorCallback != null) errorCallback(error);
        }

        static void Login(string titleId, string identity, bool? createAccount, object request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData) {
            if (string.IsNullOrEmpty(titleId)) {
                Fail(errorCallback, MakeError(400, "BadRequest", "InvalidParams", "Must have PlayFabSettings.TitleId set to call this method", customData));
                return;
            }
            if (identity == null) {
                Fail(errorCallback, MakeError(400, "BadRequest", "InvalidParams", "Invalid input parameters", customData));
                return;
            }
            string playFabId = PlayerIdFor(identity);
            bool exists = Directory.Exists(PlayerFolder(playFabId));
            if (!exists && createAccount != true) {
                Fail(errorCallback, MakeError(400, "BadRequest", "AccountNotFound", "User not found", customData));
                return;
            }
            if (!exists) Directory.CreateDirectory(PlayerFolder(playFabId));
            loginPlayerId = playFabId;
            loginFolder = Application.persistentDataPath;
            Debug.Log("PlayFab: logged in as " + playFabId);
            if (resultCallback != null) {
                // The session ticket is only the player id with a suffix, not one issued by a
                // server; NewlyCreated is true just when the player's folder had to be made.
                resultCallback(new LoginResult { Request = request, CustomData = customData, PlayFabId = playFabId, SessionTicket = playFabId + "-session", NewlyCreated = !exists });
            }
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) {
            string identity = string.IsNullOrEmpty(request.DeviceId) ? null : "ios:" + request.DeviceId;
            Login(request.TitleId ?? PlayFabSettings.TitleId, identity, request.CreateAccount, request, resultCallback, errorCallback, customData);
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) {
            string identity = string.IsNullOrEmpty(request.AndroidDeviceId) ? null : "android:" + request.AndroidDeviceId;
            Login(request.TitleId ?? PlayFabSettings.TitleId, identity, request.CreateAccount, request, resultCallback, errorCallback, customData);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) {
            string identity = string.IsNullOrEmpty(request.AccessToken) ? null : "facebook:" + request.AccessToken;
            Login(request.TitleId ?? PlayFabSettings.TitleId, identity, request.CreateAccount, request, resultCallback, errorCallback, customData);
        }

        static Dictionary<string, string> ReadData(string playFabId) {
            string file = DataFile(playFabId);
            if (!File.Exists(file)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>();
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) {
            if (LoggedInPlayerId == null) {
                Fail(errorCallback, MakeError(401, "Unauthorized", "NotAuthenticated", "Must be logged in to call this method", customData));
                return;
            }
            string playFabId = string.IsNullOrEmpty(request.PlayFabId) ? LoggedInPlayerId : request.PlayFabId;
            if (!Directory.Exists(PlayerFolder(playFabId))) {
                Fail(errorCallback, MakeError(400, "BadRequest", "AccountNotFound", "User not found", customData));
                return;
            }
            // Every returned key gets the data file's last write time, whereas the real service
            // keeps a separate time for each key.
            DateTime updated = File.Exists(DataFile(playFabId)) ? File.GetLastWriteTimeUtc(DataFile(playFabId)) : DateTime.UtcNow;
            Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, string> pair in ReadData(playFabId)) {
                if (request.Keys != null && !request.Keys.Contains(pair.Key)) continue;
                data[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = updated };
            }
            if (resultCallback != null) resultCallback(new GetUserDataResult { Request = request, CustomData = customData, Data = data });
        }

        // Sets the given keys; a null value removes its key.
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) {
            if (LoggedInPlayerId == null) {
                Fail(errorCallback, MakeError(401, "Unauthorized", "NotAuthenticated", "Must be logged in to call this method", customData));
                return;
            }
            Dictionary<string, string> stored = ReadData(LoggedInPlayerId);
            if (request.Data != null) {
                foreach (KeyValuePair<string, string> pair in request.Data) {
                    if (pair.Value == null) stored.Remove(pair.Key);
                    else stored[pair.Key] = pair.Value;
                }
            }
            Directory.CreateDirectory(PlayerFolder(LoggedInPlayerId));
            File.WriteAllText(DataFile(LoggedInPlayerId), JsonSerializer.Serialize(stored));
            if (resultCallback != null) resultCallback(new UpdateUserDataResult { Request = request, CustomData = customData });
        }

        /// <summary>
        /// The request is not read and resultCallback is never called.
        /// </summary>
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null) {
            PlayFabError error = MakeError(400, "BadRequest", "InvalidReceipt", "Receipt is invalid", customData);
            error.ErrorDetails = new Dictionary<string, List<string>>();
            error.ErrorDetails["ReceiptJson"] = new List<string> { "The receipt could not be verified with the store." };
            Fail(errorCallback, error);
        }
    }
}
