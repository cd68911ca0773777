/*
 * Drives the menus through taps and frames and checks what shows: a CanvasGroup's alpha counts as
 * visibility (0 hidden, 1 shown), alongside positions, scales, texts, crystals in PlayerPrefs and
 * the device or sfx lines the host logs. Several tests restart with the same DataDir to prove that
 * a gift or bonus comes only once and that settings survive a restart. The channel name given to
 * Game.Start decides which screens exist and how exit behaves.
 */
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
using UnityEngine.UI;
using VelnoLia;
using VelnoLia.TunnelRush;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Returns the CanvasGroup of the object at the path; every visibility check here goes
        /// through it.
        /// </summary>
        static CanvasGroup Group(string path) { return GameObject.Find(path).GetComponent<CanvasGroup>(); }

        [Fact]
        public void IntroSlidesTheButtonsInAndGivesTheGiftOnce()
        {
            Game.Start("telecom");
            Transform exit = GameObject.Find("MainMenu/Panel/ExitButton").transform;
            // The exit button starts 100 units to the left and, 130 frames later, has slid to (0,
            // -180, 0) at full alpha.
            Assert.Equal(-100f, exit.localPosition.x, 3);
            Game.Frames(130);
            Assert.Equal(new Vector3(0, -180, 0), exit.localPosition);
            Assert.Equal(1f, Group("MainMenu/Panel/ExitButton").alpha, 3);
            Assert.Equal(Constants.bonus_first_launch, Game.Pref("crystal"));
            // A restart on the same data adds no second first-launch gift.
            Game.Start("telecom", dataDir: Game.DataDir);
            Assert.Equal(Constants.bonus_first_launch, Game.Pref("crystal"));
        }

        [Fact]
        public void AboutShowsAndHidesAndMoreGameReachesTheDevice()
        {
            Game.Start("telecom");
            Game.Click("MainMenu/About");
            Game.Frames(40);
            // After 40 frames the about view is mostly shown and blocks taps behind it, and its
            // panel has grown to full size.
            Assert.True(Group("MainMenu/AboutView").alpha > 0.5f && Group("MainMenu/AboutView").blocksRaycasts);
            Assert.Equal(Vector3.one, GameObject.Find("MainMenu/AboutView/AboutViewPanel").transform.localScale);
            Game.Click("MainMenu/AboutView/AboutViewPanel/CloseButton");
            Game.Frames(40);
            Assert.Equal(0f, Group("MainMenu/AboutView").alpha);
            Game.Click("MainMenu/MoreGame");
            // MoreGame is passed on to the device and is not handled in the game.
            Assert.True(Game.Said("device: moreGame"));
        }

        [Fact]
        public void TheChannelDecidesWhichScreensStay()
        {
            Game.Start("huawei");
            Game.Frames(5);
            Assert.Equal("huawei", Markets.Instance.getMarket());
            Assert.Equal("huawei", PlayerPrefs.GetString("market"));
            // On huawei these five objects are removed at start.
            foreach (string gone in new[] { "MainMenu/TecentAwakeLoadView", "RestartMenu/Panel/ShareButton", "MainMenu/About", "MainMenu/MoreGame", "MarketManager" })
                Assert.Null(GameObject.Find(gone));
            Game.Start("samsung");
            Game.Frames(5);
            // Samsung keeps the load view's QQ button but still drops About.
            Assert.NotNull(GameObject.Find("MainMenu/TecentAwakeLoadView/QQButton"));
            Assert.Null(GameObject.Find("MainMenu/About"));
        }

        [Fact]
        public void LevelTabsShowTheirLevelsLocksAndRecords()
        {
            Game.Start("telecom");
            PlayerPrefs.SetInt("simple_level_finished", 1);
            PlayerPrefs.SetFloat("normal_level_record", 250f);
            Game.Click("MainMenu/Panel/StartButton");
            Game.Frames(60);
            string list = "LevelChooseMenu/Panel/OriLevelList/";
            Assert.Equal(0f, Group(list + "simple_Level/Lock").alpha);
            Assert.Equal(1f, Group(list + "normal_Level/Lock").alpha);
            // Simple is unlocked and passed with no record; normal is still locked and shows its
            // 250 record as a whole number followed by the meter word.
            Assert.Equal(LanguageManager.have_passing + "\n" + LanguageManager.no_record, Game.Text(list + "simple_Level/GoldBG/Text (1)"));
            Assert.Equal(LanguageManager.no_passing + "\n" + LanguageManager.best_record + ":250" + LanguageManager.Meter, Game.Text(list + "normal_Level/GoldBG/Text (1)"));
            Game.Click("LevelChooseMenu/Panel/CreateMode");
            Game.Frames(60);
            // Switching to the creative tab fades the classic list out.
            Assert.Equal(0f, Group("LevelChooseMenu/Panel/OriLevelList").alpha);
            Assert.Equal(0f, Group("LevelChooseMenu/Panel/CreateList/gravity_Level/Lock").alpha);
            Assert.Equal(1f, Group("LevelChooseMenu/Panel/CreateList/special_Level/Lock").alpha);
            Game.Click("LevelChooseMenu/Panel/BonusMode");
            Game.Frames(60);
            // The bonus list is shown, with its crystal level unlocked and its ball level at full
            // scale.
            Assert.Equal(1f, Group("LevelChooseMenu/Panel/BonusList").alpha);
            Assert.Equal(0f, Group("LevelChooseMenu/Panel/BonusList/crystalBonus_Level/Lock").alpha);
            Assert.Equal(Vector3.one, GameObject.Find("LevelChooseMenu/Panel/BonusList/ballBonus_Level").transform.localScale);
        }

        [Fact]
        public void DetailViewNamesBallLevelAndSkin()
        {
            Game.Start("telecom");
            Game.Click("MainMenu/Panel/StartButton");
            Game.Click("LevelChooseMenu/Panel/OriLevelList/normal_Level");
            // Normal is classic level index 1 and costs 300 crystals to unlock; the detail text is
            // set without any frames in between.
            Assert.Equal(LanguageManager.bool_cost + "300" + LanguageManager.crystal_name + " " + LanguageManager.unlock + LanguageManager.classic_level_names[1], Game.Text("DetailView/oname"));
            Assert.Equal(LanguageManager.unlock, Game.Text("DetailView/SureGet/Text"));
            Game.Click("DetailView/CloseButton");
            Game.Click("LevelChooseMenu/Panel/BackButton");
            Game.Click("MainMenu/Panel/ShopButton");
            Game.Frames(30);
            Game.Click("ShopMenu/ShopItemPanel/GetBall/BallList/redBall");
            // redBall shows ball index 2, and sky003 below shows sky skin index 2.
            Assert.Equal(LanguageManager.Buy + " " + LanguageManager.ball_names[2], Game.Text("DetailView/oname"));
            Assert.Equal(LanguageManager.ball_descs[2], Game.Text("DetailView/des"));
            Game.Click("DetailView/CloseButton");
            Game.Click("ShopMenu/ButtonSkin");
            Game.Frames(30);
            Game.Click("ShopMenu/SkinPanel/SkySkin/SkySkinView/Scroll/Content/sky003");
            Assert.Equal(LanguageManager.Buy + " " + LanguageManager.sky_skin_names[2], Game.Text("DetailView/oname"));
            Assert.Equal(LanguageManager.PurchaseConfirm, Game.Text("DetailView/SureGet/Text"));
            Game.Click("DetailView/CloseButton");
            Game.Frames(30);
            // Closing the detail view fades it to alpha 0 within 30 frames.
            Assert.Equal(0f, Group("DetailView").alpha);
        }

        [Fact]
        public void FirstRechargePopsUpEachStartAndTheBonusOnceADay()
        {
            Game.Start("huawei");
            // Until gives up after 200 frames, so the first-recharge view must reach full alpha by
            // then, on every start.
            Assert.True(Game.Until(() => Group("FirstPayView").alpha == 1f, 200));
            Game.Frames(30);
            Game.Click("FirstPayView/FirstPayViewPanel/CloseButton");
            Game.Frames(40);
            Assert.Equal(1f, Group("TodayLoginBonusView").alpha);
            // The daily login bonus adds 50 crystals on top of the first-launch gift.
            Assert.Equal(Constants.bonus_first_launch + 50, Game.Pref("crystal"));
            Game.Start("huawei", dataDir: Game.DataDir);
            Assert.True(Game.Until(() => Group("FirstPayView").alpha == 1f, 200));
            Game.Frames(30);
            Game.Click("FirstPayView/FirstPayViewPanel/CloseButton");
            Game.Frames(40);
            // A second start with the same data shows no daily bonus and adds no crystals.
            Assert.Equal(0f, Group("TodayLoginBonusView").alpha);
            Assert.Equal(Constants.bonus_first_launch + 50, Game.Pref("crystal"));
        }

        [Fact]
        public void SoundSwitchButtonFeelAndInfoPopup()
        {
            Game.Start("telecom");
            Game.Play(0, "simple");
            Game.Click("HUD/voiceControl");
            // Tapping voiceControl turns sound off and shows its Off image.
            Assert.True(GameObject.Find("HUD/voiceControl/Off").GetComponent<Image>().enabled);
            Game.Start("telecom", dataDir: Game.DataDir);
            Game.Click("MainMenu/Panel/ShopButton");
            // Sound stays off after the restart, so the shop tap logs no sfx line.
            Assert.False(Game.Said("sfx:"));
            buttonPressAnim button = GameObject.Find("MainMenu/Panel/StartButton").GetComponent<buttonPressAnim>();
            // Null event data is enough here: pressing shrinks the button to 0.9 within 15 frames,
            // and releasing brings it back to 1.
            button.OnPointerDown(null);
            Game.Frames(15);
            Assert.Equal(0.9f, button.transform.localScale.x, 3);
            button.OnPointerUp(null);
            Game.Frames(15);
            Assert.Equal(Vector3.one, button.transform.localScale);
            GameManager.ShowInfo("hi");
            Game.Frames(20);
            // The info popup appears within 20 frames and has faded out again 150 frames later.
            Assert.Equal(1f, Group("InfoPopup").alpha);
            Game.Frames(150);
            Assert.Equal(0f, Group("InfoPopup").alpha);
        }

        [Fact]
        public void ExitEndsTheProgramOrGoesThroughTheOppoSdk()
        {
            Game.Start("tencent");
            Game.Click("MainMenu/Panel/ExitButton");
            // Tencent ends the program directly.
            Assert.True(Host.QuitRequested);
            Game.Start("oppo");
            Game.Frames(2);
            Game.Click("MainMenu/Panel/ExitButton");
            // Oppo on Android hands the exit to the device instead.
            Assert.True(Game.Said("device: exitGame"));
            Game.Start("oppo", RuntimePlatform.IPhonePlayer);
            Game.Frames(2);
            Game.Click("MainMenu/Panel/ExitButton");
            // Oppo on an iPhone neither quits nor calls the device.
            Assert.False(Host.QuitRequested || Game.Said("exitGame"));
        }
    }
}
