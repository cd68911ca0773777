/*
 * Drives the shop screen: Awake registers a static instance, marks the Items tab as selected and
 * hides the skin and crystal panels. refreshUI reloads the crystal balance and ball counts from
 * PlayerPrefs into cached fields and labels. The confirm handler branches on DetailView's
 * switchBoughtIndex: 1 starts a real-money crystal purchase, 2 unlocks or enters a level, 3 and 4
 * equip or buy a skin, and any other value buys a ball. The PlayerPrefs key "crystal" holds the
 * balance these branches read and write. The tab methods swap the visible panel, tween the tab
 * buttons and record the tab in Constants.current_shop_tab.
 */
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VelnoLia.TunnelRush
{
public class ShopMenu : MenuScreen
{
    /// <summary>
    /// Set in Awake, so the last ShopMenu to wake is the one the purchase code reaches through
    /// instance.currentOpenBallMenu.
    /// </summary>
    public static ShopMenu instance;

    /// <summary>
    /// The selected item. Purchases read its sibling index to pick price and kind, and skins read
    /// its fourth ancestor's name to tell sky from tunnel. The level-unlock, skin and ball paths
    /// dereference it, and it is cleared after a skin equip or a failed skin purchase.
    /// </summary>
    public GameObject currentOpenBallMenu;
    /// <summary>
    /// The panel the tab methods hide before replacing it; it starts as ShopItemPanel, found by a
    /// scene-wide name search.
    /// </summary>
    public GameObject currentOpenShopMenu;

    Text crystalText;
    Text acceText;
    Text boomText;
    Text reduText;
    Text spriText;
    Text moveText;

    Button ButtonItems;
    /// <summary>
    /// Baseline scale shared by all three tab buttons, read from ButtonSkin; the selected button is
    /// shown at 1.1 times this.
    /// </summary>
    Vector3 ButtonItemsOriScale;
    Button ButtonSkin;
    Button ButtonCrystal;

    /// <summary>
    /// Cached by refreshUI. The ball purchase checks and charges against these copies rather than
    /// fresh PlayerPrefs reads, so refreshUI must run before a ball purchase.
    /// </summary>
    int crystalAmount;
    int acceAmount;
    int boomAmount;
    int reduAmount;
    int spriAmount;
    int moveAmount;

    protected override void Awake()
    {
        // Base setup runs first, then instance is published before oriRefresh; labels and amounts
        // stay unset until refreshUI is called.
        base.Awake();

        instance = this;

        oriRefresh();
    }

    /// <summary>
    /// Rebinds every label by child path on each call, copies the five ball prices from
    /// Constants.ball_costs onto their shopItemView, then reloads balances and redraws. Prices are
    /// assigned by index 0 to 4 in the order acBall, boomBall, redBall, spriBall, movBall, while
    /// purchases price by sibling index. The BallList children must sit in that order for the shown
    /// and charged prices to agree.
    /// </summary>
    public void refreshUI()
    {
        crystalText = transform.Find("GoldBG/Text").GetComponent<Text>();

        acceText = transform.Find("ShopItemPanel/GetBall/BallList/acBall/GoldBG/ownCount").GetComponent<Text>();
        transform.Find("ShopItemPanel/GetBall/BallList/acBall").GetComponent<shopItemView>().cost = Constants.ball_costs[0];

        boomText = transform.Find("ShopItemPanel/GetBall/BallList/boomBall/GoldBG/ownCount").GetComponent<Text>();
        transform.Find("ShopItemPanel/GetBall/BallList/boomBall").GetComponent<shopItemView>().cost = Constants.ball_costs[1];

        reduText = transform.Find("ShopItemPanel/GetBall/BallList/redBall/GoldBG/ownCount").GetComponent<Text>();
        transform.Find("ShopItemPanel/GetBall/BallList/redBall").GetComponent<shopItemView>().cost = Constants.ball_costs[2];

        spriText = transform.Find("ShopItemPanel/GetBall/BallList/spriBall/GoldBG/ownCount").GetComponent<Text>();
        transform.Find("ShopItemPanel/GetBall/BallList/spriBall").GetComponent<shopItemView>().cost = Constants.ball_costs[3];

        moveText = transform.Find("ShopItemPanel/GetBall/BallList/movBall/GoldBG/ownCount").GetComponent<Text>();
        transform.Find("ShopItemPanel/GetBall/BallList/movBall").GetComponent<shopItemView>().cost = Constants.ball_costs[4];

        // Missing keys read as 0, so a new player starts with no crystals and no balls.
        crystalAmount = PlayerPrefs.GetInt("crystal", 0);
        acceAmount = PlayerPrefs.GetInt("acce_ball", 0);
        boomAmount = PlayerPrefs.GetInt("boom_ball", 0);
        reduAmount = PlayerPrefs.GetInt("redu_ball", 0);
        spriAmount = PlayerPrefs.GetInt("spri_ball", 0);
        moveAmount = PlayerPrefs.GetInt("move_ball", 0);

        refreshGoldNum(crystalText, crystalAmount);

        string hasOwn = LanguageManager.HasOwn;

        // Each label is the localized prefix, the count and the fixed cap, e.g. 3 balls gives
        // prefix + "3/15"; the 15 matches the cap in the ball purchase.
        acceText.text = hasOwn + acceAmount + "/15";
        boomText.text = hasOwn + boomAmount + "/15";
        reduText.text = hasOwn + reduAmount + "/15";
        spriText.text = hasOwn + spriAmount + "/15";
        moveText.text = hasOwn + moveAmount + "/15";

        // Every Skin component under SkinPanel, however deeply nested, is told to redraw after the
        // balances reload.
        Skin[] skins = GameObject.Find("SkinPanel").GetComponentsInChildren<Skin>();
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].refreshUI();
        }
    }

    /// <summary>
    /// Writes the number to the balance label and plays a short pop: it scales to 1.2347434 over
    /// 0.1 seconds, then settles at 1.122494 over another 0.1 seconds.
    /// </summary>
    void refreshGoldNum(Text curNum, int TargetNum)
    {
        crystalText.text = TargetNum + "";
        crystalText.transform.DOScale(1.2347434f * Vector3.one, 0.1f).OnComplete(() =>
        {
            crystalText.transform.DOScale(1.122494f * Vector3.one, 0.1f);
        });
    }

    /// <summary>
    /// Puts the tab bar in its Items-selected state, the same end state
    /// buttonAnimWhileSwitchMenu(0) tweens to, but applied instantly.
    /// </summary>
    void oriRefresh()
    {
        currentOpenShopMenu = GameObject.Find("ShopItemPanel");

        ButtonItems = transform.Find("ButtonItems").GetComponent<Button>();
        ButtonSkin = transform.Find("ButtonSkin").GetComponent<Button>();
        ButtonCrystal = transform.Find("ButtonCrystal").GetComponent<Button>();

        // Taken from ButtonSkin before any scaling here, so the 1.1 factor on ButtonItems does not
        // feed back into the baseline.
        ButtonItemsOriScale = ButtonSkin.transform.localScale;

        ButtonItems.transform.localScale = 1.1f * ButtonItemsOriScale;
        ButtonSkin.transform.localScale = ButtonItemsOriScale;
        ButtonCrystal.transform.localScale = ButtonItemsOriScale;

        ButtonItems.GetComponent<CanvasGroup>().alpha = 1;
        ButtonSkin.GetComponent<CanvasGroup>().alpha = 0.5f;
        ButtonCrystal.GetComponent<CanvasGroup>().alpha = 0.5f;

        // Hidden panels also stop blocking raycasts, so they cannot swallow clicks meant for the
        // visible panel.
        transform.Find("SkinPanel").GetComponent<CanvasGroup>().alpha = 0f;
        transform.Find("SkinPanel").GetComponent<CanvasGroup>().blocksRaycasts = false;

        transform.Find("CrystalPanel").GetComponent<CanvasGroup>().alpha = 0f;
        transform.Find("CrystalPanel").GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    /// <summary>
    /// 确认DetailView购买内容
    /// </summary>
    public void boughtCurrentChoosenItem()
    {
        // The sound plays on every confirm, including those that end in a failure message or a
        // payment prompt.
        SoundManager.PlaySfx("ButtonPress");

        // Branch 1: switcjSJ picks the product id and GameManager handles the crystal purchase;
        // the level menu is refreshed right after that call returns.
        if (DetailView.instance.switchBoughtIndex == 1)
        {
            string productID = Constants.product_ids[DetailView.instance.switcjSJ];
            GameObject.Find("GameManager").GetComponent<GameManager>().OnContinuePayCrystal(productID);

            LevelChooseMenu.instance.refreshUI();
        }
        else if (DetailView.instance.switchBoughtIndex == 2)
        {
            // The balance is read fresh from PlayerPrefs here, with 0 for a missing key, unlike
            // the cached crystalAmount used for balls.
            int curAmount = PlayerPrefs.GetInt("crystal");
            int TargetAmount = 0;
            int levelNum = DetailView.instance.switcjSJ;
            string unlockSuccess = LanguageManager.unlock_success;
            string unlockFail = LanguageManager.crystal_insufficient;
            int remain = 0;

            // switchBoughtIndexIndex 0 and 1 select the classic and creative level tables, and 2
            // the bonus levels. For 0 and 1 a locked level is paid for and the method returns,
            // while an already unlocked level breaks out and starts the game below.
            switch (DetailView.instance.switchBoughtIndexIndex)
            {
                case 0:
                    // A missing lock key defaults to 1, so levels count as locked until a purchase
                    // stores 0.
                    if (PlayerPrefs.GetInt(Constants.classic_level_locked[levelNum], 1) == 1)
                    {
                        TargetAmount = Constants.classic_level_prices[DetailView.instance.switcjSJ];
                        // With balance 50 and price 30, remain 20 is saved and the level unlocked.
                        // With price 60, remain -10 shows the shortfall and opens the pay view,
                        // leaving the balance untouched.
                        remain = curAmount - TargetAmount;

                        if (remain >= 0)
                        {
                            PlayerPrefs.SetInt("crystal", remain);
                            PlayerPrefs.SetInt(Constants.classic_level_locked[levelNum], 0);
                            GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(unlockSuccess, 0.5f, 0.1f);
                            instance.currentOpenBallMenu.GetComponent<shopItemView>().refreshUI();
                            instance.currentOpenBallMenu.GetComponent<shopItemView>().ControlLock(false);
                            DetailView.instance.Hide();
                        }
                        else
                        {
                            GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(unlockFail, 2f, 0.3f);
                            PayYourMoneyView.instance.Show();
                            DetailView.instance.Hide();
                        }
                        // Runs on both outcomes, so the level list reflects the new balance or
                        // lock state before returning.
                        LevelChooseMenu.instance.refreshUI();
                        return;
                    }
                    break;

                case 1:
                    if (PlayerPrefs.GetInt(Constants.creative_level_locked[levelNum], 1) == 1)
                    {
                        TargetAmount = Constants.creative_level_prices[levelNum];
                        remain = curAmount - TargetAmount;

                        if (remain >= 0)
                        {
                            PlayerPrefs.SetInt("crystal", remain);
                            PlayerPrefs.SetInt(Constants.creative_level_locked[levelNum], 0);
                            GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(unlockSuccess, 0.5f, 0.1f);
                            instance.currentOpenBallMenu.GetComponent<shopItemView>().ControlLock(false);
                            DetailView.instance.Hide();
                        }
                        else
                        {
                            GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(unlockFail, 2f, 0.3f);
                            PayYourMoneyView.instance.Show();
                            DetailView.instance.Hide();
                        }
                        LevelChooseMenu.instance.refreshUI();
                        return;
                    }
                    break;

                // switcjSJ 0 and 1 are gated by one-shot GameManager flags. A false flag starts an
                // in-app payment for product_ids[7] or [8] and returns without starting. A true
                // flag is set to false before the game starts, so each grant allows one play.
                // Other switcjSJ values start directly.
                case 2:
                    //判断金币关卡、球运动关卡 是否能体验
                    if (DetailView.instance.switcjSJ == 0)
                    {
                        if (!GameObject.Find("GameManager").GetComponent<GameManager>().CanPlayCrystalLevel)
                        {
                            IAP.instance.StartPay(Constants.product_ids[7]);
                            return;
                        }
                        else
                        {
                            GameObject.Find("GameManager").GetComponent<GameManager>().CanPlayCrystalLevel = false;
                        }
                    }
                    else if (DetailView.instance.switcjSJ == 1)
                    {
                        if (!GameObject.Find("GameManager").GetComponent<GameManager>().CanPlayBallBonusLevel)
                        {
                            IAP.instance.StartPay(Constants.product_ids[8]);
                            return;
                        }
                        else
                        {
                            GameObject.Find("GameManager").GetComponent<GameManager>().CanPlayBallBonusLevel = false;
                        }
                    }
                    break;
                default:
                    break;
            }

            // Reached for unlocked levels, allowed bonus levels and any other
            // switchBoughtIndexIndex; the detail view closes after the start call.
            GameObject.Find("GameManager").GetComponent<GameManager>().OnStartGamePressed();
            DetailView.instance.Hide();
        }
        else if (DetailView.instance.switchBoughtIndex == 3 || DetailView.instance.switchBoughtIndex == 4)
        {
            // Branches 3 and 4: an owned skin is equipped, otherwise it is bought with crystals.
            if (DetailView.instance.ownOrNot)
            {
                // The fourth ancestor's name chooses between the sky and tunnel tables, so this
                // depends on the item sitting exactly four levels below the SkySkin object.
                if (instance.currentOpenBallMenu.transform.parent.parent.parent.parent.name == "SkySkin")
                {
                    // The previous skin object is looked up by its stored name before the new
                    // choice is saved, then the old and new skins are both redrawn;
                    // GameObject.Find returns null if no active object has that name.
                    GameObject preUsingObj = GameObject.Find(Constants.current_using_skyskin);
                    PlayerPrefs.SetString(Constants.SKY_SKIN, Constants.sky_skin_ids[DetailView.instance.switcjSJ]);
                    preUsingObj.GetComponent<Skin>().refreshUI();
                    GameObject.Find(Constants.sky_skin_ids[DetailView.instance.switcjSJ]).GetComponent<Skin>().refreshUI();
                }
                else
                {
                    GameObject preUsingObj = GameObject.Find(Constants.current_using_tunnelskin);
                    PlayerPrefs.SetString(Constants.TUNNNEL_SKIN, Constants.tunnel_skin_ids[DetailView.instance.switcjSJ]);
                    preUsingObj.GetComponent<Skin>().refreshUI();
                    GameObject.Find(Constants.tunnel_skin_ids[DetailView.instance.switcjSJ]).GetComponent<Skin>().refreshUI();
                }

                SkinManager.instance.refreshCurrentSkin();

                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.exchange_success, 2f, 0.3f);

                DetailView.instance.Hide();
            }
            else
            {
                bool showDetailViewAgain = false;
                if (instance.currentOpenBallMenu.transform.parent.parent.parent.parent.name == "SkySkin")
                {
                    // Buying indexes price, unlock flag and id by sibling index, while equipping
                    // indexes ids by switcjSJ, so both must give the same position. The skin is
                    // marked unlocked in the static Constants array and in PlayerPrefs under its
                    // id.
                    if (PlayerPrefs.GetInt("crystal", 0) >= Constants.sky_skin_prices[instance.currentOpenBallMenu.transform.GetSiblingIndex()])
                    {
                        PlayerPrefs.SetInt("crystal", PlayerPrefs.GetInt("crystal", 0) - Constants.sky_skin_prices[instance.currentOpenBallMenu.transform.GetSiblingIndex()]);
                        Constants.sky_skin_unlocked[instance.currentOpenBallMenu.transform.GetSiblingIndex()] = 1;
                        PlayerPrefs.SetInt(Constants.sky_skin_ids[instance.currentOpenBallMenu.transform.GetSiblingIndex()], 1);

                        GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.PurchaseSuccess, 0.5f, 0.1f);
                        instance.currentOpenBallMenu.GetComponent<Skin>().refreshUI();
                        showDetailViewAgain = true;
                    }
                    else
                    {
                        GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.crystal_insufficient, 2f, 0.3f);
                        PayYourMoneyView.instance.Show();
                    }

                    // On success the shop redraws, then the detail view is reopened with the same
                    // indices from Hide's callback. Returning here skips the cleanup below, so
                    // currentOpenBallMenu stays set for the reopened view.
                    if (showDetailViewAgain)
                    {
                        refreshUI();
                        DetailView.instance.Hide(() =>
                        {
                            DetailView.instance.Show(DetailView.instance.switcjSJ, DetailView.instance.switchBoughtIndex);
                        });
                        return;
                    }
                    else
                    {
                        DetailView.instance.Hide();
                    }                    
                }
                else
                {
                    if (PlayerPrefs.GetInt("crystal", 0) >= Constants.tunnel_skin_prices[instance.currentOpenBallMenu.transform.GetSiblingIndex()])
                    {
                        PlayerPrefs.SetInt("crystal", PlayerPrefs.GetInt("crystal", 0) - Constants.tunnel_skin_prices[instance.currentOpenBallMenu.transform.GetSiblingIndex()]);
                        Constants.tunnel_skin_unlocked[instance.currentOpenBallMenu.transform.GetSiblingIndex()] = 1;
                        PlayerPrefs.SetInt(Constants.tunnel_skin_ids[instance.currentOpenBallMenu.transform.GetSiblingIndex()], 1);

                        GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.PurchaseSuccess, 0.5f, 0.1f);
                        instance.currentOpenBallMenu.GetComponent<Skin>().refreshUI();
                        showDetailViewAgain = true;
                    }
                    else
                    {
                        GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.crystal_insufficient, 2f, 0.3f);
                        PayYourMoneyView.instance.Show();
                    }

                    if (showDetailViewAgain)
                    {
                        refreshUI();
                        DetailView.instance.Hide(() =>
                        {
                            DetailView.instance.Show(DetailView.instance.switcjSJ, DetailView.instance.switchBoughtIndex);
                        });
                        return;
                    }
                    else
                    {
                        DetailView.instance.Hide();
                    }
                }
            }

            // Reached after an equip or a failed purchase: the selection is cleared and the
            // balances redrawn.
            instance.currentOpenBallMenu = null;
            refreshUI();
        }
        else
        {
            // Any other switchBoughtIndex buys a ball. The check uses the cached crystalAmount,
            // e.g. balance 15 against cost 20 fails and opens the pay view. It runs before the cap
            // check, so a full stack with too few crystals shows the crystal message.
            if (crystalAmount < Constants.ball_costs[instance.currentOpenBallMenu.transform.GetSiblingIndex()])
            {
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.crystal_insufficient, 2f, 0.3f);
                DetailView.instance.Hide();
                PayYourMoneyView.instance.Show();
            }
            else
            {
                int index = instance.currentOpenBallMenu.transform.GetSiblingIndex();
                // Cap per ball kind, matching the "/15" on the labels; at 15 the hint shows and
                // nothing is charged.
                int max = 15;
                switch (index)
                {
                    case 0:
                        if(acceAmount >= max)
                        {
                            HintReachMaxValue();
                            return;
                        }
                        // The charge comes before the increment, and both use cached values, e.g.
                        // acceAmount 3 is stored as 4.
                        ConsumeCrystal(index);
                        PlayerPrefs.SetInt("acce_ball", acceAmount + 1);
                        break;
                    case 1:
                        if (boomAmount >= max)
                        {
                            HintReachMaxValue();
                            return;
                        }
                        ConsumeCrystal(index);
                        PlayerPrefs.SetInt("boom_ball", boomAmount + 1);
                        break;
                    case 2:
                        if (reduAmount >= max)
                        {
                            HintReachMaxValue();
                            return;
                        }
                        ConsumeCrystal(index);
                        PlayerPrefs.SetInt("redu_ball", reduAmount + 1);
                        break;
                    case 3:
                        if (spriAmount >= max)
                        {
                            HintReachMaxValue();
                            return;
                        }
                        ConsumeCrystal(index);
                        PlayerPrefs.SetInt("spri_ball", spriAmount + 1);
                        break;
                    case 4:
                        if (moveAmount >= max)
                        {
                            HintReachMaxValue();
                            return;
                        }
                        ConsumeCrystal(index);
                        PlayerPrefs.SetInt("move_ball", moveAmount + 1);
                        break;
                    default:
                        break;
                }

                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.PurchaseSuccess, 2f, 0.3f);

                DetailView.instance.Hide();
                // Reloading the caches keeps a second purchase from charging against the old
                // balance and counts.
                refreshUI();
                LevelChooseMenu.instance.refreshUI();
            }
        }
    }

    /// <summary>
    /// 球已达到可拥有最大数
    /// </summary>
    void HintReachMaxValue()
    {
        GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.HasReachedMaxValue, 2f, 0.3f);
    }

    /// <summary>
    /// 扣除金币
    /// </summary>
    /// <param name="index"></param>
    void ConsumeCrystal(int index)
    {
        // The new balance is the cached crystalAmount minus the ball's price, e.g. 100 - 25 stores
        // 75; no lower bound is checked here because the caller compares first.
        PlayerPrefs.SetInt("crystal", crystalAmount - Constants.ball_costs[index]);
    }

    /// <summary>
    /// 确认不购买DentailView当前物品
    /// </summary>
    public void backCurrentChoosenItem()
    {
        SoundManager.PlaySfx("ButtonPress");

        // Closes the detail view without changing balances or the selection.
        DetailView.instance.Hide();
    }

    public void backHome()
    {
        SoundManager.PlaySfx("ButtonPress");

        DetailView.instance.Hide();
        GameObject.Find("GameManager").GetComponent<GameManager>().OnCloseExchangeMenu();
    }

    public void addSJ()
    {
        SoundManager.PlaySfx("ButtonPress");

        // Opens the pay view only when neither it nor the detail view is open, pausing first if a
        // game is running.
        if (!DetailView.instance.openFlag && !PayYourMoneyView.instance.openFlag)
        {
            if (GameManager.CurrentState == GameManager.GameState.Playing)
            { GameObject.Find("GameManager").GetComponent<GameManager>().PauseGame(); }

            PayYourMoneyView.instance.Show();
        }
    }

    public void ChangeToSkinMenu()
    {
        SoundManager.PlaySfx("ButtonPress");

        // The tab guard makes a repeat tap do nothing. Order matters: the current panel is hidden
        // while currentOpenShopMenu still points at it, then the field is replaced and the new
        // panel shown.
        if (Constants.current_shop_tab != Constants.shop_tab_skin)
        {
            switchCurrentOpenShopMenu(false);   //close current menu
            currentOpenShopMenu = GameObject.Find("SkinPanel");
            switchCurrentOpenShopMenu(true);

            buttonAnimWhileSwitchMenu(1);

            Constants.current_shop_tab = Constants.shop_tab_skin;
        }
    }

    public void ChangeToItemsMenu()
    {
        SoundManager.PlaySfx("ButtonPress");

        // Same sequence as the skin tab, selecting ShopItemPanel and button index 0.
        if (Constants.current_shop_tab != Constants.shop_tab_item)
        {
            switchCurrentOpenShopMenu(false);   //close current menu
            currentOpenShopMenu = GameObject.Find("ShopItemPanel");
            switchCurrentOpenShopMenu(true);

            buttonAnimWhileSwitchMenu(0);

            Constants.current_shop_tab = Constants.shop_tab_item;
        }
    }

    public void ChangeToCrystalMenu()
    {
        SoundManager.PlaySfx("ButtonPress");

        // Same sequence as the skin tab, selecting CrystalPanel and button index 2.
        if (Constants.current_shop_tab != Constants.shop_tab_crystal)
        {
            switchCurrentOpenShopMenu(false);   //close current menu
            currentOpenShopMenu = GameObject.Find("CrystalPanel");
            switchCurrentOpenShopMenu(true);

            buttonAnimWhileSwitchMenu(2);

            Constants.current_shop_tab = Constants.shop_tab_crystal;
        }
    }

    void switchCurrentOpenShopMenu(bool open)
    {
        // Visibility and click blocking flip at once with no tween, and the panel object itself
        // stays active.
        currentOpenShopMenu.GetComponent<CanvasGroup>().blocksRaycasts = open;

        if (open)
            currentOpenShopMenu.GetComponent<CanvasGroup>().alpha = 1;
        else
            currentOpenShopMenu.GetComponent<CanvasGroup>().alpha = 0;
    }

    /// <summary>
    /// 0 selects Items, 1 Skin and 2 Crystal. The chosen button tweens to 1.1 times baseline and
    /// full opacity over 0.1 seconds, and the other two to baseline and half opacity; other values
    /// leave the buttons unchanged.
    /// </summary>
    void buttonAnimWhileSwitchMenu(int index)
    {
        if (index == 0)
        {
            ButtonItems.transform.DOScale(1.1f * ButtonItemsOriScale, 0.1f);
            ButtonItems.GetComponent<CanvasGroup>().DOFade(1, 0.1f);

            ButtonSkin.transform.DOScale(ButtonItemsOriScale, 0.1f);
            ButtonSkin.GetComponent<CanvasGroup>().DOFade(0.5f, 0.1f);

            ButtonCrystal.transform.DOScale(ButtonItemsOriScale, 0.1f);
            ButtonCrystal.GetComponent<CanvasGroup>().DOFade(0.5f, 0.1f);
        }
        else if (index == 1)
        {
            ButtonSkin.transform.DOScale(1.1f * ButtonItemsOriScale, 0.1f);
            ButtonSkin.GetComponent<CanvasGroup>().DOFade(1, 0.1f);

            ButtonItems.transform.DOScale(ButtonItemsOriScale, 0.1f);
            ButtonItems.GetComponent<CanvasGroup>().DOFade(0.5f, 0.1f);

            ButtonCrystal.transform.DOScale(ButtonItemsOriScale, 0.1f);
            ButtonCrystal.GetComponent<CanvasGroup>().DOFade(0.5f, 0.1f);
        }
        else if (index == 2)
        {
            ButtonCrystal.transform.DOScale(1.1f * ButtonItemsOriScale, 0.1f);
            ButtonCrystal.GetComponent<CanvasGroup>().DOFade(1, 0.1f);

            ButtonSkin.transform.DOScale(ButtonItemsOriScale, 0.1f);
            ButtonSkin.GetComponent<CanvasGroup>().DOFade(0.5f, 0.1f);

            ButtonItems.transform.DOScale(ButtonItemsOriScale, 0.1f);
            ButtonItems.GetComponent<CanvasGroup>().DOFade(0.5f, 0.1f);
        }
    }
}
}
