/*
 * Drives the app end to end through a harness: it types screen commands, waits on view-model state
 * and checks the records the server side keeps in harness.State. The helpers SignUpToPhone and
 * TypePhone move a fresh user to a phone screen, and Shows reads the field error shown there.
 * Every test starts its own harness with Harness.StartAsync and disposes it when the test ends.
 * Expected messages are looked up through the same localization binder the app uses, so the
 * asserts follow the text files rather than literal strings.
 */
using System.Linq;
using System.Threading.Tasks;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Menu.MenuItemList;
using MvvmCore.Services.Verification;
using MvvmCore.ViewModels.VerificationPhoneNumber;
using MvvmCross.Localization;
using MvvmCross.Platform;
using Plugin.Clipboard;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// Phone verification, Facebook sign-up and sign-in, inviting a friend and the user agreement,
    /// from the start of the phone against the backend stand-in.
    /// </summary>
    [Collection("App")]
    public class PhoneAndSocialTests
    {
        /// <summary>
        /// Resolves a localized text from the "FennoVex" namespace and the given text file, so each
        /// assert compares against exactly what the app would print into the transcript.
        /// </summary>
        private static string Text(string file, string key) => new MvxLanguageBinder("FennoVex", file).GetText(key);

        /// <summary>
        /// Signs a new user up and creates the PIN; ends on the phone screen of the registration.
        /// </summary>
        private static AddRegistrationPhoneViewModel SignUpToPhone(Harness harness, string email)
        {
            // The first SignUpCommand opens the sign-up screen from the splash screen, and the
            // second one submits it once login, password and agreement are set.
            harness.Type("do SignUpCommand", $"set Login {email}", "set Password secret123", "set AcceptEULA true", "do SignUpCommand");
            harness.Screen.WaitUntil(() => harness.Current is PinViewModel);
            // The same PIN is entered twice before the registration phone screen is expected.
            harness.EnterPin("1234");
            harness.EnterPin("1234");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is AddRegistrationPhoneViewModel));
            // The cast cannot fail here, because the assert above already waited for this type.
            return (AddRegistrationPhoneViewModel)harness.Current;
        }

        /// <summary>
        /// Opens the phone screen from the menu, or stays on it, and types the number.
        /// </summary>
        private static AddPhoneViewModel TypePhone(Harness harness, string number)
        {
            // From the home screen the phone screen is opened through the menu; on any other
            // screen the number is typed straight away, so the cast below throws if that screen is
            // not an AddPhoneViewModel.
            if (harness.Current is RootViewModel)
            {
                harness.Type("do Menu.MenuItemSelectedCommand Phone");
            }
            harness.Type($"set PhoneNumber {number}");
            return (AddPhoneViewModel)harness.Current;
        }

        /// <summary>
        /// True only when the error for the "PhoneNumber" field exists and equals the given message
        /// exactly; other fields' errors are ignored.
        /// </summary>
        private static bool Shows(AddPhoneViewModel phone, string message) =>
            phone.ErrorMessages.TryGetValue("PhoneNumber", out var shown) && shown == message;

        [Fact]
        public async Task The_sms_code_from_the_server_verifies_the_phone_after_sign_up_and_opens_the_home_screen()
        {
            // The harness is disposed asynchronously when the test method ends, so no server state
            // carries over to the next test.
            await using var harness = await Harness.StartAsync();
            var phone = SignUpToPhone(harness, "phone@example.com");

            harness.Type("set PhoneNumber +7 912 345-67-89");
            Assert.True(harness.Screen.WaitUntil(() => phone.IsSendCodeEnabled));
            harness.Type("do RequestCodeCommand");
            Assert.True(harness.Screen.WaitUntil(() => phone.IsCodeWaiting));
            // The server keeps the last code under the digits-only form of the number, so "+7 912
            // 345-67-89" is looked up as "79123456789", the value later stored on the user.
            harness.Type($"set SmsCode {harness.State.LastSmsCode("79123456789")}");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is RootViewModel));
            Assert.Equal("79123456789", harness.State.FindUserByEmail("phone@example.com").Phone);
        }

        [Fact]
        public async Task The_app_refuses_a_malformed_or_foreign_number_and_the_server_refuses_wrong_codes_up_to_its_limit()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("codes@example.com");

            var phone = TypePhone(harness, "+7 123");
            // "+7 123" has too few digits and gets InvalidPhone, while "+33 …" has a country code
            // the app refuses; in both cases sending stays disabled.
            Assert.True(harness.Screen.WaitUntil(() => Shows(phone, Text("Global", "InvalidPhone"))));
            Assert.False(phone.IsSendCodeEnabled);
            TypePhone(harness, "+33 6 12 34 56 78");
            Assert.True(harness.Screen.WaitUntil(() => Shows(phone, Text("Global", "InvalidCountryCode"))));
            Assert.False(phone.IsSendCodeEnabled);
            // Neither refused number reached the server, since no SMS was sent at all.
            Assert.Empty(harness.State.SentSms);

            TypePhone(harness, "+7 912 345-67-89");
            Assert.True(harness.Screen.WaitUntil(() => phone.IsSendCodeEnabled));
            harness.Type("do RequestCodeCommand");
            harness.Screen.WaitUntil(() => phone.IsCodeWaiting);
            harness.Type("set SmsCode 0000");
            // After one wrong code the error is shown but the screen keeps waiting for a code, so
            // the user can try again.
            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("Global", "InvalidSmsCode"))));
            Assert.True(phone.IsCodeWaiting);
            // Together with the 0000 above these are three wrong codes, which reach the limit;
            // afterwards the screen stops waiting, enables sending again and the user still has no
            // phone.
            harness.Type("set SmsCode 0001", "set SmsCode 0002");

            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("Global", "LimitOfAttemptsExceeded"))));
            Assert.True(harness.Screen.WaitUntil(() => !phone.IsCodeWaiting && phone.IsSendCodeEnabled));
            Assert.Null(harness.State.FindUserByEmail("codes@example.com").Phone);
        }

        [Fact]
        public async Task The_code_of_an_incoming_sms_is_read_out_and_verifies_the_phone()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("sms@example.com");
            var left = TypePhone(harness, "+7 912 345-67-89");
            Assert.True(harness.Screen.WaitUntil(() => left.IsSendCodeEnabled));
            harness.Type("do RequestCodeCommand");
            Assert.True(harness.Screen.WaitUntil(() => left.IsCodeWaiting));
            // The first phone screen is left while it is still waiting for its code, and a second
            // request is made for a German number.
            harness.Type("back");
            var phone = TypePhone(harness, "+49 1512 3456789");
            Assert.True(harness.Screen.WaitUntil(() => phone.IsSendCodeEnabled));
            harness.Type("do RequestCodeCommand");
            harness.Screen.WaitUntil(() => phone.IsCodeWaiting);

            // The text of the newest SMS, the one for the second number, is handed to the message
            // handler as if the device had received it.
            Mvx.Resolve<IVerificationsMessageHandler>().Handle(harness.State.SentSms.Last().Text);
            // The screen that was left does not pick up the code; only the screen still waiting
            // gets it.
            Assert.Null(left.SmsCode);

            Assert.True(harness.Screen.WaitUntil(() => phone.IsPhoneNumberVerified));
            // "+49 1512 3456789" is stored in digits-only form as "4915123456789".
            Assert.Equal("4915123456789", harness.State.FindUserByEmail("sms@example.com").Phone);
        }
    
        [Fact]
        public async Task A_new_facebook_identity_accepts_the_agreement_and_signs_up_to_the_pin_creation()
        {
            await using var harness = await Harness.StartAsync();

            // The reply after "facebook" carries the identity id and the email, separated by
            // colons.
            harness.Type("facebook", "fb:1001:fb@example.com");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is EULAViewModel));
            // "cancel" dismisses the referral code prompt that follows the accepted agreement, so
            // the sign-up goes on without a referrer.
            harness.Type("do AcceptCommand", "cancel");

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is PinViewModel));
            // A new Facebook identity reaches PIN creation marked as coming from registration, and
            // its id is saved on the new user.
            Assert.True(((PinViewModel)harness.Current).Nav.FromRegistration);
            Assert.Equal("1001", harness.State.FindUserByEmail("fb@example.com").FacebookId);
        }

        [Fact]
        public async Task A_known_facebook_identity_signs_in_at_once_and_a_declined_agreement_registers_no_one()
        {
            await using var harness = await Harness.StartAsync();
            harness.Type("facebook", "fb:2002:no@example.com");
            harness.Screen.WaitUntil(() => harness.Current is EULAViewModel);

            harness.Type("do DeclineCommand");
            // Declining the agreement leaves the app on the splash screen with an error, and no
            // user is created.
            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("SplashScreenViewModel", "AcceptEULAError"))));
            Assert.IsType<SplashScreenViewModel>(harness.Current);
            Assert.Null(harness.State.FindUserByEmail("no@example.com"));

            // Setting FacebookId on the seeded user makes identity 3003 known, so this sign-in
            // skips the agreement and goes straight to the PIN, not marked as registration.
            harness.State.SeedUser("known@example.com", "secret123").FacebookId = "3003";
            harness.Type("facebook", "fb:3003:known@example.com");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is PinViewModel));
            Assert.False(((PinViewModel)harness.Current).Nav.FromRegistration);
        }

        [Fact]
        public async Task The_referral_code_prompt_after_the_agreement_asks_again_for_an_unknown_code_and_keeps_a_valid_one()
        {
            await using var harness = await Harness.StartAsync();
            var referrer = harness.State.SeedUser("host@example.com", "secret123");
            harness.Type("facebook", "fb:4004:guest@example.com");
            harness.Screen.WaitUntil(() => harness.Current is EULAViewModel);

            harness.Type("do AcceptCommand", "WRONG1");
            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("SplashScreenViewModel", "ReferralActivateWrongCodeText"))));
            // An unknown referral code shows an error and keeps the prompt open instead of moving
            // on.
            Assert.True(harness.Screen.IsAsking);
            harness.Type(referrer.ReferralCode);

            Assert.True(harness.Screen.WaitUntil(() => harness.Current is PinViewModel));
            // The valid code from the second try is kept, so the new user points at the seeded
            // referrer.
            Assert.Equal(referrer.Id, harness.State.FindUserByEmail("guest@example.com").ReferrerId);
        }

        [Fact]
        public async Task Invite_a_friend_shows_the_server_s_code_and_reward_copies_the_code_and_mails_the_friend()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("inviter@example.com");
            var code = harness.State.FindUserByEmail("inviter@example.com").ReferralCode;

            // Opens the invite screen from the menu, copies the code to the clipboard and sends an
            // invite to one address.
            harness.Type("do Menu.MenuItemSelectedCommand Referral", "do CopyCodeCommand", "set Email friend@example.com", "do SendInviteCommand");

            var invite = (InviteFriendViewModel)harness.Current;
            Assert.Equal(code, invite.InviteCode);
            // The screen shows the code and reward percent stored for this user on the server
            // side.
            Assert.Equal(harness.State.ReferralRewardPercent, invite.RewardAmount);
            Assert.Equal(code, await CrossClipboard.Current.GetTextAsync());
            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("InviteFriendViewModel", "InvationSuccess"))));
            Assert.Contains(harness.State.Outbox, m => m.To == "friend@example.com" && m.Text.Contains(code));

            // An address with a plus part is also accepted and gets its own mail.
            harness.Type("set Email friend+fx@example.com", "do SendInviteCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.State.Outbox.Any(m => m.To == "friend+fx@example.com")));
        }

        [Fact]
        public async Task A_sign_up_with_a_referral_code_links_the_referrer_and_an_unknown_code_is_refused_by_the_app()
        {
            await using var harness = await Harness.StartAsync();
            var referrer = harness.State.SeedUser("referrer@example.com", "secret123");
            harness.Type("do SignUpCommand", "set Login invited@example.com", "set Password secret123", "set AcceptEULA true", "set ReferralCode NOSUCH", "do SignUpCommand");

            Assert.True(harness.Screen.WaitUntil(() => harness.Screen.Transcript.ToString().Contains(Text("SignUpViewModel", "ReferralActivateWrongCodeText"))));
            // The unknown code stops the sign-up before any user is created, and the filled-in
            // form stays open for another try.
            Assert.Null(harness.State.FindUserByEmail("invited@example.com"));

            harness.Type($"set ReferralCode {referrer.ReferralCode}", "do SignUpCommand");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is PinViewModel));
            Assert.Equal(referrer.Id, harness.State.FindUserByEmail("invited@example.com").ReferrerId);
            // Messages is read while holding State.Sync, so this check does not enumerate the list
            // while other code holding the same lock adds to it.
            lock (harness.State.Sync)
            {
                Assert.Contains(harness.State.Messages, m => m.UserId == referrer.Id && m.Body.Contains("invited@example.com"));
            }
        }

        [Fact]
        public async Task The_agreement_read_from_sign_up_and_accepted_there_enables_the_sign_up()
        {
            await using var harness = await Harness.StartAsync();
            harness.Type("do SignUpCommand", "set Login eula@example.com", "set Password secret123");
            var signUp = (SignUpViewModel)harness.Current;
            // The second argument to WaitUntil is 1; the assert expects sign-up to stay disabled
            // while the agreement is unaccepted.
            Assert.False(harness.Screen.WaitUntil(() => signUp.IsSignUpEnabled, 1));

            // "ok" answers the prompt shown before the agreement screen opens.
            harness.Type("do ShowAcceptEULA", "ok");
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is EULAViewModel));
            harness.Type("do AcceptCommand");

            // Accepting returns to the same sign-up instance and sets its AcceptEULA flag instead
            // of opening a new screen.
            Assert.Same(signUp, harness.Current);
            Assert.True(signUp.AcceptEULA);
            Assert.True(harness.Screen.WaitUntil(() => signUp.IsSignUpEnabled));
        }
    }
}
