// The UI half of the scene: a Canvas scaled as UiPool's factor expects, UiManager with its twelve pages and
// the totals bar, the scroll lists with their item prefab as the content's first child, the touch zones,
// notices, the reward icon pool, the debug page and the earlier play menu. Each public handler is wired
// to its button as the inspector did.
using System.Collections.Generic;
using Spine.Unity;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// The canvas node's uniform local scale, set once in BuildUi. Every page, button and label is
    /// created under that node, so each of them inherits this scale through its parent.
    /// </summary>
    const float CanvasScale = 0.0158f;
    /// <summary>
    /// The width of each list item. It is used both for the item's size and for the content offset
    /// in ScrollList. If the offset is not half the width, the first item no longer starts centred.
    /// </summary>
    const float ItemWidth = 300f;

    /// <summary>
    /// BuildUi relies on BuildWorld having already run. BuildGamePage writes into m_ActionPhase,
    /// BuildPromoPack reads m_GameData, and BuildUiPool parents its icon under m_Prefabs. Inside
    /// this method the order of steps also matters, as the later comments explain.
    /// </summary>
    void BuildUi()
    {
        GameObject canvas = UiNode("Canvas", m_Root.transform);
        canvas.transform.localScale = Vector3.one * CanvasScale;
        Canvas = canvas.transform;
        // UiManager goes on the canvas object itself. BuildDebugPage finds it later with
        // canvas.GetComponent<UiManager>(), so it must stay on this node.
        var ui = canvas.AddComponent<UiManager>();
        Transform c = canvas.transform;

        // The home page has only a play button and a character preview. The preview carries both
        // the Spine graphic and SkinObject on one child node.
        ui.HomePage = Page<HomePage>(c, "HomePage");
        Btn(ui.HomePage.transform, "ButtonPlay", ui.HomePage.ButtonPlayClick);
        var character = UiNode("Character", ui.HomePage.transform);
        character.AddComponent<SkeletonGraphic>();
        character.AddComponent<SkinObject>();

        ui.OptionPage = BuildOptionPage(c);
        ui.LevelPage = BuildLevelPage(c);
        ui.GamePage = BuildGamePage(c);
        ui.PopupPage = BuildPopupPage(c);
        ui.WeaponPage = BuildWeaponPage(c);
        ui.SkinPage = BuildSkinPage(c);
        ui.DailyRewardPage = BuildDailyRewardPage(c);
        ui.IapPage = BuildIapPage(c);
        // The promo offer is parented to OptionPage's transform, so it must be built after
        // OptionPage is assigned on the line above.
        ui.PromoPack = BuildPromoPack(ui.OptionPage.transform);
        // The offline reward and level-unlock popups are built inline. Each one is a page node
        // with its labels, an optional picture and two wired buttons.
        ui.OfflineRewardPage = Page<OfflineRewardPage>(c, "OfflineRewardPage");
        ui.OfflineRewardPage.TxtValue1 = Label(ui.OfflineRewardPage.transform, "TxtValue1");
        ui.OfflineRewardPage.TxtValue2 = Label(ui.OfflineRewardPage.transform, "TxtValue2");
        Btn(ui.OfflineRewardPage.transform, "ButtonX1", ui.OfflineRewardPage.ButtonX1Click);
        Btn(ui.OfflineRewardPage.transform, "ButtonX4", ui.OfflineRewardPage.ButtonX4Click);
        ui.PopupNotifyUnlockLevel = Page<PopupNotifyUnlockLevel>(c, "PopupNotifyUnlockLevel");
        ui.PopupNotifyUnlockLevel.ImgPreview = Picture(ui.PopupNotifyUnlockLevel.transform, "ImgPreview", "Preview");
        ui.PopupNotifyUnlockLevel.TxtContent = Label(ui.PopupNotifyUnlockLevel.transform, "TxtContent");
        Btn(ui.PopupNotifyUnlockLevel.transform, "ButtonGet", ui.PopupNotifyUnlockLevel.ButtonGetClick);
        Btn(ui.PopupNotifyUnlockLevel.transform, "ButtonEquip", ui.PopupNotifyUnlockLevel.ButtonEquipClick);

        // The totals bar sits at (0, 280) in canvas units. It has the rock icon at -200, the
        // diamond icon at 100, and the two count labels at -150 and 150, all on one row.
        GameObject totals = UiNode("ObjTotalCoin", c, 0, 280);
        Picture(totals.transform, "IconRock", "Rock", -200, 0);
        Picture(totals.transform, "IconDiamond", "VoSo", 100, 0);
        ui.ObjTotalCoin = totals;
        ui.TxtTotalRock = Label(totals.transform, "TxtTotalRock", "", -150, 0);
        ui.TxtTotalDiamond = Label(totals.transform, "TxtTotalDiamond", "", 150, 0);
        Btn(totals.transform, "ButtonIap", ui.ButtonIapClick);
        // No click handler is passed for ButtonFreeVoSo or ButtonRemoveAds. Each one only gets its
        // own component, plus an Animator for the remove-ads button.
        Btn(totals.transform, "ButtonFreeVoSo").gameObject.AddComponent<ButtonFreeVoSo>();
        GameObject removeAds = Btn(totals.transform, "ButtonRemoveAds").gameObject;
        removeAds.AddComponent<Animator>();
        removeAds.AddComponent<ButtonRemoveAds>();

        // These four calls run last. BuildUiPool looks up the icons inside the totals bar by child
        // name. BuildDebugPage reads DailyRewardPage from the UiManager, so it needs that page
        // already assigned above.
        BuildNotify(c);
        BuildUiPool(c, totals.transform);
        BuildDebugPage(c);
        BuildEarlierMenu(c);
    }

    /// <summary>
    /// Creates a named UI node under the given parent, adds T to it and returns that component.
    /// Callers reach the node through the component's transform or gameObject.
    /// </summary>
    static T Page<T>(Transform canvas, string name) where T : Component
    {
        return UiNode(name, canvas).AddComponent<T>();
    }

    /// <summary>
    /// The loadout page: a Spine character preview, the weapon picture, the power label, the three
    /// tabs and the back button.
    /// </summary>
    OptionPage BuildOptionPage(Transform canvas)
    {
        var page = Page<OptionPage>(canvas, "OptionPage");
        page.Ani = UiNode("Character", page.transform).AddComponent<SkeletonGraphic>();
        page.ImgWeapon = Picture(page.transform, "ImgWeapon", "Weapon");
        page.TxtPower = Label(page.transform, "TxtPower");
        Btn(page.transform, "TabWeapon", page.TabWeaponClick);
        Btn(page.transform, "TabPlay", page.TabPlayClick);
        Btn(page.transform, "TabSkin", page.TabSkinClick);
        Btn(page.transform, "ButtonBack", page.ButtonBackClick);
        return page;
    }

    /// <summary>
    /// A snapping list: the scroll takes the drags, its content lays the items side by side, and the
    /// item prefab is the content's first child; the first item starts centred.
    /// </summary>
    static MyScroll1 ScrollList(Transform page, GameObject item)
    {
        GameObject scroll = UiNode("MyScroll1", page);
        var list = scroll.AddComponent<MyScroll1>();
        // Items starts empty, and no item is added to it here.
        list.Items = new List<RectTransform>();
        list.UseRealIndex = true;
        list.MoveSpeed = 300;
        // The content is shifted left by ItemWidth / 2, which is -150 with the current width.
        GameObject content = UiNode("Content", scroll.transform, -ItemWidth / 2, 0);
        content.AddComponent<HorizontalLayoutGroup>();
        content.AddComponent<ContentSizeFitter>();
        // Passing false to SetParent keeps the item's local values, so it takes on the content's
        // space. As the content's first child, it is the item the docstring calls the prefab.
        item.transform.SetParent(content.transform, false);
        ((RectTransform)item.transform).sizeDelta = new Vector2(ItemWidth, 400);
        return list;
    }

    /// <summary>
    /// Gives a list item its two named references: the scroll's transform as the root and the inner
    /// group node. Set addresses these members by string, so their names must match the item
    /// class's members.
    /// </summary>
    static void ScrollItem(BaseScrollItemUi item, MyScroll1 scroll, Transform group)
    {
        Set(item, "_rectTransformRoot", scroll.transform);
        Set(item, "_group", group);
    }

    /// <summary>
    /// The level list. The item has an image, a button and LevelItemUi. Its labels go under a
    /// "Child" node, which is later handed to the item as its group.
    /// </summary>
    LevelPage BuildLevelPage(Transform canvas)
    {
        var page = Page<LevelPage>(canvas, "LevelPage");
        GameObject item = UiNode("LevelItem", page.transform);
        item.AddComponent<Image>().sprite = new Sprite("LevelItem");
        item.AddComponent<Button>();
        var level = item.AddComponent<LevelItemUi>();
        GameObject child = UiNode("Child", item.transform);
        Set(level, "_txtLevel", Label(child.transform, "TxtLevel"));
        Set(level, "_txtLableLevel", Label(child.transform, "TxtLabelLevel", "Level"));
        // Mid grey at full alpha. This is the colour handed to the item as its locked colour.
        Set(level, "_lockColor", new Color(0.5f, 0.5f, 0.5f, 1f));
        // This call must come before ScrollItem, because it creates page.MyScroll1 and moves the
        // item under the scroll's content.
        page.MyScroll1 = ScrollList(page.transform, item);
        ScrollItem(level, page.MyScroll1, child.transform);
        page.LevelPrefab = item;
        page.Levels = new List<LevelItemUi>();
        page.ObjSelect = Picture(page.transform, "ObjSelect", "Marker").transform;

        // The settings popup lives inside LevelPage. It is opened and closed without any page
        // code: the open and close buttons each carry an extra persistent SetActive listener next
        // to their handler.
        var setting = UiNode("PopupSetting", page.transform).AddComponent<PopupSetting>();
        Btn(setting.transform, "ButtonRate", setting.ButtonRateClick);
        Btn(setting.transform, "ButtonRestore", setting.ButtonRestoreClick);
        Btn(setting.transform, "ButtonLeaderboard", setting.ButtonLeaderboardClick);
        Btn(setting.transform, "ButtonAchievement", setting.ButtonAchievementClick);
        Btn(setting.transform, "ButtonFacebook", setting.ButtonFacebookClick);
        var close = Btn(setting.transform, "ButtonCloseSetting", setting.ButtonCloseClick);
        // The close button runs ButtonCloseClick and also SetActive(false) on the popup.
        UnityEventTools.AddBoolPersistentListener(close.onClick, setting.gameObject.SetActive, false);
        // The popup starts hidden. Only ButtonSetting's SetActive(true) listener shows it again.
        setting.gameObject.SetActive(false);

        var open = Btn(page.transform, "ButtonSetting", page.ButtonSettingClick);
        UnityEventTools.AddBoolPersistentListener(open.onClick, setting.gameObject.SetActive, true);
        Btn(page.transform, "ButtonBack", page.ButtonBackClick);
        return page;
    }

    /// <summary>
    /// The in-game page. The wave notice node is handed to the page through its Animator and starts
    /// inactive.
    /// </summary>
    GamePage BuildGamePage(Transform canvas)
    {
        var page = Page<GamePage>(canvas, "GamePage");
        Transform p = page.transform;
        page.TxtLevel = Label(p, "TxtLevel");
        page.TextWave = Label(p, "TextWave");
        GameObject notice = UiNode("WaveNotify", p);
        page.TxtWave2 = Label(notice.transform, "TxtWave2");
        Set(page, "_ani", notice.AddComponent<Animator>());
        notice.SetActive(false);
        page.ScoreGroup = UiNode("ScoreGroup", p);
        page.TxtScore = Label(page.ScoreGroup.transform, "TxtScore");
        page.TxtDiamond = Label(page.ScoreGroup.transform, "TxtDiamond");
        // The diamond icon sits inside the score group at (200, 250) and is kept as the page's
        // DiamondTransform.
        page.DiamondTransform = Picture(page.ScoreGroup.transform, "IconDiamond", "VoSo", 200, 250).transform;
        Btn(p, "ButtonPause", page.ButtonPauseClick);
        TouchZone(p, "MoveBack", TouchHandler.TouchActionType.MoveBack);
        TouchZone(p, "MoveForward", TouchHandler.TouchActionType.MoveForward);
        TouchZone(p, "Aim", TouchHandler.TouchActionType.Aim);
        var progress = UiNode("WaveProgress", p).AddComponent<WaveProgress>();
        progress.ImgProgress = Picture(progress.transform, "ImgProgress", "Progress");
        // The wave progress bar is created here but handed to ActionPhase. For that reason
        // m_ActionPhase must exist before the UI is built.
        m_ActionPhase.WaveProgress = progress;
        return page;
    }

    /// <summary>
    /// A touch zone is a bare UI node with a TouchHandler, and its ActionType decides what the zone
    /// does.
    /// </summary>
    static void TouchZone(Transform page, string name, TouchHandler.TouchActionType action)
    {
        UiNode(name, page).AddComponent<TouchHandler>().ActionType = action;
    }

    /// <summary>
    /// The pop-up page has four panels: Pause, Gameover, Revive and Complete. The names ButtonMenu
    /// and ButtonReplay recur under several panels, and every copy calls the same page handler.
    /// </summary>
    PopupPage BuildPopupPage(Transform canvas)
    {
        var page = Page<PopupPage>(canvas, "PopupPage");
        Transform p = page.transform;
        page.Pause = UiNode("Pause", p);
        Btn(page.Pause.transform, "ButtonResume", page.ButtonResumeClick);
        Btn(page.Pause.transform, "ButtonMenu", page.ButtonMenuClick);
        Btn(page.Pause.transform, "ButtonReplay", page.ButtonReplayClick);
        page.Gameover = UiNode("Gameover", p);
        Btn(page.Gameover.transform, "ButtonMenu", page.ButtonMenuClick);
        Btn(page.Gameover.transform, "ButtonReplay", page.ButtonReplayClick);
        page.Revive = UiNode("Revive", p);
        page.TxtCountDown = Label(page.Revive.transform, "TxtCountDown");
        Btn(page.Revive.transform, "ButtonRevive", page.ButtonReviveClick);
        Btn(page.Revive.transform, "ButtonNoThanks", page.ButtonNoThankClick);
        page.Complete = UiNode("Complete", p);
        Btn(page.Complete.transform, "ButtonMenu", page.ButtonMenuClick);
        Btn(page.Complete.transform, "ButtonReplay", page.ButtonReplayClick);
        Btn(page.Complete.transform, "ButtonNext", page.ButtonNextClick);
        // Score and diamond labels sit in a fifth group that is separate from the four panels.
        page.InforGroup = UiNode("InforGroup", p);
        page.TxtScore = Label(page.InforGroup.transform, "TxtScore");
        page.TxtDiamond = Label(page.InforGroup.transform, "TxtDiamond");
        return page;
    }

    WeaponPage BuildWeaponPage(Transform canvas)
    {
        var page = Page<WeaponPage>(canvas, "WeaponPage");
        Transform p = page.transform;
        GameObject item = UiNode("WeaponItem", p);
        var weapon = item.AddComponent<WeaponItemUi>();
        var button = item.AddComponent<Button>();
        // The item's own Button calls OnWeaponItemClick through a persistent listener. It is
        // therefore wired on the prefab, not per instance.
        UnityEventTools.AddPersistentListener(button.onClick, weapon.OnWeaponItemClick);
        GameObject group = UiNode("Group", item.transform);
        // ImgState starts with the lock sprite. The item also keeps the unlocked, locked and
        // selected sprites it can switch between.
        weapon.Icon = Picture(group.transform, "Icon", "Weapon");
        weapon.ImgState = Picture(group.transform, "ImgState", "Lock");
        weapon.UnlockedSprite = new Sprite("Unlocked");
        weapon.LockSprite = new Sprite("Lock");
        weapon.SelectedSprite = new Sprite("Selected");
        page.MyScroll1 = ScrollList(p, item);
        ScrollItem(weapon, page.MyScroll1, group.transform);
        page.WeaponItemPrefab = item;
        page.Items = new List<WeaponItemUi>();
        page.TxtWeaponName = Label(p, "TxtWeaponName");
        page.TxtWeaponPrice = Label(p, "TxtWeaponPrice");
        Btn(p, "ButtonBack", page.ButtonBackClick);

        // The unlock popup has five purchase buttons, each with its own price or requirement
        // label. Only ButtonRock and ButtonClose are given handlers here.
        page.PopupUnlock = UiNode("PopupUnlock", p);
        Transform popup = page.PopupUnlock.transform;
        page.ButtonRock = Btn(popup, "ButtonRock", page.ButtonUnlockClick).gameObject;
        page.TxtPrice = Label(page.ButtonRock.transform, "TxtPrice");
        page.ButtonDiamond = Btn(popup, "ButtonDiamond").gameObject;
        page.TxtDiamondPrice = Label(page.ButtonDiamond.transform, "TxtDiamondPrice");
        page.ButtonReward = Btn(popup, "ButtonReward").gameObject;
        page.TxtCurRewardValue = Label(page.ButtonReward.transform, "TxtCurRewardValue");
        page.ButtonIap = Btn(popup, "ButtonIap").gameObject;
        page.TxtIapPrice = Label(page.ButtonIap.transform, "TxtIapPrice");
        page.ButtonLevelUnlock = Btn(popup, "ButtonLevelUnlock").gameObject;
        page.TxtRequireLevel = Label(page.ButtonLevelUnlock.transform, "TxtRequireLevel");
        Btn(popup, "ButtonClose", page.ClosePopupUnlock);
        return page;
    }

    /// <summary>
    /// The skin page is not a snapping list. The item sits directly in a horizontally laid-out
    /// content node, gets the same 300 by 400 size as the list items, and is kept as
    /// SkinItemPrefab.
    /// </summary>
    SkinPage BuildSkinPage(Transform canvas)
    {
        var page = Page<SkinPage>(canvas, "SkinPage");
        GameObject content = UiNode("Content", page.transform);
        content.AddComponent<HorizontalLayoutGroup>();
        GameObject item = UiNode("SkinItem", content.transform);
        ((RectTransform)item.transform).sizeDelta = new Vector2(ItemWidth, 400);
        var skin = item.AddComponent<SkinItem>();
        item.AddComponent<Outline>();
        skin.Ani = UiNode("Character", item.transform).AddComponent<SkeletonGraphic>();
        // Buy, use, diamond and reward buttons are created without handlers. The item keeps their
        // GameObjects, plus the price labels under the buy, diamond and reward buttons.
        skin.ButtonBuy = Btn(item.transform, "ButtonBuy").gameObject;
        skin.TxtPrice = Label(skin.ButtonBuy.transform, "TxtPrice");
        skin.ButtonUse = Btn(item.transform, "ButtonUse").gameObject;
        skin.ButtonDiamond = Btn(item.transform, "ButtonDiamond").gameObject;
        skin.TxtDiamondValue = Label(skin.ButtonDiamond.transform, "TxtDiamondValue");
        skin.ButtonReward = Btn(item.transform, "ButtonReward").gameObject;
        skin.TxtReward = Label(skin.ButtonReward.transform, "TxtReward");
        page.SkinItemPrefab = item;
        Btn(page.transform, "ButtonBack", page.ButtonBackClick);
        return page;
    }

    static DailyRewardPage BuildDailyRewardPage(Transform canvas)
    {
        var page = Page<DailyRewardPage>(canvas, "DailyRewardPage");
        Transform p = page.transform;
        page.TxtValue = Label(p, "TxtValue");
        page.ButtonGet = Btn(p, "ButtonGet", page.ButtonGetClick).gameObject;
        page.ButtonDone = Btn(p, "ButtonDone", page.ButtonDoneClick).gameObject;
        // The x2 bonus button is kept on the page but gets no handler here.
        page.ButtonX2Bonus = Btn(p, "ButtonX2Bonus").gameObject;
        page.CoinGroup = UiNode("CoinGroup", p);
        page.TxtCoinValue = Label(page.CoinGroup.transform, "TxtCoinValue");
        page.DiamondGroup = UiNode("DiamondGroup", p);
        page.TxtDiamondValue = Label(page.DiamondGroup.transform, "TxtDiamondValue");
        // Seven rewards in day order. For example, Days[2] is the third day: 5 diamonds. Coins and
        // diamonds alternate unevenly across the week.
        page.Days = new List<DailyRewardInfor>
        {
            new DailyRewardInfor { Type = DailyRewardType.Coin, Value = 100 },
            new DailyRewardInfor { Type = DailyRewardType.Coin, Value = 200 },
            new DailyRewardInfor { Type = DailyRewardType.Diamond, Value = 5 },
            new DailyRewardInfor { Type = DailyRewardType.Coin, Value = 300 },
            new DailyRewardInfor { Type = DailyRewardType.Diamond, Value = 10 },
            new DailyRewardInfor { Type = DailyRewardType.Coin, Value = 500 },
            new DailyRewardInfor { Type = DailyRewardType.Diamond, Value = 20 }
        };
        return page;
    }

    /// <summary>
    /// The purchase page has one item prefab inside a laid-out content node. Its buy button is kept
    /// as a Button rather than a GameObject.
    /// </summary>
    static IapPage BuildIapPage(Transform canvas)
    {
        var page = Page<IapPage>(canvas, "IapPage");
        GameObject content = UiNode("Content", page.transform);
        content.AddComponent<HorizontalLayoutGroup>();
        GameObject item = UiNode("IapItem", content.transform);
        var pack = item.AddComponent<IapItemUi>();
        pack.TxtPrice = Label(item.transform, "TxtPrice");
        pack.TxtValue = Label(item.transform, "TxtValue");
        pack.TxtName = Label(item.transform, "TxtName");
        pack.ImgIcon = Picture(item.transform, "ImgIcon", "Pack");
        pack.ButtonBuy = Btn(item.transform, "ButtonBuy");
        page.ItemPrefab = item;
        Btn(page.transform, "ButtonClose", page.ButtonCloseClick);
        return page;
    }

    PromoPack BuildPromoPack(Transform loadout)
    {
        // The offer sits on the loadout page and goes with it.
        var promo = Page<PromoPack>(loadout, "PromoPack");
        // There are four pack pictures, named Pack1 to Pack4 with sprites PromoPack1 to
        // PromoPack4. The loop's 1-based names match Group indices 0 to 3.
        promo.Group = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            promo.Group.Add(Picture(promo.transform, "Pack" + (i + 1), "PromoPack" + (i + 1)).gameObject);
        }
        // Only the fourth pack, Group[3], shows weapons. It gets one slot for every weapon level
        // whose IsReady is true, counted across all weapons. For example, three weapons with two
        // ready levels each give six slots.
        var weapons = promo.Group[3].AddComponent<WeaponGroupPromoPack>();
        foreach (WeaponInfor weapon in m_GameData.WeaponInfors.Weapons)
        {
            foreach (WeaponUpdataInfor level in weapon.UpdataInfors)
            {
                if (level.IsReady)
                {
                    Picture(UiNode("Slot", weapons.transform).transform, "Icon", "Weapon");
                }
            }
        }
        promo.TxtPrice = Label(promo.transform, "TxtPrice");
        Btn(promo.transform, "ButtonBuyPromo", promo.PromoPackClick);
        Btn(promo.transform, "ButtonClosePromo", promo.ButtonCloseClick);
        return promo;
    }

    /// <summary>
    /// Notices have a text group driven by its Animator, and a separate group whose label is fixed
    /// at "+10".
    /// </summary>
    static void BuildNotify(Transform canvas)
    {
        var notify = UiNode("NotifyManager", canvas).AddComponent<NotifyManager>();
        notify.Group = UiNode("Group", notify.transform);
        notify.TxtContent = Label(notify.Group.transform, "TxtContent");
        notify.Ani = notify.Group.AddComponent<Animator>();
        notify.VoSoGroup = UiNode("VoSoGroup", notify.transform);
        Label(notify.VoSoGroup.transform, "TxtVoSo", "+10");
    }

    void BuildUiPool(Transform canvas, Transform totals)
    {
        // The pool's fly-to targets are found by child name in the totals bar. Transform.Find
        // returns null if IconRock or IconDiamond is renamed.
        var pool = UiNode("UiPool", canvas).AddComponent<UiPool>();
        pool.TotalCoinTransform = totals.Find("IconRock");
        pool.TotalDiamondTransform = totals.Find("IconDiamond");
        // The flying icon is a prefab under m_Prefabs, not under the canvas. It carries an Image
        // and AutoRotate, and the pool also keeps the rock and VoSo sprites for it.
        pool.VoSo = UiNode("VoSo", m_Prefabs);
        pool.VoSo.AddComponent<Image>();
        pool.VoSo.AddComponent<AutoRotate>();
        pool.SpriteRock = new Sprite("Rock");
        pool.SpriteVoSo = new Sprite("VoSo");
    }

    /// <summary>
    /// The debug page: show and hide buttons with no handlers here, plus a group of buttons that
    /// each call one debug action.
    /// </summary>
    static void BuildDebugPage(Transform canvas)
    {
        var debug = UiNode("DebugPage", canvas).AddComponent<DebugPage>();
        debug.ButtonShowDebug = Btn(debug.transform, "ButtonShowDebug").gameObject;
        debug.ButtonHideDebug = Btn(debug.transform, "ButtonHideDebug").gameObject;
        debug.Group = UiNode("Group", debug.transform);
        Transform g = debug.Group.transform;
        Btn(g, "ButtonResetAll", debug.ButtonResetAllClick);
        // The debug call fills the coin group; the button also opens the page.
        Btn(g, "ButtonShowDailyReward", canvas.GetComponent<UiManager>().DailyRewardPage.Show, debug.ShowDailyReward);
        Btn(g, "ButtonShowOfflineReward", debug.ShowOfflineReward);
        Btn(g, "ButtonShowGameover", debug.ShowGameover);
        Btn(g, "ButtonShowComplete", debug.ShowComplete);
        Btn(g, "ButtonAdd1000Rock", debug.Add1000Rock);
        Btn(g, "ButtonAdd1000Diamond", debug.Add1000Diamond);
        Btn(g, "ButtonUnlockAllLevel", debug.UnlockAllLevel);
        Btn(g, "ButtonBatTu", debug.SetBatTu);
        // The hide button is moved into the group after it is created. As a child it then follows
        // the group's active state.
        debug.ButtonHideDebug.transform.SetParent(g, false);
    }

    /// <summary>
    /// The earlier menu has one play button per weapon, in Weapons order and named like
    /// "PlaySpear". It has one level button per level, from "WeaponLevel1" to "WeaponLevel" +
    /// MaxLevel, and an action menu with only a home button.
    /// </summary>
    static void BuildEarlierMenu(Transform canvas)
    {
        var main = UiNode("MainMenu", canvas).AddComponent<MainMenu>();
        var play = new List<Button>();
        foreach (BulletType weapon in Weapons)
        {
            play.Add(Btn(main.transform, "Play" + weapon));
        }
        main.PlayButton = play.ToArray();
        var levels = new List<Button>();
        for (int i = 0; i < GlobalInfo.MaxLevel; i++)
        {
            levels.Add(Btn(main.transform, "WeaponLevel" + (i + 1)));
        }
        main.WeaponButton = levels.ToArray();
        var action = UiNode("ActionMenu", canvas).AddComponent<ActionMenu>();
        action.HomeButton = Btn(action.transform, "ButtonHome");
    }
}
