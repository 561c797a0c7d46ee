// Stands in for the phone's dialogs (Acr.UserDialogs on Android): alerts, toasts and successes are
// printed, and a confirm, choice or prompt is answered by the next line typed at the console.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FennoVex.Core.BLL.Abstraction.Services.UserDialogs;

namespace AndroidHost
{
    /// <summary>
    /// The app's dialogs on the console screen.
    /// </summary>
    public class ConsoleUserDialogs : IPinBlockingUserDialogs
    {
        private static readonly string[] Yes = { "ok", "yes", "y", "1", "true" };

        private readonly Screen _screen;

        public ConsoleUserDialogs(Screen screen)
        {
            _screen = screen;
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            _screen.Say($"[alert] {Join(title, message)}");
            return new Disposable();
        }

        public IDisposable Alert(AlertConfig config)
        {
            Alert(config.Message, config.Title, config.OkText);
            // OnAction runs as soon as the text is printed, unlike Acr.UserDialogs, which calls it
            // when the alert is dismissed.
            config.OnAction?.Invoke();
            return new Disposable();
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            Alert(config);
            return Task.CompletedTask;
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            ConfirmAsync(config).ContinueWith(t => config.OnAction?.Invoke(t.Result), TaskContinuationOptions.OnlyOnRanToCompletion);
            // Disposing this handle does nothing, unlike Acr.UserDialogs, where disposing closes
            // the open dialog; here the console answer is still read and OnAction still runs.
            return new Disposable();
        }

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            var answer = await _screen.AskAsync($"[confirm] {Join(title, message)} ({okText ?? "ok"} / {cancelText ?? "cancel"})");
            return Yes.Contains(answer.Trim().ToLowerInvariant()) || string.Equals(answer.Trim(), okText, StringComparison.OrdinalIgnoreCase);
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            return ConfirmAsync(config.Message, config.Title, config.OkText, config.CancelText, cancelToken);
        }

        /// <summary>
        /// The answer is the number of a button or its text; anything else is the cancel button.
        /// </summary>
        public async Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var choices = string.Join("  ", buttons.Select((b, i) => $"{i + 1}) {b}"));
            var answer = (await _screen.AskAsync($"[choose] {title}: {choices}  0) {cancel}")).Trim();
            if (int.TryParse(answer, out var number) && number >= 1 && number <= buttons.Length)
            {
                return buttons[number - 1];
            }
            return buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase)) ?? cancel;
        }

        /// <summary>
        /// The answer is the text typed; "cancel" cancels.
        /// </summary>
        public async Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            var answer = await _screen.AskAsync($"[prompt] {config.Message}");
            return answer.Trim().Equals("cancel", StringComparison.OrdinalIgnoreCase)
                ? new PromptResult(false, config.Text)
                : new PromptResult(true, answer);
        }

        /// <summary>
        /// timeoutMillis is ignored: the message is printed once and nothing is hidden later,
        /// unlike Acr.UserDialogs, which hides it after the timeout.
        /// </summary>
        public void ShowSuccess(string message, int timeoutMillis = 2000)
        {
            _screen.Say($"[success] {message}");
        }

        private static string Join(string title, string message)
        {
            return string.IsNullOrEmpty(title) ? message : $"{title}: {message}";
        }

        private class Disposable : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
