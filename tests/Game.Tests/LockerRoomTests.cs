using System.Linq;
using Shared;
using UnityEngine;
using Xunit;

// The locker room and equipment (Scene_LockerRoom): Loader_LockerRoom, Panel_MainLockerRoom's tabs and new-item
// markers, Panel_MainEquip's gear score, enchant stone count and club tutorial offer, Popup_BaseClubUpgrade's enchant.
public class LockerRoomTests : IClassFixture<GameServerFixture>
{
    /// <summary>
    /// Loads the scene and lets three frames pass before it looks up the panel, so the scene's
    /// objects exist by then. It sets up no data, so callers must fill the inventory before they
    /// call it.
    /// </summary>
    static Panel_MainLockerRoom OpenLocker()
    {
        Application.LoadLevel("Scene_LockerRoom");
        Engine.RunFrames(3);
        return PanelManager.GetPanel("Panel_MainLockerRoom").GetComponent<Panel_MainLockerRoom>();
    }

    /// <summary>
    /// Starts from an empty local inventory under the nickname "Me". The tutorial key it writes is
    /// "TUTO_COSTUME_" followed by that nickname, so changing the nickname without changing the key
    /// would bring the costume tutorial offer back.
    /// </summary>
    static void NewPlayer()
    {
        ScreenRig.Reset();
        CommonDataCenter.m_Inventory = new Inventory();
        CommonDataCenter.m_userInfo.gameNick = "Me";
        DataManager.PutData_Byte("TUTO_COSTUME_Me", 1);   // past the costume tutorial, which the costume tab offers first
    }

    [Fact]
    public void LockerFromTheLobbyEnchantsAClubThroughItsUpgradePopupWithTheStonesHeld()
    {
        // This player is named Golfer, which is why the tutorial key below ends in Golfer and not
        // in Me.
        Panel_MainGlobal lobby = ShopTests.NewPlayerInLobby();
        DataManager.PutData_Byte("TUTO_COSTUME_Golfer", 1);   // past the costume tutorial, which the costume tab offers first
        DataManager.Save();
        Assert.True(ScreenRig.Tap(lobby, "OnBtn_Locker"));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_LockerRoom", 10f));
        Engine.RunFrames(3);
        Panel_MainLockerRoom locker = PanelManager.GetPanel("Panel_MainLockerRoom").GetComponent<Panel_MainLockerRoom>();
        Assert.True(ScreenRig.Tap(locker, "OnClick_Equip", locker.Button_Equip));
        // The equip tab offers the club upgrade tutorial to this player, and cancelling it leaves
        // the tab open underneath.
        var ask = Object.FindObjectOfType<Popup_AskTutorial>();
        Assert.Equal(Localization.Get("POPUP_ASKTUTORIAL_CLUB_UPGRADE"), ask.contentLabel.text);
        Assert.True(ScreenRig.Tap(ask, "OnButton_Cancel"));
        Engine.RunFrames(2);   // the club list lays out its rows
        Panel_MainEquip equip = locker.GameObject_MainEquip;
        Slot_ClubList wood = equip.WrapContent_ClubList.GetComponentsInChildren<Slot_ClubList>()[0];
        // The first row of the club list is checked at level 0 with 30 enchant stones held.
        Assert.Equal(("Lv.0", "Distance 200", "30"), (wood.Label_Level.text, wood.Label_Distance.text, equip.Label_EnchantStoneCount.text));

        Assert.True(ScreenRig.Tap(wood, "OnButton_Upgrade"));
        var upgrade = PanelManager.GetPanel("Popup_BaseClubUpgrade").GetComponent<Popup_BaseClubUpgrade>();
        Assert.Equal(("ITEM_NAME_40001", "Lv.0", "30"), (upgrade.Label_BaseClubName.text, upgrade.Label_Level.text, upgrade.Label_RemainStoneCount.text));
        // The enchant button stays off until at least one stat level has been added.
        Assert.False(upgrade.Button_EnchantBaseClub.isEnabled);
        StatUpgradeBox distance = upgrade.StatBox[0];
        Assert.True(ScreenRig.Tap(distance, "OnClick_Plus", distance.Button_PlusLevel));
        Assert.True(ScreenRig.Tap(distance, "OnClick_Plus", distance.Button_PlusLevel));   // two levels: the stones of levels 0 and 1
        // Each plus adds a level, and the stones add up per level: the two taps count one stone
        // for level 0 and one for level 1, so the label shows 2.
        Assert.Equal(("Lv.2 after enchanting", "2"), (upgrade.Label_Level.text, upgrade.Label_AmountStoneCount.text));
        Assert.True(ScreenRig.Tap(upgrade, "OnButton_Passive"));
        Slot_PassiveList passive = PanelManager.GetPanel("Popup_PassiveOptionInfo").GetComponentInChildren<Slot_PassiveList>();
        Assert.Equal("Opens at Lv.10", passive.Label_NotActivatedInfo.text);
        PanelManager.GetPanel("Popup_PassiveOptionInfo").GetComponent<Popup_PassiveOptionInfo>().OnButton_Close();

        // The enchant goes through a confirmation with the stone count in its text, and only after
        // that confirmation is the server request sent.
        Assert.True(ScreenRig.Tap(upgrade, "OnButton_Upgrade", upgrade.Button_EnchantBaseClub));
        Popup2 confirm = Object.FindObjectOfType<Popup2>();
        Assert.Equal("Enchant the club with 2 stones?", confirm.contentLabel.text);
        Assert.True(ScreenRig.Tap(confirm, "OnButton_Confirm"));
        Assert.True(ScreenRig.Await("ITEM/EnchantBaseClubItem"));
        Assert.True(Engine.RunUntil(() => upgrade.Label_Level.text == "Lv.2", 5f));   // after the upgrade effect
        // Worked through: 30 stones held less the 2 spent leaves 28. Over the two levels the row's
        // distance goes from 200 to 202.
        Assert.Equal("28", upgrade.Label_RemainStoneCount.text);
        Assert.True(ScreenRig.Tap(upgrade, "OnButton_Close"));
        Assert.Equal(("Lv.2", "Distance 202", "28"), (wood.Label_Level.text, wood.Label_Distance.text, equip.Label_EnchantStoneCount.text));
        Assert.Equal(new[] { 2 }, GameServerStandIn.Player.Current.baseClubs.Find(c => c.item_index == 40001).option_lv);
        Assert.Equal(28, GameServerStandIn.Player.Current.enchantStoneItems[0].remain_count);

        // Leaving the equip tab and coming back to it must not bring the offer up again.
        locker.OnClick_Costume();
        locker.OnClick_Equip();
        Assert.Null(Object.FindObjectOfType<Popup_AskTutorial>());   // declined once, and a club is upgraded now
    }

    [Fact]
    public void LockerListsTheOwnedCostumesAndOneIsPickedToEnchant()
    {
        Panel_MainGlobal lobby = ShopTests.NewPlayerInLobby();
        DataManager.PutData_Byte("TUTO_COSTUME_Golfer", 1);   // past the costume and enchant tutorials
        DataManager.PutData_Byte("TUTO_ENCHNAT_Golfer", 1);
        Assert.True(ScreenRig.Tap(lobby, "OnBtn_Locker"));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_LockerRoom", 10f));
        Engine.RunFrames(3);
        var costume = PanelManager.GetPanel("Panel_MainLockerRoom").GetComponent<Panel_MainLockerRoom>().GameObject_MainCostume.GetComponent<Panel_MainCostume>();
        CostumeCard_BigNew card = costume.WC_CostumeManage.GetComponentInChildren<CostumeCard_BigNew>();
        Assert.Equal(22008, CommonDataCenter.m_Inventory.GetClothesItem(card.GetSeq()).info.item_index);   // the data file's top

        Assert.True(ScreenRig.Tap(costume, "OnButton_UpgradeCostume"));
        var enchant = PanelManager.GetPanel("Panel_CostumeEnchant").GetComponent<ShopCostume_Enchant>();
        Engine.RunFrames(2);
        Slot_EnchantCostume slot = enchant.Wrap_EnchantCostume.GetComponentInChildren<Slot_EnchantCostume>();
        // The first costume picked becomes the target and is marked "T". Costumes picked after it
        // are numbered as materials.
        Assert.True(ScreenRig.Tap(slot, "OnBtn_ToggleSelect"));
        Assert.Equal(("T", true), (slot.Text_Num.text, slot.Obj_Selected.activeSelf));   // the enchant's target
        Slot_EnchantCostume material = enchant.Wrap_EnchantCostume.GetComponentsInChildren<Slot_EnchantCostume>()[1];   // the data file's bottom
        Assert.True(ScreenRig.Tap(material, "OnBtn_ToggleSelect"));
        // Once a material is picked, the upgrade button shows the gold price and the next-level
        // label shows 2.
        Assert.Equal(("1", "100", "2"), (material.Text_Num.text, enchant.Button_Upgrade.Text_Price.text, enchant.GradeChange.Text_NextLevel.text));   // at its enchant row's gold, to level 2
        Assert.True(ScreenRig.Tap(enchant, "OnBtn_Upgrade", enchant.Button_Upgrade.Button_Upgrade));
        Assert.True(ScreenRig.Tap(Object.FindObjectOfType<Popup2>(), "OnButton_Confirm"));
        Assert.True(ScreenRig.Await("ITEM/EnchantClothesItem"));
        Assert.True(Engine.RunUntil(() => enchant.GradeChange.Text_CurrentLevel.text == "2", 10f));   // the enchanted top as answered, after the effect
        long top = card.GetSeq();
        PVPTests.Login();   // the next login: the top at its next level (the data file's 90 experience and the bottom's 10), the bottom gone
        // Gold worked through: the data file's 1234 less the 100 price leaves 1134. The experience
        // is back at 0 because the top has reached its next level.
        Assert.Equal((2, 0, 1234 - 100), (CommonDataCenter.m_Inventory.GetClothesItem(top).instance.enchant_level, CommonDataCenter.m_Inventory.GetClothesItem(top).instance.current_exp, CommonDataCenter.GetGOLD()));
        Assert.DoesNotContain(CommonDataCenter.m_Inventory.GetPlayerClothesItems(), seq => CommonDataCenter.m_Inventory.GetClothesItem(seq).info.item_index == 24014);
        GameServerStandIn.Player.Load();
    }

    [Fact]
    public void AfterAnEnchantTheCostumeListEndsWithTheCostumesLeft()
    {
        try
        {
            ShopTests.NewPlayerInLobby();
            // The loop runs for seq 10 to 25 inclusive, which is 16 items.
            for (int seq = 10; seq < 26; seq++) GameServerStandIn.Player.Current.clothesItems.Add(new Global_ClothesItemInstance { item_seq = seq, item_index = 24014, enchant_level = 1 });   // 16 more bottoms: 18 costumes
            PVPTests.Login();   // logged in again, with them
            Panel_MainGlobal lobby = Object.FindObjectOfType<Panel_MainGlobal>();
            DataManager.PutData_Byte("TUTO_COSTUME_Golfer", 1);
            DataManager.PutData_Byte("TUTO_ENCHNAT_Golfer", 1);
            Assert.True(ScreenRig.Tap(lobby, "OnBtn_Locker"));
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_LockerRoom", 10f));
            Engine.RunFrames(3);
            var costume = PanelManager.GetPanel("Panel_MainLockerRoom").GetComponent<Panel_MainLockerRoom>().GameObject_MainCostume.GetComponent<Panel_MainCostume>();
            Assert.True(ScreenRig.Tap(costume, "OnButton_UpgradeCostume"));
            var enchant = PanelManager.GetPanel("Panel_CostumeEnchant").GetComponent<ShopCostume_Enchant>();
            Engine.RunFrames(2);
            Slot_EnchantCostume[] slots = enchant.Wrap_EnchantCostume.GetComponentsInChildren<Slot_EnchantCostume>();
            // Six slots are selected. The first is the target and the other five are materials,
            // which the enchant removes, so 18 costumes become 13.
            for (int i = 0; i < 6; i++) Assert.True(ScreenRig.Tap(slots[i], "OnBtn_ToggleSelect"));   // a target and five materials
            Assert.True(ScreenRig.Tap(enchant, "OnBtn_Upgrade", enchant.Button_Upgrade.Button_Upgrade));
            Assert.True(ScreenRig.Tap(Object.FindObjectOfType<Popup2>(), "OnButton_Confirm"));
            Assert.True(ScreenRig.Await("ITEM/EnchantClothesItem"));
            Engine.RunFrames(2);

            UIWrapContent_EnchantCostume list = enchant.Wrap_EnchantCostume;
            // Clipping is switched on here so that the scroll view limits its drag to a real view.
            // The repeated moves below then push it as far as it lets the list go.
            list.transform.parent.GetComponent<UIPanel>().clipping = UIPanel.Clipping.SoftClip;   // its view clipped to two rows, as a scroll view's is
            // Each move is one row's height, and ten of them go past the end of the list. The
            // list's lowest child, divided by the row height and rounded, gives the index of the
            // last row it keeps.
            for (int i = 0; i < 10; i++) list.transform.parent.GetComponent<UIScrollView>().MoveRelative(new Vector3(0f, list.itemSize, 0f));   // dragged up past its end
            // 13 costumes left: rows 0 to -3, and the one blank row the list keeps after its last
            Assert.Equal(-4, Mathf.RoundToInt(list.GetChildren().Min(t => t.localPosition.y) / list.itemSize));
        }
        finally
        {
            GameServerStandIn.Player.Load();
        }
    }

    [Fact]
    public void CostumesTriedOnInQuickSuccessionEndWithTheLastOneOn()
    {
        PVPTests.LoginToLobby();   // the girl, in her default top 12001 and bottom 14001
        // Replaces the clothes table with these eight rows so the test has more than one top and
        // bottom, plus an outfit item. The finally block loads the shipped tables again.
        Assert.True(ScreenRig.LoadTable(Global_ClothesItemTable.Instance,
            "DATAROW\t12001\tITEM_NAME_12001\timg_12001\tTop_G01\t2\t2\t1\t1\t0\t0\t0\t0\t0\t0\t0\t1\t0\t\t\tNONE",
            "DATAROW\t14001\tITEM_NAME_14001\timg_14001\tBottom_G01\t3\t2\t1\t1\t0\t0\t0\t0\t0\t0\t0\t1\t0\t\t\tNONE",
            "DATAROW\t16001\tITEM_NAME_16001\timg_16001\tHand_G01\t4\t2\t1\t1\t0\t0\t0\t0\t0\t0\t0\t1\t0\t\t\tNONE",
            "DATAROW\t18001\tITEM_NAME_18001\timg_18001\tshoes_G01\t5\t2\t1\t1\t0\t0\t0\t0\t0\t0\t0\t1\t0\t\t\tNONE",
            "DATAROW\t12017\tITEM_NAME_12017\timg_12017\tTop_G02\t2\t2\t1\t1\t1\t0\t0\t0\t0\t1\t0\t0\t0\t\t\tNONE",
            "DATAROW\t12018\tITEM_NAME_12018\timg_12018\tTop_B02\t2\t2\t1\t1\t1\t0\t0\t0\t0\t1\t0\t0\t0\t\t\tNONE",   // a third top
            "DATAROW\t14002\tITEM_NAME_14002\timg_14002\tBottom_B02\t3\t2\t1\t1\t0\t1\t0\t0\t0\t1\t0\t0\t0\t\t\tNONE",   // a second bottom
            "DATAROW\t10001\tITEM_NAME_10001\timg_10001\tTop_G02\t1\t2\t1\t1\t1\t0\t0\t0\t0\t1\t0\t0\t0\t\t\tNONE"));   // a full outfit
        try
        {
            Application.LoadLevel("Scene_LockerRoom");
            // The test waits until the character exists and no costume is loading, so every try-on
            // below starts from a settled character.
            Assert.True(Engine.RunUntil(() => CharacterManager.GetCharacter() != null && !CharacterManager.isLoadingCostume(), 10f));
            var info = PanelManager.GetPanel("Popup_CostumeInfo").GetComponent<Popup_CostumeInfo>();
            Character girl = CharacterManager.GetCharacter();
            // Taps try-on for each item back to back, with no waiting in between, and waits only
            // once at the end for the downloads to settle. The checks that follow can then show
            // which choice won.
            void TryOn(params int[] items)
            {
                foreach (int item in items)
                {
                    info.ShowPopup(Global_ClothesItemTable.GetItemInfo(item));
                    Assert.True(ScreenRig.Tap(info, "OnButton_TryOn"));
                }
                Assert.True(Engine.RunUntil(() => !CharacterManager.isLoadingCostume(), 10f));
            }

            TryOn(12017, 12001);   // a new top, then back to the one worn while the new one downloads
            // The later choice wins over the earlier one that was still downloading, and the
            // earlier top is not put on once it arrives.
            Assert.Equal((true, false), (girl.WearCostume(12001), girl.WearCostume(12017)));
            TryOn(12017, 12001, 12018);   // three tops while the first loads
            Assert.Equal((true, false, false), (girl.WearCostume(12018), girl.WearCostume(12001), girl.WearCostume(12017)));
            TryOn(12017, 14002, 10001);   // a top and a bottom loading, then a full outfit, which waits for both
            Assert.True(girl.WearCostume(10001));
        }
        finally
        {
            ScreenRig.Tables();
        }
    }

    [Fact]
    public void TheSkinChangerBuysTheNextSkinForGemsAndPutsItOn()
    {
        Panel_MainGlobal lobby = ShopTests.NewPlayerInLobby();
        DataManager.PutData_Byte("TUTO_COSTUME_Golfer", 1);   // past the costume tutorial
        Assert.True(ScreenRig.Tap(lobby, "OnBtn_Locker"));
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Scene_LockerRoom", 10f));
        Engine.RunFrames(3);
        Panel_MainLockerRoom locker = PanelManager.GetPanel("Panel_MainLockerRoom").GetComponent<Panel_MainLockerRoom>();
        Assert.True(ScreenRig.Tap(locker, "OnClick_Equip", locker.Button_Equip));
        Assert.True(ScreenRig.Tap(Object.FindObjectOfType<Popup_AskTutorial>(), "OnButton_Cancel"));
        Assert.True(ScreenRig.Tap(locker.GameObject_MainEquip, "OnButton_SkinChange"));
        var skins = PanelManager.GetPanel("Panel_ClubSkinChange").GetComponent<Panel_ClubSkinChange>();
        // Moving right selects the next skin, 1001. The player does not own it yet, so OK below
        // opens a purchase and does not put it on.
        Assert.True(ScreenRig.Tap(skins, "OnButton_Right"));   // skin 1001, for 20 gems
        Assert.True(ScreenRig.Tap(skins, "OnButton_ShowDetail"));   // not owned: its skills from the table, at level 1
        var detail = PanelManager.GetPanel("Popup_ClubSkinSkillInfo").GetComponent<Popup_ClubSkinSkillInfo>();
        Assert.Equal(("[412504]" + Localization.Get("SKILL_NAME_201") + " [FF9000]Lv. 1", false), (detail.Array_SkillInfoBox[0].Label_SkillTitle.text, detail.Array_SkillInfoBox[1].gameObject.activeSelf));
        Assert.True(ScreenRig.Tap(detail, "OnButton_Close"));
        Assert.True(ScreenRig.Tap(skins, "OnButton_OK"));
        Assert.True(ScreenRig.Tap(PanelManager.GetPanel("Popup_BuyClubSkin").GetComponent<Popup_BuyClubSkin>(), "OnButton_OK"));
        Assert.True(ScreenRig.Await("ITEM/BuyClubSkinItem"));
        // After the 20-gem price, the player has 20 gems left.
        Assert.Equal(20, CommonDataCenter.GetCASH());
        // Now that the skin is owned, the same OK button sends a put-on request instead of a
        // purchase.
        Assert.True(ScreenRig.Tap(skins, "OnButton_OK"));   // now owned: put on
        Assert.True(ScreenRig.Await("ITEM/PutOnClubSkinItem"));
        Assert.Equal(1001, CommonDataCenter.m_currentCharacterInstance.club_skin.index);
    }

    [Fact]
    public void LockerOpensOnCostumesAndEachTabClearsItsOwnNewMarkers()
    {
        NewPlayer();
        ScreenRig.Tables();
        // These tops go straight into the local inventory, and the server is not asked.
        for (int seq = 1; seq <= 6; seq++) CommonDataCenter.m_Inventory.AddClothesItemFromInstance(new Global_ClothesItemInstance { item_seq = seq, item_index = 22008 });   // six tops
        // Both new-item flags are set before the scene opens, so the test can check that only the
        // tab that gets shown clears its own flag.
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME, 1);
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 1);
        Panel_MainLockerRoom locker = OpenLocker();

        Assert.True(locker.GameObject_MainCostume.activeSelf);
        Assert.Equal(6, locker.GameObject_MainCostume.GetComponentsInChildren<CostumeCard_BigNew>().Length);   // a card each, four a row down the list
        Assert.False(locker.GameObject_MainEquip.gameObject.activeSelf);
        // The button of the tab that is open is disabled.
        Assert.False(locker.Button_Costume.isEnabled);
        Assert.False(locker.Sprite_NewIcon_Costume.gameObject.activeSelf);
        Assert.Equal(0, DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME));
        Assert.True(locker.Sprite_NewIcon_Equip.gameObject.activeSelf);   // still new until its tab is opened

        Assert.True(ScreenRig.Tap(locker, "OnClick_Equip", locker.Button_Equip));
        Assert.False(locker.GameObject_MainCostume.activeSelf);
        Assert.True(locker.GameObject_MainEquip.gameObject.activeSelf);
        Assert.False(locker.Sprite_NewIcon_Equip.gameObject.activeSelf);
        Assert.Equal(0, DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL));
        // The flag is set again and the disabled button of the open tab is tapped. The tap's
        // result is not asserted, and the flag must stay at 1.
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 1);
        ScreenRig.Tap(locker, "OnClick_Equip", locker.Button_Equip);   // the open tab's button is off
        Assert.Equal(1, DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL));
    }

    [Fact]
    public void AnSSGradeCostumesCardNamesItAndItsEnchantLevelInTheSSColour()
    {
        NewPlayer();
        // One table row that puts the top at grade SS. The finally block puts back the shipped
        // tables.
        Assert.True(ScreenRig.LoadTable(Global_ClothesItemTable.Instance, "DATAROW\t22008\tITEM_NAME_22008\timg_22008\tTop_B02\t2\t1\t4\t1\t1\t0\t0\t0\t0\t1\t0\t0\t0\t\t\tNONE"));   // the top at grade SS
        try
        {
            CommonDataCenter.m_Inventory.AddClothesItemFromInstance(new Global_ClothesItemInstance { item_seq = 1, item_index = 22008, enchant_level = 2 });
            CostumeCard_BigNew card = OpenLocker().GameObject_MainCostume.GetComponentInChildren<CostumeCard_BigNew>();
            // The byte channel values are divided by 255 to get Unity's 0 to 1 colour range, so
            // they can be compared with the labels' effect colours.
            Color ss = new Color(83f / 255f, 21f / 255f, 62f / 255f);
            Assert.Equal((ss, ss), (card.Label_Name.effectColor, card.Label_EnchantCount.effectColor));
        }
        finally
        {
            ScreenRig.Tables();
        }
    }

    [Fact]
    public void TheEquipTabDrawsTheClubSkinAtItsSmallImagesSize()
    {
        // the basic skin's small image: the 4-byte version the resource files start with, then a 40x30 PNG's head
        byte[] image = { 1, 0, 0, 0, 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 40, 0, 0, 0, 30, 8, 6, 0, 0, 0, 0, 0, 0, 0 };
        NewPlayer();
        Panel_MainEquip equip = null;
        // The first callback writes the skin's files into the served directory: a version row in
        // the table folder and the image under game/Dev/resource/image. The second callback opens
        // the locker while those files are being served.
        TableTests.Served(dir =>
        {
            // The size column is the image's length less the 4-byte version prefix, so it counts
            // only the bytes that follow that prefix.
            System.IO.File.AppendAllText(System.IO.Path.Combine(dir, "table", "ResourceVersion.txt"), "\nskin_1000_small\t1\t0\t1\t" + (image.Length - 4) + "\t3\t6\n");
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dir, "game", "Dev", "resource", "image"));
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(dir, "game", "Dev", "resource", "image", "skin_1000_small.moo"), image);
        }, () =>
        {
            ScreenRig.Tables();
            Panel_MainLockerRoom locker = OpenLocker();
            Assert.True(ScreenRig.Tap(locker, "OnClick_Equip", locker.Button_Equip));
            equip = locker.GameObject_MainEquip;
            // The texture arrives by download, so the test waits until it has been attached under
            // the skin parent.
            Assert.True(Engine.RunUntil(() => equip.GameObject_ClubSkinParent.GetComponentInChildren<UITexture>() != null, 10f));
        });
        // The texture is read after Served returns, from the panel that the second callback kept
        // in equip.
        UITexture t = equip.GameObject_ClubSkinParent.GetComponentInChildren<UITexture>();
        Assert.Equal((218, 435), (t.width, t.height));   // the used part of its 256x512 texture
    }

    [Fact]
    public void GearScoreTierComesFromClubLevelsAndAHugeStoneCountShowsTheCap()
    {
        NewPlayer();
        // The club item has no real info. Only its option levels feed the gear score: 1200 + 300 =
        // 1500.
        var club = new Global_BaseClubItemInstance { item_seq = 11 };
        club.option_lv.AddRange(new[] { 1200, 300 });
        CommonDataCenter.m_Inventory.AddBaseClub(new InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>(new Global_BaseClubItemInfo(), club));
        // The stone count is set 5 over the display cap, so the label should show the cap followed
        // by "+" and not the real count.
        CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance(new ItemInstance { item_seq = 21, item_index = 401, remain_count = constants.ENCHANT_STONE_MAX_DISPLAY_COUNT + 5 });
        Panel_MainEquip equip = OpenLocker().GameObject_MainEquip;
        // The locker opens on the costume tab with the equip panel switched off, so the test
        // switches it on directly.
        equip.gameObject.SetActive(true);

        Assert.Equal("gs02", equip.Sprite_GearScore.spriteName);
        Assert.True(equip.GameObject_Effect_GearScoreLv2.activeSelf);
        Assert.False(equip.GameObject_Effect_GearScoreLv3.activeSelf);
        // The N0 format groups thousands in the current culture, so the label is compared against
        // the same formatting of 1500.
        Assert.Equal(string.Format("{0:N0}", 1500), equip.Label_GearScore.text);
        Assert.Equal(string.Format("{0:N0}+", constants.ENCHANT_STONE_MAX_DISPLAY_COUNT), equip.Label_EnchantStoneCount.text);
        Assert.Null(Object.FindObjectOfType<Popup_AskTutorial>());   // a player who upgraded a club is not offered the tutorial

        // With the new level the gear score is 1200 + 300 + 501 = 2001. Refreshing the panel reads
        // the levels again, and the tier moves from gs02 to gs03.
        club.option_lv.Add(501);
        equip.RefreshMainEquip();
        Assert.Equal("gs03", equip.Sprite_GearScore.spriteName);
    }
}
