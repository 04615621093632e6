/*
 * Hides this menu at start; the home button switches back to the main menu and stops the running
 * game.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AFramework;

public class ActionMenu : SingletonUI<ActionMenu> {
	public Button HomeButton;
	void Start () {
		HomeButton.onClick.AddListener(() =>
		{
			gameObject.SetActive(false);
            
            MainMenu.instance.gameObject.SetActive(true);
			ActionPhase.instance.StopGame();
		});
		instance.gameObject.SetActive(false);
	}
}
