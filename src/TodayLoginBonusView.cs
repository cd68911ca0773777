/*
 * Grants a crystal bonus at most once per local calendar day, keyed by a day string stored in
 * PlayerPrefs, then shows a panel saying how much was granted. Show does both the check and the
 * grant, so callers only need to call Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VelnoLia;

/// <summary>
/// Once a day the game grants a crystal bonus and shows what was granted.
/// </summary>
public class TodayLoginBonusView : MonoBehaviour
{
    public static TodayLoginBonusView instance;

    public const string LAST_BONUS_DAY = "last_login_bonus_day";

    public int bonus = 50;

    CanvasGroup group;

    void Awake()
    {
        instance = this;
        group = GetComponent<CanvasGroup>();
        group.alpha = 0;
        group.blocksRaycasts = false;
    }

    static string Today
    {
        get { return DateTime.Now.ToString("yyyy-MM-dd"); }
    }

    /// <summary>
    /// True until today's bonus has been taken.
    /// </summary>
    public bool CheckWhetherCanGetBonus()
    {
        // Only inequality is checked, so any stored day other than today, earlier or later, or no
        // stored day at all, allows the bonus.
        return PlayerPrefs.GetString(LAST_BONUS_DAY) != Today;
    }

    public void Show()
    {
        if (!CheckWhetherCanGetBonus())
        {
            return;
        }
        PlayerPrefs.SetString(LAST_BONUS_DAY, Today);
        PlayerPrefs.SetInt("crystal", PlayerPrefs.GetInt("crystal") + bonus);
        transform.Find("Panel/Text").GetComponent<Text>().text = string.Format(LanguageManager.gain_crystal, bonus);
        group.alpha = 1;
        group.blocksRaycasts = true;
    }

    public void Hide()
    {
        SoundManager.PlaySfx("ButtonPress");
        group.alpha = 0;
        group.blocksRaycasts = false;
    }
}
