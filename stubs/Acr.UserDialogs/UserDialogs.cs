// Stands in for Acr.UserDialogs: the IUserDialogs members the app calls, their configs, and
// UserDialogs.Instance. The implementation is the host's.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>Alerts, confirmations, prompts and action sheets shown to the user.</summary>
    public interface IUserDialogs
    {
        /// <summary>Shows an alert without waiting for it.</summary>
        IDisposable Alert(string message, string title = null, string okText = null);

        /// <summary>Shows an alert without waiting; OnAction runs when it is dismissed.</summary>
        IDisposable Alert(AlertConfig config);

        /// <summary>Shows an alert; completes when it is dismissed.</summary>
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);

        /// <summary>Shows an alert; completes when it is dismissed.</summary>
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);

        /// <summary>Asks a question without waiting; OnAction gets the answer.</summary>
        IDisposable Confirm(ConfirmConfig config);

        /// <summary>Asks a question; true when the user chose OK.</summary>
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);

        /// <summary>Asks a question; true when the user chose OK.</summary>
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);

        /// <summary>Offers <paramref name="buttons"/>; gives the chosen button's text (or the cancel text).</summary>
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);

        /// <summary>Asks for a text.</summary>
        Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null);

        /// <summary>Shows a short success notice.</summary>
        void ShowSuccess(string message, int timeoutMillis = 2000);
    }

    /// <summary>The dialogs the app uses; the host (or the platform) sets it.</summary>
    public static class UserDialogs
    {
        /// <summary>The current dialogs.</summary>
        public static IUserDialogs Instance { get; set; }
    }

    /// <summary>An alert.</summary>
    public class AlertConfig
    {
        /// <summary>The title.</summary>
        public string Title { get; set; }

        /// <summary>The message.</summary>
        public string Message { get; set; }

        /// <summary>The OK button's text.</summary>
        public string OkText { get; set; }

        /// <summary>Runs when the alert is dismissed.</summary>
        public Action OnAction { get; set; }
    }

    /// <summary>A yes/no question.</summary>
    public class ConfirmConfig
    {
        /// <summary>The title.</summary>
        public string Title { get; set; }

        /// <summary>The message.</summary>
        public string Message { get; set; }

        /// <summary>The OK button's text.</summary>
        public string OkText { get; set; }

        /// <summary>The cancel button's text.</summary>
        public string CancelText { get; set; }

        /// <summary>Gets the answer: true for OK.</summary>
        public Action<bool> OnAction { get; set; }
    }

    /// <summary>A request for a text.</summary>
    public class PromptConfig
    {
        /// <summary>The message.</summary>
        public string Message { get; set; }

        /// <summary>The OK button's text.</summary>
        public string OkText { get; set; }

        /// <summary>The cancel button's text.</summary>
        public string CancelText { get; set; }

        /// <summary>The hint shown in the empty field.</summary>
        public string Placeholder { get; set; }

        /// <summary>The field's initial text.</summary>
        public string Text { get; set; }
    }

    /// <summary>The answer to a prompt.</summary>
    public class PromptResult
    {
        /// <summary>An answer: <paramref name="ok"/> when confirmed, with the entered <paramref name="value"/>.</summary>
        public PromptResult(bool ok, string value)
        {
            Ok = ok;
            Value = value;
        }

        /// <summary>Whether the user confirmed.</summary>
        public bool Ok { get; }

        /// <summary>The entered text.</summary>
        public string Value { get; }
    }
}
