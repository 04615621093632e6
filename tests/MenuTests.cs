/*
 * Drives the menus by starting the launcher as a separate process through Launch, whose save
 * folder is first filled with IsFirstPlay 0 and chosen TotalRock and TotalDiamond counts. The
 * tests then send tap, drag, wait and show commands. Screens cuts the printed output at each "time
 * scale" line, so screens[i] is the i-th show. Run returns only after the process has exited, so
 * the tests then read the saved playerprefs.json through SavedInt and Saved and check what the
 * launch left behind.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The menus and shops from a later launch: loadout, level select, weapon and skin shops, coin packs,
/// remove ads and promo packs, each bought as the player buys them (the billing answers unpaid).
/// </summary>
public class MenuTests
{
    /// <summary>
    /// This prefix starts every test, so each test's first show is the loadout page.
    /// </summary>
    const string Loadout = "wait 1;tap ButtonPlay;wait 0.2;";
    /// <summary>
    /// Presses MyScroll1 at pixel 1000, 500, drags 200 pixels to the left, lets go, and waits 1.5 s
    /// for the scroll to settle.
    /// </summary>
    const string Flick = "down MyScroll1 1000 500;drag MyScroll1 800 500;up MyScroll1 800 500;wait 1.5;";

    /// <summary>
    /// Each call makes a new save folder, and With writes these keys before any launch, so no test
    /// sees another test's prefs.
    /// </summary>
    static Launch Phone(int rock = 0, int diamond = 0) => new Launch().With("IsFirstPlay", 0).With("TotalRock", rock).With("TotalDiamond", diamond);

    /// <summary>
    /// Builds the level list as a string pref; for example, Levels(true, true, false) gives
    /// {"Items":[{"IsOpen":true},{"IsOpen":true},{"IsOpen":false}]}.
    /// </summary>
    static string Levels(params bool[] open) => "{\"Items\":[" + string.Join(",", open.Select(o => "{\"IsOpen\":" + (o ? "true" : "false") + "}")) + "]}";

    /// <summary>
    /// Each `show` with the lines printed since the one before.
    /// </summary>
    static string[] Screens(string output) => Regex.Split(output, "time scale .*\n");

    /// <summary>
    /// The string pref is itself JSON holding an Items array. A missing key makes JsonNode.Parse
    /// receive null and throw, so the tests check for an absent key with ContainsKey.
    /// </summary>
    static JsonNode Saved(Launch phone, string key, int item) => JsonNode.Parse((string)phone.Prefs["String"][key])["Items"][item];

    /// <summary>
    /// A missing key reads as 0, the same as GetInt's default.
    /// </summary>
    static int SavedInt(Launch phone, string key) => phone.Prefs["Int"][key]?.GetValue<int>() ?? 0;

    /// <summary>
    /// Takes five shows: the loadout, then each tab's page opened from it, then the home page after
    /// backing out of the loadout; each page's ButtonBack is tapped before the next tab.
    /// </summary>
    [Fact]
    public void PlayOpensTheLoadoutWhoseTabsOpenEachPageAndBackReturns()
    {
        string[] screens = Screens(Phone(250, 40).Run(Loadout + "show;tap TabPlay;wait 0.2;show;tap LevelPage/ButtonBack;tap TabWeapon;wait 0.2;show;"
            + "tap WeaponPage/ButtonBack;tap TabSkin;wait 0.2;show;tap SkinPage/ButtonBack;tap OptionPage/ButtonBack;show"));

        Assert.Contains("OptionPage/ImgWeapon image spear_1", screens[0]);
        Assert.Contains("OptionPage/TxtPower \"1\"", screens[0]);
        Assert.Contains("OptionPage/Character skin default\n", screens[0]);
        Assert.Matches("OptionPage/PromoPack/Pack[1-4] image .*\n.*PromoPack/TxtPrice \"\\$[0-9.]+\"", screens[0]);
        Assert.Contains("TxtTotalRock \"250\"", screens[0]);
        Assert.Contains("TxtTotalDiamond \"40\"", screens[0]);
        Assert.Contains("LevelPage/MyScroll1/Content/LevelItem/Child/TxtLevel \"1\"", screens[1]);
        Assert.DoesNotContain("OptionPage", screens[1]);
        Assert.Contains("WeaponPage/TxtWeaponName \"Spear 1\"", screens[2]);
        Assert.Contains("SkinPage/Content/SkinItem outlined", screens[3]);
        Assert.Contains("HomePage/ButtonPlay [button]", screens[4]);
        Assert.DoesNotContain("ObjTotalCoin", screens[4]);
    }

    /// <summary>
    /// Levels 1 and 2 are open and level 3 is closed. The item named LevelItem(Clone) shows level
    /// 2. The two taps on #2 produce two haptic lines but no GamePage, while the two taps on
    /// LevelItem(Clone) start "Level 2" after an interstitial. ScrollSnap is counted over the whole
    /// output.
    /// </summary>
    [Fact]
    public void LevelSelectScrollsSnapsFocusesAndStartsOnlyTheCentredOpenLevel()
    {
        string output = Phone().With("DataMode0", Levels(true, true, false)).Run(Loadout + "tap TabPlay;wait 0.5;show;" + Flick
            + "tap LevelItem(Clone)#2;wait 1.5;tap LevelItem(Clone)#2;wait 0.5;show;tap LevelItem(Clone);wait 1.5;tap LevelItem(Clone);wait 0.5;show");
        string[] screens = Screens(output);

        Assert.Contains("LevelItem(Clone)/Child/TxtLevel \"2\"\n", screens[0]);
        Assert.Contains("LevelItem(Clone)/Child/ObjSelect image Marker", screens[0]);
        Assert.Contains("LevelItem(Clone)/Child/TxtLevel \"3\" tinted", screens[0]);
        Assert.Equal(2, Regex.Matches(screens[1], "NiceVibrations: haptic").Count);
        Assert.Equal(4, Regex.Matches(output, "play ScrollSnap").Count);
        Assert.Contains("LevelPage/ButtonBack", screens[1]);
        Assert.DoesNotContain("GamePage", screens[1]);
        Assert.Contains("IronSource: interstitial shown", screens[2]);
        Assert.Contains("GamePage/TxtLevel \"Level 2\"", screens[2]);
    }

    /// <summary>
    /// With levels open, closed, open, the marker stays on level 1 (the non-clone item). Level 2 is
    /// tinted, and level 3 is not tinted even though it is open.
    /// </summary>
    [Fact]
    public void MarkerSitsOnTheLastOfTheLeadingRunOfOpenLevels()
    {
        string screen = Phone().With("DataMode0", Levels(true, false, true)).Run(Loadout + "tap TabPlay;wait 0.5;show");

        Assert.Contains("Content/LevelItem/Child/ObjSelect image Marker", screen);
        Assert.Contains("TxtLevel \"2\" tinted", screen);
        Assert.Contains("TxtLevel \"3\"\n", screen);
    }

    /// <summary>
    /// With 350 rock, buying Bow 1 for 300 leaves 50. The second Run reuses the same save folder,
    /// so the relaunch shows the bow as the only unlocked state.
    /// </summary>
    [Fact]
    public void WeaponShopSellsTheCentredLevelAndEquippingShowsItOnTheLoadout()
    {
        var phone = Phone(350);
        string[] screens = Screens(phone.Run(Loadout + "tap TabWeapon;wait 0.5;show;tap WeaponItem(Clone)#5;wait 1.5;show;tap ButtonRock;wait 0.2;tap WeaponItem(Clone)#5;wait 0.2;show"));
        string relaunch = phone.Run(Loadout + "tap TabWeapon;wait 0.5;" + Flick + "show");

        Assert.Contains("WeaponPage/TxtWeaponName \"Spear 1\"", screens[0]);
        Assert.DoesNotContain("PopupUnlock", screens[0]);
        Assert.Contains("WeaponPage/TxtWeaponName \"Bow 1\"", screens[1]);
        Assert.Contains("WeaponPage/TxtWeaponPrice \"1\"", screens[1]);
        Assert.Contains("PopupUnlock/ButtonRock/TxtPrice \"300\"", screens[1]);
        Assert.Contains("OptionPage/ImgWeapon image bow_1", screens[2]);
        Assert.Contains("TxtTotalRock \"50\"", screens[2]);
        Assert.Equal(50, SavedInt(phone, "TotalRock"));
        Assert.Equal(1, SavedInt(phone, "CurrentSelectWeapon"));
        Assert.True(Saved(phone, "Bow", 0)["IsUnlock"].GetValue<bool>());
        Assert.Matches("Icon image bow_1\n.*ImgState image Unlocked", relaunch);
        Assert.Single(Regex.Matches(relaunch, "ImgState image Unlocked"));
    }

    /// <summary>
    /// With 250 rock and 40 diamonds: the 500-rock price is refused and the popup stays. The
    /// diamond buy succeeds and leaves 10, so it cost 30. The 50-diamond skin is then refused. None
    /// of the refusals write anything.
    /// </summary>
    [Fact]
    public void PricesRefuseTooLittleWithANoticeAndTakeEnough()
    {
        var phone = Phone(250, 40);
        string[] screens = Screens(phone.Run(Loadout + "tap TabWeapon;wait 0.5;tap WeaponItem(Clone)#2;wait 1.5;tap ButtonRock;show;"
            + "tap WeaponItem(Clone)#3;wait 1.5;tap ButtonDiamond;wait 0.2;show;tap WeaponPage/ButtonBack;tap TabSkin;wait 0.2;tap SkinItem(Clone)/ButtonDiamond;show"));

        Assert.Contains("NotifyManager/Group/TxtContent \"You don't have enough stones!\"", screens[0]);
        Assert.Contains("PopupUnlock/ButtonRock/TxtPrice \"500\"", screens[0]);
        Assert.DoesNotContain("PopupUnlock", screens[1]);
        Assert.Contains("TxtTotalDiamond \"10\"", screens[1]);
        Assert.Contains("NotifyManager/Group/TxtContent \"You don't have enough resources!\"", screens[2]);
        Assert.Contains("SkinItem(Clone)/ButtonDiamond/TxtDiamondValue \"50\"", screens[2]);
        Assert.Equal(250, SavedInt(phone, "TotalRock"));
        Assert.Equal(10, SavedInt(phone, "TotalDiamond"));
        Assert.False(Saved(phone, "Spear", 2)["IsUnlock"].GetValue<bool>());
        Assert.True(Saved(phone, "Spear", 3)["IsUnlock"].GetValue<bool>());
        Assert.False(phone.Prefs["String"].AsObject().ContainsKey("SkinDatas"));
    }

    /// <summary>
    /// Each ButtonReward tap shows one rewarded video and raises the count. The weapon unlocks at
    /// 3/3, and its popup is gone after the third tap. The skin unlocks at 2/2, after which its
    /// reward button gives way to ButtonUse.
    /// </summary>
    [Fact]
    public void VideosCountUpToTheirNumberAndThenUnlock()
    {
        var phone = Phone();
        string[] screens = Screens(phone.Run(Loadout + "tap TabWeapon;wait 0.5;tap WeaponItem(Clone)#2;wait 1.5;show;tap ButtonReward;show;tap ButtonReward;tap ButtonReward;show;"
            + "tap WeaponPage/ButtonBack;tap TabSkin;wait 0.2;tap SkinItem(Clone)/ButtonReward;show;tap SkinItem(Clone)/ButtonReward;show"));

        Assert.Contains("ButtonReward/TxtCurRewardValue \"0/3\"", screens[0]);
        Assert.Contains("ButtonReward/TxtCurRewardValue \"1/3\"", screens[1]);
        Assert.Equal(2, Regex.Matches(screens[2], "IronSource: rewarded video shown").Count);
        Assert.DoesNotContain("PopupUnlock", screens[2]);
        Assert.Contains("ButtonReward/TxtReward \"1/2\"", screens[3]);
        Assert.DoesNotContain("ButtonReward", screens[4]);
        Assert.Contains("wears matna_3,ao_3,vaykho_3\nCanvas/SkinPage/Content/SkinItem(Clone)/ButtonUse [button]", screens[4]);
        Assert.Equal(3, Saved(phone, "Spear", 2)["CurVideo"].GetValue<int>());
        Assert.True(Saved(phone, "Spear", 2)["IsUnlock"].GetValue<bool>());
        Assert.True(Saved(phone, "SkinDatas", 3)["IsUnlock"].GetValue<bool>());
    }

    /// <summary>
    /// 5000 of each currency means no refusal below comes from funds. Three things unlock nothing:
    /// a level requirement that hides the rock and diamond buttons, a "Coming Soon!" item, and
    /// unpaid store purchases. No Knife or SkinDatas key is ever saved.
    /// </summary>
    [Fact]
    public void LevelRequirementNotReadyAndUnpaidPurchasesUnlockNothing()
    {
        var phone = Phone(5000, 5000);
        string[] screens = Screens(phone.Run(Loadout + "tap TabWeapon;wait 0.5;tap WeaponItem(Clone)#8;wait 2;tap WeaponItem(Clone)#7;wait 2;show;tap WeaponItem(Clone)#13;wait 2;tap WeaponItem(Clone)#13;show;"
            + "tap WeaponItem(Clone)#19;wait 2;tap ButtonIap;show;tap WeaponPage/ButtonBack;tap TabSkin;wait 0.2;tap SkinItem(Clone)/ButtonBuy;show"));

        Assert.Contains("ButtonLevelUnlock/TxtRequireLevel \"Require\\n Level 2\"", screens[0]);
        Assert.DoesNotContain("ButtonRock", screens[0]);
        Assert.DoesNotContain("ButtonDiamond", screens[0]);
        Assert.Contains("WeaponPage/TxtWeaponName \"Hammer 4\"", screens[1]);
        Assert.Contains("NotifyManager/Group/TxtContent \"Coming Soon!\"", screens[1]);
        Assert.DoesNotContain("PopupUnlock", screens[1]);
        Assert.Contains("ButtonIap/TxtIapPrice \"$2.99\"", screens[2]);
        Assert.Contains("Purchasing: com.tormevex.ixralin.weapon_knife_5 unpaid", screens[2]);
        Assert.Contains("PopupUnlock/ButtonIap [button]", screens[2]);
        Assert.Contains("Purchasing: com.tormevex.ixralin.skin_2 unpaid", screens[3]);
        Assert.Contains("wears matna_2,ao_2,vaykho_2,non_2\nCanvas/SkinPage/Content/SkinItem(Clone)/ButtonBuy [button]", screens[3]);
        Assert.Equal(5000, SavedInt(phone, "TotalRock"));
        Assert.Equal(5000, SavedInt(phone, "TotalDiamond"));
        Assert.False(phone.Prefs["String"].AsObject().ContainsKey("Knife"));
        Assert.False(phone.Prefs["String"].AsObject().ContainsKey("SkinDatas"));
    }

    /// <summary>
    /// Spending 50 of the 60 diamonds unlocks skin 1. Use dresses the loadout, the skin page's
    /// outlined item, and the Player in the level started afterwards. This test's run uses seed 3.
    /// </summary>
    [Fact]
    public void SkinShopUnlocksBySeashellsAndUseDressesTheLoadoutAndTheNextRun()
    {
        var phone = Phone(0, 60);
        string[] screens = Screens(phone.Run(Loadout + "tap TabSkin;wait 0.2;tap SkinItem(Clone)/ButtonDiamond;tap SkinItem(Clone)/ButtonUse;wait 0.2;show;"
            + "tap TabSkin;wait 0.2;show;tap SkinPage/ButtonBack;tap TabPlay;wait 0.5;tap LevelItem;wait 1;show", 3));

        Assert.Contains("OptionPage/Character skin default wears ao_1,non_1", screens[0]);
        Assert.Contains("Content/SkinItem(Clone) outlined\nCanvas/SkinPage/Content/SkinItem(Clone)/Character skin default wears ao_1,non_1\n", screens[1]);
        Assert.Contains("Content/SkinItem/ButtonUse [button]", screens[1]);
        Assert.Contains("Player (-3.30, -3.20, 0.00) idle_1 skin default wears ao_1,non_1", screens[2]);
        Assert.Equal(10, SavedInt(phone, "TotalDiamond"));
        Assert.Equal(1, SavedInt(phone, "CurrentSkin"));
        Assert.True(Saved(phone, "SkinDatas", 1)["IsUnlock"].GetValue<bool>());
    }

    /// <summary>
    /// The store lists four packs; the regex counts both IapItem and IapItem(Clone) rows. An unpaid
    /// pack_1 buy leaves the diamonds at 0 both on screen and in the save.
    /// </summary>
    [Fact]
    public void CoinStoreListsEachPackAndAnUnpaidBuyChangesNothing()
    {
        var phone = Phone();
        string[] screens = Screens(phone.Run(Loadout + "tap ButtonIap;wait 0.2;show;tap IapItem/ButtonBuy;wait 0.2;show"));

        Assert.Contains("IapItem/TxtPrice \"$0.99\"\nCanvas/IapPage/Content/IapItem/TxtValue \"100\"\nCanvas/IapPage/Content/IapItem/TxtName \"Handful of Seashells\"", screens[0]);
        Assert.Contains("IapItem(Clone)/TxtPrice \"$9.99\"\nCanvas/IapPage/Content/IapItem(Clone)/TxtValue \"1500\"\nCanvas/IapPage/Content/IapItem(Clone)/TxtName \"Treasure of Seashells\"", screens[0]);
        Assert.Equal(4, Regex.Matches(screens[0], "IapPage/Content/IapItem[^/]*/ButtonBuy").Count);
        Assert.Contains("Purchasing: com.tormevex.ixralin.pack_1 unpaid", screens[1]);
        Assert.Contains("TxtTotalDiamond \"0\"", screens[1]);
        Assert.Equal(0, SavedInt(phone, "TotalDiamond"));
    }

    /// <summary>
    /// Only promo pack 3 is saved as locked, and the loadout offers Pack3 at $9.99. Unpaid
    /// remove-ads and promo buys leave both offers shown and the banner untouched, and save no RMS
    /// key. Closing the promo removes it from the next screen.
    /// </summary>
    [Fact]
    public void UnpaidRemoveAdsAndPromoPackChangeNothingAndCloseHidesTheOffer()
    {
        var phone = Phone().With("PromoDatas", "{\"Items\":[{\"IsUnlock\":true},{\"IsUnlock\":true},{\"IsUnlock\":false},{\"IsUnlock\":true}]}");
        string[] screens = Screens(phone.Run(Loadout + "show;tap ButtonRemoveAds;tap ButtonBuyPromo;wait 0.2;show;tap ButtonClosePromo;show"));

        Assert.Contains("PromoPack/Pack3 image PromoPack3\nCanvas/OptionPage/PromoPack/TxtPrice \"$9.99\"", screens[0]);
        Assert.Contains("Purchasing: com.tormevex.ixralin.remove_ads unpaid", screens[1]);
        Assert.Contains("Purchasing: com.tormevex.ixralin.promo_3 unpaid", screens[1]);
        Assert.Contains("ButtonRemoveAds [button]", screens[1]);
        Assert.Contains("PromoPack/Pack3", screens[1]);
        Assert.DoesNotContain("banner hidden", screens[1]);
        Assert.DoesNotContain("PromoPack", screens[2]);
        Assert.False(phone.Prefs["Int"].AsObject().ContainsKey("RMS"));
        Assert.False(Saved(phone, "PromoDatas", 2)["IsUnlock"].GetValue<bool>());
        Assert.False(phone.Prefs["String"].AsObject().ContainsKey("SkinDatas"));
    }
}
