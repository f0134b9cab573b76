// Stand-in for the Dynamic Bone asset-store plug-in (DynamicBone, DynamicBoneCollider): the swinging-bone
// components only keep the values the game sets (colliders copied from a costume, enabled by graphic quality);
// no bone is simulated.
using System.Collections.Generic;
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
	public List<DynamicBoneCollider> m_Colliders = new List<DynamicBoneCollider>();
}

public class DynamicBoneCollider : MonoBehaviour
{
	public enum Direction { X, Y, Z }

	public Vector3 m_Center;
	public float m_Radius;
	public float m_Height;
	public Direction m_Direction;
}
