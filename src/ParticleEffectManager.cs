/*
 * Fades an effect in and out by growing and shrinking the start size of every child particle
 * system. Awake stores each system and its original size at the same index, and both coroutines
 * scale that stored size. Deactivate cancels any grow in progress. Activate is ignored until the
 * object has been switched off again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticleEffectManager : MonoBehaviour {
	public float appearTime;
	public float disappearTime;

	private bool isActivating = false;
	private bool isDeactivating = false;

	private List<ParticleSystem> particle = new List<ParticleSystem>();
	private List<float> defaultSize = new List<float>();

	void Awake()
	{
		foreach(ParticleSystem p in transform.GetComponentsInChildren<ParticleSystem>())
		{
			particle.Add(p);
			defaultSize.Add(p.startSize);
		}
	}

	public void Activate()
	{
		if (gameObject.activeSelf == false && isActivating == false)
		{
			gameObject.SetActive(true);

			isActivating = true;

			for (int i = 0; i < particle.Count; i++) particle[i].startSize = 0f;

			StartCoroutine(Activate_internal());
		}
	}

	IEnumerator Activate_internal()
	{
		float time_elapsed = 0f;

		while (time_elapsed <= appearTime)
		{
			for (int i = 0; i < particle.Count; i++)
			{
				// With appearTime 0.5, a frame at 0.25 s gives half size. An appearTime of 0 gives
				// full size at once.
				particle[i].startSize = defaultSize[i] * (appearTime > 0f ? time_elapsed / appearTime : 1f);
			}

			time_elapsed += Time.deltaTime;

			yield return null;
		}

		isActivating = false;
	}

	public void Deactivate()
	{
		if (gameObject.activeSelf == true && isDeactivating == false)
		{
			isDeactivating = true;

			StopAllCoroutines();
			isActivating = false;

			StartCoroutine(Deactivate_internal());
		}
	}

	IEnumerator Deactivate_internal()
	{
		float time_elapsed = 0f;

		while (time_elapsed <= disappearTime)
		{
			for (int i = 0; i < particle.Count; i++)
			{
				particle[i].startSize = defaultSize[i] * (1f - (time_elapsed / disappearTime));
			}

			time_elapsed += Time.deltaTime;

			yield return null;
		}

		// After the shrink, the sizes stay unchanged for a second disappearTime before the object
		// is turned off.
		while(time_elapsed <= disappearTime * 2f)
		{
			time_elapsed += Time.deltaTime;

			yield return null;
		}

		gameObject.SetActive(false);

		isDeactivating = false;
	}
}
