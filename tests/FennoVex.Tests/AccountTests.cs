/*
 * Drives the app's account flows end to end through a Harness. Each test starts the harness, seeds
 * or inspects its server-side State, feeds command lines through Type, and then waits on the
 * current screen or the screen transcript. Expected texts are read from the same localization
 * resources the app uses, so the tests do not copy any wording. Some checks reach into the Mvx
 * container after a flow to read the token parser, the access token provider or secure storage.
 * The later tests call SignUp, which leaves a user on the root screen with pin 1234.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.MvvmCore;
using MvvmCross.Localization;
using MvvmCross.Platform;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// The account jobs, from the start of the phone against the backend stand-in.
    /// </summary>
    [Collection("App")]
    public class AccountTests
    {
        /// <summary>
        /// Looks up a text by file and key through MvxLanguageBinder in the "FennoVex" namespace,
        /// e.g. Text("Global", "InvalidEmail"), so assertions compare against the resource itself.
        /// </summary>
        private static string Text(string file, string key) => new MvxLanguageBinder("FennoVex", file).GetText(key);

        [Fact]
        public async Task Sign_up_registers_the_user_and_opens_the_pin_creation()
        {
            // await using disposes the harness asynchronously when the test ends, including after
            // a failed assertion.
            await using var harness = await Harness.StartAsync();

            // The first SignUpCommand moves to the sign-up screen, as the cast in the next test
            // shows; the second one submits the filled form.
            harness.Type("do SignUpCommand", "set Login new@example.com", "set Password secret123", "set AcceptEULA true", "do SignUpCommand");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is PinViewModel));
            // Registration is the mode in which, as the pin test below shows, a new pin is entered
            // twice and both entries must match.
            Assert.Equal(PinNavigation.PinViewModelMode.Registration, ((PinViewModel)harness.Current).Nav.Mode);
            // Confirms that the server side stored the account, not only that the screen changed.
            Assert.NotNull(harness.State.FindUserByEmail("new@example.com"));
        }

        [Fact]
        public async Task Sign_up_refuses_a_bad_email_or_password_itself_and_shows_the_taken_email_text()
        {
            await using var harness = await Harness.StartAsync();
            harness.State.SeedUser("taken@example.com", "secret123");
            harness.Type("do SignUpCommand", "set AcceptEULA true", "set Password secret123");
            var signUp = (SignUpViewModel)harness.Current;

            // Each set is validated on its own: a blank login gives MandatoryField, a malformed
            // one gives InvalidEmail, and the message is stored in ErrorMessages under the
            // property name.
            harness.Type("set Login  ");
            Assert.Equal(Text("Global", "MandatoryField"), signUp.ErrorMessages["Login"]);
            harness.Type("set Login not-an-email");
            Assert.Equal(Text("Global", "InvalidEmail"), signUp.ErrorMessages["Login"]);
            // "short" has five characters and gives SmallPassword; "onlyletters" is longer but has
            // no digit and gives InvalidPassword.
            harness.Type("set Login someone@example.com", "set Password short");
            Assert.Equal(Text("SignUpViewModel", "SmallPassword"), signUp.ErrorMessages["Password"]);
            harness.Type("set Password onlyletters");
            Assert.Equal(Text("SignUpViewModel", "InvalidPassword"), signUp.ErrorMessages["Password"]);
            // WaitUntil with a limit of 1 is expected to time out, because the button stays
            // disabled while the password is invalid; a single user means no registration reached
            // the server.
            Assert.False(harness.Screen.WaitUntil(() => signUp.IsSignUpEnabled, 1));
            Assert.Single(harness.State.Users);

            // With a valid form but a taken email the server refuses. The message appears only in
            // the transcript, so the test polls it, and the same sign-up instance stays current.
            harness.Type("set Login taken@example.com", "set Password secret123", "do SignUpCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("SignUpViewModel", "UsernameTaken"))));
            Assert.Same(signUp, harness.Current);
        }

        [Fact]
        public async Task Log_in_opens_the_pin_creation_and_a_wrong_password_shows_the_wrong_credentials_text()
        {
            await using var harness = await Harness.StartAsync();
            harness.State.SeedUser("bob@example.com", "secret123", "79123456789");
            // The first SignInCommand opens the login screen, and the wrong password is sent in
            // the same script, so the first reply is the refusal.
            harness.Type("do SignInCommand", "set Login bob@example.com", "set Password wrong1234", "do SignInCommand");

            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("Global", "WrongCredentials"))));
            // A refused sign-in keeps the login screen open so the password can be typed again.
            Assert.IsType<LoginViewModel>(harness.Current);

            harness.Type("set Password secret123", "do SignInCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is PinViewModel));
            // The phone number seeded for bob comes back through the token parser, which shows
            // that the issued token carries the account's data.
            Assert.Equal("79123456789", Mvx.Resolve<ITokenParser>().UserData.PhoneNumber);
        }

        [Fact]
        public async Task Restore_password_mails_the_reset_link_and_an_unknown_email_gets_its_text()
        {
            await using var harness = await Harness.StartAsync();
            harness.State.SeedUser("carol@example.com", "secret123");
            // The first RestorePasswordCommand opens the restore screen from login, and the second
            // submits the unknown email.
            harness.Type("do SignInCommand", "do RestorePasswordCommand", "set Email nobody@example.com", "do RestorePasswordCommand");

            // This is checked without WaitUntil, so the unknown-email text must already be in the
            // transcript when Type returns.
            Assert.Contains(Text("RestorePasswordViewModel", "WrongCredentials"), harness.Screen.Transcript.ToString());

            harness.Type("set Email carol@example.com", "do RestorePasswordCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is SplashScreenViewModel));
            // Outbox holds the mails sent on the server side; a mail addressed to carol shows that
            // the reset mail went out.
            Assert.Contains(harness.State.Outbox, m => m.To == "carol@example.com");
        }

        [Fact]
        public async Task A_created_pin_signs_in_on_the_next_start_and_a_wrong_one_is_refused()
        {
            await using var harness = await Harness.StartAsync();
            harness.Type("do SignUpCommand", "set Login dave@example.com", "set Password secret123", "set AcceptEULA true", "do SignUpCommand");
            harness.Screen.WaitUntil(() => harness.Current is PinViewModel);
            // The first entry sets the pin and the second confirms it; 1234 followed by 4321 does
            // not match.
            harness.EnterPin("1234");
            harness.EnterPin("4321");
            Assert.True(harness.Screen.WaitUntil(() => ((PinViewModel)harness.Current).ErrorText == Text("PinViewModel", "WrongConfirmation")));
            // A mismatch registers no device with the server.
            Assert.Empty(harness.State.Devices);

            harness.EnterPin("1234");
            harness.EnterPin("1234");
            // Matching entries register the device and move on to adding a phone number.
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is global::MvvmCore.ViewModels.VerificationPhoneNumber.AddRegistrationPhoneViewModel));
            // The device key issued by the server is the one stored locally under "dkey", which is
            // what a pin sign-in sends.
            Assert.Equal(harness.State.Devices.Single().Key, Mvx.Resolve<ISecureStorageService>().Get("dkey"));

            // After a restart the pin screen opens directly in Default mode, which checks the
            // stored pin instead of creating a new one.
            harness.StartPhone();
            Assert.Equal(PinNavigation.PinViewModelMode.Default, ((PinViewModel)harness.Current).Nav.Mode);
            harness.EnterPin("9999");
            Assert.True(harness.Screen.WaitUntil(() => ((PinViewModel)harness.Current).ErrorText != null));
            harness.EnterPin("1234");
            // The right pin entered after a refused one still reaches the root screen.
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is RootViewModel));
        }

        [Fact]
        public async Task The_server_s_pin_attempt_limit_locks_the_device_and_signs_out()
        {
            await using var harness = await Harness.StartAsync();
            // The limit is lowered only after sign-up and before the restart, so it applies to the
            // pin checks that follow.
            harness.SignUp("erin@example.com");
            harness.State.MaxPinAttempts = 2;
            harness.StartPhone();

            harness.EnterPin("9999");
            // Waiting for the first refusal makes sure that attempt was counted before the second
            // one is entered.
            harness.Screen.WaitUntil(() => ((PinViewModel)harness.Current).ErrorText != null);
            harness.EnterPin("9999");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is SplashScreenViewModel));
            Assert.Contains(Text("PinViewModel", "MaximumPinAttempts"), harness.Screen.Transcript.ToString());
            // Reaching the limit marks the single registered device as locked on the server, and
            // the app returns to the splash screen.
            Assert.True(harness.State.Devices.Single().Locked);
        }

        [Fact]
        public async Task Coming_back_after_the_timeout_asks_for_the_pin()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("frank@example.com");

            // "away 10" is shorter than the lock timeout, so the root screen stays current.
            harness.Type("away 10");
            Assert.IsType<RootViewModel>(harness.Current);

            // "away 301" exceeds the timeout, which therefore lies above 10 and at most 301. The
            // pin screen then opens in Overlay mode, and entering the pin returns to the root
            // screen.
            harness.Type("away 301");
            Assert.Equal(PinNavigation.PinViewModelMode.Overlay, ((PinViewModel)harness.Current).Nav.Mode);
            harness.EnterPin("1234");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is RootViewModel));
        }

        [Fact]
        public async Task Logout_from_the_menu_clears_the_token_and_opens_the_splash_screen()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("grace@example.com");

            harness.Type("do Menu.MenuItemSelectedCommand Exit", "ok");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is SplashScreenViewModel));
            // Logout empties the stored access token, so a restart finds no session and stays on
            // the splash screen instead of asking for a pin.
            Assert.True(string.IsNullOrEmpty(Mvx.Resolve<IAccessTokenProvider>().AccessToken));
            harness.StartPhone();
            Assert.IsType<SplashScreenViewModel>(harness.Current);
        }
    }
}
