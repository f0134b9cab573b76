/*
 * Sets the render queue of this renderer's shared materials at Start: first the first material to
 * queue, then each material to the matching queues entry, up to the shorter of the two arrays.
 * Because queues[0] is written last, it overrides queue. Nothing happens when queues is null.
 */
using UnityEngine;

[RequireComponent( typeof(Renderer) )]
[AddComponentMenu("Effects/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
	public 	int[]    queues;
	public  int      queue = 1;

	void  Start() {
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || queues == null)
			return;

		GetComponent<Renderer>().sharedMaterial.renderQueue = this.queue;
		for (int i = 0; i < queues.Length && i < GetComponent<Renderer>().sharedMaterials.Length; i++)
			GetComponent<Renderer>().sharedMaterials[i].renderQueue = queues[i];
	}
}
