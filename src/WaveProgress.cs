/*
 * Shows a progress value as ImgProgress's fill amount, which Unity clamps to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveProgress : MonoBehaviour
{
    public Image ImgProgress;
    public void UpdateProgress(float value)
    {
        ImgProgress.fillAmount = value;
    }
}
