/*
 * Scores a flying target when the real ball passes through it: entering its trigger shows a check
 * collider, leaving it awards the score, and fake-flight balls are ignored.
 */
using UnityEngine;

public class Target_Object : Flying_Object
{
	public int score;

	public GameObject twinkle_EF;
	public GameObject checkCollider;
	public BoxCollider BoxColl_mine;


	void Start()
	{
		score = 0;
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider c) 
	{
		Component temp_comp =  c.gameObject.GetComponent("Ball");
		if(temp_comp != null)
		{
			Ball comp_Ball = (Ball)c.gameObject.GetComponent("Ball");
			if(comp_Ball.GetState() != eBallState.Fake_Fly)
			{
				checkCollider.SetActive(true);
			}
		}
	}
	void OnTriggerExit(Collider c) 
	{
		Component temp_comp =  c.gameObject.GetComponent("Ball");
		if(temp_comp != null)
		{
			Ball comp_Ball = (Ball)c.gameObject.GetComponent("Ball");
			if(comp_Ball.GetState() != eBallState.Fake_Fly)
			{
				checkCollider.SetActive(false);
				CheckPoint();
			}
		}
	}

	/// <summary>
	/// Only a nonzero score is awarded. It is reported with the target's idx, the colliders are
	/// hidden, and score is zeroed so a second pass awards nothing.
	/// </summary>
	public void CheckPoint()
	{
		NSUtils.LOOOG(score.ToString());
		if (score != 0)
		{
			twinkle_EF.SetActive(true);
			twinkle_EF.SendMessage("ShowEF", score, SendMessageOptions.DontRequireReceiver);

			GameManager.instance.SetTargetScore(score, idx);

			checkCollider.SetActive(false);
			BoxColl_mine.gameObject.SetActive(false);

			Flying_ItemManager.Eat(idx);
			score = 0;
		}
	}
}
