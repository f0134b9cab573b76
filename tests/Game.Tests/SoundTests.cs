/*
 * Runs SoundManager, SoundBundle and SoundLoader against the engine rig, building bundles from
 * hand-made clips, from the login scene's download, or from a zlib pack, and checks playback,
 * volume and clip lookup. Manager resets the rig, saves a music volume, then builds the manager
 * through InitSoundList and one step. The saved Setting_BGM and Setting_Effect bytes switch
 * playback off at 1 and on at 0. The root folder is captured per test instance, and Dispose
 * restores it and reloads the save data.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// SoundManager (music, fade-out, the player's sound settings), SoundBundle (effect clips by number, caddie voices), SoundLoader.
public class SoundTests : IDisposable
{
    /// <summary>
    /// Captured when the test class is constructed, which xUnit does once per test.
    /// </summary>
    readonly string root = Application.rootFolder;
    public void Dispose() { Application.rootFolder = root; DataManager.Load(); }   // leaves the save data as it found it

    /// <summary>The login scene's sound manager as the start builds it, started with this saved music volume.</summary>
    static SoundManager Manager(float savedMusicVolume)
    {
        ScreenRig.Reset();
        // Saved before InitSoundList so the manager starts with this volume.
        DataManager.PutData_Float("Volume_BGM", savedMusicVolume);
        SoundManager.InitSoundList();
        Engine.Step();
        return UnityEngine.Object.FindObjectOfType<SoundManager>();
    }

    [Fact]
    public void MusicFollowsTheSettingsAndFadesOut()
    {
        SoundManager m = Manager(0.5f);
        DataManager.PutData_Byte("Setting_BGM", 1);   // music switched off
        // With music off, StartBGM starts nothing.
        SoundManager.StartBGM(0);
        Assert.False(m.bgmAudio.isPlaying);

        DataManager.PutData_Byte("Setting_BGM", 0);
        SoundManager.StartBGM(0);
        Assert.True(m.bgmAudio.isPlaying && m.bgAudio.isPlaying && m.bgmAudio.loop);
        // The first clip, at the saved 0.5.
        Assert.Equal((m.bgm[0], 0.5f), (m.bgmAudio.clip, m.bgmAudio.volume));

        // The fade stops the background source at once, lowers the music over frames until it
        // stops, then puts the volume back to 0.5.
        SoundManager.StopBGMFadeOut();
        Assert.False(m.bgAudio.isPlaying);
        Engine.RunFrames(6);
        Assert.True(m.bgmAudio.isPlaying && m.bgmAudio.volume < 0.5f);
        Engine.RunFrames(20);
        Assert.False(m.bgmAudio.isPlaying);
        Assert.Equal(0.5f, m.bgmAudio.volume);   // ready for the next track
    }

    [Fact]
    public void EffectLoopsAndVoicesComeFromTheBundle()
    {
        // Effect loops obey the effect setting, reuse one source, follow the effect volume and are
        // destroyed on stop; voices come from whichever character bundle is set.
        Manager(1f);
        AudioClip gold = new AudioClip(), male = new AudioClip(), female = new AudioClip();
        var bundle = new GameObject("SoundBundle").AddComponent<SoundBundle>();
        // BUY_GOLD is expected to resolve to the clip at index 1, the one named gold.
        bundle.clips = new[] { new AudioClip(), gold };
        bundle.characterSoundBundle_Male = new GameObject("m").AddComponent<CharacterSoundBundle>();
        bundle.characterSoundBundle_Female = new GameObject("f").AddComponent<CharacterSoundBundle>();
        bundle.characterSoundBundle_Male.CharacterVoiceClips = new[] { new CharacterSoundBundle.CharacterVoiceClip { clips = new[] { male } } };
        bundle.characterSoundBundle_Female.CharacterVoiceClips = new[] { new CharacterSoundBundle.CharacterVoiceClip { clips = new[] { female } } };
        Engine.Step();

        DataManager.PutData_Byte("Setting_Effect", 1);   // effects switched off
        SoundManager.PlayEffectSoundLoop(eEffectSound.BUY_GOLD);
        Assert.Null(GameObject.Find("effectSound"));
        DataManager.PutData_Byte("Setting_Effect", 0);
        SoundManager.PlayEffectSoundLoop(eEffectSound.BUY_GOLD);
        SoundManager.PlayEffectSoundLoop(eEffectSound.BUY_GOLD);
        SoundManager.PlayEffectSoundLoop(eEffectSound.BUY_JEWEL);   // no clip with that number
        // Two BUY_GOLD calls and a BUY_JEWEL call still leave exactly one source named
        // effectSound.
        AudioSource loop = Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.gameObject.name == "effectSound");
        Assert.True(loop.clip == gold && loop.loop);
        SoundManager.SetEffectVolume(0.25f);
        Assert.Equal(0.25f, loop.volume);
        SoundManager.StopEffectSoundLoop(eEffectSound.BUY_GOLD);
        // After a step the stopped loop's object is destroyed, which the engine's object
        // comparison reads as false.
        Engine.Step();
        Assert.False(loop);

        // 1 selects the male bundle and 2 the female one; each holds one voice entry.
        SoundBundle.SetCharacterSoundBundle(1);
        Assert.Same(male, SoundBundle.GetAudioClip(eCharacterVoiceSound.BI));
        SoundBundle.SetCharacterSoundBundle(2);
        Assert.Same(female, SoundBundle.GetAudioClip(eCharacterVoiceSound.BI));
        // With only one voice entry, SELECT_CADDIE finds no clip and returns null.
        Assert.Null(SoundBundle.GetAudioClip(eCharacterVoiceSound.SELECT_CADDIE));
    }

    [Fact]
    public void TheStartsSoundBundleGivesEachEffectAndVoiceItsClipAndTheLobbyAndMapTheirOwnMusic()
    {
        ScreenRig.Reset();
        // Cleared so the login scene goes through its loading again.
        TableLoader.m_bFinished = false;
        Application.LoadLevel("Scene_Login");   // the first start downloads the sound bundle
        Assert.True(Engine.RunUntil(SoundBundle.isLoaded, 20f));
        // The downloaded clips carry their enum member names.
        Assert.Equal(("BASIC_BUTTON", "STAGE_NEXT_SCRIPT"), (SoundBundle.GetAudioClip(eEffectSound.BASIC_BUTTON).name, SoundBundle.GetAudioClip(eEffectSound.STAGE_NEXT_SCRIPT).name));
        SoundBundle.SetCharacterSoundBundle(2);   // the caddie the lobby sets
        Assert.Equal("Female_CEREMONY_BIRDIE", SoundBundle.GetAudioClip(eCharacterVoiceSound.CEREMONY_BIRDIE).name);
        SoundManager m = UnityEngine.Object.FindObjectOfType<SoundManager>();
        SoundManager.StartBGMLobby();
        Assert.Equal("bgmLobby", m.bgmAudio.clip.name);
        SoundManager.StartBGMStageMain();
        Assert.Equal("bgmStageMain", m.bgmAudio.clip.name);
    }

    [Fact]
    public void CompressedSoundPackLoadsItsSoundObject()
    {
        Engine.Reset();
        var before = AssetBundle.loader;
        var prefab = new GameObject("Sound");
        prefab.AddComponent<SoundBundle>();
        // Returns the prefab only for the exact decompressed text under LOADING_OBJ_NAME, so a
        // non-null result shows both the decompression and the name were right.
        AssetBundle.loader = (bytes, name, type) => Encoding.UTF8.GetString(bytes) == "sound pack" && name == SoundLoader.LOADING_OBJ_NAME ? prefab : null;
        try
        {
            var packed = new MemoryStream();
            // leaveOpen true keeps packed readable after the zlib stream is disposed and flushed.
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(Encoding.UTF8.GetBytes("sound pack"));
            byte[] file = new byte[8].Concat(packed.ToArray()).ToArray();   // 8-byte header before the zlib data

            GameObject sound = SoundLoader.LoadSound(SoundLoader.LoadSoundRequest_Compressed(file));
            // The result is a different object from the prefab, yet it still carries its
            // SoundBundle.
            Assert.NotSame(prefab, sound);
            Assert.NotNull(sound.GetComponent<SoundBundle>());
        }
        finally { AssetBundle.loader = before; }
    }

    /// <summary>
    /// With 36 frames read as 1.2 s, a 1 s clip delayed by 0.5 s ends at 1.5 s: it is playing at
    /// 1.2 s and stopped at 1.6 s.
    /// </summary>
    [Fact]
    public void AnEffectAskedForWithADelayStartsThatLate()
    {
        Manager(1f);
        var clip = new AudioClip { length = 1f };
        new GameObject("SoundBundle").AddComponent<SoundBundle>().clips = new[] { new AudioClip(), clip };
        Engine.Step();
        SoundManager.PlayEffectSoundLoop(eEffectSound.BUY_GOLD, 0.5f, false);   // as a shot's flight sound is asked for, once
        AudioSource source = Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.gameObject.name == "effectSound");
        Engine.RunFrames(36);   // 1.2 s: a second's clip started 0.5 s late still plays
        Assert.True(source.isPlaying);
        Engine.RunFrames(12);
        Assert.False(source.isPlaying);
    }
}
