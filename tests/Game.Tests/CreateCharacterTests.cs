using System.Linq;
using Shared;
using UnityEngine;
using Xunit;

// Character creation (Scene_CreateCharacterGlobal): Loader_CreateCharacterGlobal, CreateCharacterGlobal_Main,
// CreateCharacter_*, Btn_CreateCharacterOption, FaceMaker, Popup_TakeCaddie.
public class CreateCharacterTests : IClassFixture<GameServerFixture>
{
    static CreateCharacterGlobal_Main Open()
    {
        GameServerFixture.LoggedIn();
        ScreenRig.Tables();
        Application.LoadLevel("Scene_CreateCharacterGlobal");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("CreateCharacter_Main").GetComponent<CreateCharacterGlobal_Main>();
    }

    /// <summary>The hair and face items of a look.</summary>
    static int[] HairAndFace(CharacterCustomize look)
    {
        return new[] { (look.hair_preset, eEquipType.HEAD), (look.face_preset, eEquipType.FACE) }
            .Select(p => Global_BeautyItemTable.GetItemInfo(new ItemKey((int)look.char_cd, p.Item1, (byte)p.Item2)).item_index).ToArray();
    }

    [Fact]
    public void NewPlayerIsCreatedWithItsLookAndTheNextLoginTakesItToTheLobby()
    {
        CreateCharacterGlobal_Main main = Open();
        // the first look, drawn at random, is put on once the model has come
        Assert.True(Engine.RunUntil(() => new[] { 5001, 5002 }.Any(hair => CharacterManager.GetCharacter()?.WearCostume(hair) == true), 10f));
        main.Input_Nickname.value = " Golfer ";
        Assert.True(ScreenRig.Tap(main, "OnBtn_Create"));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal", 20f));
        CharacterInstanceDetail detail = CommonDataCenter.GetCharacterDetail();
        Assert.Equal(("Golfer", 3001), (CommonDataCenter.m_userInfo.gameNick, detail.character_index));
        Assert.Equal(HairAndFace(CommonDataCenter.m_characterCustomize), detail.beauty_item_list.Select(i => i.item_index));   // the lobby's character wears them

        GameServerStandIn.Player created = GameServerStandIn.Player.Current;
        ScreenRig.Reset();          // a next start of the game, against the same server
        GameServerStandIn.Player.Current = created;
        Application.LoadLevel("Scene_Login");
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal", 30f));
        Assert.DoesNotContain("LOGIN/CreateNewPlayer", ScreenRig.Requests);
        Assert.Equal(("Golfer", 3001), (CommonDataCenter.m_userInfo.gameNick, CommonDataCenter.GetCharacterDetail().character_index));
    }

    [Fact]
    public void CancelledStylingIsUndoneAndConfirmedStylingKept()
    {
        CreateCharacterGlobal_Main main = Open();
        Btn_CreateCharacterOption[] options = main.SelectOption.OptionButtons;
        Assert.True(ScreenRig.Tap(main, "OnBtn_Body"));
        Assert.Equal(new[] { true, true, false, false }, options.Select(o => o.gameObject.activeInHierarchy));   // her two body shapes
        Assert.True(UICamera.Click(options[1].gameObject));   // the second picked, the menu closed
        main.OnBtn_Hair();
        Assert.True(options[1].gameObject.activeInHierarchy);   // the hair options shown after it
        main.ChangeHair(7);
        main.OnBtn_Complete();
        main.OnBtn_Face();
        main.ChangeFace(9);
        Assert.True(main.OnBackKeyFunc());          // the back key cancels an open styling menu
        Assert.False(main.OnBackKeyFunc());
        main.Input_Nickname.value = "Golfer";
        main.OnBtn_Create();
        // what it made, read as the lobby's player info is asked for (its answer then replaces it)
        Assert.True(Engine.RunUntil(() => ScreenRig.Requests.Contains("LOBBY/GetPlayerInfo"), 10f));
        Assert.Equal(7, CommonDataCenter.m_characterCustomize.hair_preset);
        Assert.NotEqual(9, CommonDataCenter.m_characterCustomize.face_preset);
        Assert.Equal(2, GameServerStandIn.Player.Current.customizeInfo.body_preset);   // as the creation sent it
    }

    [Fact]
    public void EmptyOrProhibitedNicknamesAreNotSent()
    {
        CreateCharacterGlobal_Main main = Open();
        main.Input_Nickname.value = "   ";
        main.OnBtn_Create();
        main.Input_Nickname.value = "xAdminx";      // a shipped prohibited word within it
        main.OnBtn_Create();
        Engine.RunFrames(10);
        Assert.Empty(ScreenRig.Requests);
        Assert.Equal(new[] { Localization.Get("ERR_PROHIBITED_NICKNAME") }, ScreenRig.PopupTexts());
    }
}
