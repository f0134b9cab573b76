using System.Linq;
using UnityEngine;
using Xunit;

// Job 4: character creation (Scene_CreateCharacterGlobal): Loader_CreateCharacterGlobal, CreateCharacterGlobal_Main,
// CreateCharacter_*, Btn_CreateCharacterOption, FaceMaker, Popup_TakeCaddie.
public class Job04CreateCharacterTests : IClassFixture<GameServerFixture>
{
    static CreateCharacterGlobal_Main Open()
    {
        GameServerFixture.LoggedIn();
        Application.LoadLevel("Scene_CreateCharacterGlobal");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("CreateCharacter_Main").GetComponent<CreateCharacterGlobal_Main>();
    }

    [Fact]
    public void NewPlayerIsCreatedOnTheServerAndTakenOnToTheLobby()
    {
        CreateCharacterGlobal_Main main = Open();
        main.Input_Nickname.value = " Golfer ";
        main.OnBtn_Create();
        Assert.True(Engine.RunUntil(() => ScreenRig.Requests.Contains("LOBBY/GetPlayerInfo"), 10f));   // the lobby's data asked for
        Assert.Equal("Golfer", CommonDataCenter.m_userInfo.gameNick);
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_MainGlobal", 20f));
    }

    [Fact]
    public void CancelledStylingIsUndoneAndConfirmedStylingKept()
    {
        CreateCharacterGlobal_Main main = Open();
        main.OnBtn_Hair();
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
    }

    [Fact]
    public void EmptyOrProhibitedNicknamesAreNotSent()
    {
        CreateCharacterGlobal_Main main = Open();
        Assert.True(ScreenRig.LoadTable(Shared.ThreadSafeSingleton<ProhibitWordTable>.Instance, "badword"));
        main.Input_Nickname.value = "   ";
        main.OnBtn_Create();
        main.Input_Nickname.value = "xBadWordx";
        main.OnBtn_Create();
        Engine.RunFrames(10);
        Assert.Empty(ScreenRig.Requests);
        Assert.Equal(new[] { Localization.Get("ERR_PROHIBITED_NICKNAME") }, ScreenRig.PopupTexts());
    }
}
