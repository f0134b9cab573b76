/*
 * Adds nothing to ModeProcessor; all of its behaviour comes from the base class.
 */
using UnityEngine;
using GARVEDEX;
using LitJson;

public class TutorialModeProcessor : ModeProcessor
{
	public TutorialModeProcessor()
		: base()
	{

	}
}
