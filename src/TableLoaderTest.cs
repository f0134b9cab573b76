/*
 * Runs the same unpacking and table reload as TableLoader in one synchronous call and reports the
 * outcome as text. RunTableTest inflates the buffer into tableDataSource, registers the table
 * singletons with this object as their IScriptContext, and calls OnReload on each. An empty result
 * means every step passed; otherwise the result holds the exception message or the first table's
 * failure line. The maps here are its own, separate from TableLoader's.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Shared;
using NetworkLibrary;
using System.Collections.Generic;
using ComponentAce.Compression.Libs.zlib;

public class TableLoaderTest : ThreadSafeSingleton<TableLoaderTest>, IScriptContext
{
    Dictionary<string, string> tableDataSource = new Dictionary<string, string>();
    /// <summary>
    /// Static, so registrations from one run remain for the next.
    /// </summary>
    static private Dictionary<string, List<IScriptTable>> mappedScriptTable = new Dictionary<string, List<IScriptTable>>();
    /// <summary>
    /// Keyed by type name; only the first instance of a type is kept and reloaded.
    /// </summary>
    static private Dictionary<string, IScriptTable> mappedClassTable = new Dictionary<string, IScriptTable>();

    #region IScriptContext 멤버
    public string PhysicalPath { get { return string.Empty; } }
    public void WriteLog(string msg) { /* Do Nothing */ }
    /// <summary>
    /// Returns false at the first name not found in tableDataSource; the entries after it stay
    /// null.
    /// </summary>
    public bool LoadFile(string[] sourceName, out string[] tableRawData)
    {
        tableRawData = new string[sourceName.Length];
        for(int i = 0; i < sourceName.Length; ++i)
        {
            if(!tableDataSource.TryGetValue(sourceName[i], out tableRawData[i]))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// failedFileList is always null, and the result is also true when nothing is registered.
    /// </summary>
    public bool IsCompleted(out string[] failedFileList)
    {
        failedFileList = null;
        foreach(var classInst in mappedClassTable.Values)
        {
            if(false == classInst.IsInitialized())
                return false;
        }
        return true;
    }
    /// <summary>
    /// The file lists get a new entry on every call, while SetContext and the class map act only on
    /// the first instance of a type.
    /// </summary>
    public void Regist(IScriptTable classInst)
    {
        string typeName = classInst.GetType().ToString();
        foreach(var fileName in classInst.SourceName)
        {
            if(false == mappedScriptTable.ContainsKey(fileName))
            {
                mappedScriptTable.Add(fileName, new List<IScriptTable>());
            }
            mappedScriptTable[fileName].Add(classInst);
        }
        if(false == mappedClassTable.ContainsKey(typeName))
        {
            classInst.SetContext(this);
            mappedClassTable.Add(typeName, classInst);
        }
    }
    #endregion

    /// <summary>
    /// Unlike in TableLoader, the buffer has no 4-byte length prefix and is not decrypted, so it
    /// must start with the zlib stream. The inflated layout is the same: a count, then name and
    /// text pairs, each UTF-16 string prefixed by its byte length.
    /// </summary>
    public string RunTableTest(byte[] buff)
    {
        string result = string.Empty;

        try
        {
            byte[] decrypted = buff;

            MemoryStream decompressed = new MemoryStream();
            ZOutputStream outZStream = new ZOutputStream(decompressed);
            outZStream.Write(decrypted, 0, decrypted.Length);
            // Close flushes the last inflated bytes before ToArray reads them.
            outZStream.Close();

            byte[] dataBuff = decompressed.ToArray();

            int offset = 0;
            int dataCount = Util.ByteArrToInt(dataBuff, offset);
            offset += 4;

            for(int i = 0; i < dataCount; ++i)
            {
                int len = Util.ByteArrToInt(dataBuff, offset);
                string tableName = System.Text.UnicodeEncoding.Unicode.GetString(dataBuff, offset + 4, len);
                offset += 4 + len;

                len = Util.ByteArrToInt(dataBuff, offset);
                string table = System.Text.UnicodeEncoding.Unicode.GetString(dataBuff, offset + 4, len);
                offset += 4 + len;

                // tableDataSource is never cleared here, so a name already added by an earlier
                // call makes Add throw, and the run ends with that message.
                tableDataSource.Add(tableName, table);
            }
        }
        catch(Exception ex)
        {
            // Any exception from inflating or parsing ends the run before registration, with its
            // message as the result.
            result = ex.Message;
            return result;
        }

        // This list is shorter than TableLoader's. For example, ResourceVersionTable,
        // Global_SkillTable, Global_ChallengeTable and the Global_Tour tables are not registered,
        // so they are not reloaded here.
        Regist(ThreadSafeSingleton<ConstantTable>.Instance);
        Regist(ThreadSafeSingleton<HoleRewardTable>.Instance);
        Regist(ThreadSafeSingleton<ClubListTable>.Instance);
        Regist(ThreadSafeSingleton<CharacterTable>.Instance);
        Regist(ThreadSafeSingleton<ChargeInfoTable_BaseObject>.Instance);
        Regist(ThreadSafeSingleton<ChargeInfoTable_GEM>.Instance);
        Regist(ThreadSafeSingleton<EquipItemTable>.Instance);
        Regist(ThreadSafeSingleton<SkillTable>.Instance);
        Regist(ThreadSafeSingleton<FlyingObjTable>.Instance);
        Regist(ThreadSafeSingleton<ShopProductTable>.Instance);
        Regist(ThreadSafeSingleton<PlayerLevelTable>.Instance);
        Regist(ThreadSafeSingleton<ProhibitWordTable>.Instance);
        Regist(ThreadSafeSingleton<ProhibitChatWordTable>.Instance);
        Regist(ThreadSafeSingleton<Global_GameMissionTable>.Instance);
        Regist(ThreadSafeSingleton<ProgressMissionTable>.Instance);
        Regist(ThreadSafeSingleton<LoadingTipTable>.Instance);
        Regist(ThreadSafeSingleton<Global_BallItemTable>.Instance);
        Regist(ThreadSafeSingleton<Global_BaseClubItemTable>.Instance);
        Regist(ThreadSafeSingleton<Global_BuyItemTable>.Instance);
        Regist(ThreadSafeSingleton<Global_ItemTable>.Instance);
        Regist(ThreadSafeSingleton<Global_MapTable>.Instance);
        Regist(ThreadSafeSingleton<Global_StageTable>.Instance);
        Regist(ThreadSafeSingleton<Global_BuffItemTable>.Instance);
        Regist(ThreadSafeSingleton<Global_BeautyItemTable>.Instance);
        Regist(ThreadSafeSingleton<Global_ClothesPackItemTable>.Instance);
        Regist(ThreadSafeSingleton<Global_ClothesItemEnchantTable>.Instance);
        Regist(ThreadSafeSingleton<Global_ClothesItemTable>.Instance);
        Regist(ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance);
        Regist(ThreadSafeSingleton<BattleGradeRange>.Instance);
        Regist(ThreadSafeSingleton<Global_StageScriptTable>.Instance);
        Regist(ThreadSafeSingleton<Global_StoryScriptTable>.Instance);
        Regist(ThreadSafeSingleton<Shared.Global_PVPMissionTable>.Instance);
        Regist(ThreadSafeSingleton<AttendanceRouletteTable>.Instance);
        Regist(ThreadSafeSingleton<Global_AttendanceMonthlyTable>.Instance);
        Regist(ThreadSafeSingleton<ServerListTable>.Instance);
        Regist(ThreadSafeSingleton<Global_GameTipTable>.Instance);
        Regist(ThreadSafeSingleton<Global_ClubSkinItemTable>.Instance);
        Regist(ThreadSafeSingleton<Global_ClubSkinItemSkillTable>.Instance);
        
        Regist(Shared.ThreadSafeSingleton<Shared.Global_BaseClubPassiveOptionTable>.Instance);
        Regist(Shared.ThreadSafeSingleton<Shared.Global_BaseClubEnchantCostTable>.Instance);
        Regist(Shared.ThreadSafeSingleton<Shared.Global_BaseClubEnchantChangeValueTable>.Instance);

        Regist(Shared.ThreadSafeSingleton<Global_ShopProductTable>.Instance);
        Regist(Shared.ThreadSafeSingleton<Global_LabelTable>.Instance);
        Regist(Shared.ThreadSafeSingleton<Global_InGameStatVarsTable>.Instance);
        Regist(Shared.ThreadSafeSingleton<Global_ClothesItemEnchantPatternTable>.Instance);
        Regist(Shared.ThreadSafeSingleton<Global_PvpHoleOutBonusTable>.Instance);
        Regist(Shared.ThreadSafeSingleton<Global_ClothesPackItemGradeTable>.Instance);

        foreach(var classInst in mappedClassTable.Values)
        {
            classInst.LastError = string.Empty;
            // The first failure's line becomes the result and stops the loop, so the later tables
            // are not reloaded.
            if(false == classInst.OnReload())
            {
                string log = string.Format("Loading {0} Table Fail : {1}", classInst.ClassName, classInst.LastError);
                result = log;
                break;
            }
        }

        // Empty only when decoding and every reload succeeded.
        return result;
    }
}
