using UnityEngine;

public class kongregate : MonoBehaviour {

  private static string username = "Guest";
  private bool isKongregate;
  private int userId;
  private int submits;
  private string gameAuthToken = string.Empty;
  // This function is called by the KongregateAPI object created in the HTML code.
  // The userInfoString param has userId, username, and gameAuthToken information
  // separated by pipe (|) delimiters
  private void OnKongregateAPILoaded (string userInfoString) {
	isKongregate = true;
	Debug.Log("ON KONG");
    // Expects at least three fields; fewer throws, and a non-numeric first field makes the
    // conversion throw.
    string[] array = userInfoString.Split('|');
    userId = System.Convert.ToInt32(array[0]);
    username = array[1];
    gameAuthToken = array[2];
  }
	void Start () {

	}
	  void Awake() {
		// Keeps a single persistent instance across scene loads; later copies destroy themselves.
		GameObject[] objs = GameObject.FindGameObjectsWithTag("kong");
		if (objs.Length > 1) {
			Destroy(this.gameObject);
		} else {
			DontDestroyOnLoad(this.gameObject);
			Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('kong', 'OnKongregateAPILoaded');}");
		    // Runs right after the API init request, so isKongregate is normally still false here
		    // and nothing is sent.
		    submit ();
		}
	}
	private void submit(){
		
		if(isKongregate && DataManager.CurrentSave >= 0){
			// Indexes into DataManager.SaveStrings for the stats sent to the portal.
			int[] keys = { 0,1,2,3,4,18,22,23,24,26 };
			foreach (int key in keys)
			{
				submits++;
				var str = DataManager.SaveStrings[key];
				var val = 0;
				DataManager.get(str,out val);
				Application.ExternalCall("kongregate.stats.submit", str, val);
			}
		}
	}
}
