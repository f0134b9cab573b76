/*
 * Instance returns the cached PlatformManager, else one found in the scene, else one on a newly
 * created GameObject; Awake keeps it alive across scene loads. Platform always reports Android.
 * The two distance-unit methods move CommonDataCenter.distanceU to and from PlayerPrefs by its
 * enum name.
 */
using UnityEngine;
using Shared;

public class PlatformManager : MonoBehaviour {

    private static PlatformManager _instance;
    private Platform _platform = Platform.Android;

    /// <summary>
    /// Get the platform identifier
    /// </summary>
    public Platform Platform { get { return _platform; } }

    public static PlatformManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType(typeof(PlatformManager)) as PlatformManager;
                if (_instance == null)
                {
                    _instance = new GameObject("PlatformManager").AddComponent<PlatformManager>();
                }    
            }

            return _instance;
        }

    }

    /// <summary>
    /// Initialize the singleton instance.
    /// </summary>
    void Awake()
    {
        _platform = Platform.Android;
        DontDestroyOnLoad(this);
    }

    public void GetDistanceUnitFromPref()
    {
        string strDU = PlayerPrefs.GetString("DistanceUnit", "yd");
        // With no saved key this parses "yd"; Enum.Parse throws if the saved string names no
        // eDistanceUnit member.
        CommonDataCenter.distanceU = (eDistanceUnit)System.Enum.Parse(typeof(eDistanceUnit), strDU);
    }
    public void SetDistanceUnitFromPref()
    {
        string strDU = CommonDataCenter.distanceU.ToString();
        PlayerPrefs.SetString("DistanceUnit", strDU);
    }
}
