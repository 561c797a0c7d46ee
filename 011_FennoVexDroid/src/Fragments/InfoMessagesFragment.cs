/*
 * Shows the info messages list bound to InfoMessagesViewModel, installs the toolbar with a back
 * arrow, and tells the view model when the fragment starts or stops. The view model can raise
 * ScrollToPressedNotification, and the fragment answers it by moving the message list to the
 * position carried in the event arguments.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Binding.Droid.BindingContext;
using ListView = FennoVex.Droid.Controls.MessageList.ListView;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace FennoVex.Droid.Fragments
{
	[MvxFragment(typeof(RootViewModel), Resource.Id.ContentPageFrame, true)]
	[Register("fennovex.droid.fragments.InfoMessagesFragment")]
	public class InfoMessagesFragment : BaseFragment<InfoMessagesViewModel>
	{
		/// <summary>
		/// Assigned in OnInitializeControls before the scroll handler is subscribed, so the handler
		/// finds the list already set.
		/// </summary>
		private ListView lvMessages;

		public override string UniqueImmutableCacheTag
		{
			get { return "InfoMessagesFragment"; }
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = base.OnCreateView(inflater, container, savedInstanceState);

			return this.BindingInflate(Resource.Layout.info_messages_fragment, null);
		}

		public override void OnStart()
		{
			base.OnStart();
			// Paired with OnStop, so the view model hears about visibility each time the fragment
			// starts or stops, not only when it is first created.
			ViewModel.OnReturnedFromBackground();
		}

		public override void OnStop()
		{
			base.OnStop();
			ViewModel.OnMovedToBackground();
		}

		protected override void OnInitializeControls()
		{
			base.OnInitializeControls();



			Toolbar toolBar = View.FindViewById<Toolbar>(Resource.Id.toolbar);
			var parentActivity = Activity as RootView;
			var arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.header_back);
			InitializeActionBar(parentActivity, toolBar, arrow);

			lvMessages = View.FindViewById<ListView>(Resource.Id.LVmessagesList);

			// Unsubscribed first, so repeated setup does not stack handlers.
			ViewModel.ScrollToPressedNotification -= ScrollToSelectedItem;
			ViewModel.ScrollToPressedNotification += ScrollToSelectedItem;

		}

		private void ScrollToSelectedItem(object sender, MvvmCore.ViewModels.Messages.ScrollToNotificationEventArgs args)
		{
			if(args == null)
				throw new ArgumentNullException("args");

			lvMessages.SetSelection(args.Position);
		}
	}
}
