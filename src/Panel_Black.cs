using UnityEngine;
using System.Collections;

/// <summary>
/// Fades an NGUI panel's alpha between 0 and 1 over fading_time seconds; only one fade runs at a
/// time and later requests are dropped while is_fading is set.
/// </summary>
public class Panel_Black : MonoBehaviour
{
	static public readonly float fading_time = 0.2f;		// 페이드 인/아웃 시간

	private UIPanel background;
	private bool is_fading = false;

	// Use this for initialization
	void Start()
	{
		background = GetComponent<UIPanel>();
		is_fading = false;
	}

	#region fade in
	/// <summary>
	/// 검은색 패널을 페이드 인 한다. 
	/// 페이드 인이 끝나면 검은 배경이 꽉 찬 상태가 된다.
	/// </summary>
	public void FadeIn()
	{
		// Fade calls can come before Start has run, so the panel is fetched here too.
		if (background == null)
			background = GetComponent<UIPanel>();

		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
			
		// A call made during a running fade is ignored, not queued, so FadeOut right after FadeIn
		// does nothing until the fade-in ends.
		if (!is_fading)
			StartCoroutine(FadeIn_Internel());
	}
	
	IEnumerator FadeIn_Internel()
	{
		is_fading = true;

		float elapsedTime = 0.0f;
		// The first frame sets alpha to 0 because elapsedTime starts at 0; with 0.2s and 60fps the
		// fade takes about 13 frames.
		while (background.alpha < 1.0f)
		{
			background.alpha = elapsedTime / fading_time;
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		is_fading = false;
	}
	#endregion

	#region fade out
	/// <summary>
	/// 검은색 패널을 페이드 아웃 한다. 
	/// 페이드 아웃이 끝나면 검은 배경이 보이지 않는 상태가 된다.
	/// </summary>
	public void FadeOut()
	{		
		if (background == null)
			background = GetComponent<UIPanel>();

		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
		
		if (!is_fading)
			StartCoroutine(FadeOut_Internel());
	}

	IEnumerator FadeOut_Internel()
	{
		is_fading = true;

		float elapsedTime = 0.0f;
		// Ends when alpha reaches 0; if alpha is already 0 the loop never runs and no frame is
		// yielded.
		while (background.alpha > 0.0f)
		{
			background.alpha = 1.0f - (elapsedTime / fading_time);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		is_fading = false;
	}
	#endregion

	#region fade in and out
	/// <summary>
	/// 검은색 패널을 페이드 인 -> 아웃 한다. 
	/// 한 번 실행하면 자동으로 페이드 인 -> 아웃이 진행된다.
	/// </summary>
	public void FadeInAndOut()
	{
		if (background == null)
			background = GetComponent<UIPanel>();

		if (!gameObject.activeSelf)
			gameObject.SetActive(true);

		if (!is_fading)
			StartCoroutine(FadeInAndOut_Internel());
	}

	IEnumerator FadeInAndOut_Internel()
	{
		is_fading = true;

		float elapsedTime = 0.0f;
		while (background.alpha < 1.0f)
		{
			background.alpha = elapsedTime / fading_time;
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		// Reset so the fade-out starts from full alpha instead of continuing past fading_time.
		elapsedTime = 0f;
		while (background.alpha > 0f)
		{
			background.alpha = 1.0f - (elapsedTime / fading_time);
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		is_fading = false;
	}
	#endregion
}
