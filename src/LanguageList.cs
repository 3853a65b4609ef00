using UnityEngine;

[CreateAssetMenuAttribute(fileName = "LanguageList" , menuName="ScriptableObjects/LanguageList")]
public class LanguageList : ScriptableObject
{
	[SerializeField]
	private LanguageData[] languageList;

	/// <summary>
	/// Returns the serialized array itself.
	/// </summary>
	public LanguageData[] GetLanguages(){
		return languageList;
	}

}
[System.Serializable]
public class LanguageData{
	public string name; // should be the same as the file name
	public string localizedName;
	public string code;		// the code for the localization file
	
}
