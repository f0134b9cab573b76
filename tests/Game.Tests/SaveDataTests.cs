/*
 * Tests the device save file through DataManager's static API. SaveFile points
 * Application.rootFolder at a fresh temp folder so each test writes its own data.hhj. Dispose
 * restores the folder and reloads, so the static store goes back to the real data. Each record's
 * type follows the Put/Get call used, and the file is sealed with MyCryptoGraphy, so a test can
 * also write a hand-built record stream and load it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// DataManager (the device save file) and MyCryptoGraphy, which seals it.
public class SaveDataTests : IDisposable
{
    readonly string root = Application.rootFolder;
    public void Dispose() { Application.rootFolder = root; DataManager.Load(); }   // leaves the save data as it found it

    static string SaveFile()
    {
        // A new GUID on each call keeps the tests' files apart even within one process.
        Application.rootFolder = Path.Combine(Path.GetTempPath(), "t1-save-" + Guid.NewGuid().ToString("N"));
        return Path.Combine(Application.persistentDataPath, "data.hhj");
    }

    [Fact]
    public void SettingsSurviveSaveAndLoadSealedInTheFile()
    {
        string file = SaveFile();
        Assert.True(DataManager.Load());
        DataManager.PutData_Int("LastUser", -42);
        DataManager.PutData_Float("Volume_BGM", 0.3f);
        DataManager.PutData_Byte("Setting_BGM", 1);
        DataManager.PutData_String("Nick", "골퍼 Kim");
        DataManager.PutData_Secret("Token", "tok-123");
        Assert.True(DataManager.IsDirty());
        Assert.True(DataManager.Save());

        byte[] raw = File.ReadAllBytes(file);
        // The sealed file does not hold the nick as UTF-16 text.
        Assert.DoesNotContain("골퍼", Encoding.Unicode.GetString(raw));
        Assert.True(DataManager.Load());
        Assert.Equal(-42, DataManager.GetData_Int("LastUser"));
        Assert.Equal(0.3f, DataManager.GetData_Float("Volume_BGM", 1f));
        Assert.Equal(1, DataManager.GetData_Byte("Setting_BGM"));
        Assert.Equal("골퍼 Kim", DataManager.GetData_String("Nick"));
        Assert.Equal("tok-123", DataManager.GetData_Secret("Token"));
        // A secret read back as a plain string does not give the value, so secrets are stored in
        // another form.
        Assert.NotEqual("tok-123", DataManager.GetData_String("Token"));
        Assert.Equal(7, DataManager.GetData_Int("Missing", 7));
        Assert.Equal(5, DataManager.GetData_Short("Setting_BGM", 5));   // too short for a short
        // An empty key is refused.
        Assert.False(DataManager.PutData_String("", "x"));
    }

    [Fact]
    public void BrokenSaveFilesFailOrKeepTheReadableRecords()
    {
        string file = SaveFile();
        File.WriteAllBytes(file, Encoding.ASCII.GetBytes("not a sealed file"));
        Assert.False(DataManager.Load());

        byte[] key = Encoding.Unicode.GetBytes("ab");
        // Each record is a length-prefixed UTF-16 key, then a length-prefixed value. Here the key
        // "ab" takes 4 bytes and the value is int 77 in 4 bytes. The second record claims 100
        // value bytes, which runs past the end of the data.
        byte[] records = BitConverter.GetBytes(key.Length).Concat(key).Concat(BitConverter.GetBytes(4)).Concat(BitConverter.GetBytes(77))
            .Concat(BitConverter.GetBytes(100)).Concat(key).ToArray();   // the second record claims 100 bytes
        File.WriteAllBytes(file, MyCryptoGraphy.Encrypt(records));
        // Load still succeeds, keeping the first record even though the second one overruns.
        Assert.True(DataManager.Load());
        Assert.Equal(77, DataManager.GetData_Int("ab"));
        Assert.True(DataManager.IsLoaded());
    }

    [Fact]
    public void AnEmptyValueDoesNotLoseTheSettingsSavedAfterIt()
    {
        SaveFile();
        Assert.True(DataManager.Load());
        DataManager.PutData_String("TableVersion", string.Empty);   // as TableLoader does before it retries
        DataManager.PutData_Byte("Setting_BGM", 1);
        Assert.True(DataManager.Save());
        Assert.True(DataManager.Load());
        Assert.Equal("", DataManager.GetData_String("TableVersion"));
        // A zero-length value must not shift the records saved after it.
        Assert.Equal(1, DataManager.GetData_Byte("Setting_BGM"));
    }
}
