/*
 * Runs game sessions that open the SDK's own dialogs, clicks their buttons by label and checks
 * what they send to the game.
 */
using ltbasesdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.GameSession;

namespace Tests
{
    /// <summary>The SDK's own dialogs where its flows show them: the exit dialog and the heartbeat's countdown.</summary>
    public class UiTests : GameTest
    {
        [Fact]
        public void OfficialExitAsksFirstAndOnlyItsConfirmButtonExits()
        {
            Game(() =>
            {
                // A build whose channel class is not there runs the SDK's own (official) paths.
                LTBase_Channels_Info.ClassName = "LTBase_Channels_None";
                Current.Init();
                Sdk.LTBase_exit();
                // Cancel closes the dialog without exiting, so no confirm button remains.
                Current.Click("取消");
                Assert.Null(Current.Button("确定"));
                Sdk.LTBase_exit();
                // The exit is sent only after the confirm click.
                Assert.False(Current.Has("onExitSuccess"));
                Current.Click("确定");
                Current.Take("onExitSuccess");
            });
        }

        private static string Countdown(string text)
        {
            // Null once the tips panel is gone. The Canvas itself must still exist.
            return GameObject.Find("Canvas").transform.Find("LTCountdownTips/" + text)?.GetComponent<Text>().text;
        }

        [Fact]
        public void HeartbeatWarningCountsDownOnceASecondThenLogsOut()
        {
            Server.State.With(s => { s.Settings.HeartbeatLimit = "3"; s.Settings.HeartbeatLimitDesc = "play time is over"; });
            Game(() =>
            {
                Current.Init();
                Assert.True(Current.Until(() => Countdown("Seconds") == "9"));
                Assert.Equal("play time is over", Countdown("Content"));
                // Shows that the countdown goes down by one per second.
                Current.Frames(1.2);
                Assert.Equal("8", Countdown("Seconds"));
                Assert.False(Current.Has("onLogoutSuccess"));
                // Speeds up the rest of the countdown so the logout comes without a long wait.
                Time.timeScale = 20f;
                Current.Take("onLogoutSuccess");
                Assert.Null(GameObject.Find("Canvas").transform.Find("LTCountdownTips"));
            });
        }
    }
}
