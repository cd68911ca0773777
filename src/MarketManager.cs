/*
 * Removes UI objects according to the "market" string in PlayerPrefs and then removes itself.
 * Update polls every frame: the first frame reads the pref, the next frame acts on it, and the
 * frame after that destroys this GameObject. While the pref is empty it keeps re-reading and never
 * acts.
 */
using VelnoLia;
using UnityEngine;
using UnityEngine.UI;

public class MarketManager : MonoBehaviour
{
    public static MarketManager instance;
    bool AlreadyChecked = false;
    string market = string.Empty;

    void Awake() {
        instance = this;
    }

    void Start() {
    }

    void Update() {
        WaitAndDestroy();
    }

    /// <summary>
    /// Example: "samsung" keeps the share objects but loses MoreGame and About; "telecom" keeps
    /// About but loses the share objects; any other value loses both.
    /// </summary>
    void WaitAndDestroy() {
        if (!AlreadyChecked) {
            if (market == string.Empty) {
                market = PlayerPrefs.GetString("market");
            } else {
                MyDebug.print("Here market is " + market);
                if (!(market.Equals("tencent") || market.Equals("samsung"))) {
                    MyDebug.print(" ready to destroy share");
                    DestroyImmediate(TecentAwakeLoadView.instance.gameObject);
                    DestroyImmediate(GameObject.Find("ShareButton"));
                    DestroyImmediate(GameObject.Find("TBonusTip"));
                }
                if (!market.Equals("telecom")) {
                    MyDebug.print(" ready to destroy more and about");
                    DestroyImmediate(GameObject.Find("MoreGame"));
                    DestroyImmediate(GameObject.Find("AboutView"));
                    DestroyImmediate(GameObject.Find("About"));
                }
                AlreadyChecked = true;
            }
        } else {
            DestroyImmediate(gameObject);
        }
    }

    public void CheckMarketAndMakeAction() {

    }

}
