/*
 * Holds four save objects: player progress, phone settings, shop display data and session data.
 * Each is read and written as a binary file under Application.persistentDataPath. The first
 * instance loads all four in Awake and builds a new object for any file that is missing or cannot
 * be deserialized; any later copy destroys itself. Save writes progress, shop data and settings
 * together, while session data is written on its own, at quit or after a long absence. Loading or
 * saving settings also pushes the music and effects volumes into AudioManager.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Bribedex;

public class PlayerManager : MonoBehaviour {
	
	/// <summary>
	/// Backing field for Instance, set once by the first Awake.
	/// </summary>
	private static PlayerManager s_instance;
	
	private PlayerData _playerData;
	private PhoneSettings _phoneSettings;
    private ShopDisplayData _shopDisplayData;
	private SessionData _sessionData;
	
	
    public static PlayerManager Instance{
		get { return s_instance; }
		private set {s_instance = value;}
	}
	
	// Use this for initialization
	void Awake () {
		// A second copy removes its whole GameObject and skips loading, so only the first manager
		// reads the files.
		if(Instance != null) {
			Destroy(gameObject);
			return;
		}
		// Instance is assigned after loading, so it is still null while Initialize runs.
		Initialize();
		Instance = this;
	}
	
	void Initialize(){
		if(!LoadPlayerData()){
			_playerData = new PlayerData();
		}
		// New default settings are applied to audio here; after a successful load,
		// LoadPhoneSettings applies them instead.
		if(!LoadPhoneSettings()){
			_phoneSettings = new PhoneSettings();
            UpdatePhoneSettings();
		}
		if(!LoadShopData()){
            _shopDisplayData = new ShopDisplayData();
		}
		if(!LoadSessionData()){
            _sessionData = new SessionData();
		}
	}
	
    public PlayerData PlayerData {
		get {return _playerData;}
	}
	
	public PhoneSettings PhoneSettings{
		get {return _phoneSettings;}
	}
	
	public ShopDisplayData ShopDisplayData{
		get {return _shopDisplayData;}
	}
	
	public SessionData SessionData{
		get {return _sessionData;}
	}
	
	/// <summary>
	/// Writes only the settings file, then copies both volumes into AudioManager's static fields.
	/// </summary>
	public void SaveSettings(){
		if(_phoneSettings != null){
			// UpdateSettings is called before serializing, so whatever it changes is included in
			// the file.
			_phoneSettings.UpdateSettings();
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/phoneSettings.dat", FileMode.OpenOrCreate);
			bf.Serialize (file, _phoneSettings);
			file.Close ();
			
			AudioManager.musicVolume = _phoneSettings.musicVolume;
			AudioManager.sfxVolume = _phoneSettings.sfxVolume;
		}
	}
	
	public void Save(){
		if(_playerData != null){
			// The timestamp is refreshed before serializing, and the PlayfabManager copy is
			// updated only after the local file is written.
			_playerData.UpdateTimestamp();
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/playerInfo.dat", FileMode.OpenOrCreate);
			bf.Serialize (file, _playerData);
			file.Close ();
			
			Singleton<PlayfabManager>.Instance.UpdateSaveFile();
		}
		// Shop data and settings are written even when there is no player data.
		SaveShopData();
		if(_phoneSettings != null){
			_phoneSettings.UpdateSettings();
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/phoneSettings.dat", FileMode.OpenOrCreate);
			bf.Serialize (file, _phoneSettings);
			file.Close ();
			
			AudioManager.musicVolume = _phoneSettings.musicVolume;
			AudioManager.sfxVolume = _phoneSettings.sfxVolume;
		}
	}
	
	public void SaveShopData(){
		if(_shopDisplayData != null){
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/shopDisplayData.dat", FileMode.OpenOrCreate);
			bf.Serialize (file, _shopDisplayData);
			file.Close ();
		}
	}
	
	public void SaveSessionData(){
		if(_sessionData != null){
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/sessionData.dat", FileMode.OpenOrCreate);
			bf.Serialize (file, _sessionData);
			file.Close ();
		}
	}
	
	/// <summary>
	/// Returns true only after a readable file, and SaveFileMigration runs on every loaded save
	/// before it is used.
	/// </summary>
	public bool LoadPlayerData(){
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			using(FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open)){
				try{
					_playerData = (PlayerData)bf.Deserialize(file);
				}catch(System.Runtime.Serialization.SerializationException){
					// A cut-short or unreadable file counts as no save, so a new one is made.
					return false;
				}
			}
			_playerData.SaveFileMigration();
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Volumes reach AudioManager only after a successful read; when this returns false, Initialize
	/// applies defaults instead.
	/// </summary>
	public bool LoadPhoneSettings(){
		if(File.Exists(Application.persistentDataPath + "/phoneSettings.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			using(FileStream file = File.Open(Application.persistentDataPath + "/phoneSettings.dat", FileMode.Open)){
				try{
					_phoneSettings = (PhoneSettings)bf.Deserialize(file);
				}catch(System.Runtime.Serialization.SerializationException){
					return false;
				}
			}
			
			UpdatePhoneSettings();
			return true;
		}
		return false;
	}
	
	public bool LoadShopData(){
		if(File.Exists(Application.persistentDataPath + "/shopDisplayData.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			using(FileStream file = File.Open(Application.persistentDataPath + "/shopDisplayData.dat", FileMode.Open)){
				try{
					_shopDisplayData = (ShopDisplayData)bf.Deserialize(file);
				}catch(System.Runtime.Serialization.SerializationException){
					return false;
				}
			}
			return true;
		}
		return false;
	}
	
	public bool LoadSessionData(){
		if(File.Exists(Application.persistentDataPath + "/sessionData.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			using(FileStream file = File.Open(Application.persistentDataPath + "/sessionData.dat", FileMode.Open)){
				try{
					_sessionData = (SessionData)bf.Deserialize(file);
				}catch(System.Runtime.Serialization.SerializationException){
					return false;
				}
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Deletes each file that exists and puts a fresh object in place of all four, so the next Save
	/// writes defaults.
	/// </summary>
	public void ClearSaveData(){
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat")){
			File.Delete(Application.persistentDataPath + "/playerInfo.dat");
		}
		// The data in memory is reset too, whether or not it was ever written.
		_playerData = new PlayerData();
		if(File.Exists(Application.persistentDataPath + "/shopDisplayData.dat")){
			File.Delete(Application.persistentDataPath + "/shopDisplayData.dat");
		}
		_shopDisplayData = new ShopDisplayData();
		if(File.Exists(Application.persistentDataPath + "/sessionData.dat")){
			File.Delete(Application.persistentDataPath + "/sessionData.dat");
		}
		_sessionData = new SessionData();
		if(File.Exists(Application.persistentDataPath + "/phoneSettings.dat")){
			File.Delete(Application.persistentDataPath + "/phoneSettings.dat");
		}
		_phoneSettings = new PhoneSettings();
        // The default volumes are pushed to audio, and then the localization is refreshed.
        UpdatePhoneSettings();
		Singleton<LocalizationManager>.Instance.RefreshLanguage();
	}
    
    /// <summary>
    /// Pushes the current settings' volumes into the AudioManager singleton, so _phoneSettings must
    /// already be set.
    /// </summary>
    void UpdatePhoneSettings(){
        Singleton<AudioManager>.Instance.SetMusicVolume(_phoneSettings.musicVolume);
        Singleton<AudioManager>.Instance.SetSFXVolume(_phoneSettings.sfxVolume);
    }
	
	void OnApplicationQuit(){
		// Resets the stats clock first, so the session file written next holds the reset state.
		StatsTracker.ResetCurrentTime();
		SaveSessionData();
	}
	
	void OnApplicationPause(bool pauseStatus){
		if(pauseStatus){//GOES TO BACKGROUND
			// global:: names the types, because this class's own SessionData and PlayerData
			// properties would otherwise be found first.
			global::SessionData.Instance.SaveNewSession();
		}
		if(!pauseStatus){//COMES BACK
			System.DateTime lastSession = global::SessionData.Instance.lastSession;
			System.DateTime thisMoment = System.DateTime.Now;
			
			// Time away is measured from the last saved session. For example, a 180-second absence
			// is over the 120 limit, so the stats time is reset and saved; a 90-second absence
			// leaves it as it was.
			double seconds = (thisMoment - lastSession).TotalSeconds;
			if(seconds > 120){
				//RESET THE TIMESTAMP
				StatsTracker.ResetCurrentTime();
				
				SaveSessionData();
			}
			// A newer save is looked for only when the PlayfabManager id and the stored
			// FACEBOOK_ID value are both non-empty.
			if(Singleton<PlayfabManager>.Instance.playfabId != string.Empty){
				if(global::PlayerData.Instance.GetStringValueForKey("FACEBOOK_ID") != string.Empty){
					
					Singleton<PlayfabManager>.Instance.CheckForNewSavefile();
					
				}
			}
		}
	}
}
