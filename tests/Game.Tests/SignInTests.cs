/*
 * Checks that the Facebook and Game Center sign-in components announce log-in, failed log-in and
 * log-out through their events. Listen turns each event into a string in a shared list, so each
 * test can assert on exactly which reports arrived and in what order. The first test signs both
 * accounts in together and then out with different resync flags. The second test ends the Facebook
 * session partway through a log-in, and again across an engine reset.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SignInTests : Fresh
    {
        [Fact]
        public void FacebookAndGameCenterTasksLogInAndOutAndReportIt()
        {
            var reports = new List<string>();
            GameObject go = new GameObject("SignIn");
            SignInTask facebook = Listen(go.AddComponent<FacebookSinginTask>(), reports);
            SignInTask gameCenter = Listen(go.AddComponent<GameCenterSinginTask>(), reports);

            facebook.LogIn();
            // The flag is already set when LogIn returns, before any frame has run.
            Assert.True(facebook.IsLoggingIn);
            gameCenter.LogIn();
            // The two log-ins finish in no fixed order, so each report is checked with Contains
            // rather than by position.
            Assert.True(Engine.RunUntil(() => reports.Count == 2, 5));
            Assert.Contains("in Facebook 100000000000001 Test User", reports);
            Assert.Contains("in GameCenter G:1000000001 TestPlayer", reports);
            Assert.True(FB.IsLoggedIn);
            Assert.False(facebook.IsLoggingIn);
            Assert.True(facebook.IsLoggedIn());
            Assert.True(gameCenter.IsLoggedIn());

            facebook.Logout(false);
            gameCenter.Logout(true);
            // No frames run between the log-outs and this check, so both reports must already be
            // in the list, at indexes 2 and 3 after the two log-in reports.
            Assert.Equal(new[] { "out Facebook False", "out GameCenter True" }, reports.GetRange(2, 2));
            Assert.False(FB.IsLoggedIn);
            Assert.False(facebook.IsLoggedIn());
            Assert.False(gameCenter.IsLoggedIn());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ALoginEndedBeforeTheProfileFailsAndALostSessionIsForgottenAtStart()
        {
            var reports = new List<string>();
            SignInTask facebook = Listen(new GameObject("SignIn").AddComponent<FacebookSinginTask>(), reports);
            facebook.LogIn();
            // A single tick starts the Facebook log-in, and the session is then ended before the
            // log-in can finish.
            Engine.Tick();
            FB.LogOut();
            Engine.RunFrames(2);
            Assert.Equal(new[] { "failed Facebook" }, reports);
            Assert.False(facebook.IsLoggingIn);
            Assert.False(facebook.IsLoggedIn());

            facebook.Logout(true);
            // Logging out a task that is not logged in adds no report.
            Assert.Single(reports);

            facebook.LogIn();
            Engine.RunFrames(3);
            Assert.True(facebook.IsLoggedIn());
            FB.LogOut();
            // The Facebook session ends before the reset, so the new component must not count it
            // as a signed-in account.
            Engine.Reset();
            SignInTask restarted = new GameObject("SignIn").AddComponent<FacebookSinginTask>();
            Assert.False(restarted.IsLoggedIn());
            Assert.Empty(Engine.Errors);
        }

        static SignInTask Listen(SignInTask task, List<string> reports)
        {
            // Each event becomes a string of its kind, the account type and its arguments, for
            // example "out GameCenter True".
            task.LoggedIn += (t, id, name) => reports.Add("in " + t.accountType + " " + id + " " + name);
            task.LoginFailed += t => reports.Add("failed " + t.accountType);
            task.LoggedOut += (t, resync) => reports.Add("out " + t.accountType + " " + resync);
            return task;
        }
    }
}
