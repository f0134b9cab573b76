/*
 * Turns a global game mode into a new processor: PVP or stage, and null for any other mode.
 */
using UnityEngine;
using Shared;
using NetLib;

public class ModeFactory
{
	ModeProcessor proModeGame;

	public static ModeProcessor CreateProcessor(eGameModeGlobal gameMode)
	{
		switch(gameMode)
		{
		case eGameModeGlobal.PVP:
			return new PvpModeProcessor();
		case eGameModeGlobal.STAGE:
			return new StageModeProcessor();
		default:
			return null;
		}
	}
}
