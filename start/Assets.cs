// The start's stand-in for what the game's asset bundles hold: the CDN stand-in's bundles carry no assets, so each
// object the game takes out of one is a blank placeholder built here, carrying just what the game's loaders look up.
using UnityEngine;

public static partial class Program
{
	static void Assets()
	{
		// the sound bundle's one prefab
		var sound = Prefab(typeof(SoundBundle));
		sound.name = SoundLoader.LOADING_OBJ_NAME;
		sound.GetComponent<SoundBundle>().clips = new AudioClip[0];
		AssetBundle.loader = (bytes, name, type) => name == sound.name && type == typeof(GameObject) ? sound : RoundAsset(bytes, name, type);
	}
}
