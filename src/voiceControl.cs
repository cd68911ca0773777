using UnityEngine;
using UnityEngine.UI;
using VelnoLia;

/// <summary>
/// The HUD's sound switch. A tap turns sound off or on, and the choice is kept.
/// </summary>
public class voiceControl : MonoBehaviour
{
    public void onclick()
    {
        PlayerPrefs.SetInt(SoundManager.SOUND_ON, SoundManager.SoundOn ? 0 : 1);
        refreshUI();
        SoundManager.PlaySfx("ButtonPress");
    }

    /// <summary>
    /// The "Off" mark shows while sound is off.
    /// </summary>
    public void refreshUI()
    {
        transform.Find("Off").GetComponent<Image>().enabled = !SoundManager.SoundOn;
    }
}
