/*
 * Holds one player's in-game references, which are ball, characters, sequencer, trail and club
 * data, and places and animates that player's character. SetMetaActive shows or hides the
 * character, and in PVP or vs mode it fills the trail reference from a shared object. PlayPVPIntro
 * steps through five intro animations using a counter shared by all instances, and returns
 * camera-style vectors for the chosen one. SetReadyToShotAngle and SetReady put mainChar beside
 * the shot start and turn it by an angle, using the per-body correction values from
 * GameManager_AI.CorrectionValueDict.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class InGameUserMeta_AI {

	public int slotNum = -1;
	public bool isMe;
	public int currentOrder;

	public Ball_AI ball;
	public MainChar_AI mainChar;
	public Character_AI character;
	public CharacterSequencer characterSequencer;
	public BallTrailer ballTrailer;

	public int club_enhance_count;

	public Shared.eClubModelType club_model_type;

	/// <summary>
	/// Static, so every player's intro call advances the same counter; 0 means no intro has been
	/// picked yet.
	/// </summary>
	static public int rand = 0;

	public void SetMetaActive (bool isTrue) {

		character.gameObject.SetActive(isTrue);

		if (isTrue == false) {
			// The arrangement check runs only when hiding the character.
			character.PvpArrangementCheck (false);
		}
		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || GameManager_AI.instance.isVsMode) {
			// The trail is looked up once and then kept, because later calls skip the lookup while
			// it is non-null.
			if (ballTrailer == null)
				ballTrailer = GameManager_AI.ball_trail_obj_pvp.GetComponent<BallTrailer> ();
		}
	}

	public List<Vector3> PlayPVPIntro () {
		
		mainChar.DeactiveTool ();
		character.gameObject.SetActive (true);

		// The first call picks a random start from 1 to 5 (the integer Range max is exclusive),
		// and later calls advance and wrap, e.g. 4, 5, 1, 2.
		if (rand == 0) {
			rand = Random.Range (1, 6);		// 1 ~ 5
		} else {
			rand++;
			if (rand == 6)
				rand = 1;
		}

		// The list is returned with three entries in order: position, rotation, then a vector
		// whose x holds the distance. Only position and rotation are scaled by 0.01, and since
		// rand is always 1 to 5, one case always fills it.
		List<Vector3> temp_pos_rot_dist = new List<Vector3> ();

		switch (rand) {
		case 1:
			character.PlayAnimation (Shared.eAnimation.PVP_INTRO_1);
			temp_pos_rot_dist.Add (new Vector3 (-199.258f, 136.547f, 4.705f) * 0.01f);		// pos
			temp_pos_rot_dist.Add (new Vector3 (-78.509f, 137.608f, -10.121f) * 0.01f);	// rot
			temp_pos_rot_dist.Add (new Vector3 (34.0f, 0.0f, 0.0f));																	// Distance
			mainChar.ActiveTool (true);
			break;

		case 2:
			character.PlayAnimation (Shared.eAnimation.PVP_INTRO_2);
			temp_pos_rot_dist.Add (new Vector3 (-199.258f, 136.547f, 4.705f) * 0.01f);		// pos
			temp_pos_rot_dist.Add (new Vector3 (-78.509f, 137.608f, -10.121f) * 0.01f);	// rot
			temp_pos_rot_dist.Add (new Vector3 (34.0f, 0.0f, 0.0f));																	// Distance
			break;

		case 3:
			character.PlayAnimation (Shared.eAnimation.PVP_INTRO_3);
			temp_pos_rot_dist.Add (new Vector3 (-188.729f, 242.125f, -46.857f) * 0.01f);	// pos
			temp_pos_rot_dist.Add (new Vector3 (-112.408f, 201.156f, -9.119f) * 0.01f);	// rot
			temp_pos_rot_dist.Add (new Vector3 (30.0f, 0.0f, 0.0f));												// Distance
			mainChar.ActiveTool (true);
			break;

		case 4:
			character.PlayAnimation (Shared.eAnimation.PVP_INTRO_4);
			temp_pos_rot_dist.Add (new Vector3 (-1182.88f, 198.664f, -432.636f) * 0.01f);	// pos
			temp_pos_rot_dist.Add (new Vector3 (645.36f, 102.003f, 229.771f) * 0.01f);		// rot
			temp_pos_rot_dist.Add (new Vector3 (5.0f, 0.0f, 0.0f));															// Distance
			break;

		case 5:
			character.PlayAnimation (Shared.eAnimation.PVP_INTRO_5);
			temp_pos_rot_dist.Add (new Vector3 (-257.102f, 90.612f, -491.965f) * 0.01f);	// pos
			temp_pos_rot_dist.Add (new Vector3 (8084.131f, 29.109f, 13251.2f) * 0.01f);	// rot
			temp_pos_rot_dist.Add (new Vector3 (23.0f, 0.0f, 0.0f));															// Distance
			
			mainChar.ActiveTool (true);
			break;
		}
		return temp_pos_rot_dist;
	}

	public void SetReadyToShotAngle (int selected_club_index, Vector3 shot_start_pos, Vector3 target_pos, int bodyidx)
	{
		Vector3 char_offset = GameManager_AI.CHAR_OFFSET_DEFAULT;
		Shared.Club selected_club = ClubListTable.GetClubByTableIndex (selected_club_index);

		// A null club keeps the default offset, and the else belongs to the inner if.
		if (selected_club != null)
			if (selected_club.model_type == Shared.eClubModelType.PUTTER)
				char_offset = GameManager_AI.CHAR_OFFSET_PUTT;
			else
				char_offset = GameManager_AI.CHAR_OFFSET_DEFAULT;

		Vector3 target_direction = target_pos - shot_start_pos;
		// The quarter turn is added to the direction's Atan2. For example, a target along +x gives
		// atan2(0,1)=0, so angle=π/2.
		float angle = Mathf.Atan2 (target_direction.z, target_direction.x) + Mathf.PI * 0.5f;

		Vector3 newVec = NSUtils.RotateVectorYAxis (char_offset, angle);

		// 캐릭터 보정치
		if (selected_club != null && selected_club.model_type == Shared.eClubModelType.PUTTER)
			newVec *= GameManager_AI.CorrectionValueDict[bodyidx].fDistance_Putting;
		else
			newVec *= GameManager_AI.CorrectionValueDict[bodyidx].fDistance;

		// The height correction is added after scaling, so the distance factor never scales it.
		newVec.y += GameManager_AI.CorrectionValueDict[bodyidx].fHeight;

		// The height comes from the ground point under the shot's x,z and not from
		// shot_start_pos.y.
		Vector3 pos = Ground.IntersectPoint (shot_start_pos.x, shot_start_pos.z) + newVec;

		mainChar.transform.localPosition = pos;
		// For example, angle π/2 gives 90+90=180 degrees, so the yaw is -180.
		mainChar.transform.localEulerAngles = -Vector3.up * (angle * Mathf.Rad2Deg + 90);
		mainChar.SetOffsetPosition (pos);	
	}

	public void SetReady (Vector3 shot_start_pos, int bodyidx)
	{
		// Unlike SetReadyToShotAngle, this always uses the default offset, the non-putting
		// distance factor, the global current_angle and shot_start_pos as given, with no ground
		// lookup.
		Vector3 newVec = NSUtils.RotateVectorYAxis (GameManager_AI.CHAR_OFFSET_DEFAULT, GameManager_AI.current_angle);

		// 캐릭터 보정치
		newVec *= GameManager_AI.CorrectionValueDict[bodyidx].fDistance;
		newVec.y += GameManager_AI.CorrectionValueDict[bodyidx].fHeight;

		mainChar.transform.position = shot_start_pos + newVec;
		mainChar.transform.localEulerAngles = -Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg + 90);
		mainChar.SetOffsetPosition (mainChar.transform.position);
	}

}
