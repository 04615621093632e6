/*
 * Level select page. On Start it fills a container with one LevelItemUi per map level, numbers
 * them, marks locked ones and hands the container to MyScroll1. It also places a selection marker
 * on the last open level of the leading run. Clicking an off-centre level scrolls to it; clicking
 * the centred open level starts it, half the time after an interstitial. While the scroll moves,
 * item rects are updated, and a sound and vibration mark each change of centred item.
 */
using System.Collections;
using System.Collections.Generic;
using AFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelPage : PageBase
{
    public static LevelPage Instance;

    public Transform ObjSelect;
    public GameObject LevelPrefab;
    public List<LevelItemUi> Levels;

    public int CurWeaponIndex = -1;

    private bool _isInited;

    /// <summary>
    /// Static flag set elsewhere to request a refresh on the next enable after Start has run.
    /// </summary>
    public static bool IsNeedUpdate;

    public MyScroll1 MyScroll1;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        if (_isInited && IsNeedUpdate)
            UpdateInfors();
    }

    void Start()
    {
        MyScroll1.OnChange += UpdateItemsSize;
        InitLevelItem();
        UpdateInfors();
        MyScroll1.InitItem(LevelPrefab.transform.parent);
        _isInited = true;
    }

    private void InitLevelItem()
    {
        Transform itemContainer = LevelPrefab.transform.parent;
        int totalItem = MapManager.Instance.Levels.Count;
        // Adds only the missing items. If the container already has as many children as levels or
        // more, none are added, and every child is still initialised.
        int maxItemShow = totalItem - itemContainer.childCount;
        for (int i = 0; i < maxItemShow; i++)
        {
            Instantiate(LevelPrefab, itemContainer);
        }

        int levelIndex = 0;
        foreach (Transform trans in itemContainer)
        {
            LevelItemUi item = trans.GetComponent<LevelItemUi>();
            item.Init(levelIndex++);
            Levels.Add(item);
        }
        UpdateInfors();
        StartCoroutine(DelayUpdateItemSize());
    }

    /// <summary>
    /// Waits one frame so layout sizes the items before their rects are updated. It waits another
    /// frame before disabling the ContentSizeFitter so the content stops resizing afterwards.
    /// </summary>
    IEnumerator DelayUpdateItemSize()
    {
        yield return new WaitForEndOfFrame();
        UpdateItemsSize();
        yield return new WaitForEndOfFrame();
        LevelPrefab.transform.parent.GetComponent<ContentSizeFitter>().enabled = false;
    }

    void UpdateInfors()
    {
        // The marker goes on the last open level of the leading run. For example, open, open,
        // locked, open gives index 1.
        int lastLevelUnlockIndex = -1;
        bool isLeadingRun = true;
        for (int i = 0, length = Levels.Count; i < length; i++)
        {
            if (Levels[i].UpdateState())
            {
                if(isLeadingRun)
                {
                    lastLevelUnlockIndex++;
                }
            }
            else
            {
                isLeadingRun = false;
            }
        }

        ObjSelect.SetParent(Levels[lastLevelUnlockIndex].transform.Find("Child"));
        ObjSelect.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,295);
        ObjSelect.localScale = Vector3.one * 0.3f;
    }

    public void ButtonBackClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        Hide();
        UiManager.Instance.OptionPage.Show();
    }

    public void OnLevelClick(LevelItemUi levelItem)
    {
        int levelIndex = levelItem.transform.GetSiblingIndex();
        // A click on an item other than the current index only scrolls it into focus. The level
        // starts on a click while it is current and open.
        if(levelIndex != MyScroll1.CurIndex)
        {
            MyScroll1.FocusIndex(levelIndex);
        }
        else if (GameData.Instance.GetLevelPlayData(levelIndex).IsOpen)
        {
            // Random.Range with ints excludes 100, so values 0 to 49, half of all outcomes, show
            // an interstitial first and start the game in its callback.
            if (Random.Range(0, 100) < 50)
            {
                
                SingletonMono<AdsManager>.instance.ShowInterstitial(() =>
                {
                    StartGame(levelIndex);
                });
            }
            else
            {
                StartGame(levelIndex);
            }
            
        }
    }

    private void StartGame(int levelIndex)
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        GameController.Instance.CurLevelPlay = levelIndex;
        Hide();
        GameController.Instance.StartGame();
    }

    public void UpdateItemsSize()
    {
        foreach (LevelItemUi level in Levels)
        {
            level.UpdateRectFollowAnchorPosition();
        }

        // The first change from -1 records the index and plays a sound but does not vibrate. Later
        // changes also vibrate.
        if (CurWeaponIndex != MyScroll1.RealIndex)
        {
            if (CurWeaponIndex != -1)
            {
                GameController.Instance.RungDevice();
            }
            CurWeaponIndex = MyScroll1.RealIndex;
            SoundExt.PlaySound(SoundController.Instance.ScrollSnap);
        }
    }

    public void ButtonSettingClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
    }
}
