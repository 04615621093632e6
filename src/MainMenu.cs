/*
 * Alternate menu. Each play button picks a bullet type by its array index, saves it, starts
 * ActionPhase and swaps to the action menu. Each weapon button saves its index as the weapon level
 * and disables itself while the rest stay enabled.
 */
using AFramework;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : SingletonUI<MainMenu>
{
    public Button[] PlayButton;
    public Button[] WeaponButton;

    [HideInInspector]
    public BulletType CurrentSelectWeapon;
    [HideInInspector]
    public int CurrentWeaponLevel;

    void Start()
    {
        for (int i = 0; i < PlayButton.Length; i++)
        {
            // Per-iteration copies so each listener keeps its own index and type instead of the
            // loop variable's final value.
            int index = i;
            BulletType type = (BulletType)i;
            PlayButton[index].onClick.AddListener(() =>
            {
                CurrentSelectWeapon = type;
                GameController.Instance.CurrentSelectWeapon = (int)type;
                SingletonMono<ActionPhase>.instance.StartGame();
                gameObject.SetActive(false);
                SingletonUI<ActionMenu>.instance.gameObject.SetActive(true);
            });
        }

        for (int i = 0; i < WeaponButton.Length; i++)
        {
            int index = i;
            WeaponButton[index].onClick.AddListener(() =>
            {
                CurrentWeaponLevel = index;
                GameController.Instance.CurrentWeaponLevel = index;
                UpdateUI();
            });
        }
        UpdateUI();
    }

    void UpdateUI()
    {
        for (int i = 0; i < WeaponButton.Length; i++)
        {
            WeaponButton[i].interactable = CurrentWeaponLevel != i;
        }
    }
}
