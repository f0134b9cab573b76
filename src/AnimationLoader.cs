/*
 * Rebuilds an AnimationClip of Transform curves from a packed byte buffer, either raw or taken
 * from a TextAsset. One running offset walks the buffer: a curve count, then for each curve its
 * path, property name, key count, two wrap modes and its keys.
 */
using UnityEngine;
using System.Text;
using NetworkLibrary;

public class AnimationLoader : MonoBehaviour
{
	public static AnimationClip LoadAnimationData(TextAsset aniData)
	{
		if(aniData == null) {
			return null;
		}

		return LoadAnimationData(aniData.bytes);
	}

	/// <summary>
	/// There are no bounds checks here, so a truncated buffer fails inside the Util readers or
	/// GetString. The lengths are byte counts of UTF-16 text: a 4-character path has length 8,
	/// which moves the offset 2+8 = 10 bytes.
	/// </summary>
	public static AnimationClip LoadAnimationData(byte[] aniData)
	{
		AnimationClip clip = new AnimationClip();
		int offset = 0;

		int n_ani = Util.ByteArrToInt(aniData, offset);
		offset += 4;

		for(int i=0; i<n_ani; i++) {
			int pathLen = Util.ByteArrToShort(aniData, offset);
			string path = Encoding.Unicode.GetString(aniData, offset+2, pathLen);
			offset = offset+2+pathLen;

			int propLen = Util.ByteArrToShort(aniData, offset);
			string prop = Encoding.Unicode.GetString(aniData, offset+2, propLen);
			offset = offset+2+propLen;

			int nKeys = Util.ByteArrToInt(aniData, offset);
			int wmIN = Util.ByteArrToInt(aniData, offset+4);
			int wmOUT = Util.ByteArrToInt(aniData, offset+8);
			offset = offset+12;

			Keyframe[] keys = new Keyframe[nKeys];
			for(int j=0; j<keys.Length; j++) {
				// Each key takes 20 bytes (value, time, tangent mode, out tangent, in tangent), so
				// key 2 starts at offset+40.
				keys[j].value = Util.ByteArrToFloat(aniData, offset+j*(4*5));
				keys[j].time = Util.ByteArrToFloat(aniData, offset+j*(4*5)+4);
				keys[j].tangentMode = Util.ByteArrToInt(aniData, offset+j*(4*5)+8);
				keys[j].outTangent = Util.ByteArrToFloat(aniData, offset+j*(4*5)+12);
				keys[j].inTangent = Util.ByteArrToFloat(aniData, offset+j*(4*5)+16);
			}
			offset = offset + 4*5*keys.Length;

			AnimationCurve curve = new AnimationCurve(keys);
			curve.postWrapMode= (WrapMode)wmIN;
			curve.preWrapMode= (WrapMode)wmOUT;

			clip.SetCurve(path, typeof(Transform), prop, curve);
		}

		return clip;
	}
}
