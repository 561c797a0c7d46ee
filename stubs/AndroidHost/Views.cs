// Stands in for what the app's Android views do beyond showing a view model: 011's RootView shows
// its screens as fragments in one back stack, ExchangeFragment opens the dialogs its view model asks
// for, and a dialog fragment dismisses itself on its view model's CloseAction; MenuFragment opens the
// share sheet; the views' back. The console shows a dialog as a screen on top that leaves the screen
// below in the foreground.
using System;
using System.Collections.Generic;
using System.Linq;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using FennoVex.Droid.Fragments;
using FennoVex.Droid.Fragments.DialogFragments;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Shared.Attributes;
using global::MvvmCore.ViewModels.VerificationPhoneNumber;

namespace AndroidHost
{
    internal static class Views
    {
        private static readonly HashSet<Type> _fragmentViewModels = new HashSet<Type>(typeof(BaseFragment).Assembly.GetTypes()
            .Where(t => t.IsDefined(typeof(MvxFragmentAttribute), false) && t.BaseType?.IsGenericType == true)
            .Select(t => t.BaseType.GetGenericArguments()[0]));

        private static readonly HashSet<Type> _dialogViewModels = new HashSet<Type>(typeof(BaseFragment).Assembly.GetTypes()
            .Where(t => t.BaseType?.IsGenericType == true && t.BaseType.GetGenericTypeDefinition() == typeof(BaseDialogFragment<>))
            .Select(t => t.BaseType.GetGenericArguments()[0]));

        /// <summary>
        /// Whether the view model is shown by a fragment of the app's back stack.
        /// </summary>
        public static bool IsFragment(Type viewModelType) => _fragmentViewModels.Contains(viewModelType);

        /// <summary>
        /// Whether the view model is shown by a dialog fragment, which leaves the screen below it in
        /// the foreground.
        /// </summary>
        public static bool IsDialog(Type viewModelType) => _dialogViewModels.Contains(viewModelType);

        /// <summary>
        /// Sets the view's part of a view model that comes to the screen.
        /// </summary>
        public static void Attach(IMvxViewModel viewModel, Screen screen)
        {
            if (viewModel is ExchangeViewModel exchange)
            {
                exchange.OpenCreateOrderDialogAction = exchange.ShowCreateDialog;
                exchange.OpenPurchaseOrderDialogAction = exchange.ShowBuyDialog;
                exchange.OrderBuyResultAction = exchange.ShowOrderBuyResultDialog;
                exchange.OpenQIWIWalletBindingDialogAction = exchange.ShowQIWIWalletBindingDialog;
            }
            if (viewModel is RootViewModel root && root.Menu != null)
            {
                var menu = root.Menu;
                menu.Share = () => screen.Say($"[share] {menu.TextSource.GetText("Share")}: {menu.ShareText}");
            }
            var close = viewModel.GetType().GetField("CloseAction");
            if (close?.FieldType == typeof(Action) && close.GetValue(viewModel) == null)
            {
                close.SetValue(viewModel, (Action)(() => screen.ChangePresentation(new MvxClosePresentationHint(viewModel))));
            }
        }

        /// <summary>
        /// What the top screen's view does on back: PinView sends the app to the background while
        /// the PIN overlay shows, as RootView does with no fragment above it; EULAView declines;
        /// AddRegistrationPhoneView closes its view model first; any other view closes.
        /// </summary>
        public static void Back(IMvxViewModel top, Screen screen)
        {
            switch (top)
            {
                case PinViewModel pin when pin.IsOverlay:
                case RootViewModel _:
                    screen.GoToBackground();
                    return;
                case EULAViewModel eula:
                    eula.DeclineCommand?.Execute(null);
                    return;
                case AddRegistrationPhoneViewModel phone:
                    phone.Close();
                    break;
            }
            screen.ChangePresentation(new MvxClosePresentationHint(top));
        }
    }
}
