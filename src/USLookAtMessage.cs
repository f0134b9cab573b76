/*
 * Sequencer event that turns the affected object toward a target, falling back to the first
 * "HoleCup"-tagged object. Each ProcessEvent call slerps its rotation part of the way toward one
 * unit above the target. The step uses the time passed since the previous call, which beforeTime
 * stores.
 */
using UnityEngine;

[USequencerEvent("Custom/LookAtGuide")]
public class USLookAtMessage : USEventBase
{
	//--- メンバ変数 -------------------------------------------
	public GameObject m_LookAtObject;   // Transformの参照

	//------------------------------------------
	// << 変数の初期化のためのメソッド >>
	//------------------------------------------
	private float beforeTime;

	//--- シーケンサーで変更するパラメータ -------------------------------------------
	public string message = "Default Message";  // 表示するメッセージ
	/// <summary>
	/// Scales each call's time step into the slerp fraction. A 0.02 step with 10 turns the object
	/// 20% of the remaining way.
	/// </summary>
	public float dump = 10f;    // 回転の補間係数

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
		beforeTime = 0.00f;
	}


	//--- シーケンサーのイベント処理 -------------------------------------------
	public override void ProcessEvent( float deltaTime )
	{
		// With no target found, the object is left unturned. deltaTime is treated as time into the
		// event, and beforeTime starts at 0 from FireEvent.
		if( m_LookAtObject != null )
		{
			// 目的地の回転値
			Quaternion _lookVec = Quaternion.LookRotation( m_LookAtObject.transform.position + Vector3.up - AffectedObject.transform.position );

			// 線形補間
			AffectedObject.transform.rotation = Quaternion.Slerp( AffectedObject.transform.rotation, _lookVec, ( deltaTime - beforeTime ) * dump );

			//------------------------------------------
			// << 変数の初期化 >>
			//------------------------------------------
			beforeTime = deltaTime;
		}
	}
}
