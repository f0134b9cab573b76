/*
 * Sequencer event that orbits the affected object around a target about the world up axis while
 * pulling it closer. FireEvent finds the target, falling back to "HoleCup", and records the
 * starting distance and angle. It needs a target to exist, since it reads its position at once.
 * Each ProcessEvent call turns by that call's share of 150 degrees over Duration, then lerps the
 * object toward a shrinking radius.
 */
using UnityEngine;

[USequencerEvent("Camera/Rotate")]
public class USRotateMessage : USEventBase
{
	//--- メンバ変数変数 -------------------------------------------
	public GameObject m_LookAtObject;   // Transformの参照

	//------------------------------------------
	// << 変数の初期化のためのメソッド >>
	//------------------------------------------
	private float firstDistance;           // カメラとオブジェクトとの距離
	private Vector3 firstPos;              // カメラの位置を退避させておく
	private float angle;                   // 回転角度
	private float beforeTime;

	//--- シーケンサーで変更するパラメータ -------------------------------------------
	public string message = "Default Message";  // 表示するメッセージ
	public bool isLeftRotate = true;            // 左回りかどうか

	//--- メッセージ実行 -------------------------------------------
	public override void FireEvent()
	{
		// ターゲットオブジェクトの取得
		if( m_LookAtObject == null )
		{
			m_LookAtObject = GameObject.FindWithTag( "HoleCup" );
		}
		
		//------------------------------------------
		// << 変数の初期化 >>
		//------------------------------------------
		firstDistance = ( m_LookAtObject.transform.position - AffectedObject.transform.position ).magnitude;
		firstPos = AffectedObject.transform.position;
		// The steps add up to 150 degrees over the full Duration. isLeftRotate picks a positive or
		// negative sign.
		angle = 150.00f;
		beforeTime = 0.00f;
	}


	//--- シーケンサーのイベント処理 -------------------------------------------
	public override void ProcessEvent( float _deltaTime )
	{
		//------------------------------------------
		// << 回転 >>
		//------------------------------------------
		AffectedObject.transform.RotateAround( m_LookAtObject.transform.position, Vector3.up, ( isLeftRotate ) ? ( _deltaTime - beforeTime ) * angle / Duration : -( _deltaTime - beforeTime ) * angle / Duration );

		//------------------------------------------
		// << 距離の変化 >>
		//------------------------------------------
		Vector3 targetPos = m_LookAtObject.transform.position + ( AffectedObject.transform.position - m_LookAtObject.transform.position ).normalized * ( firstDistance - _deltaTime * 0.7f / Duration * firstDistance );

		// 補間
		AffectedObject.transform.position = Vector3.Lerp( AffectedObject.transform.position, targetPos, ( _deltaTime - beforeTime ) * angle / Duration );

		//------------------------------------------
		// << 変数の初期化 >>
		//------------------------------------------
		beforeTime = _deltaTime;
	}
}
