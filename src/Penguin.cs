/*
 * Wanders an object around its starting spot. Start records the local position as the origin, and
 * every frame MoveRandom does one of three things: turns back toward the origin once the object
 * strays past MaxMoveDistance in the XZ plane, picks a new random target on Green ground when
 * within 0.3 of the current one, or keeps walking. Each step is snapped to the ground height, and
 * the rotation keeps only its yaw parts.
 */
using UnityEngine;
using Shared;

public class Penguin : Flying_Object {

	public Vector3 origin_position = new Vector3();		//ペンギンのスタート位置
	Vector3 target_position = new Vector3();		//ペンギンの目的地
	public float MaxMoveDistance = 1.2f;			//ペンギンのスタート位置からの最大移動距離

	void Start () {

		origin_position = transform.localPosition;
	}
	
	void Update () {

		MoveRandom();

	}

	void MoveRandom(){

		//現状の場所
		Vector3 current_position = transform.localPosition;

		//スタート地点からの距離
		float distance_origin = NSUtils.GetDistance2D(current_position, origin_position);

		//目的地までの距離
		float distance_target = NSUtils.GetDistance2D(current_position, target_position);

		//スタート地点から最大移動距離を超えたか
		if(distance_origin > MaxMoveDistance){

			//スタート地点に向かって進む
			GotoOriginPosition();
			MovePenguin();

		//目的地に到達したか
		}else if(distance_target < 0.3f){
			
			//Greenのなかで目的地を再設定する
			FindTargetPosition();

		//指定場所に向かって進む
		}else{
			
			MovePenguin();

		}

		LockXZRotation();
	}

	/// <summary>
	/// スタート地点を目的地にする
	/// </summary>
	void GotoOriginPosition(){

		target_position = origin_position;

		transform.LookAt(target_position);

	}

	/// <summary>
	/// ランダムに向かうポジションを求める
	/// </summary>
	void FindTargetPosition(){

		int cnt = 0;
		// Up to twelve random points are tried. The fallback check runs before cnt is incremented,
		// so it first passes on the twelfth pick (cnt 11); after that the origin is used.
		while(true){

			target_position = new Vector3(
					   origin_position.x + Random.Range(-MaxMoveDistance/2, MaxMoveDistance/2), 
					   origin_position.y, 
					   origin_position.z + Random.Range(-MaxMoveDistance/2, MaxMoveDistance/2)
			);
			
			string tempt_nameTexture = string.Empty;
			Ground.IntersectPoint( target_position.x, target_position.z, out tempt_nameTexture );
			
			if(tempt_nameTexture == "Green" ){
				break;
			}else if(cnt>10){
				target_position = origin_position;
				break;
			}

			cnt++;
		}
		transform.LookAt(target_position);
	}

	/// <summary>
	/// ペンギンを移動させる
	/// </summary>
	void MovePenguin(){

		// Moves one unit per second along the object's own forward axis, which LookAt has pointed
		// at the target, then drops it onto the ground height at the new XZ spot.
		transform.Translate(Vector3.forward*Time.deltaTime);
		
		Vector3 pos = transform.localPosition;
		float dis = NSUtils.GetDistance2D(pos, Ground.HOLECUP_POSITION);
		string tempt_nameTexture = string.Empty;
		
		Vector3 tempPos_andTexture = Ground.IntersectPoint( pos.x, pos.z, out tempt_nameTexture );
		
		if(dis < 0.5f){
			tempPos_andTexture.y = target_position.y;
		}
		transform.localPosition = tempPos_andTexture;
	
	}

	/// <summary>
	/// ペンギンの角度修正
	/// </summary>
	void LockXZRotation(){

		transform.localRotation = new Quaternion(0f, transform.localRotation.y, 0f, transform.localRotation.w);
	}

	[ContextMenu("ResetStartPosition")]
	public void ResetStartPosition() {
		origin_position = transform.localPosition;
		// With the target equal to the current position, the next MoveRandom sees a distance of 0
		// and picks a fresh target.
		target_position = transform.localPosition;
	}

	public void SetMaxDistance( byte distance )
	{
		// A distance of 0 leaves the current value in place, and because the argument is a byte
		// only whole units can be set.
		if ( distance != 0 )
		{
			MaxMoveDistance	= distance;
		}
	}

}
