/*
 * Singleton that persists across scenes and starts MATSDK measurement when Initialize is called.
 */
using MATSDK;
using UnityEngine;

public class MatManager : MonoBehaviour
{
	private static MatManager _instance;
	public static MatManager Instance {
		
		get {
			if(null == _instance) {
				_instance = FindObjectOfType(typeof(MatManager)) as MatManager;
				
				if(null == _instance) 
				{	
					_instance = new GameObject("MatManager").AddComponent<MatManager>();
				}
			}	
			
			return _instance;	
		}
	}	

	void Awake() {
		DontDestroyOnLoad(this);
	}

	public void Initialize()
	{
		// The binding is set up with the advertiser ID and conversion key before the session is
		// measured.
		MATSDK.MATBinding.Init("YOUR_MAT_ADVERTISER_ID", "YOUR_MAT_CONVERSION_KEY");
		MATSDK.MATBinding.MeasureSession();
	}
}
