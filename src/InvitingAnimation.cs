using UnityEngine;

// OnEnable() 호출되면 Reset() 처럼 좌표계를 처음으로 만들어주고,
// Update() 에서 Connect Animation을 진행한다.
public class InvitingAnimation : MonoBehaviour
{	
	public UISprite sprite_ConnectState;
	float deltaTime;
	
	/// <summary>
	/// Frames are numbered 1 to 4 to match the sprite name suffixes.
	/// </summary>
	int connectStateIndex = 1;
	
	void OnEnable()
	{
		deltaTime = 0.0f;
		// Each enable restarts on frame 1 with the timer at zero.
		sprite_ConnectState.spriteName = "ob_33_01";

		connectStateIndex = 1;
	}
	
	void Update()
	{
		deltaTime += Time.deltaTime;
		// Moves one frame every 0.5 seconds, so a full loop of four frames takes 2 seconds.
		if(deltaTime >= 0.5f)
		{
			// The timer resets to zero rather than carrying the overshoot, so long frames do not
			// produce skipped steps.
			deltaTime = 0.0f;
			
			connectStateIndex++;
			if(connectStateIndex > 4)
			{
				connectStateIndex = 1;
			}
			
			sprite_ConnectState.spriteName = string.Format("ob_33_0{0}", connectStateIndex);
		}
	}
}
