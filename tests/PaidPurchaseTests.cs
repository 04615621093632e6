/*
 * Runs every paid store purchase against one scene built in this process, with the store stub
 * switched to answer paid, and checks both the screen and a fresh read of the save. The paid
 * switch is set only after the scene has loaded. It is cleared in the finally block, so tests run
 * later in the same process find it off again. All purchases run in a single test because the
 * scene's static state lasts as long as the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The paid side of every purchase, which only a test's own call may switch on: the launcher's scene
/// is built once in this process (the scripts' static state lives as long as the app) and the
/// purchases are made in turn.
/// </summary>
public class PaidPurchaseTests : InProcessTest
{
    TouchScreen m_Touch;

    /// <summary>
    /// Splits the script on ';' and each command on spaces, runs them in order on the shared touch
    /// screen, and returns only the screen shown after the last command.
    /// </summary>
    string Do(string commands)
    {
        foreach (string command in commands.Split(';'))
        {
            m_Touch.Run(command.Split(' '));
        }
        return m_Touch.Show();
    }

    /// <summary>
    /// What a relaunch reads back: which skins and which levels of each weapon are unlocked.
    /// </summary>
    static string Unlocked()
    {
        // Builds fresh data objects from the save, as a relaunch would. It packs the result as one
        // group of 0/1 digits for the skin items, then one group for each weapon with one digit
        // per level. For example, "101000 10000 … 00001" means skins 1 and 3, the first weapon's
        // first level and the last weapon's last level are unlocked.
        var skins = new SkinDatas();
        skins.LoadData(6);
        var weapons = new WeaponDatas { Weapons = new List<WeaponData>() };
        weapons.LoadData(GameData.Instance.WeaponInfors);
        string Flags(IEnumerable<bool> flags) => string.Concat(flags.Select(f => f ? '1' : '0'));
        return Flags(skins.Items.Select(s => s.IsUnlock)) + " " + string.Join(" ", weapons.Weapons.Select(w => Flags(w.Levels.Select(l => l.IsUnlock))));
    }

    [Fact]
    public void PaidPurchasesGrantWhatEachSells()
    {
        // With IsFirstPlay at 0 the launch opens the menu, which the script below taps through.
        PlayerPrefs.SetInt("IsFirstPlay", 0);
        var scene = new Scene(Path.Combine(AppContext.BaseDirectory, "data"));
        scene.Load();
        m_Touch = new TouchScreen(scene);
        UnityPurchasing.AnswersPaid = true;
        try
        {
            Do("wait 1;tap ButtonPlay;wait 0.2;tap ButtonIap;wait 0.2");
            // The first store item pays 250 diamonds, both on screen and in the static total.
            Assert.Contains("TxtTotalDiamond \"250\"", Do("tap IapItem(Clone)/ButtonBuy;tap IapPage/ButtonClose"));
            Assert.Equal(250, GameData.TotalDiamond);

            Assert.True(IronSource.Agent.IsBannerShown);
            // The banner is up before the tap; remove-ads must save RMS as 1, hide the banner and
            // disable its own button.
            string screen = Do("tap ButtonRemoveAds");
            Assert.Equal(1, PlayerPrefs.GetInt("RMS"));
            Assert.False(IronSource.Agent.IsBannerShown);
            Assert.Contains("ButtonRemoveAds [button, disabled]", screen);

            screen = Do("tap TabSkin;wait 0.2;tap SkinItem(Clone)/ButtonBuy");
            Assert.Contains("wears matna_2,ao_2,vaykho_2,non_2\nCanvas/SkinPage/Content/SkinItem(Clone)/ButtonUse [button]", screen);
            // A weapon bought through the store must not open the unlock popup; in the save this
            // adds the last digit of the last weapon group.
            screen = Do("tap SkinPage/ButtonBack;tap TabWeapon;wait 0.5;tap WeaponItem(Clone)#19;wait 2;tap ButtonIap;wait 0.2");
            Assert.DoesNotContain("PopupUnlock", screen);
            Assert.Equal("101000 10000 00000 00000 00001", Unlocked());

            screen = Do("tap WeaponPage/ButtonBack;wait 0.2");
            Assert.Contains("OptionPage/PromoPack/TxtPrice", screen);
            PromoPack promo = UiManager.Instance.PromoPack;
            // The expected save states are looked up by pack number, not by the buying order 0, 1,
            // 3, 2.
            string[] after = { "111000 10001 00000 00000 00001", "111100 10001 00001 00001 00001", "111111 11111 11111 11101 11111", "111100 11111 11111 11101 11111" };
            foreach (int pack in new[] { 0, 1, 3, 2 })
            {
                // The group and CurIndex are both set so that ButtonBuyPromo buys this pack; a
                // paid buy closes the promo panel.
                promo.ShowGroup(pack);
                promo.CurIndex = pack;
                Assert.DoesNotContain("OptionPage/PromoPack", Do("tap ButtonBuyPromo"));
                Assert.Equal(after[pack], Unlocked());
            }
            Assert.All(GameData.Instance.PromoDatas.Items, p => Assert.True(p.IsUnlock));
            Assert.Equal(5, Regex.Matches(Do("tap TabSkin;wait 0.2"), "SkinItem\\(Clone\\)/ButtonUse").Count);
        }
        finally
        {
            UnityPurchasing.AnswersPaid = false;
        }
    }
}
