/*
 * Plays whole runs of the tunnel game frame by frame through the Game and Host helpers, then
 * checks game state, HUD text, saved prefs, logged sounds and errors. Most tests go through Open,
 * which starts a fresh game, sets the pickup spacing and unlocks every level of the chosen panel
 * before playing one level. Open's default spacing of 1e9 means no pickups. State, Distance and
 * Angle read live GameManager values on each call, so they can be used inside Game.Until
 * predicates. Several tests crash the run on purpose with SteerOntoWall, which tilts the player
 * onto the right wall and then lets go.
 */
using System.Linq;
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
using VelnoLia;
using VelnoLia.TunnelRush;
using Xunit;

namespace Tests
{
    public class RunTests
    {
        [Fact]
        public void PlayingALevelRunsTheTunnelAndTheHud()
        {
            Game.Start();
            Game.Play(0, "simple");
            Game.Frames(300);
            Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
            // After 300 frames of a normal start the level must have covered more than 200 units
            // of distance and still be playing.
            Assert.True(GameManager.LevelManager.TotalDistance > 200f);
            Assert.Contains("米/秒", Game.Text("HUD/SpeedPanel/Speed"));
            Assert.Contains(Host.VisibleTexts("HUD"), l => l.StartsWith("HUD/DistancePanel/Distance: "));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void FiveSectionsPassTheLevelAndShowTheResults()
        {
            GameManager gm = Game.Start();
            Game.Play(0, "simple");
            // With the player invincible, the only way left for the run to stop is to pass all
            // sections of the level.
            GameManager.Player.isInvincible = true;
            Assert.True(Game.Until(() => GameManager.CurrentState == GameManager.GameState.Stopped, 3000));
            // Passing marks the first classic level as finished with the value 1 in its pref.
            Assert.Equal(1, Game.Pref(Constants.classic_level_finished_names[0]));
            Assert.Equal(LanguageManager.have_passing, Game.Text("InfoPopup/Text"));
            Game.Frames(60);
            Assert.Equal(1f, GameObject.Find("RestartMenu").GetComponent<CanvasGroup>().alpha);
            // Nothing left in the tunnel touches the player behind the results.
            GameManager.Player.isInvincible = false;
            // Explosions are counted before steering onto the wall, so any crash after the results
            // would raise the count.
            int booms = Game.Lines.Count(l => l == "sfx: Explosion");
            Host.Tilt(4f, 0f);
            Game.Frames(300);
            Assert.Equal(booms, Game.Lines.Count(l => l == "sfx: Explosion"));
            Assert.Empty(Host.Errors);
        }

        // ---- helpers: a fresh start into an unlocked level (no pickups unless spaced), the run, the right wall ----

        static GameManager Open(int panel, string id, float pickupSpacing = 1e9f, System.Action setUp = null)
        {
            // Every helper-started game uses the same channel string, and the returned manager
            // lets a test change spacing before play.
            GameManager gm = Game.Start("telecom");
            gm.pickupSpacing = pickupSpacing;
            // setUp runs after Start but before Play, so the prefs or player flags it sets are in
            // place when the level begins.
            if (setUp != null) setUp();
            string[] locks = panel == 0 ? Constants.classic_level_locked : Constants.creative_level_locked;
            // Every lock key of the chosen panel is set to 0, so any level id on it can be played
            // without buying it first.
            foreach (string key in locks) PlayerPrefs.SetInt(key, 0);
            Game.Play(panel, id);
            return gm;
        }

        static GameManager.GameState State { get { return GameManager.CurrentState; } }
        static float Distance { get { return GameManager.LevelManager.TotalDistance; } }
        /// <summary>
        /// The tilt turns the player's parent, and Unity reports its z angle in the range 0 to 360.
        /// </summary>
        static float Angle { get { return GameManager.Player.transform.parent.localEulerAngles.z; } }
        static float Alpha(string path) { return GameObject.Find(path).GetComponent<CanvasGroup>().alpha; }
        static readonly string[] Balls = { "acce_ball", "boom_ball", "redu_ball", "spri_ball", "move_ball" };
        /// <summary>
        /// Sums the stored counts of all five ball prefs, passing Game.Pref as a method group.
        /// </summary>
        static int Bag() { return Balls.Sum(Game.Pref); }

        static void SteerOntoWall()
        {
            Host.Tilt(4f, 0f);
            // The Until result is ignored, so a run that never reaches the wall fails on whatever
            // the caller asserts next.
            Game.Until(() => Angle >= 90f, 300);
            Host.Tilt(0f, 0f);
        }

        [Fact]
        public void EndlessLevelNeverPassesNorCountsSections()
        {
            GameManager gm = Open(0, "noEnd");
            Assert.True(Game.Until(() => Distance > 1400f, 1500));
            Assert.True(GameManager.Player.SpeedMultiplier > 1.2f); // each break a little faster
            Assert.Equal(GameManager.GameState.Playing, State);
            // A currentPassedSection of -1 means no section has been counted on the endless level.
            Assert.Equal(-1, gm.currentPassedSection);
            Assert.Equal(0, Game.Pref(Constants.classic_level_finished_names[3]));
            Assert.Empty(Game.Text("InfoPopup/Text"));
        }

        [Fact]
        public void CreativeLevelsRunTheirFiveVariants()
        {
            // Holds the angle each variant reaches after the same tilt and frame count, for the
            // ratio check after the loop.
            float[] turned = new float[5];
            for (int i = 0; i < 5; i++)
            {
                // Each pass calls Open again, so every variant starts from a fresh game with the
                // player invincible.
                GameManager gm = Open(1, Constants.creative_level_ids[i], setUp: () => GameManager.Player.isInvincible = true);
                Host.Tilt(1f, 1f);
                Game.Frames(60);
                turned[i] = Angle;
                // Only the fifth variant shows the bag view.
                Assert.Equal(i == 4, BagView.instance.gameObject.activeSelf);
                if (i == 0) Assert.True(GameManager.Player.transform.localPosition.y > -2f);
                if (i == 2) Assert.True(gm.SpecialTimeFlag);
                if (i == 3)
                {
                    // The first Rotator under the level must change its z angle within five frames
                    // while StoneFlag is set.
                    Rotator rotor = GameManager.LevelManager.GetComponentsInChildren<Rotator>()[0];
                    float before = rotor.transform.localEulerAngles.z;
                    Game.Frames(5);
                    Assert.True(gm.StoneFlag && before != rotor.transform.localEulerAngles.z);
                }
                if (i == 4) Assert.Equal(new Vector3(0f, 8f, 0f), GameManager.Player.transform.localPosition);
                Assert.Equal(GameManager.GameState.Playing, State);
            }
            // The second variant turns half as far as the third under the same tilt, to two
            // decimal places: if the third reaches 40 degrees, the second must read 20.00.
            Assert.Equal(turned[2] / 2f, turned[1], 2);
            // After the loop the game is the fifth variant's, so these last checks apply to that
            // level.
            Assert.False(GameManager.Player.InsideTunnel);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void BonusLevelNeedsATicketAndPlaysOnceAgainstTheClock()
        {
            GameManager gm = Game.Start("telecom");
            // A 4 second clock and a spacing of 20 make the bonus level end quickly with several
            // crystals spaced evenly.
            gm.bonusLevelTime = 4f;
            gm.bonusPickupSpacing = 20f;
            int crystals = Game.Pref("crystal");
            Game.Play(2, "crystalBonus");
            // Playing a bonus level without a ticket sends a pay request for the ticket and leaves
            // the game stopped.
            Assert.True(Game.Said("startPay {\"id\":\"ticket_crystal_level\""));
            Assert.Equal(GameManager.GameState.Stopped, State);
            Game.Paid(7);
            Game.Click("DetailView/SureGet");
            Assert.Equal(GameManager.GameState.Playing, State);
            // Once the level has started, its ticket is used up, so CanPlayCrystalLevel is false.
            Assert.False(gm.CanPlayCrystalLevel);
            Game.Frames(120);
            // Crystal z positions are sorted, so each neighbouring gap can be checked against the
            // 20 unit spacing set above, within 0.1.
            float[] places = GameObject.FindGameObjectsWithTag("crystal").Select(c => c.transform.position.z).OrderBy(z => z).ToArray();
            Assert.True(places.Length > 2);
            for (int i = 1; i < places.Length; i++) Assert.InRange(places[i] - places[i - 1], 19.9f, 20.1f);
            Assert.True(Game.Until(() => State == GameManager.GameState.Stopped, 600));
            int got = gm.TotalCrystalGet;
            // The clock has run down to zero or below, and at least bonus_per_crystal crystals
            // were gathered.
            Assert.True(gm.TimerForBonusLevel <= 0f && got >= Constants.bonus_per_crystal);
            Game.Frames(300); // the results stay as shown
            Assert.Equal(got, gm.TotalCrystalGet);
            // The saved balance rises by exactly what the run gathered.
            Assert.Equal(crystals + got, Game.Pref("crystal"));
        }

        [Fact]
        public void BallsRunIntoFireTheFirstAndBagTheNext()
        {
            // A spacing of 50 lets balls appear, and the test waits for the first one to start
            // running.
            Open(0, "simple", 50f);
            Assert.True(Game.Until(() => BagView.instance.runningFlag, 600));
            // The colour index after the first ball fires must stay the same when the next ball is
            // stored instead.
            int fired = LineColorView.instance.curindex;
            Assert.StartsWith(LanguageManager.Trigger, Game.Text("InfoPopup/Text"));
            Assert.Equal(0, Bag());
            Assert.True(Game.Until(() => Bag() == 1, 300));
            Assert.StartsWith(LanguageManager.StoreInBag, Game.Text("InfoPopup/Text"));
            Assert.Equal(fired, LineColorView.instance.curindex);
        }

        [Fact]
        public void EachBallFromTheBagRunsForItsTimeThenEnds()
        {
            // Each of the five ball prefs is set to 1 before play so every bag button has one ball
            // to use.
            Open(0, "noEnd", setUp: () => { foreach (string k in Balls) PlayerPrefs.SetInt(k, 1); });
            PlayerControl p = GameManager.Player;
            // The button names, run times and running checks are matched by index; the boom ball's
            // 1.4 s is checked only by obstacles vanishing.
            string[] balls = { "acBall", "boomBall", "redBall", "movBall", "spriBall" };
            float[] seconds = { 10f, 1.4f, 10f, 10f, 10f };
            // The slowing ball must hold speed below half of SpeedMultiplier times baseSpeed; the
            // accelerating ball must exceed 80.
            System.Func<bool>[] running = {
                () => p.acBallUsingFlag && p.Speed > 80f, () => true, () => p.reBallUsingFlag && p.Speed < 0.5f * p.SpeedMultiplier * p.baseSpeed,
                () => p.movBallUsingFlag && p.transform.localPosition.y > -2f, () => p.spBallUsingFlag };
            for (int i = 0; i < 5; i++)
            {
                // The bag is opened only when it is closed, since an open bag closes itself after
                // a while.
                if (!BagView.instance.openFlag) Game.Click("HUD/BagView");
                Game.Frames(40);
                if (i == 1) Assert.NotEmpty(GameObject.FindGameObjectsWithTag("obstacle"));
                Game.Click("HUD/BagView/" + balls[i]);
                // The end time is taken at the click; the checks a quarter second before and after
                // it bracket each ball's run time.
                float end = Time.time + seconds[i];
                if (i == 1) Assert.Empty(GameObject.FindGameObjectsWithTag("obstacle"));
                if (i == 3) Host.Tilt(0f, 1f);
                // The ghost ball is tested on the right wall, which would otherwise end the run.
                if (i == 4) SteerOntoWall();
                Game.Until(() => Time.time > end - 0.25f);
                Assert.True(BagView.instance.runningFlag && running[i]() && State == GameManager.GameState.Playing, balls[i]);
                Game.Until(() => Time.time > end + 0.25f);
                Assert.False(BagView.instance.runningFlag || p.acBallUsingFlag || p.reBallUsingFlag || p.movBallUsingFlag || p.spBallUsingFlag, balls[i]);
                // The tilt is reset each pass so the next ball starts unsteered.
                Host.Tilt(0f, 0f);
            }
            // When the moving ball ends, the player is back at y = -8.
            Assert.Equal(-8f, p.transform.localPosition.y);
            // The ghost rode the right wall for 10 s; without it the same wall crashes the run at once.
            Assert.True(Game.Until(() => State == GameManager.GameState.Stopped, 120));
        }

        [Fact]
        public void BagOpensClosesFiresAStoredBallAndOffersAMissingOne()
        {
            Open(0, "simple", setUp: () => PlayerPrefs.SetInt("acce_ball", 1));
            Game.Click("HUD/BagView");
            Game.Frames(60);
            // Sixty frames after opening, the bag's buttons have slid out; after 150 more the bag
            // has closed and acBall is back at x = 54.
            Assert.Equal(-20f, GameObject.Find("HUD/BagView/movBall").transform.localPosition.x);
            Game.Frames(150);
            Assert.False(BagView.instance.openFlag);
            Assert.Equal(54f, GameObject.Find("HUD/BagView/acBall").transform.localPosition.x);
            Game.Click("HUD/BagView");
            Game.Frames(45);
            // A ball with no stock opens the buy view and pauses the game with timeScale set to 0.
            Game.Click("HUD/BagView/boomBall");
            Game.Frames(30);
            Assert.True(State == GameManager.GameState.Paused && Time.timeScale == 0f);
            Assert.Equal(1f, Alpha("OnGameBoughtView"));
            Assert.EndsWith(LanguageManager.ball_names[1], Game.Text("OnGameBoughtView/des"));
            Game.Click("OnGameBoughtView/CloseButton");
            Assert.True(State == GameManager.GameState.Playing && Time.timeScale == 1f);
            // A stored ball fires at once, and both its shown amount and its pref drop to zero.
            Game.Click("HUD/BagView/acBall");
            Assert.True(GameManager.Player.acBallUsingFlag && BagView.instance.runningFlag);
            Assert.Equal("0", Game.Text("HUD/BagView/acBall/Amount"));
            Assert.Equal(0, Game.Pref("acce_ball"));
        }

        [Fact]
        public void CrashOffersAPaidContinueThenTheResults()
        {
            Open(0, "simple");
            int crystals = Game.Pref("crystal");
            // The run passes 510 units of distance before crashing, so at least one whole 500 unit
            // step is paid at the end.
            Game.Until(() => Distance > 510f);
            SteerOntoWall();
            Assert.True(Game.Until(() => State == GameManager.GameState.Stopped, 300));
            Game.Frames(30);
            Assert.True(Alpha("ContinueMenu") == 1f && Game.Said("sfx: Explosion"));
            // Confirming the continue sends a pay request; with no paid answer yet it shows
            // PurchaseFailed and the game stays stopped.
            Game.Click("ContinueMenu/Panel/Confirm");
            Game.Frames(2);
            Assert.True(Game.Said("startPay {\"id\":\"continue_game\"") && Game.Text("InfoPopup/Text") == LanguageManager.PurchaseFailed);
            Assert.Equal(GameManager.GameState.Stopped, State);
            // The paid answer restarts the run, which is then crashed again with the continue
            // declined.
            Game.Paid(6);
            Assert.Equal(GameManager.GameState.Playing, State);
            Assert.True(Game.Until(() => State == GameManager.GameState.Stopped, 600));
            float crashedAt = Distance;
            Game.Frames(30);
            Game.Click("ContinueMenu/Panel/NoButton");
            Game.Frames(90);
            Assert.Equal(1f, Alpha("RestartMenu/Panel/NewRecordScreen"));
            float record = PlayerPrefs.GetFloat(Constants.classic_level_record_names[0]);
            Assert.InRange(record, crashedAt - 0.5f, crashedAt); // the distance run, not the time on the dialog
            // The record of the second classic level is left at 0.
            Assert.Equal(0f, PlayerPrefs.GetFloat(Constants.classic_level_record_names[1]));
            // The shown meters round the record up: 987.2 is shown as 988 followed by the unit.
            Assert.Equal(Mathf.CeilToInt(record) + "米", Game.Text("RestartMenu/Panel/NewRecordScreen/NewRecordMeters"));
            // Classic levels pay 10 crystals per whole 500 units of record: 1234.5 gives
            // (int)1234.5 / 500 = 2, so 20 crystals.
            Assert.Equal(crystals + 10 * ((int)record / 500), Game.Pref("crystal"));
        }

        [Fact]
        public void CrystalButtonPausesTheRunUntilThePopUpCloses()
        {
            Open(0, "simple");
            Game.Frames(60);
            Game.Click("HUD/AddCrystal");
            // The distance is read right after the click; if it is unchanged 60 frames later, the
            // run really stopped.
            float paused = Distance;
            Game.Frames(60);
            Assert.True(State == GameManager.GameState.Paused && Distance == paused);
            Assert.Equal(1f, Alpha("PayYourMoneyView"));
            Game.Click("PayYourMoneyView/Panel/CloseButton");
            Game.Frames(30);
            Assert.True(State == GameManager.GameState.Playing && Distance > paused);
        }

        // ---- rules ----

        [Fact]
        public void ResultsPayFifteenPerWhole500mOffClassicAndKeepALongerRecord()
        {
            // A creative record of 5000 is set so that this shorter run keeps the old record.
            Open(1, "gravity", setUp: () => PlayerPrefs.SetFloat(Constants.creative_level_record_names[1], 5000f));
            int crystals = Game.Pref("crystal");
            Game.Until(() => Distance > 520f);
            SteerOntoWall();
            Assert.True(Game.Until(() => State == GameManager.GameState.Stopped, 300));
            float crashedAt = Distance;
            Game.Click("ContinueMenu/Panel/NoButton");
            Game.Frames(90);
            // The crash comes before 1000, so exactly one whole 500 unit step counts, and the
            // normal screen is shown instead of the new record screen.
            Assert.True(crashedAt < 1000f && Alpha("RestartMenu/Panel/NormalScreen") == 1f);
            Assert.Equal("5000" + LanguageManager.Meter, Game.Text("RestartMenu/Panel/NormalScreen/RecordMeters"));
            Assert.Equal(5000f, PlayerPrefs.GetFloat(Constants.creative_level_record_names[1]));
            // On a creative level, one whole 500 unit step pays 15.
            Assert.Equal("+15", Game.Text("RestartMenu/Panel/NormalScreen/BonusCount"));
            Assert.Equal(crystals + 15, Game.Pref("crystal"));
        }

        [Fact]
        public void BonusCrashesCostTwoAndAHalfSecondsAndReplayNeedsANewTicket()
        {
            GameManager gm = Game.Start("telecom");
            // A 30 second clock with no pickups lets the test measure what the crash costs.
            gm.bonusLevelTime = 30f;
            gm.bonusPickupSpacing = 1e9f;
            Game.Paid(8);
            Game.Play(2, "ballBonus");
            SteerOntoWall();
            // Works back to when the clock started, so the expected timer follows from elapsed
            // time. For example, if the timer reads 29.6 at time 10.0, start is 9.6; at time 11.0
            // the timer must read 30 - 1.4 - 2.5 = 26.1.
            float start = Time.time - (30f - gm.TimerForBonusLevel);
            Assert.True(Game.Until(() => Game.Said("sfx: Explosion"), 300));
            Game.Frames(20);
            Assert.Equal(30f - (Time.time - start) - 2.5f, gm.TimerForBonusLevel, 1);
            // A bonus level ends on its clock and offers no continue.
            Assert.True(Game.Until(() => State == GameManager.GameState.Stopped, 1800));
            Assert.Equal(0f, Alpha("ContinueMenu"));
            Game.Frames(60);
            Game.Click("RestartMenu/Panel/RestartButton");
            Game.Frames(30);
            Game.Click("LevelChooseMenu/Panel/BonusList/ballBonus_Level");
            Game.Frames(30);
            Game.Click("DetailView/SureGet");
            // Choosing the same bonus level again asks for a new ticket and does not start play.
            Assert.True(Game.Said("startPay {\"id\":\"ticket_ball_level\""));
            Assert.Equal(GameManager.GameState.Stopped, State);
        }

        [Fact]
        public void LevelsThatHideTheBagGetNoBallsSoFlyKeepsHovering()
        {
            Open(1, "fly", 50f, () => GameManager.Player.isInvincible = true);
            Host.Tilt(0f, 1f);
            Game.Frames(900);
            Assert.True(GameManager.LevelManager.TotalDistance > 300f);
            // Even with a spacing of 50, no BallObject is created on a level that hides the bag.
            Assert.Null(Object.FindObjectOfType<BallObject>());
            Assert.Equal(GameManager.GameState.Playing, State);
            // After 900 frames, the hover flag is still set and the player still sits at y = -1.
            Assert.True(GameManager.Player.movBallUsingFlag);
            Assert.Equal(-1f, GameManager.Player.transform.localPosition.y);
        }
    }
}
