/*
 * Declares the message classes the game exchanges with its server, mostly in pairs where a request
 * derives from CSPacket and a same-named SC_ class derives from SCPacket. Almost every type is
 * public fields with initializers, so a new instance already holds empty lists, empty strings, a
 * fresh Shared.ErrorInfo and defaults such as -1 or 1000 rather than nulls. Many SCPacket classes
 * add a constructor taking a long that it stores in the inherited packet_sequence field, while the
 * parameterless one leaves that field untouched. Only SC_BuyGameAsset has logic: it maps item-type
 * enum values starting at 10 onto two four-slot arrays.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.Reflection.Emit;
//------------------------------------------------------------------------
namespace GARVEDEX
{
    //------------------------------------------------------------------------
    public class CS_UserItemInfoRequest : CSPacket
    {
        /// <summary>
        /// The list starts empty rather than null, so callers can Add queries right after
        /// construction, and it stays empty if nothing is added.
        /// </summary>
        public List<UserItemInfoQuery> queryList = new List<UserItemInfoQuery>();

        public CS_UserItemInfoRequest() { }
    };

    public class SC_UserItemInfoRequest : SCPacket
    {
        /// <summary>
        /// Every error_info field in this file is initialised to a new Shared.ErrorInfo, so code
        /// reading a reply can inspect it without a null check even if the sender never assigned
        /// one.
        /// </summary>
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Starts as an empty list, so a reply that reports no users still gives an enumerable
        /// collection instead of null.
        /// </summary>
        public List<UserItemInfo> user_info_list = new List<UserItemInfo>();

        public SC_UserItemInfoRequest() { }
    };
    //------------------------------------------------------------------------
    public class CS_ModifyStageMsg : CSPacket
    {
        /// <summary>
        /// No initializer, so a request built without setting user_code sends 0.
        /// </summary>
        public int user_code;
        /// <summary>
        /// Defaults to string.Empty instead of null, as do the other string fields in this file.
        /// </summary>
        public string message = string.Empty;

        public CS_ModifyStageMsg() { }
    };

    public class SC_ModifyStageMsg : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// The reply has its own message field, separate from the one in the request.
        /// </summary>
        public string message = string.Empty;

        public SC_ModifyStageMsg() { }
    };
    //------------------------------------------------------------------------
    public class CS_InitRoundRecords : CSPacket
    {
        /// <summary>
        /// Not initialised, so payment_cd is 0 unless the caller sets it.
        /// </summary>
        public byte payment_cd;
        /// <summary>
        /// A request built without touching theme_code asks for theme 1000, not 0.
        /// </summary>
        public int theme_code = 1000;

        public CS_InitRoundRecords() { }
    };

    public class SC_InitRoundRecords : SCPacket
    {
        /// <summary>
        /// The reply repeats a theme_code of its own next to the remaining gold and the score list.
        /// </summary>
        public int theme_code;
        public int remain_gold;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Created up front, so the score list object is never null on a new reply.
        /// </summary>
        public Shared.HoleScoreList score_info = new Shared.HoleScoreList();

        public SC_InitRoundRecords() { }
    };
    //------------------------------------------------------------------------
    public class CS_HallOfHonor : CSPacket
    {
        /// <summary>
        /// Has no fields of its own; the type of the message is the whole request.
        /// </summary>
        public CS_HallOfHonor() { }
    };

    public class SC_HallOfHonor : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Winner and personal entries come back in two separate lists, both empty rather than null
        /// when nothing is filled in.
        /// </summary>
        public List<Shared.HallOfHonorWinner> winner_list = new List<Shared.HallOfHonorWinner>();
        public List<Shared.HallOfHonorPersonal> personal_list = new List<Shared.HallOfHonorPersonal>();

        public SC_HallOfHonor() { }
    };
    //------------------------------------------------------------------------
    public class CS_NineHoleGetCompleteRewardList : CSPacket
    {
        /// <summary>
        /// Carries no fields; the reward list is asked for by type alone.
        /// </summary>
        public CS_NineHoleGetCompleteRewardList() { }
    };

    public class SC_NineHoleGetCompleteRewardList : SCPacket
    {
        public int round_no;
        public int repeat_no;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Starts at -1 rather than 0, so a reply whose index was never assigned is distinguishable
        /// from one that names the first gift box.
        /// </summary>
        public int giftbox_index = -1;

        public SC_NineHoleGetCompleteRewardList() { }
    };
    //------------------------------------------------------------------------
    public class CS_NineHoleTakeCompleteReward : CSPacket
    {
        /// <summary>
        /// Empty request body, like the matching list request above.
        /// </summary>
        public CS_NineHoleTakeCompleteReward() { }
    };

    public class SC_NineHoleTakeCompleteReward : SCPacket
    {
        public int current_rank;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Same -1 starting value as in SC_NineHoleGetCompleteRewardList.
        /// </summary>
        public int giftbox_index = -1;
        /// <summary>
        /// Created up front, so the score object exists even when the reply carries only an error.
        /// </summary>
        public Shared.BaseScoreInfo current_score_info = new Shared.BaseScoreInfo();

        public SC_NineHoleTakeCompleteReward() { }
    };
    //------------------------------------------------------------------------
    public class CS_MakeClubItem : CSPacket
    {
        /// <summary>
        /// The only input to the club-making request; nothing else is sent.
        /// </summary>
        public int club_index;

        public CS_MakeClubItem() { }
    };

    public class SC_MakeClubItem : SCPacket
    {
        public int remain_gold;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Both instance fields are created with new, so the reply never holds null here even when
        /// only error_info is meaningful.
        /// </summary>
        public Shared.ClubItemInstance club_item_info = new Shared.ClubItemInstance();
        public Shared.CharacterInstance character_info = new Shared.CharacterInstance();

        public SC_MakeClubItem() { }
    };
    //------------------------------------------------------------------------
    public class CS_EquipClubJewel : CSPacket
    {
        /// <summary>
        /// One message serves both directions of the change, chosen by is_equip.
        /// </summary>
        public bool is_equip;
        public int club_index;
        /// <summary>
        /// Held as a byte here, while the reply's club_socket_num is an int, so the request can
        /// only carry socket numbers from 0 to 255.
        /// </summary>
        public byte club_socket_num;
        public int jewel_index;

        public CS_EquipClubJewel() { }
    };

    public class SC_EquipClubJewel : SCPacket
    {
        public int club_index;
        /// <summary>
        /// An int, wider than the byte in CS_EquipClubJewel.
        /// </summary>
        public int club_socket_num;
        public int jewel_index;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public SC_EquipClubJewel() { }
    };
    //------------------------------------------------------------------------
    public class CS_ItemExpired : CSPacket
    {
        /// <summary>
        /// No fields; the request is identified by its type alone.
        /// </summary>
        public CS_ItemExpired() { }
    };

    public class SC_ItemExpired : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public SC_ItemExpired() { }
    };
    //------------------------------------------------------------------------
    public class CS_UsePuttingGuide : CSPacket
    {
        /// <summary>
        /// Defaults to Shared.ePaymentType.GOLD, so a caller that does not pick a payment type pays
        /// with that one.
        /// </summary>
        public Shared.ePaymentType payment_type_cd = Shared.ePaymentType.GOLD;

        public CS_UsePuttingGuide() { }
    };

    public class SC_UsePuttingGuide : SCPacket
    {
        /// <summary>
        /// before_value and after_value are two plain ints; nothing in this class relates them to
        /// each other.
        /// </summary>
        public int before_value;
        public int after_value;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        /// <summary>
        /// Stores _seq in packet_sequence; the parameterless overload below leaves that field at
        /// whatever the base class gives it.
        /// </summary>
        public SC_UsePuttingGuide(long _seq) { packet_sequence = _seq; }
        public SC_UsePuttingGuide() { }
    };
    //------------------------------------------------------------------------
    public class CS_ClientReport : CSPacket
    {
        /// <summary>
        /// No initializer, so an unset network_env_cd holds the enum's zero value.
        /// </summary>
        public Shared.NetworkEnvType network_env_cd;
        public string playerid = string.Empty;
        public string device_info = string.Empty;
        /// <summary>
        /// cs_packet and sc_packet are plain strings that default to empty, like every other text
        /// field in this report.
        /// </summary>
        public string cs_packet = string.Empty;
        public string sc_packet = string.Empty;
        public string packet_name = string.Empty;
        public string page_name = string.Empty;
        public string etc_comments = string.Empty;

        public CS_ClientReport() { }
    };

    public class SC_ClientReport : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public SC_ClientReport() { }
    };
    //------------------------------------------------------------------------
    public class CS_GetInventory : CSPacket
    {
        /// <summary>
        /// Each entry names an item to look up; the list starts empty.
        /// </summary>
        public List<Shared.ItemTypeIndex> item_list = new List<Shared.ItemTypeIndex>();

        public CS_GetInventory() { }
    };

    public class SC_GetInventory : SCPacket
    {
        /// <summary>
        /// Declares no fields of its own beyond what SCPacket provides.
        /// </summary>
        public SC_GetInventory() { }
    };
    //------------------------------------------------------------------------
    public class CS_GachaBoxTake : CSPacket
    {
        /// <summary>
        /// A long sequence value; the default is 0 when unset.
        /// </summary>
        public long m_MailBoxSeq;

        public CS_GachaBoxTake() { }
    }

    public class SC_GachaBoxTake : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Filled with Shared.MailItemInfo entries; empty rather than null on a new instance.
        /// </summary>
        public List<Shared.MailItemInfo> m_GiftItemList = new List<Shared.MailItemInfo>();

        public SC_GachaBoxTake() { }
    }
    //------------------------------------------------------------------------
    public class CS_GetInventory_EquipItem : CSPacket
    {
        /// <summary>
        /// Indices of the items to fetch; the reply carries a separate req_item_indics list beside
        /// its costume list.
        /// </summary>
        public List<int> item_indics = new List<int>();

        public CS_GetInventory_EquipItem() { }
    }

    public class SC_GetInventory_EquipItem : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// A list of the same shape as the request's item_indics, kept next to the costume results.
        /// </summary>
        public List<int> req_item_indics = new List<int>();
        public List<Shared.CostumeItemInstance> costumes = new List<Shared.CostumeItemInstance>();

        public SC_GetInventory_EquipItem() { }
    }
    //------------------------------------------------------------------------
    public class CS_GetInventory_ClubSetItem : CSPacket
    {
        /// <summary>
        /// Same shape as the equip-item request: a list of int indices, empty by default.
        /// </summary>
        public List<int> item_indics = new List<int>();

        public CS_GetInventory_ClubSetItem() { }
    }

    public class SC_GetInventory_ClubSetItem : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public List<int> req_item_indics = new List<int>();
        /// <summary>
        /// Club instances for the request, beside the req_item_indics list.
        /// </summary>
        public List<Shared.ClubItemInstance> clubs = new List<Shared.ClubItemInstance>();

        public SC_GetInventory_ClubSetItem() { }
    }


    //------------------------------------------------------------------------
    public class CS_GetInventory_BallItem : CSPacket
    {
        /// <summary>
        /// A list of int indices like the other inventory requests in this group.
        /// </summary>
        public List<int> item_indics = new List<int>();

        public CS_GetInventory_BallItem() { }
    }

    public class CS_GetInventory_CaddieItem : CSPacket
    {
        /// <summary>
        /// Indices of caddie items to fetch, empty by default.
        /// </summary>
        public List<int> item_indics = new List<int>();

        public CS_GetInventory_CaddieItem() { }
    }

    public class SC_GetInventory_CaddieItem : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public List<int> req_item_indics = new List<int>();
        /// <summary>
        /// Caddie instances come back next to the req_item_indics list.
        /// </summary>
        public List<Shared.CaddieInstance> caddies = new List<Shared.CaddieInstance>();

        public SC_GetInventory_CaddieItem() { }
    }
    //------------------------------------------------------------------------
    public class CS_GetInventory_UseItem : CSPacket
    {
        /// <summary>
        /// Int indices for use items, empty by default.
        /// </summary>
        public List<int> item_indics = new List<int>();

        public CS_GetInventory_UseItem() { }
    }

    public class SC_GetInventory_UseItem : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Unlike the other inventory replies, this one carries no list of item instances, only
        /// error info and the index list.
        /// </summary>
        public List<int> req_item_indics = new List<int>();

        public SC_GetInventory_UseItem() { }
    }
    //------------------------------------------------------------------------
    public class CS_GetInventory_SkillItem : CSPacket
    {
        /// <summary>
        /// Int indices for skill items, empty by default.
        /// </summary>
        public List<int> item_indics = new List<int>();

        public CS_GetInventory_SkillItem() { }
    }

    public class SC_GetInventory_SkillItem : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public List<int> req_item_indics = new List<int>();
        /// <summary>
        /// Skill results use the general Shared.ItemInstance type rather than a dedicated instance
        /// class.
        /// </summary>
        public List<Shared.ItemInstance> skills = new List<Shared.ItemInstance>();

        public SC_GetInventory_SkillItem() { }
    }
    //------------------------------------------------------------------------
    public class CS_GetInventory_ClubMaterialJewelItem : CSPacket
    {
        /// <summary>
        /// One request covers both materials and jewels.
        /// </summary>
        public List<int> item_indics = new List<int>();

        public CS_GetInventory_ClubMaterialJewelItem() { }
    }

    public class SC_GetInventory_ClubMaterialJewelItem : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public List<int> req_item_indics = new List<int>();
        /// <summary>
        /// The reply splits results into two lists, materials and jewels, both empty rather than
        /// null at first.
        /// </summary>
        public List<Shared.ClubMaterialItemInstance> materials = new List<Shared.ClubMaterialItemInstance>();
        public List<Shared.ClubJewelItemInstance> jewels = new List<Shared.ClubJewelItemInstance>();

        public SC_GetInventory_ClubMaterialJewelItem() { }
    }
    //------------------------------------------------------------------------
    public class CS_IncreaseGameProgress : CSPacket
    {
        /// <summary>
        /// An int sequence chosen by the caller; 0 if never set.
        /// </summary>
        public int request_seq;

        public CS_IncreaseGameProgress() { }
    }

    public class SC_IncreaseGameProgress : SCPacket
    {
        /// <summary>
        /// The reward is described by four fields of different widths: byte, enum, int and short.
        /// </summary>
        public byte reward_seq;
        public Shared.eGameMode reward_mode;
        public int reward_course_idx;
        /// <summary>
        /// A short, so values are limited to -32768 through 32767.
        /// </summary>
        public short reward_hole_num;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public SC_IncreaseGameProgress() { }
    }

    /////////////

    #region UserGameStage
    public class CS_StartStageGlobal : CSPacket
    {
        /// <summary>
        /// No initializer, so gameId is 0 unless set.
        /// </summary>
        public int gameId;
        /// <summary>
        /// Defaults to STAGE, so a start request that does not set mode starts in that mode.
        /// </summary>
        public Shared.eGameModeGlobal mode = Shared.eGameModeGlobal.STAGE;   // 도전 모드는 CHALLENGE
        /// <summary>
        /// Bot data entries sent with the start request; empty when none are attached.
        /// </summary>
        public List<Shared.LoadStageBotDataInfo> loadBotSeqs = new List<Shared.LoadStageBotDataInfo>();
        public CS_StartStageGlobal() { }
    }

    public class SC_StartStageGlobal : SCPacket
    {
        public int money;
        public int remainPlayCount;             // 도전 모드 남은 도전 횟수
        public int rechargeCount;               // 도전 모드 충전한 횟수
        /// <summary>
        /// cash and token are shorts while money and star are ints, so these two are limited to
        /// 32767.
        /// </summary>
        public short cash;
        public short token;
        public int star;
        public int usableSkillCount;
        /// <summary>
        /// A long game sequence; SC_RestartStageGame carries both an ending and a new value of this
        /// kind.
        /// </summary>
        public long gameSeq;
        public Shared.ePlayMode playMode;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public Shared.GameEnvironment gameEnvironment = new Shared.GameEnvironment();
        /// <summary>
        /// Keyed by string, each key maps to a list of Shared.RoomUserInfo; the dictionary starts
        /// empty.
        /// </summary>
        public Dictionary<string, List<Shared.RoomUserInfo>> botDatas = new Dictionary<string, List<Shared.RoomUserInfo>>();
        /// <summary>
        /// An ordered list of ints; order is kept as sent.
        /// </summary>
        public List<int> playerOrder = new List<int>();
        /// <summary>
        /// A list of bytes; empty on a new instance.
        /// </summary>
        public List<byte> visibleObject = new List<byte>();

        /// <summary>
        /// Same pattern as the other replies: the long goes into packet_sequence.
        /// </summary>
        public SC_StartStageGlobal(long _seq) { packet_sequence = _seq; }
        public SC_StartStageGlobal() { }
    }

    public class CS_EndGame : CSPacket
    {
        /// <summary>
        /// A bool, so a request built without setting it reports false.
        /// </summary>
        public bool isClear;
        /// <summary>
        /// Bot data changes sent with the end of the game, using SaveStageBotDataInfo rather than
        /// the Load type used at start.
        /// </summary>
        public List<Shared.SaveStageBotDataInfo> modifyDataInfo = new List<Shared.SaveStageBotDataInfo>();
        public CS_EndGame() { }
    }

    public class CS_RestartStageGame : CSPacket
    {
        /// <summary>
        /// No fields; the restart is requested by type alone.
        /// </summary>
        public CS_RestartStageGame() { }
    }

    public class SC_RestartStageGame : SCPacket
    {
        public int money;
        /// <summary>
        /// Shorts again for cash and token, as in SC_StartStageGlobal.
        /// </summary>
        public short cash;
        public short token;
        public int star;

        public Shared.ePlayMode playMode;
        /// <summary>
        /// Two sequence values: endGameSeq for the game that stops and newGameSeq for the one that
        /// starts.
        /// </summary>
        public long endGameSeq;
        public long newGameSeq;
        public int playTime;
        public int usedCash;
        public int usedTeeAtThisMode;
        public int playCountAtThisMode;
        public int totalPlayCount;
        public int topStageClear;
        /// <summary>
        /// The int index and the bool result just below it form one pair of fields.
        /// </summary>
        public int resentlyStageIndex;
        public bool resentlyStageResult;
        public int usableSkillCount;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public Shared.GameEnvironment gameEnvironment = new Shared.GameEnvironment();
        /// <summary>
        /// Same string-keyed bot dictionary as in SC_StartStageGlobal.
        /// </summary>
        public Dictionary<string, List<Shared.RoomUserInfo>> botDatas = new Dictionary<string, List<Shared.RoomUserInfo>>();
        public List<int> playerOrder = new List<int>();
        /// <summary>
        /// Item and skill usage lists use different entry types, GenericItemInfo and UsedSkillInfo.
        /// </summary>
        public List<Shared.GenericItemInfo> usedItems = new List<Shared.GenericItemInfo>();
        public List<Shared.UsedSkillInfo> usedSkills = new List<Shared.UsedSkillInfo>();
        public List<byte> visibleObject = new List<byte>();

        public SC_RestartStageGame(long _seq) { packet_sequence = _seq; }
        public SC_RestartStageGame() { }
    }

    public class CS_GetHoleResult : CSPacket
    {
        /// <summary>
        /// The request names the mode and an int order; both default to their zero values.
        /// </summary>
        public Shared.eGameModeGlobal gameMode;
        public int order;
        public CS_GetHoleResult() { }
    }

    public class SC_GetHoleResult : CSPacket
    {
        /// <summary>
        /// Club index and gear score sit beside the distance and count fields as plain ints.
        /// </summary>
        public int driveClubIndex;
        public int driveClubGearScore;
        public int driveMaxDistance;
        /// <summary>
        /// dirveRecordDistance is a separate field from driveMaxDistance; both are ints.
        /// </summary>
        public int dirveRecordDistance;
        public int panaltyCount;
        public int puttingCount;
        public int playTime;
        public Shared.ePlayMode playMode;

        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Both lists start empty, so a reply carrying only an error still has them non-null.
        /// </summary>
        public List<Shared.ItemInstance> enchant_stones = new List<Shared.ItemInstance>();
        public List<Shared.GenericItemInfo> usedBuffItemCount = new List<Shared.GenericItemInfo>();

        public SC_GetHoleResult(long _seq) { packet_sequence = _seq; }
        public SC_GetHoleResult() { }
    }

    public class CS_GetStageProgress : CSPacket
    {
        public CS_GetStageProgress() { }
    }

    public class SC_GetStageProgress : SCPacket
    {
        /// <summary>
        /// Progress is a string-keyed dictionary of Shared.Global_StageTheme, empty on a new
        /// instance.
        /// </summary>
        public Dictionary<string, Shared.Global_StageTheme> progress = new Dictionary<string, Shared.Global_StageTheme>();
        public int licenceMaxReward;
        /// <summary>
        /// A byte, so the value fits in 0 to 255.
        /// </summary>
        public byte ownedLicence;

        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Evaluated when the object is constructed, so a reply that never sets standardTime
        /// carries its own creation time in UTC.
        /// </summary>
        public DateTime standardTime = DateTime.UtcNow;

        public SC_GetStageProgress(long _seq) { packet_sequence = _seq; }
        public SC_GetStageProgress() { }
    }

    public class SC_PutOnItem : SCPacket
    {
        /// <summary>
        /// No initializer, unlike most fields here, so char_equip_instance is null until assigned.
        /// </summary>
        public Shared.Global_CharEquipInstance char_equip_instance;

        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public SC_PutOnItem(long _seq) { packet_sequence = _seq; }
        public SC_PutOnItem() { }
    }

    public class CS_PutOnItem : CSPacket
    {
        /// <summary>
        /// The only input is the item's long sequence.
        /// </summary>
        public long itemSeq;
        public CS_PutOnItem() { }
    }

    public class CS_TakeOffItem : CSPacket
    {
        /// <summary>
        /// Same single long sequence as CS_PutOnItem.
        /// </summary>
        public long itemSeq;
        public CS_TakeOffItem() { }
    }

    public class SC_TakeOffItem : SCPacket
    {
        /// <summary>
        /// Also null until assigned, as in SC_PutOnItem.
        /// </summary>
        public Shared.Global_CharEquipInstance char_equip_instance;

        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public SC_TakeOffItem(long _seq) { packet_sequence = _seq; }
        public SC_TakeOffItem() { }
    }

    public class SC_GetUserItemListAll : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        /// <summary>
        /// Each item category has its own list, all created empty, so a reader can enumerate any of
        /// them without null checks.
        /// </summary>
        public List<Shared.ItemInstance> clothesDrawItems = new List<Shared.ItemInstance>();
        public List<Shared.Global_ClothesItemInstance> clothes = new List<Shared.Global_ClothesItemInstance>();
        public List<Shared.Global_BaseClubItemInstance> baseClubs = new List<Shared.Global_BaseClubItemInstance>();
        public List<Shared.Global_BallItemInstance> global_balls = new List<Shared.Global_BallItemInstance>();
        public List<Shared.ItemInstance> buffItems = new List<Shared.ItemInstance>();
        public List<Shared.ItemInstance> beautyItems = new List<Shared.ItemInstance>();
        public List<Shared.ItemInstance> enchantStoneItems = new List<Shared.ItemInstance>();
        public List<Shared.Global_ClubSkinItemInstance> clubSkinItems = new List<Shared.Global_ClubSkinItemInstance>();

        /// <summary>
        /// Clothes packs use the general ItemInstance type.
        /// </summary>
        public List<Shared.ItemInstance> clothesPacks = new List<Shared.ItemInstance>();

        public SC_GetUserItemListAll(long _seq) { packet_sequence = _seq; }
        public SC_GetUserItemListAll() { }
    }

    public class CS_GetUserItemListAll : CSPacket
    {
        /// <summary>
        /// No fields; the whole list is asked for by type alone.
        /// </summary>
        public CS_GetUserItemListAll() { }
    }

    public class SC_BuyGameAsset : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Both arrays are fixed at four slots; slot i stands for the item type with underlying
        /// value 10 + i, as the methods below compute.
        /// </summary>
        public int[] getAsset = new int[4];
        public int[] assets = new int[4];

        /// <summary>
        /// Starts empty and holds int values.
        /// </summary>
        public List<int> cleared_missions = new List<int>();

        public SC_BuyGameAsset() { }
        public SC_BuyGameAsset(long _seq) { packet_sequence = _seq; }

        /// <summary>
        /// Reads getAsset for an item type by shifting its underlying value down by 10.
        /// </summary>
        public int GetObtainAsset(Shared.eGlobal_ItemType itemType)
        {
            // For a type whose value is 11, idx is 1, so getAsset[1] is returned.
            int idx = (int)itemType - 10;
            // Values below 10 give a negative idx and values of 14 or more reach past the four
            // slots; both return 0, which cannot be told apart from a slot that holds 0.
            if (0 <= idx && idx < getAsset.Length)
                return getAsset[idx];
            return 0;
        }

        /// <summary>
        /// Builds a comma-separated list of "type-amount" pairs, one for each slot of getAsset
        /// whose amount is above zero.
        /// </summary>
        public string GetObtainAssetString()
        {
            string ret = string.Empty;
            for (int i = 0; i < getAsset.Length; ++i)
            {
                // Zero and negative amounts are skipped, so an array of all zeros yields an empty
                // string.
                if (getAsset[i] > 0)
                {
                    // A comma goes in only once ret already holds a pair, so there is never a
                    // leading or trailing comma.
                    if (!string.IsNullOrEmpty(ret))
                        ret += ",";
                    // Adds 10 back to the slot index, so getAsset {0,5,0,3} gives "11-5" first and
                    // then "11-5,13-3".
                    ret += string.Format("{0}-{1}", 10 + i, getAsset[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes Shared.eItemType, a different enum from GetObtainAsset's parameter, but applies
        /// the same minus-10 offset to the assets array.
        /// </summary>
        public int GetAsset(Shared.eItemType itemType)
        {
            int idx = (int)itemType - 10;
            // Same range check as GetObtainAsset: anything outside slots 0 to 3 returns 0.
            if (0 <= idx && idx < assets.Length)
                return assets[idx];
            return 0;
        }

    }
    public class CS_BuyGameAsset : CSPacket
    {
        /// <summary>
        /// The asset type chosen here uses Shared.eGlobal_ItemType, the enum GetObtainAsset takes.
        /// </summary>
        public Shared.eGlobal_ItemType assetType;
        public int assetProductID;

        public CS_BuyGameAsset() { }
    }

    public class CS_UseSkillGlobal : CSPacket
    {
        /// <summary>
        /// Skill index, club type and current ground are sent together; each is 0 or the enum's
        /// zero value if unset.
        /// </summary>
        public int skillIndex;
        public Shared.eClubDetailType clubType;
        public Shared.eShotResultType currentGround;
        public CS_UseSkillGlobal() { }
    }

    public class SC_UseSkillGlobal : SCPacket
    {
        /// <summary>
        /// The reply gives the remaining usable skill count as an int.
        /// </summary>
        public int usableSkillCount;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public SC_UseSkillGlobal(long _seq) { packet_sequence = _seq; }
        public SC_UseSkillGlobal() { }
    }

    public class CS_RequestThemeAdmission : CSPacket
    {
        /// <summary>
        /// The only input is an int theme id.
        /// </summary>
        public int themeId;
        public CS_RequestThemeAdmission() { }
    }

    public class SC_RequestThemeAdmission : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Each entry names one unmet Shared.eThemeCondition; the list is empty when none are
        /// listed.
        /// </summary>
        public List<Shared.eThemeCondition> failReason = new List<Shared.eThemeCondition>();
        public SC_RequestThemeAdmission() { }
    }

    public class CS_RequestLicenceAdmission : CSPacket
    {
        /// <summary>
        /// The only input is an int licence id.
        /// </summary>
        public int licenceId;
        public CS_RequestLicenceAdmission() { }
    }

    public class SC_RequestLicenceAdmission : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public SC_RequestLicenceAdmission() { }
    }

    public class SC_DrawClubMaterialItem : SCPacket
    {
        public short cash;
        public int game_money;

        /// <summary>
        /// Neither instance field has an initializer, so both are null until assigned.
        /// </summary>
        public Shared.ItemInstance draw_item_instance;
        public Shared.Global_ClubMaterialItemInstance material_item_instance;


        public long ItemSeq;//송신을 위해 이리로
        /// <summary>
        /// OptionCD and ClubMaterialKind are bytes, so they fit in 0 to 255.
        /// </summary>
        public byte OptionCD;
        public byte ClubMaterialKind; // 1:머리 , 2:샤프트 , 3:그립


        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public SC_DrawClubMaterialItem(long _seq) { packet_sequence = _seq; }
        public SC_DrawClubMaterialItem() { }
    }
    public class CS_DrawClubMaterialItem : CSPacket
    {
        public int item_index;
        /// <summary>
        /// Declared as an int, not a bool, so it can carry values other than 0 and 1.
        /// </summary>
        public int is_repurchase;
        public CS_DrawClubMaterialItem() { }
    }

    public class SC_GetUserBaseClubItemList : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Starts at -1 rather than 0, matching itemSeq in CS_GetUserBaseClubItemList.
        /// </summary>
        public long reqItemSeq = -1;
        public List<Shared.Global_BaseClubItemInstance> baseClubs = new List<Shared.Global_BaseClubItemInstance>();

        public SC_GetUserBaseClubItemList(long _seq) { packet_sequence = _seq; }
        public SC_GetUserBaseClubItemList() { }
    }

    public class CS_GetUserBaseClubItemList : CSPacket
    {
        /// <summary>
        /// Left at -1 unless the caller sets a specific sequence.
        /// </summary>
        public long itemSeq = -1;
        public CS_GetUserBaseClubItemList() { }
    }

    public class SC_GetUserBallItemList : SCPacket
    {
        /// <summary>
        /// Unlike the neighbouring replies, this index has no -1 initializer and starts at 0.
        /// </summary>
        public int reqItemIndex;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public List<Shared.Global_BallItemInstance> balls = new List<Shared.Global_BallItemInstance>();

        public SC_GetUserBallItemList(long _seq) { packet_sequence = _seq; }
        public SC_GetUserBallItemList() { }
    }

    public class CS_GetUserBallItemList : CSPacket
    {
        /// <summary>
        /// Also has no initializer, so it starts at 0 rather than -1.
        /// </summary>
        public int itemIndex;
        public CS_GetUserBallItemList() { }
    }

    public class SC_GetUserBeautyItemList : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Starts at -1, as does itemIndex in the matching request.
        /// </summary>
        public int reqItemIndex = -1;
        public List<Shared.ItemInstance> beautyItems = new List<Shared.ItemInstance>();

        public SC_GetUserBeautyItemList(long _seq) { packet_sequence = _seq; }
        public SC_GetUserBeautyItemList() { }
    }

    public class CS_GetUserBeautyItemList : CSPacket
    {
        /// <summary>
        /// Left at -1 unless the caller sets an index.
        /// </summary>
        public int itemIndex = -1;
        public CS_GetUserBeautyItemList() { }
    }

    public class SC_GetUserBuffItemList : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Same -1 default as the beauty item reply.
        /// </summary>
        public int reqItemIndex = -1;
        public List<Shared.ItemInstance> buffItems = new List<Shared.ItemInstance>();

        public SC_GetUserBuffItemList(long _seq) { packet_sequence = _seq; }
        public SC_GetUserBuffItemList() { }
    }

    public class CS_GetUserBuffItemList : CSPacket
    {
        /// <summary>
        /// Left at -1 unless the caller sets an index.
        /// </summary>
        public int itemIndex = -1;
        public CS_GetUserBuffItemList() { }
    }

    public class SC_GetUserClothesItemList : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// A long sequence, not an int index, starting at -1.
        /// </summary>
        public long reqItemSeq = -1;
        public List<Shared.Global_ClothesItemInstance> clothesItems = new List<Shared.Global_ClothesItemInstance>();

        public SC_GetUserClothesItemList(long _seq) { packet_sequence = _seq; }
        public SC_GetUserClothesItemList() { }
    }

    public class CS_GetUserClothesItemList : CSPacket
    {
        /// <summary>
        /// Long sequence starting at -1, paired with reqItemSeq in the reply.
        /// </summary>
        public long itemSeq = -1;
        public CS_GetUserClothesItemList() { }
    }

    public class SC_GetUserClothesDrawItemList : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Int index starting at -1.
        /// </summary>
        public int reqItemIndex = -1;
        public List<Shared.ItemInstance> drawItems = new List<Shared.ItemInstance>();

        public SC_GetUserClothesDrawItemList(long _seq) { packet_sequence = _seq; }
        public SC_GetUserClothesDrawItemList() { }
    }

    public class CS_GetUserClothesDrawItemList : CSPacket
    {
        /// <summary>
        /// Left at -1 unless the caller sets an index.
        /// </summary>
        public int itemIndex = -1;
        public CS_GetUserClothesDrawItemList() { }
    }

    public class SC_UseClothesPackItemItem : SCPacket
    {
        public short cash;
        public int game_money;

        /// <summary>
        /// Created with new, so it is never null on a fresh reply.
        /// </summary>
        public Shared.ItemInstance clothes_pack_item_instance = new Shared.ItemInstance();

        public List<Shared.Global_ClothesItemInstance> clothes_item_instance_list = new List<Shared.Global_ClothesItemInstance>();

        public long ItemSeq1;//송신을 위해 이리로
        /// <summary>
        /// Five numbered ItemSeq and ItemGrade pairs sit beside the list of clothes instances;
        /// nothing in this class keeps the two in step.
        /// </summary>
        public int ItemGrade1;
        public long ItemSeq2;//송신을 위해 이리로
        public int ItemGrade2;
        public long ItemSeq3;//송신을 위해 이리로
        public int ItemGrade3;
        public long ItemSeq4;//송신을 위해 이리로
        public int ItemGrade4;
        public long ItemSeq5;//송신을 위해 이리로
        public int ItemGrade5;

        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        /// <summary>
        /// Starts empty and holds int values, as in the other replies that have this field.
        /// </summary>
        public List<int> cleared_missions = new List<int>();

        public SC_UseClothesPackItemItem(long _seq) { packet_sequence = _seq; }
        public SC_UseClothesPackItemItem() { }
    }
    public class CS_UseClothesPackItemItem : CSPacket
    {
        /// <summary>
        /// The only input is an int product index.
        /// </summary>
        public int product_index;
        public CS_UseClothesPackItemItem() { }
    }

    public class SC_EnchantClothesItem : SCPacket
    {
        public short cash;
        public int game_money;

        /// <summary>
        /// No initializer, so clothes_item_instance is null until assigned, while clothes_list
        /// below starts empty.
        /// </summary>
        public Shared.Global_ClothesItemInstance clothes_item_instance;

        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public List<Shared.Global_ClothesItemInstance> clothes_list = new List<Shared.Global_ClothesItemInstance>();
        public List<int> cleared_missions = new List<int>();

        public SC_EnchantClothesItem(long _seq) { packet_sequence = _seq; }
        public SC_EnchantClothesItem() { }
    }
    public class CS_EnchantClothesItem : CSPacket
    {
        public long item_seq;
        /// <summary>
        /// No initializer, so material_item is null on a new request and calling Add on it would
        /// throw NullReferenceException until a list is assigned.
        /// </summary>
        public List<long> material_item;

        public CS_EnchantClothesItem() { }
    }
    public class SC_DeleteClothesItem : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public SC_DeleteClothesItem(long _seq) { packet_sequence = _seq; }
        public SC_DeleteClothesItem() { }
    }
    public class CS_DeleteClothesItem : CSPacket
    {
        /// <summary>
        /// The only input is the item's long sequence.
        /// </summary>
        public long itemSeq;
        public CS_DeleteClothesItem() { }
    }

    public class CS_BuyBuffItem : CSPacket
    {
        /// <summary>
        /// Int index of the item; 0 if unset.
        /// </summary>
        public int itemIndex;
        public CS_BuyBuffItem() { }
    }

    public class SC_BuyBuffItem : SCPacket
    {
        public short cash;
        /// <summary>
        /// Money is named gameMoney here rather than game_money as in the other replies.
        /// </summary>
        public int gameMoney;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Created up front, so buffItem is never null on a fresh reply.
        /// </summary>
        public Shared.ItemInstance buffItem = new Shared.ItemInstance();
        public List<int> cleared_missions = new List<int>();
        public SC_BuyBuffItem(long _seq) { packet_sequence = _seq; }
        public SC_BuyBuffItem() { }
    }

    public class CS_UseBuffItem : CSPacket
    {
        /// <summary>
        /// Int index of the buff item to use.
        /// </summary>
        public int itemIndex;
        public CS_UseBuffItem() { }
    }

    public class SC_UseBuffItem : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Also created with new, so a reply carrying only an error still has a buffItem object.
        /// </summary>
        public Shared.ItemInstance buffItem = new Shared.ItemInstance();
        public SC_UseBuffItem(long _seq) { packet_sequence = _seq; }
        public SC_UseBuffItem() { }
    }

    public class SC_GetRanking : SCPacket
    {
        public int seasonNo;
        /// <summary>
        /// Each DateTime here is set to DateTime.UtcNow when the reply object is built, so unset
        /// times hold that creation moment instead of DateTime.MinValue.
        /// </summary>
        public DateTime seasonCloseTime = DateTime.UtcNow;
        public DateTime refreshTime = DateTime.UtcNow;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public DateTime serverTime = DateTime.UtcNow;//now
        /// <summary>
        /// myRank is a single object created up front; ranks holds the rest and starts empty.
        /// </summary>
        public Shared.Global_RankData myRank = new Shared.Global_RankData();
        public List<Shared.Global_RankData> ranks = new List<Shared.Global_RankData>();
        public SC_GetRanking() { }
        public SC_GetRanking(long _seq) { packet_sequence = _seq; }
    }

    public class CS_GetRanking : CSPacket
    {
        /// <summary>
        /// Type and subtype are both enums and default to their zero values.
        /// </summary>
        public Shared.RankType rankType;
        public Shared.RankSubType rankSubType;
        /// <summary>
        /// A single string rather than a list; it defaults to empty.
        /// </summary>
        public string friendsNicknames = string.Empty;
        public CS_GetRanking() { }
    }

    public class SC_GetLeaderBoardInfo : SCPacket
    {
        /// <summary>
        /// The distance fields are floats while prize money and the perfect shot count are ints;
        /// all start at 0.
        /// </summary>
        public int prizeMoney = 0;
        public float longestDriveDist = 0;
        public float longestChipInDist = 0;
        public float longestPuttDist = 0;
        public int perfectShotCnt = 0;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();

        public SC_GetLeaderBoardInfo() { }
        public SC_GetLeaderBoardInfo(long _seq) { packet_sequence = _seq; }

    }

    public class CS_GetLeaderBoardInfo : CSPacket
    {
        /// <summary>
        /// No fields; the request is identified by type alone.
        /// </summary>
        public CS_GetLeaderBoardInfo() { }
    }

    public class SC_GetRecords : SCPacket
    {
        /// <summary>
        /// Records start as an empty list of Shared.Global_BattleRecord.
        /// </summary>
        public List<Shared.Global_BattleRecord> records = new List<Shared.Global_BattleRecord>();
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        public SC_GetRecords() { }
        public SC_GetRecords(long _seq) { packet_sequence = _seq; }
    }
    #endregion
}
