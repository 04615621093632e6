/*
 * Checks that unlock progress for levels, weapons, skins and promo packs is saved on unlock and
 * read back by new objects that load the same entries, as a relaunch would. Each test unlocks
 * through one set of objects, then builds fresh ones and loads them with the same or a different
 * item count, so saved lists must be matched, padded or kept.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Unlock progress kept in PlayerPrefs through JsonHelper, read back as a relaunch reads it.
/// </summary>
public class SavedProgressTests : InProcessTest
{
    /// <summary>
    /// Builds a mode as a relaunch would; the first test only passes if this name reaches the same
    /// saved entry that LoadData gives Modes[0].
    /// </summary>
    static ModePlayInfor LoadMode(int levels)
    {
        var mode = new ModePlayInfor { ModeName = "DataMode0" };
        mode.LoadLevelPlayInfor(levels);
        return mode;
    }

    [Fact]
    public void LevelUnlockSurvivesRelaunchAndRefusesPastTheEndOrTwice()
    {
        var data = new LevelPlayData { Modes = new List<ModePlayInfor>() };
        data.LoadData(3);

        // The first unlock of level 1 succeeds, repeating it returns false, and index 3 is past
        // the end of a three-level mode.
        Assert.True(data.Modes[0].UnlockLevel(1));
        Assert.False(data.Modes[0].UnlockLevel(1));
        Assert.False(data.Modes[0].UnlockLevel(3));

        ModePlayInfor relaunched = LoadMode(3);
        // Level 0 reads open without ever being unlocked, while level 2 stays closed.
        Assert.True(relaunched.Levels[0].IsOpen);
        Assert.True(relaunched.Levels[1].IsOpen);
        Assert.False(relaunched.Levels[2].IsOpen);
    }

    [Fact]
    public void ShorterSavedListIsPaddedAndLongerOneKept()
    {
        // Saves two levels with level 1 open; loading four pads the list and keeps level 1 open,
        // and loading one still keeps both saved entries.
        LoadMode(2).UnlockLevel(1);

        Assert.Equal(4, LoadMode(4).Levels.Count);
        Assert.True(LoadMode(4).Levels[1].IsOpen);
        Assert.Equal(2, LoadMode(1).Levels.Count);
    }

    [Fact]
    public void WeaponLevelsAreSavedUnderTheWeaponName()
    {
        var infors = ScriptableObject.CreateInstance<WeaponInfors>();
        // Spear gets two upgrade entries and Bow one, so Weapons[1] is Bow and UnlockItem(1) on it
        // is past the end.
        infors.Weapons.Add(new WeaponInfor { WeapType = BulletType.Spear, UpdataInfors = { new WeaponUpdataInfor(), new WeaponUpdataInfor() } });
        infors.Weapons.Add(new WeaponInfor { WeapType = BulletType.Bow, UpdataInfors = { new WeaponUpdataInfor() } });
        var weapons = new WeaponDatas { Weapons = new List<WeaponData>() };
        weapons.LoadData(infors);

        Assert.True(weapons.Weapons[1].UnlockItem(0));
        Assert.False(weapons.Weapons[1].UnlockItem(0));
        Assert.False(weapons.Weapons[1].UnlockItem(1));
        // This CurVideo change is asserted after the reload, so the test relies on SaveData
        // writing it to the Bow entry.
        weapons.GetWeaponUnlockData(1, 0).CurVideo = 2;
        weapons.Weapons[1].SaveData();

        var relaunched = new WeaponDatas { Weapons = new List<WeaponData>() };
        relaunched.LoadData(infors);
        Assert.True(relaunched.GetWeaponUnlockData(1, 0).IsUnlock);
        Assert.Equal(2, relaunched.GetWeaponUnlockData(1, 0).CurVideo);
        // Spear's first upgrade reads unlocked with no unlock call, while its second stays locked.
        Assert.True(relaunched.GetWeaponUnlockData(0, 0).IsUnlock);
        Assert.False(relaunched.GetWeaponUnlockData(0, 1).IsUnlock);
        Assert.Contains("IsUnlock", PlayerPrefs.GetString("Bow"));
    }

    [Fact]
    public void SkinsAndPromoPacksSurviveRelaunch()
    {
        var skins = new SkinDatas();
        skins.LoadData(3);
        Assert.True(skins.UnlockItem(2));
        Assert.False(skins.UnlockItem(2));
        Assert.False(skins.UnlockItem(3));
        var packs = new PromoPackDatas();
        packs.LoadData(4);
        Assert.True(packs.UnlockItem(3));

        var skinsAgain = new SkinDatas();
        skinsAgain.LoadData(5);
        var packsAgain = new PromoPackDatas();
        packsAgain.LoadData(4);
        // Of five skins loaded after a three-skin save, only index 2 is open; the padded entries
        // and index 0 read locked.
        Assert.Equal(new[] { false, false, true, false, false }, skinsAgain.Items.ConvertAll(s => s.IsUnlock).ToArray());
        Assert.True(packsAgain.Items[3].IsUnlock);
        Assert.False(packsAgain.Items[0].IsUnlock);
    }
}
