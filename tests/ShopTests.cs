/*
 * Covers buying through the menus: unlocking levels, buying balls and skins, and equipping skins.
 * Every purchase goes through Confirm, which taps the item, waits, and presses SureGet. The checks
 * read the crystal pref and the visible UI. Tests that do not set a balance start from the one
 * Start gives, and the expected numbers show that it is 200.
 */
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
using VelnoLia.TunnelRush;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Path prefixes for the classic level list, the ball list and the sky skin list, used with
        /// child names.
        /// </summary>
        const string Levels = "LevelChooseMenu/Panel/OriLevelList/";
        const string Balls = "ShopMenu/ShopItemPanel/GetBall/BallList/";
        const string Sky = "ShopMenu/SkinPanel/SkySkin/SkySkinView/Scroll/Content/";

        static float Alpha(string path) { return GameObject.Find(path).GetComponent<CanvasGroup>().alpha; }

        /// <summary>Taps an item, waits for the detail view, and confirms.</summary>
        static void Confirm(string item)
        {
            // Waiting 30 frames after each click lets the detail view come up before SureGet is
            // pressed, and lets the result settle afterwards.
            Game.Click(item);
            Game.Frames(30);
            Game.Click("DetailView/SureGet");
            Game.Frames(30);
        }

        [Fact]
        public void UnlockingALevelTakesItsPriceOrOffersCrystals()
        {
            Game.Start("telecom");
            Game.Click("MainMenu/Panel/StartButton");
            Confirm(Levels + "normal_Level");
            // The starting balance is too low for the normal level, so the purchase is refused,
            // the pay view opens and the lock icon stays shown.
            Assert.Equal(LanguageManager.crystal_insufficient, Game.Text("InfoPopup/Text"));
            Assert.True(PayYourMoneyView.instance.openFlag && Alpha("PayYourMoneyView") > 0.9f);
            Assert.Equal(1f, Alpha(Levels + "normal_Level/Lock"));
            Game.Paid(0);
            // After a paid answer, the balance label on the level menu matches the crystal pref.
            Assert.Equal(Game.Pref("crystal").ToString(), Game.Text("LevelChooseMenu/Panel/GoldBG/Text"));
            Game.Click("PayYourMoneyView/Panel/CloseButton");
            PlayerPrefs.SetInt("crystal", 500);
            Confirm(Levels + "normal_Level");
            // 500 falls to 200, so the normal level costs 300; its lock key is cleared and its
            // lock icon is hidden.
            Assert.Equal(200, Game.Pref("crystal"));
            Assert.Equal(0, Game.Pref(Constants.classic_level_locked[1]));
            Assert.Equal(0f, Alpha(Levels + "normal_Level/Lock"));
        }

        [Fact]
        public void ALevelIsChargedOnlyWhileLocked()
        {
            Game.Start("telecom");
            PlayerPrefs.SetInt("crystal", 600);
            // The normal level is unlocked first, and the hard level then takes the whole 600.
            PlayerPrefs.SetInt(Constants.classic_level_locked[1], 0);
            Game.Click("MainMenu/Panel/StartButton");
            Confirm(Levels + "hard_Level");
            Assert.Equal(0, Game.Pref("crystal"));
            Assert.Equal(0, Game.Pref(Constants.classic_level_locked[2]));
            // Confirming the already unlocked normal level starts play and charges nothing.
            Confirm(Levels + "normal_Level");
            Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
            Assert.Equal(0, Game.Pref("crystal"));
        }

        [Fact]
        public void BallsAreBoughtWithCrystalsUpToFifteen()
        {
            Game.Start("telecom");
            // A count of 15 is the most of one ball a player can hold.
            PlayerPrefs.SetInt("acce_ball", 15);
            Game.Click("MainMenu/Panel/ShopButton");
            Confirm(Balls + "redBall");
            Assert.Equal(200 - Constants.ball_costs[2], Game.Pref("crystal"));
            Assert.Equal(LanguageManager.HasOwn + "1/15", Game.Text(Balls + "redBall/GoldBG/ownCount"));
            Confirm(Balls + "acBall");
            Assert.Equal(LanguageManager.HasReachedMaxValue, Game.Text("InfoPopup/Text"));
            // Buying at the maximum is refused and the balance stays 100; that is also what 200 -
            // ball_costs[2] must leave.
            Assert.Equal(100, Game.Pref("crystal"));
            Game.Click("DetailView/CloseButton");
            Game.Frames(30);
            // With 100 left, the boom ball cannot be afforded, the pay view opens and no ball is
            // added.
            Confirm(Balls + "boomBall");
            Assert.Equal(LanguageManager.crystal_insufficient, Game.Text("InfoPopup/Text"));
            Assert.True(PayYourMoneyView.instance.openFlag);
            Assert.Equal(0, Game.Pref("boom_ball"));
            Game.Click("PayYourMoneyView/Panel/CloseButton");
            Game.Click("ShopMenu/BackButton");
            Game.Frames(30);
            Assert.Equal(1f, Alpha("MainMenu"));
            Assert.Equal(0f, Alpha("ShopMenu"));
        }

        [Fact]
        public void BoughtSkinsAreEquippedOnTheSecondConfirm()
        {
            Game.Start("telecom");
            PlayerPrefs.SetInt("crystal", 1000);
            Game.Click("MainMenu/Panel/ShopButton");
            Game.Click("ShopMenu/ButtonSkin");
            Confirm(Sky + "sky002");
            // The first confirm buys sky002: 1000 falls to 800, and the old skybox stays until
            // SureGet, now labelled CanUse, is pressed again.
            Assert.Equal(800, Game.Pref("crystal"));
            Assert.Equal("sky001", RenderSettings.skybox.name);
            Assert.Equal(LanguageManager.CanUse, Game.Text("DetailView/SureGet/Text"));
            Game.Click("DetailView/SureGet");
            Assert.Equal("sky002", RenderSettings.skybox.name);
            Game.Frames(30);
            Game.Click("ShopMenu/SkinPanel/TunnelSkinButton");
            // A tunnel skin is bought and equipped the same way, then every LevelBlock of a played
            // level must use its texture.
            Confirm("ShopMenu/SkinPanel/TunnelSkin/TunnelSkinView/Scroll/Content/tunnel003");
            Game.Click("DetailView/SureGet");
            Game.Frames(30);
            Game.Click("ShopMenu/BackButton");
            Game.Play(0, "simple");
            Game.Frames(60);
            LevelBlock[] blocks = GameManager.LevelManager.GetComponentsInChildren<LevelBlock>();
            Assert.NotEmpty(blocks);
            Assert.All(blocks, b => Assert.Equal("tunnel003", b.GetComponent<MeshRenderer>().material.mainTexture.name));
        }

        [Fact]
        public void OwnedAndEquippedSkinsSurviveARestart()
        {
            Game.Start("telecom");
            Game.Click("MainMenu/Panel/ShopButton");
            Game.Click("ShopMenu/ButtonSkin");
            // Buying sky002 spends the whole starting 200, shown by the balance of 0 later on.
            Confirm(Sky + "sky002");
            Game.Click("DetailView/SureGet");
            // Restarting with the same data dir keeps the equipped skybox.
            Game.Start("telecom", dataDir: Game.DataDir);
            Assert.Equal("sky002", RenderSettings.skybox.name);
            Game.Click("MainMenu/Panel/ShopButton");
            Game.Click("ShopMenu/ButtonSkin");
            // An owned skin shows only the HasOwn label, with no count.
            Assert.Equal(LanguageManager.HasOwn, Game.Text(Sky + "sky002/GoldBG/ownCount"));
            // Switching back to sky001 costs nothing and equips it.
            Confirm(Sky + "sky001");
            Assert.Equal(0, Game.Pref("crystal"));
            Assert.Equal("sky001", RenderSettings.skybox.name);
        }

        [Fact]
        /// <summary>After a tunnel skin is bought (and not equipped), a ball costs its price off what is left.</summary>
        public void ABallAfterATunnelSkinIsChargedFromWhatIsLeft()
        {
            Game.Start("telecom");
            PlayerPrefs.SetInt("crystal", 1000);
            Game.Click("MainMenu/Panel/ShopButton");
            Game.Click("ShopMenu/ButtonSkin");
            Game.Click("ShopMenu/SkinPanel/TunnelSkinButton");
            // The tunnel skin takes 1000 down to 850, and the view is closed without equipping it.
            Confirm("ShopMenu/SkinPanel/TunnelSkin/TunnelSkinView/Scroll/Content/tunnel002");
            Game.Click("DetailView/CloseButton");
            Game.Click("ShopMenu/ButtonItems");
            Confirm(Balls + "acBall");
            Assert.Equal(850 - Constants.ball_costs[0], Game.Pref("crystal"));
        }
    }
}
