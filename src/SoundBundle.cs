/*
 * Keeps a scene-persistent registry of effect clips and caddie voice clips behind static lookups.
 * instance is set only in Start, so lookups before then return null. Voice lookups need
 * SetCharacterSoundBundle first, or they return null.
 */
using UnityEngine;
using System;

public class SoundBundle : MonoBehaviour
{
	private static SoundBundle instance;

	private static readonly int caddie_Man = 1;
	private static readonly int caddie_Girl = 2;

	public AudioClip[] clips;

	public CharacterSoundBundle characterSoundBundle_Male;
	public CharacterSoundBundle characterSoundBundle_Female;

	private CharacterSoundBundle m_characterSoundBundle;

	public static bool isLoaded()
	{
		if( instance == null )
			return false;

		return true;
	}
	void Awake()
	{
		GameObject.DontDestroyOnLoad(this);
	}
	void Start()
	{
		instance = this;
	}

	public static AudioClip GetAudioClip( eEffectSound sound )
	{
		if( instance == null )
			return null;

		// The enum value is used directly as an array index, and values past the end give null.
		if( (int)sound >= instance.clips.Length ) return null;

		return instance.clips[ (int)sound ];
	}

	public static void SetCharacterSoundBundle(int caddieCode)
	{
		if( instance == null )
			return;

		// Only code 1 selects the male set, and every other code gets the female set.
		if(caddieCode == caddie_Man)
		{
			// 남자
			instance.m_characterSoundBundle = instance.characterSoundBundle_Male;
		}
		else
		{
			// 여자
			instance.m_characterSoundBundle = instance.characterSoundBundle_Female;
		}
	}

	public static AudioClip GetAudioClip( eCharacterVoiceSound sound )
	{
		if( instance == null )
			return null;

		if( instance.m_characterSoundBundle == null )
			return null;		
		
		if( (int)sound >= instance.m_characterSoundBundle.CharacterVoiceClips.Length ) return null;

		int arrSize = instance.m_characterSoundBundle.CharacterVoiceClips[(int)sound].clips.Length;
		if( arrSize == 0 ) return null;
		if( arrSize == 1 ) return instance.m_characterSoundBundle.CharacterVoiceClips[(int)sound].clips[0];


		// Random.Range with int bounds excludes the upper bound, so each of the arrSize clips can
		// be picked.
		return instance.m_characterSoundBundle.CharacterVoiceClips[(int)sound].clips[UnityEngine.Random.Range(0, arrSize)];
	}
}

/// <summary>
/// Serializable lets Unity save this class's clips array and show it in the Inspector when the
/// class is held as a field.
/// </summary>
[Serializable]
public class CharacterVoiceClip
{
	public AudioClip[] clips;
}
