// The start's stand-in for what the round's asset bundles hold (ground...): blank placeholders, as start/Assets.cs.
// A ground file's bundle holds the course object the ground loaders take out by name and the lightmaps its head names;
// a ball's, the ball with its body.
using UnityEngine;

public static partial class Program
{
	static GameObject ground;

	static Object RoundAsset(byte[] bytes, string name, System.Type type)
	{
		if (name == GroundResouceLoader.LOADING_OBJ_NAME && type == typeof(GameObject))
		{
			if (ground == null)
			{
				ground = new GameObject(name);
				ground.transform.SetParent(prefabs.transform, false);
			}
			return ground;
		}
		if (name.StartsWith("Lightmap") && type.IsAssignableFrom(typeof(Texture2D)))
			return new Texture2D(1, 1) { name = name };
		return null;
	}

	/// <summary>The ball: the body, collider, blob shadow and effects that Ball takes from its own object, and its renderer,
	/// whose material a replayed shot's trail copies.</summary>
	static void Ball(GameObject go)
	{
		Material body = go.GetComponentInChildren<MeshRenderer>(true).sharedMaterial;
		go.AddComponent<MeshRenderer>().sharedMaterial = body;
		go.AddComponent<SphereCollider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<FS_ShadowSimple>();
		go.AddComponent<BallEffect>();	// its effects (none in the placeholder), which a replayed shot's drop resets
	}
}
