/*
 * Covers news, info messages, support, live chat, KYC, help and the menu by typing commands on the
 * phone and comparing the view models with the server's state and with what the phone prints to
 * its transcript. Text resolves localized strings so expectations match the app's wording, Printed
 * searches the transcript, Item finds a menu entry on the root view model at the bottom of the
 * navigation stack, and Picture writes a file for the gallery prompt. Server settings such as
 * SupportMaxFiles or SupportChatEnabled, and the menu list registered with Mvx, are changed before
 * SignUp.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.MvvmCore.ViewModels.Menu.MenuItemList;
using MvvmCore.ViewModels;
using MvvmCore.ViewModels.VerificationPhoneNumber;
using MvvmCross.Localization;
using MvvmCross.Platform;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// News, info messages, support, live chat, KYC, help and the menu, from the start of the
    /// phone against the backend stand-in.
    /// </summary>
    [Collection("App")]
    public class InfoTests
    {
        private static string Text(string file, string key) => new MvxLanguageBinder("FennoVex", file).GetText(key);

        /// <summary>
        /// Searches the whole transcript, so text printed by any earlier step also counts.
        /// </summary>
        private static bool Printed(Harness harness, string text) => harness.Screen.Transcript.ToString().Contains(text);

        /// <summary>
        /// Stack[0] is the RootViewModel left at the bottom after sign-up; Single throws if the
        /// menu has no entry of that type or more than one.
        /// </summary>
        private static MenuItemViewModel Item(Harness harness, MenuItemType type) =>
            ((RootViewModel)harness.Screen.Stack[0]).Menu.MenuItems.Single(i => i.Item.Type == type);

        /// <summary>
        /// A picture file for the phone's gallery.
        /// </summary>
        private static string Picture(int size)
        {
            // The name depends only on the size, so two calls with the same size write the same
            // file; the bytes count 0 to 255 and wrap, since 256 cast to byte is 0.
            var path = Path.Combine(Path.GetTempPath(), $"fennovex-picture-{size}.jpg");
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)i).ToArray());
            return path;
        }

        [Fact]
        public async Task The_home_screen_lists_the_server_s_news_and_opens_an_article()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("news@example.com");

            // The command argument is the article's title.
            harness.Type("do Home.ShowNewsCommand Exchange opens");

            var article = harness.State.News.Single(n => n.Title == "Exchange opens");
            var detail = (NewsDetailedViewModel)harness.Current;
            // The view model is taken at once, but its body arrives from the server later, so only
            // the body is waited for.
            Assert.True(harness.Screen.WaitUntil(() => detail.Body == article.Body));
            Assert.Equal(article.Title, detail.NewsTitle);
        }

        [Fact]
        public async Task The_news_list_follows_the_server_s_dates_and_a_withdrawn_article_shows_the_not_found_text()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("newsrules@example.com");
            var main = ((RootViewModel)harness.Current).Home;
            Assert.True(harness.Screen.WaitUntil(() => main.News.Count == harness.State.News.Count));
            // The home list shows the server's news newest first.
            Assert.Equal(harness.State.News.OrderByDescending(n => n.Date).Select(n => n.Title), main.News.Select(n => n.NewsTitle));

            lock (harness.State.Sync)
            {
                // Removed at the server only; the phone then asks for it by title and gets the
                // not-found text.
                harness.State.News.RemoveAll(n => n.Title == "Litecoin wallets");
            }
            harness.Type("do Home.ShowNewsCommand Litecoin wallets");

            Assert.True(harness.Screen.WaitUntil(() => Printed(harness, Text("Global", "NewsNotFound"))));
            // The not-found case leaves the title empty.
            Assert.Equal(string.Empty, ((NewsDetailedViewModel)harness.Current).NewsTitle);
        }

        [Fact]
        public async Task Opening_an_info_message_marks_it_read_at_the_server_and_the_menu_count_drops()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("messages@example.com");
            var user = harness.State.FindUserByEmail("messages@example.com");
            harness.State.Deposit(user.Id, FennoVexServer.Currencies.Btc, 0.5m);
            harness.Type("away 1");
            // After the deposit the menu is expected to count two unread messages, one of them
            // titled Funds received.
            Assert.True(harness.Screen.WaitUntil(() => Item(harness, MenuItemType.Notifications).UnreadMessaagesCount == 2));

            harness.Type("do Menu.MenuItemSelectedCommand Notifications", "do SelectMessageCommand Funds received");
            var list = (InfoMessagesViewModel)harness.Current;
            Assert.Equal(2, list.InfoMessages.Count);
            Assert.True(harness.Screen.WaitUntil(() => harness.State.Messages.Single(m => m.Title == "Funds received").IsRead));
            harness.Type("back");

            // Reading one of the two drops the count to 1.
            Assert.True(harness.Screen.WaitUntil(() => Item(harness, MenuItemType.Notifications).UnreadMessaagesCount == 1));
        }

        [Fact]
        public async Task The_message_list_loads_its_tail_page_by_page_and_marks_all_read_only_while_some_are_unread()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("pages@example.com");
            var user = harness.State.FindUserByEmail("pages@example.com");
            lock (harness.State.Sync)
            {
                // 34 messages are added here; the full list later holds 35, so the user already
                // had one.
                for (int i = 0; i < 34; i++)
                {
                    harness.State.Notify(user.Id, $"Message {i}", "Body");
                }
            }

            harness.Type("do Menu.MenuItemSelectedCommand Notifications");
            var list = (InfoMessagesViewModel)harness.Current;
            // Only the first page of 30 is loaded at first.
            Assert.Equal(30, list.InfoMessages.Count);
            Assert.True(harness.Screen.WaitUntil(() => list.IsReadAllEnabled));
            harness.Type("do RefreshTailCommand");
            // Loading the tail brings the remaining 5.
            Assert.Equal(35, list.InfoMessages.Count);

            harness.Type("do MarkAllAsReadCommand");
            Assert.True(harness.Screen.WaitUntil(() => list.InfoMessages.All(m => m.IsRead)));
            // Once nothing is unread the mark-all action is disabled, and the server has marked
            // every one of the user's messages read too.
            Assert.False(list.IsReadAllEnabled);
            lock (harness.State.Sync)
            {
                Assert.All(harness.State.Messages.Where(m => m.UserId == user.Id), m => Assert.True(m.IsRead));
            }
        }

        [Fact]
        public async Task A_message_to_support_goes_to_the_server_with_its_attachment()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("support@example.com");
            var picture = Picture(2048);

            // The picture's path is typed as the answer to the chooser.
            harness.Type("do Menu.MenuItemSelectedCommand ContactUs", "set Text App crashes on send", "do ChoosePictureCommand", picture, "do SendToSupportCommand");

            // Sending returns to the root screen and prints the success text.
            Assert.True(harness.Screen.WaitUntil(() => harness.Current is RootViewModel));
            Assert.True(Printed(harness, Text("SupportViewModel", "Success")));
            lock (harness.State.Sync)
            {
                var message = harness.State.SupportMessages.Single();
                Assert.Equal("App crashes on send", message.Text);
                Assert.Equal("support@example.com", message.ReplyTo);
                // The attachment arrives byte for byte as written to the file.
                Assert.Equal(File.ReadAllBytes(picture), message.Attachments.Single());
            }
        }

        [Fact]
        public async Task Support_refuses_an_empty_message_cuts_a_long_one_and_keeps_to_the_server_s_attachment_limit()
        {
            await using var harness = await Harness.StartAsync();
            // Set before sign-up, so the limit of one attachment is in force on the support
            // screen.
            harness.State.SupportMaxFiles = 1;
            harness.SignUp("limits@example.com");
            // Text of spaces only counts as empty and gets the mandatory-field error.
            harness.Type("do Menu.MenuItemSelectedCommand ContactUs", "set Text    ");
            var support = (SupportViewModel)harness.Current;

            Assert.True(harness.Screen.WaitUntil(() => support.ErrorMessages.TryGetValue("Text", out var m) && m == Text("Global", "MandatoryField")));
            Assert.False(support.IsSubmitEnabled);

            harness.Type("set Text " + new string('a', 501));
            // 501 characters are cut to 500.
            Assert.Equal(500, support.Text.Length);
            Assert.True(harness.Screen.WaitUntil(() => support.IsSubmitEnabled));

            harness.Type("do ChoosePictureCommand", Picture(100), "do ChoosePictureCommand");
            // The second picture is refused with the limit filled in, and nothing is sent to
            // support.
            Assert.True(Printed(harness, string.Format(Text("SupportViewModel", "MaxNumberOfAttachments"), 1)));
            Assert.Single(support.Attachments);
            Assert.Empty(harness.State.SupportMessages);
        }

        [Fact]
        public async Task Live_chat_shows_the_server_s_chat_page_with_the_user_s_token()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("chat@example.com");

            harness.Type("do Menu.MenuItemSelectedCommand Livechat");

            var chat = (LivechatViewModel)harness.Current;
            var baseUrl = FennoVexServer.Program.BaseUrl(harness.Server);
            Assert.Equal(baseUrl + "/v1/user/techsupport", chat.Url);
            // The web view is printed with the token as the Authorization header value.
            Assert.True(Printed(harness, $"[web view] {chat.Url} (Authorization: {chat.AuthToken})"));
            using var client = new HttpClient();
            using var request = new HttpRequestMessage(HttpMethod.Get, chat.Url);
            // The token is parsed as a whole header value, scheme included, and the server accepts
            // it for the chat page.
            request.Headers.Authorization = AuthenticationHeaderValue.Parse(chat.AuthToken);
            using var page = await client.SendAsync(request);
            Assert.True(page.IsSuccessStatusCode);
        }

        [Fact]
        public async Task Without_the_server_s_support_chat_the_menu_has_no_live_chat()
        {
            await using var harness = await Harness.StartAsync();
            // Turned off before sign-up, so the menu built afterwards has no live chat entry.
            harness.State.SupportChatEnabled = false;

            harness.SignUp("nochat@example.com");

            Assert.DoesNotContain(((RootViewModel)harness.Current).Menu.MenuItems, i => i.Item.Type == MenuItemType.Livechat);
        }

        [Fact]
        public async Task Every_item_of_the_registered_menu_opens_its_screen()
        {
            await using var harness = await Harness.StartAsync();
            harness.SignUp("menu@example.com");
            var root = (RootViewModel)harness.Current;

            // Only items with a view model type are opened; each must show that screen and return
            // to the same root after back.
            foreach (var item in root.Menu.MenuItems.Where(i => i.Item.ViewModelType != null))
            {
                await Task.Delay(1100);
                harness.Type($"do Menu.MenuItemSelectedCommand {item.Item.Type}");
                Assert.IsType(item.Item.ViewModelType, harness.Current);
                harness.Type("back");
                Assert.Same(root, harness.Current);
            }
            // Seven items of the registered menu open a screen.
            Assert.Equal(7, root.Menu.MenuItems.Count(i => i.Item.ViewModelType != null));
        }

        [Fact]
        public async Task The_full_menu_s_identity_check_opens_the_wizard_page_and_its_badge_follows_the_server()
        {
            await using var harness = await Harness.StartAsync();
            // Registering FullMenuItemList with Mvx before sign-up makes the app use the full
            // menu, which has the KYC and Help items.
            Mvx.RegisterType<AbstractMenuItemList, FullMenuItemList>();
            harness.SignUp("kyc@example.com");
            // The verification badge is off until the server marks the user verified.
            Assert.False(Item(harness, MenuItemType.KYC).IsVerifyIndicatorVisible);

            harness.Type("do Menu.MenuItemSelectedCommand KYC");
            var kyc = (KYCViewModel)harness.Current;
            Assert.Equal(FennoVexServer.Program.BaseUrl(harness.Server) + "/v1/kyc/wizard/page", kyc.Url);
            Assert.True(Printed(harness, $"[web view] {kyc.Url} (Authorization: {kyc.AuthToken})"));
            // Verification is set at the server while the wizard is open; after back the badge
            // turns on.
            harness.State.SetKyc(harness.State.FindUserByEmail("kyc@example.com").Id, true);
            harness.Type("back");

            Assert.True(harness.Screen.WaitUntil(() => Item(harness, MenuItemType.KYC).IsVerifyIndicatorVisible));
        }

        [Fact]
        public async Task The_full_menu_s_help_lists_the_topics_and_opens_a_topic_s_text()
        {
            await using var harness = await Harness.StartAsync();
            Mvx.RegisterType<AbstractMenuItemList, FullMenuItemList>();
            harness.SignUp("help@example.com");

            harness.Type("do Menu.MenuItemSelectedCommand Help");
            var help = (HelpReferenceViewModel)harness.Current;
            var question = "What is the fee?";
            harness.Type($"do ShowHelpCommand {question}");

            var detail = (HelpDetailedViewModel)harness.Current;
            Assert.Equal(question, detail.TopicTitle);
            // The expected topics come from the help text file next to the test binaries; the list
            // must show its keys in the file's order and the detail must show the question's text.
            var texts = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(
                File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "FennoVexResources/Text/HelpReferenceQuestions.json")));
            Assert.Equal(texts.Keys, help.Topics.Select(t => t.Title));
            Assert.Equal(texts[question], detail.Text);
        }
    }
}
