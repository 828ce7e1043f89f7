/*
 * On Android only, every eighth call to Count shows a Unity Ads video through the single instance
 * that Awake registers. Start initializes the ad service, and ShowAd only logs when no ad is
 * ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ad : MonoBehaviour {

	//============ static members =====================
	static int counterMax = 8;
	static int counter = 0;

	public static bool isOn {
		get {
			return Platform.now == PlatformType.Android;
		}
	}

	public static void Count(){
		if (!isOn) {
			return;
		}

		counter++;
		// The counter restarts on each eighth call: calls 1 to 7 raise it to 7, and call 8 resets
		// it to 0 and shows an ad.
		if (counter >= counterMax) {
			counter = 0;
			if (instance != null) {
				instance.ShowAd ();
			}
		}
	}



	//============ play & other function =====================
	public static Ad instance;


	//============ system functions =====================
	void Awake(){
		instance = this;
	}

	// Use this for initialization	
	void Start () {
		Advertisement.Initialize (adandroidid, testMode);
	}


	public void ShowAd () {
		if (Advertisement.IsReady ()) {
			Advertisement.Show ();
		} else {
			Debug.Log ("failed");
		}
	}



	//============ private members=====================
	bool testMode = false;

	private string adandroidid = "YOUR_ADS_GAME_ID";
}
