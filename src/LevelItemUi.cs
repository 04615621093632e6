/*
 * One level button in the level scroll. Init stores the zero-based index and shows it one-based.
 * UpdateState colours both labels white or the lock colour from the first mode's open flag and
 * returns that flag. A click hands the item to LevelPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItemUi : BaseScrollItemUi
{
    [SerializeField]
    private Text _txtLevel;
    [SerializeField]
    private Text _txtLableLevel;
    [SerializeField]
    private int _levelIndex;
    [SerializeField]
    private Color _lockColor = Color.white;

    public override void Awake()
    {
        base.Awake();
        GetComponent<Button>().onClick.AddListener(OnClickLevel);
    }

    public void Init(int level)
    {
        _levelIndex = level;
        _txtLevel.text = (level + 1).ToString();
    }

    public bool UpdateState()
    {
        // Reads mode 0 only, so _levelIndex must be within its Levels list.
        LevelPlayInfor infor = GameData.Instance.LevelPlayData.Modes[0].Levels[_levelIndex];
        if (infor.IsOpen)
        {
            SetUnlocked();
        }
        else
        {
            SetLocked();
        }
        return infor.IsOpen;
    }

    public void OnClickLevel()
    {
        UiManager.Instance.LevelPage.OnLevelClick(this);
    }

    public void SetUnlocked()
    {
        _txtLevel.color = Color.white;
        _txtLableLevel.color = Color.white;
    }

    public void SetLocked()
    {
        _txtLevel.color = _lockColor;
        _txtLableLevel.color = _lockColor;
    }

    public void SetSelected()
    {
    }

    public void SetNormal()
    {
    }
}
