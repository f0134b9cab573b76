/*
 * Holds a nick, a level, a stat array and a newly created character instance.
 */
using UnityEngine;

public class AIGameData
{
	public string nick;
	public int level;
	public int[] stats;
	
	public Shared.CharacterInstance characterInfo = new Shared.CharacterInstance();
}
