using UnityEngine;
using Shared;

/// <summary>
/// Only exposes a Rigidbody reference; it has no behaviour.
/// </summary>
public class FlyingScript : MonoBehaviour
{

	public Rigidbody Ball;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
