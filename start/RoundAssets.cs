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
			if (ground != null)
				Object.DestroyImmediate(ground);
			ground = new GameObject(name);
			ground.transform.SetParent(prefabs.transform, false);
			Course(ground.transform, Ground.TEE_POSITION, Ground.HOLECUP_POSITION, System.Text.Encoding.UTF8.GetString(bytes));
			return ground;
		}
		if (name.StartsWith("Lightmap") && type.IsAssignableFrom(typeof(Texture2D)))
			return new Texture2D(1, 1) { name = name };
		return null;
	}

	/// <summary>
	/// The course model's ground in its plainest form, at the height of the cup the ground file's head places (read before
	/// its bundle): a 30 m square green on layer 8 around the cup, open over the cup's 0.4 m square down to its floor
	/// 0.2 m below, and the fairway around the green, reaching 150 m past the tee and the cup; and the pieces the bundle
	/// names, a line each ("Bunker -3 0.02 -3 3 0.02 3": a tag, then two corners of the piece's top, which rises along x from
	/// the first's height to the second's), each 1 m deep.
	/// </summary>
	static void Course(Transform parent, Vector3 tee, Vector3 cup, string pieces)
	{
		GameObject Piece(string tag)
		{
			var go = new GameObject(tag) { tag = tag, layer = 8 };
			go.transform.SetParent(parent, false);
			return go;
		}
		void Box(string tag, Vector3 from, Vector3 to)
		{
			var box = Piece(tag).AddComponent<BoxCollider>();
			box.center = (from + to) * 0.5f;
			box.size = new Vector3(Mathf.Abs(to.x - from.x), Mathf.Abs(to.y - from.y), Mathf.Abs(to.z - from.z));
		}
		// four boxes filling the square ring between the inner and outer half sizes around the cup, from the top down to depth
		void Ring(string tag, float inner, float outerX0, float outerX1, float outerZ0, float outerZ1, float depth)
		{
			Box(tag, cup + new Vector3(outerX0, 0f, outerZ0), cup + new Vector3(-inner, -depth, outerZ1));
			Box(tag, cup + new Vector3(inner, 0f, outerZ0), cup + new Vector3(outerX1, -depth, outerZ1));
			Box(tag, cup + new Vector3(-inner, 0f, outerZ0), cup + new Vector3(inner, -depth, -inner));
			Box(tag, cup + new Vector3(-inner, 0f, inner), cup + new Vector3(inner, -depth, outerZ1));
		}
		const float green = 15f, reach = 150f;
		Ring("Green", 0.2f, -green, green, -green, green, 10f);
		Ring("Fairway", green, Mathf.Min(tee.x - cup.x, 0f) - reach, Mathf.Max(tee.x - cup.x, 0f) + reach,
			Mathf.Min(tee.z - cup.z, 0f) - reach, Mathf.Max(tee.z - cup.z, 0f) + reach, 10f);
		Box("HoleCup", cup + new Vector3(-0.2f, -0.2f, -0.2f), cup + new Vector3(0.2f, -10f, 0.2f));
		foreach (string line in pieces.Split('\n', System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] f = line.Split(' ');
			float At(int i) => float.Parse(f[i], System.Globalization.CultureInfo.InvariantCulture);
			Vector3 from = new Vector3(At(1), At(2), At(3)), to = new Vector3(At(4), At(5), At(6));
			var go = Piece(f[0]);
			go.transform.localPosition = (from + to) * 0.5f;
			go.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg);
			var box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, -0.5f, 0f);
			box.size = new Vector3(new Vector2(to.x - from.x, to.y - from.y).magnitude, 1f, Mathf.Abs(to.z - from.z));
		}
	}

	/// <summary>The ball, the asset its bundle holds under the name it is loaded by: the body, collider (a golf ball's 4.3 cm), blob
	/// shadow and effects that Ball takes from its own object, and its renderer, whose material a replayed shot's trail copies.</summary>
	static void Ball(GameObject go)
	{
		go.name = Ball_Loader.LOADING_OBJ_NAME;	// a target's rings know the ball by it
		Material body = go.GetComponentInChildren<MeshRenderer>(true).sharedMaterial;
		go.AddComponent<MeshRenderer>().sharedMaterial = body;
		go.AddComponent<SphereCollider>().radius = 0.0214f;
		go.AddComponent<Rigidbody>();
		go.AddComponent<FS_ShadowSimple>();
		go.AddComponent<BallEffect>();	// its effects (none in the placeholder), which a replayed shot's drop resets
	}
}
