/*
 * Plays background music and sound effects through one scene-persistent instance whose static
 * methods are the entry points. One-shot effects are queued as EffectSound entries with a due
 * time, and Update plays each one once Time.time passes it. Looping effects get their own
 * AudioSource on a new GameObject, kept in a static dictionary keyed by effect so later calls can
 * replay, pause, stop or fade that source. Update also lowers the music volume each frame while
 * the fade-out flag is set. Each play method first reads the stored Setting_BGM or Setting_Effect
 * byte and does nothing when it is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Static entry points reach the scene object through this; while it is null, most of them
    /// return without effect.
    /// </summary>
    private static SoundManager instance = null;

    public AudioClip[] bgm;
    public AudioClip bgmLobby;
    public AudioClip bgmStageMain;
    public AudioClip[] bg;
    public AudioClip audio_JalmeTec;
    public AudioClip audio_FenretoBI;
    public AudioSource bgmAudio;
    public AudioSource bgAudio;
    public AudioSource voiceNoDuplicateAudio;

    private bool isBGMFadeOut;

    /// <summary>
    /// These collections and both volumes are static, so they outlive a replaced instance and are
    /// shared by all callers.
    /// </summary>
    static List<EffectSound> m_soundList = new List<EffectSound>();
    static Dictionary<eEffectSound, AudioSource> m_effectSoundLoopDic = new Dictionary<eEffectSound, AudioSource>();
    static float BGMVolume = 1f;
    static float EffectVolume = 1f;

    void Awake()
    {
        // The newest instance wins: an earlier one's whole GameObject is destroyed, so the static
        // methods always act on the latest sources.
        if (instance != null && instance.gameObject != null)
            Destroy(instance.gameObject);

        instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(this);
        // Loads saved data first if needed, so the two stored volumes below can be read; each
        // defaults to 1 when no value is stored.
        if (!DataManager.IsLoaded())
            DataManager.Load(false);

        BGMVolume = DataManager.GetData_Float("Volume_BGM", 1f);
        EffectVolume = DataManager.GetData_Float("Volume_Effect", 1f);
    }

    void Update()
    {
        if (m_soundList.Count > 0)
        {
            // The loop removes due entries in place, and i-- keeps the entry that slides into the
            // freed slot from being skipped; null entries are skipped and stay in the list.
            for (int i = 0; i < m_soundList.Count; i++)
            {
                var v = m_soundList[i];

                if (v == null)
                    continue;

                // The comparison is strict, so a zero delay plays on a later frame. With a 0.5
                // second delay queued at Time.time 10, the due time is 10.5 and the clip plays on
                // the first frame after it.
                if (v.time < Time.time)
                {
                    // Each queued clip plays at the world origin at the effect volume read now,
                    // not the volume at queue time.
                    AudioSource.PlayClipAtPoint(v.clip, Vector3.zero, EffectVolume);
                    m_soundList.RemoveAt(i);
                    i--;
                }
            }
        }

        if (isBGMFadeOut)
        {
            if (bgmAudio != null && bgmAudio.isPlaying && bgmAudio.volume > 0f)
            {
                // Volume drops by one unit per second of frame time, so a fade from volume 1 lasts
                // about a second.
                bgmAudio.volume -= Time.deltaTime;
            }
            else if (bgmAudio != null && bgmAudio.isPlaying && bgmAudio.volume <= 0f)
            {
                bgmAudio.Stop();
                // Volume is restored after stopping, so the next play starts at the configured
                // level rather than silent.
                bgmAudio.volume = BGMVolume;
                isBGMFadeOut = false;
            }
        }
    }

    /// <summary>
    /// 游戏主界面BGM
    /// </summary>
    public static void StartBGM(int main_index)
    {
        if (instance == null)
            return;

        if (DataManager.GetData_Byte("Setting_BGM", 0) == 1)
            return;

        if (instance.bgmAudio == null)
            return;

        instance.isBGMFadeOut = false;
        // main_index indexes bgm without a range check and must be valid; the bg array below is
        // checked, so its entries are optional per index.
        instance.bgmAudio.clip = instance.bgm[main_index];
        instance.bgmAudio.loop = true;
        instance.bgmAudio.volume = BGMVolume;
        // Play is only called when nothing is playing, so a call while music is already running
        // does not restart it.
        if (instance.bgmAudio.isPlaying == false)
            instance.bgmAudio.Play();

        if (instance.bgAudio == null)
            return;

        if (main_index < instance.bg.Length && instance.bg[main_index] != null)
        {
            instance.bgAudio.clip = instance.bg[main_index];
            instance.bgAudio.loop = true;
            instance.bgAudio.Play();
        }
    }

    /// <summary>
    /// 游戏主界面BGM
    /// </summary>
    public static void StopBGM()
    {
        if (instance == null)
            return;

        if (instance.bgmAudio == null)
            return;

        instance.bgmAudio.Stop();

        if (instance.bgAudio == null)
            return;

        instance.bgAudio.Stop();
    }

    /// <summary>
    /// 大厅BGM
    /// </summary>
    public static void StartBGMLobby(float delaySec = 0)
    {
        if (instance == null)
            return;

        if (DataManager.GetData_Byte("Setting_BGM", 0) == 1)
            return;

        if (instance.bgmAudio == null)
            return;

        instance.isBGMFadeOut = false;
        instance.bgmAudio.clip = instance.bgmLobby;
        instance.bgmAudio.loop = true;
        instance.bgmAudio.volume = BGMVolume;
        if (instance.bgmAudio.isPlaying == false)
            instance.bgmAudio.PlayDelayed(delaySec);

        if (instance.bgAudio == null)
            return;

        // The ambient bg track from StartBGM is stopped so it does not play over the lobby music.
        instance.bgAudio.Stop();
    }

    /// <summary>
    /// 大厅BGM
    /// </summary>
    public static void StopBGMLobby()
    {
        if (instance == null)
            return;

        if (instance.bgmAudio == null)
            return;

        instance.bgmAudio.Stop();
    }

    public static void StartBGMStageMain(float delaySec = 0)
    {
        if (instance == null)
            return;

        if (DataManager.GetData_Byte("Setting_BGM", 0) == 1)
            return;

        if (instance.bgmAudio == null)
            return;

        instance.isBGMFadeOut = false;
        instance.bgmAudio.clip = instance.bgmStageMain;
        instance.bgmAudio.loop = true;
        instance.bgmAudio.volume = BGMVolume;
        if (instance.bgmAudio.isPlaying == false)
            instance.bgmAudio.PlayDelayed(delaySec);

        if (instance.bgAudio == null)
            return;

        instance.bgAudio.Stop();
    }

    public static void StopBGMStageMain()
    {
        if (instance == null)
            return;

        if (instance.bgmAudio == null)
            return;

        instance.bgmAudio.Stop();
    }

    public static void PlayNiceShotSound(float delay = 0f)
    {
        if (instance == null)
            return;

        if (DataManager.GetData_Byte("Setting_Effect", 0) == 1)
            return;

        // audio_JalmeTec is a clip set on the component, not looked up in SoundBundle.
        var audio = instance.audio_JalmeTec;

        if (audio == null)
            return;

        EffectSound sound = new EffectSound(delay, audio);
        m_soundList.Add(sound);
    }

    public static void PlayDraveLioound(float delay = 0f)
    {
        if (instance == null)
            return;

        if (DataManager.GetData_Byte("Setting_Effect", 0) == 1)
            return;

        // audio_FenretoBI is likewise a clip set on the component.
        var audio = instance.audio_FenretoBI;

        if (audio == null)
            return;

        EffectSound sound = new EffectSound(delay, audio);
        m_soundList.Add(sound);
    }

    public static void PlayEffectSound(eEffectSound effect, float delay = 0f)
    {
        if (instance == null)
            return;

        if (DataManager.GetData_Byte("Setting_Effect", 0) == 1)
            return;

        var audio = SoundBundle.GetAudioClip(effect);

        if (audio == null)
            return;

        EffectSound sound = new EffectSound(delay, audio);
        m_soundList.Add(sound);
    }

    public static void PlayCharacterVoiceSound(eCharacterVoiceSound effect, float delay = 0f)
    {
        if (instance == null)
            return;

        if (DataManager.GetData_Byte("Setting_Effect", 0) == 1)
            return;

        var audio = SoundBundle.GetAudioClip(effect);

        if (audio == null)
            return;

        EffectSound sound = new EffectSound(delay, audio);
        m_soundList.Add(sound);
    }

    public static void PlayCharacterVoiceSoundNoDup(eCharacterVoiceSound effect, float delay = 0f)
    {
        if (instance == null)
            return;

        if (DataManager.GetData_Byte("Setting_Effect", 0) == 1)
            return;

        var audio = SoundBundle.GetAudioClip(effect);

        if (audio == null)
            return;

        // One shared source means a new voice cuts off the previous one.
        if (instance.voiceNoDuplicateAudio != null)
        {
            instance.voiceNoDuplicateAudio.Stop();
            instance.voiceNoDuplicateAudio.volume = EffectVolume;
            instance.voiceNoDuplicateAudio.clip = audio;
            instance.voiceNoDuplicateAudio.PlayDelayed(delay);
        }
    }

    public static void PlayEffectSoundLoop(eEffectSound effect, float delay = 0f, bool isLoop = true)
    {
        if (instance == null || m_effectSoundLoopDic == null)
            return;

        if (DataManager.GetData_Byte("Setting_Effect", 0) == 1)
            return;

        // A repeat call for a tracked effect only calls Play on its existing source, ignoring the
        // delay, the loop flag and the current volume.
        if (m_effectSoundLoopDic.ContainsKey(effect))
        {
            m_effectSoundLoopDic[effect].Play();
            return;
        }

        var audio = SoundBundle.GetAudioClip(effect);

        if (audio == null)
            return;

        // Each new looping effect gets its own GameObject, which the stop and fade methods
        // destroy.
        GameObject obj = new GameObject("effectSound");
        AudioSource source = obj.AddComponent<AudioSource>();
        source.volume = EffectVolume;
        source.clip = audio;
        source.loop = isLoop;
        source.PlayDelayed(delay);
        // The dictionary entry is what lets the stop, pause and fade methods find this source
        // later.
        m_effectSoundLoopDic.Add(effect, source);
    }

    public static void StopEffectSoundLoop(eEffectSound effect)
    {
        if (m_effectSoundLoopDic.ContainsKey(effect) == false)
            return;

        var audio = m_effectSoundLoopDic[effect];

        if (audio != null && audio.gameObject != null)
            Destroy(audio.gameObject);

        m_effectSoundLoopDic.Remove(effect);
    }

    public static void PauseEffectSoundLoop(eEffectSound effect)
    {
        if (m_effectSoundLoopDic.ContainsKey(effect) == false)
            return;

        var audio = m_effectSoundLoopDic[effect];

        if (audio != null && audio.gameObject != null)
            audio.Stop();
    }

    public static void StopEffectSoundLoopFadeOut(eEffectSound effect)
    {
        if (m_effectSoundLoopDic.ContainsKey(effect) == false)
            return;

        instance.StartCoroutine(FadeOutEfffectSound(effect));
    }

    public static void StopBGMFadeOut()
    {
        if (instance == null)
            return;

        if (instance.bgmAudio == null)
            return;

        // With no bg source the fade is not started at all; otherwise the bg track stops at once
        // and Update fades the music.
        if (instance.bgAudio == null)
            return;

        instance.bgAudio.Stop();
        instance.isBGMFadeOut = true;
    }

    private static IEnumerator FadeOutEfffectSound(eEffectSound effect)
    {
        AudioSource audio = m_effectSoundLoopDic[effect];

        // Volume falls by one unit per second of frame time, so an effect at volume 1 fades in
        // about a second, then its object is destroyed and its entry removed.
        while (audio != null && audio.isPlaying && audio.volume > 0f)
        {
            audio.volume -= Time.deltaTime;
            yield return null;
        }

        if (audio != null && audio.gameObject != null)
            Destroy(audio.gameObject);

        m_effectSoundLoopDic.Remove(effect);
    }

    public static void InitSoundList()
    {
        // Empties the queue of pending one-shots and forgets every tracked loop source, without
        // destroying those sources' GameObjects.
        m_effectSoundLoopDic.Clear();
        m_soundList.Clear();
    }

    public static void SetBGMVolume(float volume)
    {
        // The value is stored even when no instance exists, and later start methods apply it to
        // the music source.
        BGMVolume = volume;

        if (instance == null)
            return;

        if (instance.bgmAudio == null)
            return;

        instance.bgmAudio.volume = BGMVolume;

        if (instance.bgAudio == null)
            return;

        instance.bgAudio.volume = BGMVolume;
    }

    public static void SetEffectVolume(float volume)
    {
        EffectVolume = volume;

        // Only live loop sources change here; queued one-shots and the voice source pick up the
        // new volume when they next play.
        foreach (var v in m_effectSoundLoopDic.Values)
        {
            v.volume = EffectVolume;
        }
    }

    public static float GetEffectVolumn()
    {
        return EffectVolume;
    }

    public class EffectSound
    {
        public float time;
        public AudioClip clip;

        public EffectSound(float delay, AudioClip audioClip)
        {
            // Stores an absolute due time, so queued entries compare directly with Time.time in
            // Update.
            time = Time.time + delay;
            clip = audioClip;
        }
    }

    public class EffectSoundLoop
    {
        public float time;
        public AudioSource source;
        public bool isPlay;

        public EffectSoundLoop(float delay, AudioSource audioSource)
        {
            // Holds a source with an absolute due time computed the same way as EffectSound's, and
            // isPlay starts false.
            time = Time.time + delay;
            source = audioSource;
            isPlay = false;
        }
    }
}
