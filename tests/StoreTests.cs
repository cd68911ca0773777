/*
 * Checks the calls the game sends to the device layer for payments, the first recharge offer,
 * login, sharing and adverts. It reads the request lines logged in Game.Lines and answers through
 * Game.Paid or Host.Send. Each test restarts with a channel string, and that string sets the
 * market and alias sent with a pay request.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
using VelnoLia;
using VelnoLia.TunnelRush;
using Xunit;

namespace Tests
{
    public class StoreTests
    {
        /// <summary>Opens the shop's crystal tab and taps a pack.</summary>
        static void BuyPack(string pack)
        {
            Game.Click("MainMenu/Panel/ShopButton");
            Game.Click("ShopMenu/ButtonCrystal");
            Game.Click("ShopMenu/CrystalPanel/" + pack + "/Item");
            Game.Frames(2);
        }

        /// <summary>
        /// Returns the latest pay request line; Last with a predicate throws when no line matches.
        /// </summary>
        static string PayInfo() { return Game.Lines.Last(l => l.StartsWith("device: startPay ")); }

        [Fact]
        public void CrystalPacksReachTheDeviceAndOnlyAPaidAnswerGrants()
        {
            Game.Start("lenovo");
            BuyPack("sj300");
            // The sj300 pack sends product index 1, with the alias from the channel's own table.
            Assert.Contains("\"id\":\"" + Constants.product_ids[1] + "\"", PayInfo());
            Assert.Contains("\"alias\":\"" + Constants.product_aliases_lenovo[1] + "\"", PayInfo());
            Assert.Contains("\"market\":\"lenovo\"", PayInfo());
            // Before any answer, the purchase shows PurchaseFailed and the balance stays at 200.
            Assert.Equal(LanguageManager.PurchaseFailed, Game.Text("InfoPopup/Text"));
            Assert.Equal(200, Game.Pref("crystal"));
            Game.Paid(5);
            // Today's bonus follows the bought offer.
            Assert.Equal(200 + Constants.product_crystal_amounts[5] + TodayLoginBonusView.instance.bonus, Game.Pref("crystal"));
            // The first recharge also grants the offer's spri balls and sets first_recharge to 1.
            Assert.Equal(Constants.product_first_recharge_spri_amounts[5], Game.Pref("spri_ball"));
            Assert.Equal(1, Game.Pref("first_recharge"));
        }

        [Fact]
        public void ChannelsWithoutTheirOwnTableSendTheEmptyAlias()
        {
            Game.Start("huawei");
            BuyPack("sj100");
            // One channel sends an empty alias; the other sends index 0 of the iapppay table.
            Assert.Contains("\"alias\":\"\"", PayInfo());
            Game.Start("haoyou");
            BuyPack("sj100");
            Assert.Contains("\"alias\":\"" + Constants.product_aliases_iapppay[0] + "\"", PayInfo());
        }

        [Fact]
        public void TheFirstRechargeOfferEndsOnceBought()
        {
            Game.Start("huawei");
            // Waits until the first recharge view is fully visible before its buy button is
            // tapped.
            Assert.True(Game.Until(() => GameObject.Find("FirstPayView").GetComponent<CanvasGroup>().alpha == 1f, 200));
            Game.Click("FirstPayView/FirstPayViewPanel/BuyButton");
            Assert.True(Game.Said("\"id\":\"" + Constants.product_ids[5] + "\""));
            Game.Paid(5);
            // Once paid, the view is destroyed, and after a restart on the same data neither it
            // nor its menu button comes back.
            Assert.Null(GameObject.Find("FirstPayView"));
            Game.Start("huawei", dataDir: Game.DataDir);
            Game.Frames(120);
            Assert.Null(GameObject.Find("MainMenu/Panel/FirstPayButton"));
            Assert.Null(GameObject.Find("FirstPayView"));
        }

        [Fact]
        public void TencentLoginAnswersShowTheResultAndTheViewGoes()
        {
            Game.Start("tencent");
            Game.Click("MainMenu/TecentAwakeLoadView/QQButton");
            Assert.True(Game.Said("device: login"));
            Game.Frames(2);
            // With no login answer sent, two frames later login_failed is shown and the login view
            // is gone.
            Assert.Equal(LanguageManager.login_failed, Game.Text("InfoPopup/Text"));
            Assert.Null(GameObject.Find("TecentAwakeLoadView"));
            Game.Start("samsung");
            Game.Click("MainMenu/TecentAwakeLoadView/WeChatButton");
            // A callback with ret 0 to the login object shows login_success.
            Host.Send(Constants.login_callback_obj, Constants.login_callback_fun, "{\"ret\":0}");
            Game.Frames(2);
            Assert.Equal(LanguageManager.login_success, Game.Text("InfoPopup/Text"));
        }

        [Fact]
        public void SharingTheResultsGrantsTheBonusOnlyWhenShared()
        {
            Game.Start("tencent");
            Game.Play(0, "simple");
            GameManager.Player.isInvincible = true;
            Assert.True(Game.Until(() => GameObject.Find("RestartMenu").GetComponent<CanvasGroup>().alpha == 1f, 3000));
            Game.Frames(200);
            int crystals = Game.Pref("crystal");
            Game.Click("RestartMenu/Panel/ShareButton");
            string request = Game.Lines.Last(l => l.StartsWith("device: share "));
            // The JSON after the 14 character prefix "device: share " names an image path that
            // must exist on disk.
            Assert.True(File.Exists((string)JsonNode.Parse(request.Substring(14))["imgPath"]));
            Game.Frames(2);
            // The request alone grants nothing; only a ret 0 share callback adds share_bonus.
            Assert.Equal(crystals, Game.Pref("crystal"));
            Host.Send("RestartMenu", "ShareCallback", "{\"ret\":0}");
            Assert.Equal(crystals + Constants.share_bonus, Game.Pref("crystal"));
        }

        [Fact]
        public void AdvertsReachTheDeviceOnAndroidOnly()
        {
            Game.Start("tencent");
            AdvertManager.ShowAd();
            Assert.True(Game.Said("device: showInstl"));
            AdvertManager.ShowRewardedAd(null);
            // On Android, an interstitial goes to the device, while a rewarded advert logs an
            // error.
            Assert.True(Game.Said("error: Attempt to play advert"));
            // On the iPhone platform, no interstitial request is sent.
            Game.Start("tencent", RuntimePlatform.IPhonePlayer);
            AdvertManager.ShowAd();
            Assert.False(Game.Said("showInstl"));
        }
    }
}
