/*
 * Scores a ball that enters a target ring. The tag's text after its fifth character names the
 * ring, the parent keeps the best ring reached, and ring 10 always sets 10.
 */
using UnityEngine;

public class CheckTarget : MonoBehaviour {

	public Target_Object parant;

	void OnTriggerEnter(Collider c)
	{
		if (c.name.Substring(0, "ball".Length) != "ball")
			return;

		switch (this.tag.Substring(5))
		{
			case "10":
				parant.score = 10;
				break;
			case "9":
				if (parant.score < 9) parant.score = 9;
				break;
			case "8":
				if (parant.score < 8) parant.score = 8;
				break;
			case "7":
				if (parant.score < 7) parant.score = 7;
				break;

			default:
				break;
		}
	}
}
