/*
 * Drives a character's face by sliding the main texture's UV offset on a material copy owned by
 * this object. Update counts down ani_time so lobby faces fall back to NORMAL, and it runs an idle
 * blink cycle. mkFace switches the face and restarts both timers, while SetColor and SetFactor
 * write the tint shader properties.
 */
using UnityEngine;

public class FaceMaker : MonoBehaviour {
	public enum Face : int
	{
		NORMAL = 0,
			SMILE = 1,
			ANGRY  = 2,
			BLINK = 3
	}
	public Face face_type;
	Renderer facemake;
	public float ani_time;
	public bool isLobby;
	bool blink;	
	/// <summary>
	/// While this is true, mkFace returns at once, so the texture offset stays put and the blink
	/// cycle never reaches BLINK.
	/// </summary>
	public bool isNoEmotion = true;
	float last_state_change_time = -1.0f;

	void Awake() {
		facemake = gameObject.GetComponent<Renderer>();
		// Writing to sharedMaterial changes the asset for every renderer that uses it, so a clone
		// is swapped in first to keep this face's offsets and tints separate.
		facemake.sharedMaterial = Instantiate(facemake.sharedMaterial) as Material;//Model의 Material이 통채로 바뀌는 버그 막음
	}

	void Update() {
		if(facemake == null || facemake.sharedMaterial == null){
			facemake = gameObject.GetComponent<Renderer>();
			facemake.sharedMaterial = Instantiate(facemake.sharedMaterial) as Material;
		}
		if(ani_time > 0) {
			ani_time -= Time.deltaTime;
		}
		else if(isLobby) {
			mkFace(Face.NORMAL);
		}

		if(last_state_change_time < 0)
		{
			last_state_change_time = Time.time;
		}

		switch(face_type) {
		case Face.NORMAL:
			float timeInteval = Time.time - last_state_change_time;
			// After 2 s in NORMAL, a pending blink switches to BLINK. Without one, at 3 s the
			// timer restarts and Random.Range(0, 10) > 6 arms the next blink only on 7, 8 or 9, a
			// 3-in-10 chance.
			if(timeInteval > 2.0f){
				if(blink == true) {
					mkFace(Face.BLINK);
					break;
				}
				if(timeInteval > 3.0f){
					last_state_change_time = Time.time;
					blink = Random.Range(0, 10) > 6 ? true : false;
				}
			}
			break;
		case Face.BLINK:
			// BLINK lasts 0.3 s, then NORMAL returns and rolls the blink flag again.
			if(Time.time - last_state_change_time > 0.3f) {
				mkFace(Face.NORMAL);
			}
			break;
		}
	}

	public void mkFace(Face type) {
		if(facemake == null || facemake.sharedMaterial == null){
			return;

		}
		if(isNoEmotion){
			return;
		}

		face_type = type;
		last_state_change_time = Time.time;
		ani_time = 5.0f;
		switch(face_type) {
		case Face.NORMAL:
			facemake.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
			blink = Random.Range(0, 10) > 6 ? true : false;
			break;
		case Face.SMILE:
			facemake.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0.5f, 0.5f));
			break;
		case Face.ANGRY:
			facemake.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0f, 0));
			break;
		case Face.BLINK:
			facemake.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0.5f, 0f));
			break;
		}
	}

	public void SetColor(Color face_color)
	{
		// When the material copy has to be re-created, this call only re-creates it and leaves
		// face_color unapplied.
		if(facemake == null || facemake.sharedMaterial == null){
			facemake = gameObject.GetComponent<Renderer>();
			facemake.sharedMaterial = Instantiate(facemake.sharedMaterial) as Material;
		}
		else
		{
			facemake.sharedMaterial.SetColor("_TintColor",face_color);
		}
	}

	public void SetFactor(float factor)
	{
		if(facemake == null || facemake.sharedMaterial == null){
			facemake = gameObject.GetComponent<Renderer>();
			facemake.sharedMaterial = Instantiate(facemake.sharedMaterial) as Material;
		}
		else
		{
			facemake.sharedMaterial.SetFloat("_TintFactor",factor);
		}
	}
}
