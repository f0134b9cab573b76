/*
 * Singleton wrapper that sends open, action, purchase, ad-view and offer-wall reports to
 * GrowMobileSDK and survives scene loads.
 */
using UnityEngine;

public class GrowMobileManager : MonoBehaviour
{
	private static GrowMobileManager _instance;
	/// <summary>
	/// Finds an existing instance or creates one on a new GameObject. Creating one runs Awake, so
	/// the first access also sends the open report.
	/// </summary>
	public static GrowMobileManager Instance
	{
		get
		{
			if(null == _instance) {
				_instance = FindObjectOfType(typeof(GrowMobileManager)) as GrowMobileManager;
				
				if(null == _instance) {
					_instance = new GameObject("GrowMobileManager").AddComponent<GrowMobileManager>();
				}
			}	
			
			return _instance;	
		}
	}
	
	void Awake()
	{
		GrowMobileSDK.reportOpen();
		DontDestroyOnLoad(this);
	}
	
	public void Initialize()
	{

	}
	
	public void ReportAction(string actionName, string actionValue)
	{
		GrowMobileSDK.reportAction(actionName, actionValue);
	}
	
	public void ReportInAppPurchase(string currency, float amount)
	{
		GrowMobileSDK.reportInAppPurchase(currency, amount);	
	}
	
	public void ReportAdView(string adNetworkName)
	{
		GrowMobileSDK.reportAdView(adNetworkName);
	}
	
	public void ReportOfferWall(float usedAmount, string adNetworkName)
	{
		GrowMobileSDK.reportOfferWall(usedAmount, adNetworkName);	
	}
}
