/*
 * Each frame, including in edit mode, copies ambientLightColor into the scene's ambient light.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AmbientLightAdjuster : MonoBehaviour
{
	// 環境光照射の値を宣言
	public Color ambientLightColor = Color.red;

	//描写処理
	void Update () 
	{
		// 指定した環境光照射値を適応する
		RenderSettings.ambientLight = ambientLightColor;
	}
}
