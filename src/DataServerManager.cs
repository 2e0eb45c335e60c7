using System.Collections;
using UnityEngine;

/// <summary>
/// Stand-in for the client of the game's data server, which is not rebuilt here: it reports
/// payments with a plain GET. The address is a setting (PlayerPrefs "DataServerUrl") that points
/// at this machine; with nothing listening there the request fails and is only logged.
/// </summary>
public class DataServerManager : MonoBehaviour {

	private static DataServerManager _instance = null;

	private const string SERVER_URL_RECORD = "DataServerUrl";
	private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8085/";

	void Awake () {
		_instance = this;
	}

	public static DataServerManager GetInstance()
	{
		return _instance;
	}

	public void UploadPaymentData(int dollarsAmt)
	{
		string url = PlayerPrefs.GetString(SERVER_URL_RECORD, DEFAULT_SERVER_URL) + "payment?amount=" + dollarsAmt;
		StartCoroutine(UploadCo(url));
	}

	private IEnumerator UploadCo(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("DataServerManager upload failed: " + www.error);
		}
		else
		{
			Debug.Log("DataServerManager upload done: " + url);
		}
	}
}
