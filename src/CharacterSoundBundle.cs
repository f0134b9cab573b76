/*
 * Picks a voice clip for an eCharacterVoiceSound value from inspector-assigned clip groups indexed
 * by that value, choosing randomly when a group has several.
 */
using UnityEngine;

public class CharacterSoundBundle : MonoBehaviour {
    [System.Serializable]
    public class CharacterVoiceClip
    {
        public AudioClip[] clips;
    }

    public CharacterVoiceClip[] CharacterVoiceClips;
    
    public AudioClip GetAudioClip(eCharacterVoiceSound sound)
    {
        if ((int)sound >= CharacterVoiceClips.Length)
            return null;
        int count = CharacterVoiceClips[(int)sound].clips.Length;
        if (count == 0)
            return null;
        if (count == 1)
            return CharacterVoiceClips[(int)sound].clips[0];

        // Integer Random.Range excludes its upper bound, giving 0 to count - 1.
        int Random_Val = Random.Range(0, count);
        return CharacterVoiceClips[(int)sound].clips[Random_Val];
    }
}
