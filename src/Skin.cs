/*
 * Updates one skin tile in the shop: whether it is the skin in use, whether it is owned, and its
 * price if it is not. The tile's fourth ancestor decides between sky and tunnel data. Its sibling
 * index picks the entry in the unlocked and price arrays that SkinManager fills, so refreshUI
 * should run after SkinManager has loaded them.
 */
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class Skin : MonoBehaviour
{
    public static Skin instance;

    private Image priceImage;

    private Text priceText;

    private Text ownOrNot;

    private Image currentUsingImg;

    void Awake()
    {
        instance = this;
        // Each lookup uses a fixed child path under "GoldBG", so renaming those children breaks
        // Awake.
        priceImage = transform.Find("GoldBG/CostTip/SHUIJI").GetComponent<Image>();
        priceText = transform.Find("GoldBG/CostTip/Text").GetComponent<Text>();
        ownOrNot = transform.Find("GoldBG/ownCount").GetComponent<Text>();
        currentUsingImg = transform.Find("GoldBG/currentUsed").GetComponent<Image>();
    }

    public void refreshUI()
    {
        string hasOwn = LanguageManager.HasOwn, hasNotOwn = LanguageManager.HasNotOwn;
        // Any ancestor name other than "SkySkin" falls through to the tunnel branch.
        if (transform.parent.parent.parent.parent.name == "SkySkin")
        {
            // The tile's GameObject name has to match the stored skin id for the in-use mark to
            // show; with none stored, the first skin is the one in use (SkinManager).
            if (PlayerPrefs.GetString(Constants.SKY_SKIN, Constants.sky_skin_ids[0]) == name)
            {
                currentUsingImg.enabled = true;
            }
            else
            {
                currentUsingImg.enabled = false;
            }
            // The tile order under its parent must match the order of the Constants arrays; for
            // example, the third tile reads index 2.
            if (Constants.sky_skin_unlocked[transform.GetSiblingIndex()] == 1)
            {
                priceImage.enabled = false;
                // An owned skin shows no price: the icon is hidden, the text is emptied, and the
                // ownership label shows LanguageManager.HasOwn.
                priceText.text = string.Empty;
                ownOrNot.text = hasOwn;
            }
            else
            {
                priceText.text = Constants.sky_skin_prices[transform.GetSiblingIndex()].ToString();
                ownOrNot.text = hasNotOwn;
            }
        }
        else
        {
            if (PlayerPrefs.GetString(Constants.TUNNNEL_SKIN, Constants.tunnel_skin_ids[0]) == name)
            {
                currentUsingImg.enabled = true;
            }
            else
            {
                currentUsingImg.enabled = false;
            }
            if (Constants.tunnel_skin_unlocked[transform.GetSiblingIndex()] == 1)
            {
                priceImage.enabled = false;
                priceText.text = string.Empty;
                ownOrNot.text = hasOwn;
            }
            else
            {
                priceText.text = Constants.tunnel_skin_prices[transform.GetSiblingIndex()].ToString();
                ownOrNot.text = hasNotOwn;
            }
        }
    }
}
