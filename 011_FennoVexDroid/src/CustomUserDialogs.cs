/*
 * Implements the dialog interface with Android alert dialogs. Each method hands Show a delegate
 * that builds the dialog, and Show builds and shows it on the UI thread of the top activity. The
 * async methods wrap the callback versions in a TaskCompletionSource. It completes when a button
 * is pressed and is cancelled when the optional token fires. With no activity on top, the returned
 * task stays pending unless that token is cancelled.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Acr.UserDialogs;

using Android.App;
using Android.Widget;

using FennoVex.Core.BLL.Abstraction.Services.UserDialogs;

using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace FennoVex.Droid
{
    /// <summary>
    /// The app's dialogs: Android alert dialogs on whichever activity is on top when one is shown.
    /// Init installs it as UserDialogs.Instance, which Setup hands out as IPinBlockingUserDialogs.
    /// </summary>
    public class CustomUserDialogs : IPinBlockingUserDialogs
    {
        private readonly Func<Activity> _getTopActivity;

        public CustomUserDialogs(Func<Activity> getTopActivity)
        {
            // A null delegate fails here, when the object is created, not when the first dialog is
            // shown.
            _getTopActivity = getTopActivity ?? throw new ArgumentNullException(nameof(getTopActivity));
        }

        public static void Init(Func<Activity> getTopActivity)
        {
            // Replaces the library's static instance, so this must run before any code asks
            // UserDialogs.Instance for a dialog.
            UserDialogs.Instance = new CustomUserDialogs(getTopActivity);
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Alert(new AlertConfig { Message = message, Title = title, OkText = okText });
        }

        public IDisposable Alert(AlertConfig config)
        {
            // SetCancelable(false) stops the back button or an outside tap from closing the
            // dialog, so OnAction runs only when OK is pressed.
            Show(activity => new AlertDialog.Builder(activity)
                .SetTitle(config.Title)
                .SetMessage(config.Message)
                .SetCancelable(false)
                .SetPositiveButton(config.OkText ?? "OK", (s, e) => config.OnAction?.Invoke()));
            return new Dismissal();
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            return AlertAsync(new AlertConfig { Message = message, Title = title, OkText = okText }, cancelToken);
        }

        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            var tcs = NewCompletion<bool>(cancelToken);
            // The caller's OnAction is copied out first, because the config passed on carries a
            // new OnAction that calls it and then completes the task.
            var onAction = config.OnAction;
            Alert(new AlertConfig
            {
                Title = config.Title,
                Message = config.Message,
                OkText = config.OkText,
                OnAction = () =>
                {
                    onAction?.Invoke();
                    // TrySetResult is used because the token may already have cancelled the task,
                    // and a second completion would otherwise throw.
                    tcs.TrySetResult(true);
                }
            });
            return tcs.Task;
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            // OnAction receives true when OK is pressed and false when Cancel is pressed.
            Show(activity => new AlertDialog.Builder(activity)
                .SetTitle(config.Title)
                .SetMessage(config.Message)
                .SetCancelable(false)
                .SetPositiveButton(config.OkText ?? "OK", (s, e) => config.OnAction?.Invoke(true))
                .SetNegativeButton(config.CancelText ?? "Cancel", (s, e) => config.OnAction?.Invoke(false)));
            return new Dismissal();
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            return ConfirmAsync(new ConfirmConfig { Message = message, Title = title, OkText = okText, CancelText = cancelText }, cancelToken);
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            var tcs = NewCompletion<bool>(cancelToken);
            var onAction = config.OnAction;
            Confirm(new ConfirmConfig
            {
                Title = config.Title,
                Message = config.Message,
                OkText = config.OkText,
                CancelText = config.CancelText,
                OnAction = ok =>
                {
                    onAction?.Invoke(ok);
                    // The task's result is the same flag that was passed to the caller's OnAction.
                    tcs.TrySetResult(ok);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// The destructive choice, if any, is listed after the buttons; cancelling gives the cancel
        /// text.
        /// </summary>
        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var tcs = NewCompletion<string>(cancelToken);
            // For example, buttons {"A","B"} and destructive "D" give items {"A","B","D"}. A null
            // buttons array gives only the destructive item, and a null or empty destructive adds
            // nothing.
            var items = (buttons ?? new string[0]).Concat(string.IsNullOrEmpty(destructive) ? new string[0] : new[] { destructive }).ToArray();
            Show(activity =>
            {
                var builder = new AlertDialog.Builder(activity)
                    .SetTitle(title)
                    .SetItems(items, (s, e) => tcs.TrySetResult(items[e.Which]));
                // With a null cancel there is no negative button, and the dialog cannot be
                // dismissed, so only a list item or the token ends the task.
                if (cancel != null)
                {
                    builder.SetNegativeButton(cancel, (s, e) => tcs.TrySetResult(cancel));
                }
                return builder.SetCancelable(false);
            });
            return tcs.Task;
        }

        public Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            var tcs = NewCompletion<PromptResult>(cancelToken);
            Show(activity =>
            {
                // The input field is created inside the build delegate so that it uses the top
                // activity as its context. Its text is read only when a button is pressed.
                var input = new EditText(activity)
                {
                    Text = config.Text,
                    Hint = config.Placeholder
                };
                return new AlertDialog.Builder(activity)
                    .SetMessage(config.Message)
                    .SetView(input)
                    .SetCancelable(false)
                    .SetPositiveButton(config.OkText ?? "OK", (s, e) => tcs.TrySetResult(new PromptResult(true, input.Text)))
                    .SetNegativeButton(config.CancelText ?? "Cancel", (s, e) => tcs.TrySetResult(new PromptResult(false, input.Text)));
            });
            return tcs.Task;
        }

        public void ShowSuccess(string message, int timeoutMillis = 2000)
        {
            var activity = _getTopActivity();
            // Any timeout above 2000 ms gives a long toast and anything else a short one; the
            // exact number of milliseconds has no further effect.
            activity?.RunOnUiThread(() =>
                Toast.MakeText(activity, message, timeoutMillis > 2000 ? ToastLength.Long : ToastLength.Short).Show());
        }

        /// <summary>
        /// Builds and shows the dialog on the UI thread of the top activity; with no activity on
        /// top nothing is shown.
        /// </summary>
        private void Show(Func<Activity, AlertDialog.Builder> build)
        {
            var activity = _getTopActivity();
            activity?.RunOnUiThread(() => build(activity).Show());
        }

        private static TaskCompletionSource<T> NewCompletion<T>(CancellationToken? cancelToken)
        {
            var tcs = new TaskCompletionSource<T>();
            // If the token is already cancelled, Register runs the callback at once and the task
            // starts out cancelled.
            cancelToken?.Register(() => tcs.TrySetCanceled());
            return tcs;
        }

        /// <summary>
        /// The dialogs close through their buttons; disposing the handle leaves them open.
        /// </summary>
        private class Dismissal : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
