using UnityEngine;

/// <summary>
/// 오브젝트 Collider 중계 컨트롤러
/// </summary>
public class Flying_Collider : MonoBehaviour 
{
	public Flying_Object parent;
	
	/// <summary>
	/// Forwards trigger hits from a child collider to the owning Flying_Object; parent must be
	/// assigned.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		parent.OnTriggerEnter(other);
	}
}
