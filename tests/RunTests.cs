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
    }
}
