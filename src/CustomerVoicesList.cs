/*
 * Indexes sets of customer voice clips by key when enabled. Each set holds one order clip and six
 * mood clips, from ecstatic to furious, and a lookup of an unknown key returns null.
 */
using UnityEngine;
using System.Collections;

[CreateAssetMenuAttribute(fileName="CustomerVoiceList" , menuName="ScriptableObjects/Customers/CustomerVoiceList")]
public class CustomerVoiceList : JSONScriptableObject
{
	public CustomerVoices[] customerVoicesList;
	private Hashtable customerVoicesTable;

	void OnEnable(){
		customerVoicesTable = new Hashtable ();

		foreach (var voices in customerVoicesList) {
			// Add throws on a repeated key, so voice keys must be unique.
			customerVoicesTable.Add (voices.key , voices);
		}
	}

	public CustomerVoices GetCustomerVoices(string voiceKey){
		if (customerVoicesTable.ContainsKey (voiceKey)) {
			return customerVoicesTable [voiceKey] as CustomerVoices;
		}
		return null;
	}
}

[System.Serializable]
public class CustomerVoices{

	public string key;
	public AudioClip orderVoice; //voice when they first order

	public AudioClip ecstaticVoice;
	public AudioClip happyVoice;
	public AudioClip stoicVoice;
	public AudioClip sadVoice;
	public AudioClip angryVoice;
	public AudioClip furiousVoice;

}
