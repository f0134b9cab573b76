using UnityEngine;

public class CrittercismManager : MonoBehaviour {
	const string CrittercismAppID_Android = "YOUR_CRITTERCISM_ANDROID_APP_ID";
	const string CrittercismAppID_iOS = "YOUR_CRITTERCISM_IOS_APP_ID";
	
	private static CrittercismManager _instance;
	public static CrittercismManager Instance {
		get {
			if(null == _instance) {
				_instance = FindObjectOfType(typeof(CrittercismManager)) as CrittercismManager;
				
				if(null == _instance) {
					_instance = new GameObject("CrittercismManager").AddComponent<CrittercismManager>();
				}
			}	
			
			return _instance;	
		}
	}
	
	void Awake() {
		DontDestroyOnLoad(this);
	}
	
	public void Initialize() {

#if UNITY_ANDROID
		CrittercismAndroid.Init(CrittercismAppID_Android);
#elif UNITY_IOS
		CrittercismIOS.Init(CrittercismAppID_iOS);
#else
		return;
#endif
	}
	
	public void SetUsername(string name) {

#if UNITY_ANDROID
		CrittercismAndroid.SetUsername(name);
#elif UNITY_IOS
		CrittercismIOS.SetUsername(name);
#else
		return;
#endif
	}
}
