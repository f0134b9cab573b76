// The start's stand-in for what the game's asset bundles hold: the CDN stand-in's bundles carry no assets, so each
// object the game takes out of one is a blank placeholder built here, carrying just what the game's loaders look up.
// A model bundle's bytes (files/game/Dev/resource/...) hold the name of its model, which names the placeholder.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class Program
{
	static GameObject models;
	static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

	static void Assets()
	{
		// the sound bundle's one prefab: a blank clip for each effect, and each caddie's voice clip, by the number the code plays
		// it (none where the voices' numbering skips), named after it
		var sound = Prefab(typeof(SoundBundle));
		sound.name = SoundLoader.LOADING_OBJ_NAME;
		var bundle = sound.GetComponent<SoundBundle>();
		bundle.clips = Enumerable.Range(0, (int)eEffectSound.MAX).Select(i => Clip(((eEffectSound)i).ToString())).ToArray();
		foreach (var (voices, caddie) in new[] { (bundle.characterSoundBundle_Male, "Male_"), (bundle.characterSoundBundle_Female, "Female_") })
			voices.CharacterVoiceClips = Enumerable.Range(0, (int)eCharacterVoiceSound.MAX).Select(i => new CharacterSoundBundle.CharacterVoiceClip
				{ clips = System.Enum.IsDefined(typeof(eCharacterVoiceSound), i) ? new[] { Clip(caddie + (eCharacterVoiceSound)i) } : new AudioClip[0] }).ToArray();
		AssetBundle.loader = (bytes, name, type) => name == sound.name && type == typeof(GameObject) ? sound : Model(bytes, name) ?? RoundAsset(bytes, name, type);
	}

	/// <summary>A blank sound clip under the name the code plays it by.</summary>
	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>The placeholder of a character, costume, animation set, club or ball bundle, built once per model.</summary>
	static GameObject Model(byte[] bytes, string name)
	{
		string model = Encoding.UTF8.GetString(bytes);
		if (model.Length == 0 || !new[] { CharacterLoader.LOADING_OBJ_NAME, CostumeLoader.LOADING_OBJ_NAME, "CharacterAni", ClubLoader.LOADING_OBJ_NAME, Ball_Loader.LOADING_OBJ_NAME }.Contains(name))
			return null;
		if (built.TryGetValue(name + model, out GameObject go) && go != null)
			return go;
		if (models == null)
		{
			models = new GameObject("Models");	// assets: asleep, kept through the scenes
			models.SetActive(false);
			Object.DontDestroyOnLoad(models);
		}
		go = new GameObject(model);
		go.transform.SetParent(models.transform, false);
		if (name == ClubLoader.LOADING_OBJ_NAME)
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find(model));	// a club's own renderer, whose material ClubEffect tints
		if (name == CharacterLoader.LOADING_OBJ_NAME)
			Character(go);
		else if (name == CostumeLoader.LOADING_OBJ_NAME)
		{
			var mesh = Mesh<SkinnedMeshRenderer>(go, model);
			if (model.StartsWith("Face"))
				mesh.gameObject.AddComponent<FaceMaker>();	// a face changes its expression
		}
		else if (name == "CharacterAni")
		{
			// a clip for each animation the characters play, named as Character.SetCharacterAnimation looks them up
			var animation = go.AddComponent<Animation>();
			foreach (Shared.eAnimation a in System.Enum.GetValues(typeof(Shared.eAnimation)))
				if (a != Shared.eAnimation.MAX)
					animation.AddClip(new AnimationClip(), (model.StartsWith("Female") ? "g_01_" : "b_01_") + a);
		}
		else
			Mesh<MeshRenderer>(go, model);
		if (name == Ball_Loader.LOADING_OBJ_NAME)
			Ball(go);
		return built[name + model] = go;
	}

	/// <summary>The body: the bones the game finds by name under Bip001, and its skinned mesh with the skin tint.</summary>
	static void Character(GameObject go)
	{
		go.AddComponent<CharacterSequencer>().animationSequencer = new GameObject[0];	// its ceremonies are the round camera's clips, no sequencer prefabs
		var bones = new List<Transform>();
		Transform Bone(string name, Transform parent)
		{
			var t = new GameObject(name).transform;
			t.SetParent(parent, false);
			bones.Add(t);
			return t;
		}
		Transform pelvis = Bone("Bip001 Pelvis", Bone("Bip001", go.transform));
		Transform spine = Bone("Bip001 Spine2", pelvis);
		Bone("Bip001 Head", spine);
		if (go.name.ToLower().Contains("arang"))
		{
			Bone("Bone_Breast_L", spine);
			Bone("Bone_Breast_R", spine);
		}
		foreach (string side in new[] { "L", "R" })
		{
			Bone("Bip001 " + side + " Hand", Bone("Bip001 " + side + " UpperArm", spine));
			Bone("Bip001 " + side + " Calf", Bone("Bip001 " + side + " Thigh", pelvis));
		}
		Bone("Bone_Putter_L", bones.Find(b => b.name == "Bip001 L Hand"));
		var body = Mesh<SkinnedMeshRenderer>(go, "Body");
		body.sharedMaterial.SetColor("_TintColor", Color.white);
		body.sharedMaterial.SetFloat("_TintFactor", 0.84f);
		body.sharedMesh = new Mesh { vertices = new Vector3[3], triangles = new[] { 0, 1, 2 } };
		body.bones = bones.ToArray();
		body.rootBone = bones[0];
	}

	/// <summary>A child holding the model's renderer, with a material of its own.</summary>
	static T Mesh<T>(GameObject go, string name) where T : Renderer
	{
		var mesh = new GameObject(name);
		mesh.transform.SetParent(go.transform, false);
		var renderer = mesh.AddComponent<T>();
		renderer.sharedMaterial = new Material(Shader.Find(name));
		return renderer;
	}
}
