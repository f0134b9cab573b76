using UnityEngine;

public class ClubEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	// Level 4 or 5 에 임펙트 추가
	public void EffectActive(int lv){
		if(this.renderer.material != null){
			if(lv >= 4){
				this.renderer.material.SetFloat("_isLevel",1f);
			}
		}
	}
}
