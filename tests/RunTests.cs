using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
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
            GameManager.Player.isInvincible = true;
            Assert.True(Game.Until(() => GameManager.CurrentState == GameManager.GameState.Stopped, 3000));
            Assert.Equal(1, Game.Pref(Constants.classic_level_finished_names[0]));
            Assert.True(Game.Said("已通过第5段") || Game.Text("InfoPopup/Text") == LanguageManager.have_passing);
            Game.Frames(60);
            Assert.Equal(1f, GameObject.Find("RestartMenu").GetComponent<CanvasGroup>().alpha);
            Assert.Empty(Host.Errors);
        }
    }
}
