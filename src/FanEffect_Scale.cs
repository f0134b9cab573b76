using UnityEngine;


/// <summary>
/// 바람개비에 따라 이펙트 사이즈 변경
/// </summary>
public class FanEffect_Scale : MonoBehaviour 
{
	// Controller
	public ParticleSystem meshParticle;       // 파편 파티클
	public ParticleSystem stretchedParticle;  // 공기분자 움직임 파티클

	// Controller - Array
	public float sizeRange1; 
	public Vector2 speedRange1 = Vector2.zero;

	public Vector2 speedRange2 = Vector2.zero;
	public Vector2 sizeRange2 = Vector2.zero;
	
	public Vector2 lifetimeRange2 = Vector2.zero;

	/// <summary>
	/// 초기화
	/// - 바람세기 값에 따른 파티클 scale 사이즈 조절
	/// </summary>
	void Start () 
	{
		// Every range below is scaled by the object's x scale, so a larger fan gives larger,
		// faster particles.
		meshParticle.startSize *=  transform.localScale.x;
		stretchedParticle.startSpeed = Random.Range(speedRange1.x * transform.localScale.x, speedRange1.y * transform.localScale.x);
		stretchedParticle.startSize = sizeRange1 * transform.localScale.x;

		// The second set overwrites startSpeed and startSize from the first set, so only the
		// range-2 values take effect; only the upper bound of the lifetime and size ranges is
		// scaled.
		stretchedParticle.startLifetime = Random.Range (lifetimeRange2.x, lifetimeRange2.y * transform.localScale.x);
		stretchedParticle.startSpeed = Random.Range (speedRange2.x * transform.localScale.x, speedRange2.y * transform.localScale.x);
		stretchedParticle.startSize = Random.Range (sizeRange2.x, sizeRange2.y * transform.localScale.x);
 	}
}
