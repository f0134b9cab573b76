/*
 * Checks JsonMapper's packet path in both directions: ToPacketJson writes a packet, compresses it
 * and seals it with the key, and ToPacketObject undoes those steps. Records builds one
 * SC_GetRecordDetail with a nested error, statistics, a list and a dictionary of lists. Its
 * nickname holds quotes, a newline and a backslash, so the writer's escaping is exercised too.
 * Reads that fail give null instead of throwing, and a server_status in the text is handed to the
 * callback set with SetCallback_ServerCheck.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GARVEDEX;
using LitJson;
using Shared;
using Xunit;

// The packet JSON every game-server request and answer goes through (LitJson with PacketEncrypt and compression).
public class PacketJsonTests
{
    static SC_GetRecordDetail Records()
    {
        // The 77 passed to the constructor comes back as packet_sequence.
        var p = new SC_GetRecordDetail(77) { themeCode = 120000, error_info = new ErrorInfo(eErrorCode.ERR_WRONG_PARAMS, "bad") };
        p.statistics.longest_drive_dist = 287.25f;
        p.mapIDs.AddRange(new[] { 3, 1 });
        p.records["2026-12-14"] = new List<Global_GameRecord> { new Global_GameRecord { nickName = "김\"골프\"\n\\", gameRank = 2, scoreInHole = -1, battleResult = BattleResultType.TIMEOUT } };
        return p;
    }

    [Fact]
    public void SealedCompressedPacketComesBackWhole()
    {
        string key = PacketEncrypt.GetAESKey();
        string text = JsonMapper.ToPacketJson(Records(), key, true);
        Assert.DoesNotContain("records", text);
        Assert.DoesNotContain("records", PacketEncrypt.AES_decrypt(text, key));   // compressed inside the seal

        SC_GetRecordDetail back = JsonMapper.ToPacketObject<SC_GetRecordDetail>(text, key, true);
        Assert.Equal((77L, 120000, eErrorCode.ERR_WRONG_PARAMS, 287.25f), (back.packet_sequence, back.themeCode, back.error_info.error_code, back.statistics.longest_drive_dist));
        Assert.Equal(new[] { 3, 1 }, back.mapIDs);
        Global_GameRecord r = Assert.Single(back.records["2026-12-14"]);
        Assert.Equal(("김\"골프\"\n\\", (byte)2, -1, BattleResultType.TIMEOUT), (r.nickName, r.gameRank, r.scoreInHole, r.battleResult));
    }

    [Fact]
    public void UnreadableAnswersGiveNull()
    {
        string key = PacketEncrypt.GetAESKey();
        string text = JsonMapper.ToPacketJson(Records(), key, true);
        // Each read fails at a different step: the wrong key, compression off for a compressed
        // body, a reply that isn't JSON, JSON cut off mid-array, and empty text. All give null.
        Assert.Null(JsonMapper.ToPacketObject<SC_GetRecordDetail>(text, PacketEncrypt.GetAESKey(), true));
        Assert.Null(JsonMapper.ToPacketObject<SC_GetRecordDetail>(text, key, false));
        Assert.Null(JsonMapper.ToPacketObject<SC_GetRecordDetail>("<html>502 Bad Gateway</html>", key, true));
        Assert.Null(JsonMapper.ToPacketObject<SC_GetRecordDetail>("{\"mapIDs\":[1,", "", false));
        Assert.Null(JsonMapper.ToPacketObject<SC_GetRecordDetail>("", key, true));
    }

    [Fact]
    public void ServerTextFillsKnownFieldsKeepsDefaultsAndReportsMaintenance()
    {
        string json = "{ \"extra\": {\"a\":[1,2]}, \"standardTime\": \"2026-12-21T05:00:00Z\", \"ownedLicence\": 3,"
            + " \"error_info\": {\"error_code\": 14, \"error_msg\": null}, \"server_status\": 2 }";
        var status = new List<int>();
        // The callback is static, so the current one is read by reflection and put back in
        // finally; otherwise the list's Add would stay installed for other tests.
        var before = (Action<int>)typeof(JsonMapper).GetField("serverCheckCallback", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        JsonMapper.SetCallback_ServerCheck(status.Add);   // in the game SceneChanger's, which sends the player back to login
        SC_GiveLicenceReward p;
        try
        {
            // The one-argument read checks server_status, so the text's status reaches the
            // callback. The last argument, false, on the next read skips that check.
            p = JsonMapper.ToPacketObject<SC_GiveLicenceReward>(json);
            JsonMapper.ToPacketObject<SC_GiveLicenceReward>(json, "", false, false);
        }
        finally { JsonMapper.SetCallback_ServerCheck(before); }
        Assert.Equal(new[] { (int)eServerStatus.CHECK }, status);   // once: the second read asked for no check
        // The ISO text ending in Z is read as a UTC instant, and ToUniversalTime makes the compare
        // independent of the machine's time zone.
        Assert.Equal(new DateTime(2026, 12, 21, 5, 0, 0, DateTimeKind.Utc), p.standardTime.ToUniversalTime());
        Assert.Equal((byte)3, p.ownedLicence);
        // error_code 14 in the text maps to ERR_WRONG_PACKET_SEQUENCE, so the enum's numeric
        // values are part of the wire format.
        Assert.Equal(eErrorCode.ERR_WRONG_PACKET_SEQUENCE, p.error_info.error_code);
        Assert.Null(p.error_info.error_msg);
        Assert.Equal(0, p.licenceMaxReward);   // missing keys keep the packet's defaults
        // ToObject, unlike the packet reads above, throws rather than giving null, here on text
        // left after the object.
        Assert.Throws<JsonException>(() => JsonMapper.ToObject<SC_GiveLicenceReward>("{\"ownedLicence\":3} trailing"));
    }
}
