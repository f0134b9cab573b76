/*
 * Shows the stroke number for the current shot. In one mode it uses textured effect meshes; in the
 * default mode it plays a tee-shot effect for shot 1 and a fading numbered sprite for later shots.
 */
using UnityEngine;
using System.Collections;

public class ShotNumberUI : MonoBehaviour
{
    public UISprite Img;
    public GameObject tishotEffect;
	
	public bool is_Other_Effect;
	public MeshRenderer[] Effect_Array;
	public Texture[] texture1;
	public Texture[] texture2;
	public Texture[] texture3;


    public void Activate(int shot_number)
    {
        // Clamped to 0..10, so each texture array needs at least eleven entries and Effect_Array
        // at least four.
        if (shot_number < 0)
            shot_number = 0;

        if (shot_number > 10)
            shot_number = 10;


		if(is_Other_Effect) {
			Effect_Array[0].material.mainTexture = texture1[shot_number];
			Effect_Array[3].material.mainTexture = texture1[shot_number];
			Effect_Array[1].material.mainTexture = texture2[shot_number];
			Effect_Array[2].material.mainTexture = texture3[shot_number];

			gameObject.SetActive(true);

			Img.gameObject.SetActive(false);

		
			// Turning the effect off and then on re-enables it even when it was already active, so
			// behaviour that starts on enable runs again.
			NGUITools.SetActive(tishotEffect, false);
			NGUITools.SetActive(tishotEffect, true);
		} else {
		
	        if (shot_number == 1) // 티샷일때
	        {
	            gameObject.SetActive(true);
	            Img.gameObject.SetActive(false); // 숫자
	            NGUITools.SetActive(tishotEffect, false);
	            NGUITools.SetActive(tishotEffect, true);
	        }
	        else // 티샷이 아닐때
	        {
	            NGUITools.SetActive(tishotEffect, false);
	            Img.gameObject.SetActive(true);
	
	            // Two-digit sprite name, so shot 3 looks up "shot_03".
	            Img.spriteName = "shot_" + shot_number.ToString("00");
	            Img.MakePixelPerfect();
	            gameObject.SetActive(true);
	            // Only this branch hides the panel again afterwards; the other two leave it
	            // active.
	            StartCoroutine(PlayUIAnim());
	        }
		}
    }

    /// <summary>
    /// Fades the number in over 0.3 s, holds it for one second, fades it out over 0.3 s, then
    /// deactivates the whole panel.
    /// </summary>
    IEnumerator PlayUIAnim()
    {
        float time_limit = 0.3f;
        float elapsed = 0.0f;

        while (elapsed <= time_limit)
        {
            elapsed += Time.deltaTime;
            Img.alpha = Mathf.Clamp01(elapsed / time_limit);
            yield return null;
        }
        Img.alpha = 1.0f;

        yield return new WaitForSeconds(1.0f);

        time_limit = 0.3f;
        elapsed = 0.0f;

        while (elapsed <= time_limit)
        {
            elapsed += Time.deltaTime;
            Img.alpha = 1.0f - Mathf.Clamp01(elapsed / time_limit);
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
