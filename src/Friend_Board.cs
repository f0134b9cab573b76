/*
 * Each frame, positions Monkey at GameManager's shot start point plus a rotated offset, facing
 * that point; static Shot and Destory reach the last-awakened instance to throw this object along
 * that offset or hide both.
 */
using UnityEngine;

public class Friend_Board : MonoBehaviour {

	public GameObject Monkey;

	private Vector3 pos;
	public float power = 300f;
	private static Friend_Board instance = null;

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	void Update () {
		following_camera ();
	}

	public static void Shot(){
		instance.throw_frame ();
	}

	void throw_frame(){
		this.gameObject.transform.parent = null;
		// Force scales with power along the latest offset.
		this.gameObject.rigidbody.AddForce (pos * power);
		this.gameObject.rigidbody.AddTorque (Vector3.one * power); 
	}

	void following_camera(){
		// pos is recomputed every frame, and throw_frame reuses it as the throw direction.
		pos	 = NSUtils.RotateVectorYAxis (new Vector3(0, 0, -1), GameManager.current_angle);
		Monkey.transform.position = GameManager.shot_start_pos + pos;
		Monkey.transform.LookAt (GameManager.shot_start_pos);
	}

	public static void Destory(){
		instance.Dest ();
	}

	private void Dest(){
		Monkey.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
	}
}
