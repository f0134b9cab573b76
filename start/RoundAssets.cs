// The start's stand-in for what the round's asset bundles hold (ground...): blank placeholders, as start/Assets.cs.
using UnityEngine;

public static partial class Program
{
	static Object RoundAsset(byte[] bytes, string name, System.Type type)
	{
		return null;
	}
}
