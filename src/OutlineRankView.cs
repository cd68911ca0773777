/*
 * Shows the top endless-level distances in a list of Text rows and asks BmobManager for the
 * player's own place. The panel is hidden and revealed through alpha and raycast blocking, not
 * deactivation. The rows are filled only when the list request calls back.
 */
using UnityEngine;
using UnityEngine.UI;
using VelnoLia;
using AssemblyCSharp.ToTheFuture.Scripts;

/// <summary>
/// The main menu's leaderboard: the best endless distances and the player's own place.
/// </summary>
public class OutlineRankView : MonoBehaviour
{
    public static OutlineRankView instance;

    public Text YourRankText;

    Text[] rows;

    void Awake()
    {
        instance = this;
        YourRankText = transform.Find("YourRankText").GetComponent<Text>();
        // Rows come in hierarchy order, one line per child Text, and the list never shows more
        // entries than this count.
        rows = transform.Find("List").GetComponentsInChildren<Text>();
        SetShown(false);
    }

    public void Show()
    {
        SetShown(true);
        YourRankText.text = LanguageManager.being_geting;
        string key = Constants.classic_bmob_keys[3];
        BmobManager.GetRankList(key, () =>
        {
            for (int i = 0; i < rows.Length; i++)
            {
                // Rows past the fetched entries are cleared, so with 3 entries and 10 rows, rows 4
                // to 10 go blank. A record of 123.2 shows as 124 plus the unit.
                rows[i].text = i < BmobManager.RankList.Count
                    ? (i + 1) + ". " + BmobManager.RankList[i].user_id + "  " + Mathf.CeilToInt(BmobManager.RankList[i].endless_level_record) + LanguageManager.Meter
                    : string.Empty;
            }
        });
        BmobManager.GetRank(key, 0, () => { });
    }

    public void Hide()
    {
        SoundManager.PlaySfx("ButtonPress");
        SetShown(false);
    }

    /// <summary>
    /// BmobManager writes the player's rank only while this Image is not transparent.
    /// </summary>
    void SetShown(bool shown)
    {
        Color c = GetComponent<Image>().color;
        GetComponent<Image>().color = new Color(c.r, c.g, c.b, shown ? 1f : 0f);
        GetComponent<CanvasGroup>().alpha = shown ? 1f : 0f;
        GetComponent<CanvasGroup>().blocksRaycasts = shown;
    }
}
