/// <summary>
/// Main menu page whose play button hides it, opens the option page and plays a click sound.
/// </summary>
public class HomePage : PageBase
{
    public void ButtonPlayClick()
    {
        Hide();
        UiManager.Instance.OptionPage.Show();
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
    }
}
