/*
 * Spins the character from CharacterManager by horizontal drags that start on this object's
 * collider, and keeps it turning with decaying momentum after release.
 */
using UnityEngine;

public class CharacterRoll : MonoBehaviour
{
	private Character m_CharacterObject;
	private Vector3 vStartPos;

	private bool isTouch;
	private bool autoRotate;
	private float rotateAmount;

	void Update()
	{
		if(null == UICamera.currentCamera)
			return;

		Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);

		foreach(var raycastHit in Physics.RaycastAll(ray, float.PositiveInfinity))
		{
			if(null != raycastHit.collider && raycastHit.collider == gameObject.collider && Input.GetMouseButtonDown(0))
			{
				isTouch = true;
				vStartPos = Input.mousePosition;
				vStartPos = UICamera.currentCamera.ScreenToViewportPoint(vStartPos);
				vStartPos = UICamera.currentCamera.ViewportToWorldPoint(vStartPos);
				
			}
		}

		if( Input.GetMouseButton( 0 ) )
		{
			if( isTouch == false )
				return;

			Vector3 _CurPos = UICamera.currentCamera.ScreenToViewportPoint( Input.mousePosition );
			_CurPos = UICamera.currentCamera.ViewportToWorldPoint( _CurPos );

			// World-space horizontal drag since last frame; moving vStartPos forward makes the
			// next frame measure only new motion.
			rotateAmount = (_CurPos - vStartPos).x;
			vStartPos = _CurPos;
		}

		if( Input.GetMouseButtonUp( 0 ) )
		{
			isTouch = false;
		}

		m_CharacterObject = CharacterManager.GetCharacter();
		if(null != m_CharacterObject)
		{
			// A 0.02 drag turns 1.5 degrees now, and the 0.9 decay below leaves 0.018 for next
			// frame, so spin fades out.
			m_CharacterObject.gameObject.transform.Rotate(0, -rotateAmount * 75, 0);
		}
		rotateAmount *= 0.9f;

		// Auto-spin adds 25 degrees per second, only while not held.
		if(isTouch == false && this.autoRotate)
		{
			if(null != m_CharacterObject)
			{
				m_CharacterObject.gameObject.transform.Rotate(0, -(25 * Time.deltaTime), 0);
			}
		}
	}

	public void StartAutoRotate()
	{
		this.autoRotate = true;
	}
}
