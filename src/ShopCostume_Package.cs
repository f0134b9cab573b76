/*
 * A MonoBehaviour whose Start, Update and InitPackageList bodies are empty.
 */
using UnityEngine;

using Shared;
using LitJson;


public class ShopCostume_Package : MonoBehaviour
{
	void Start ()
	{
	}

	void Update()
	{
    }

	#region Banner
    void InitPackageList()
    {
    }
	#endregion
}
