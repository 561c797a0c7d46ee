/*
 * The PIN entry activity sends each of its ten digit buttons to the view model's
 * NumberTappedCommand. It receives the view model's Circles, IsHelpVisible and IsOverlay through
 * bound properties, whose setters repaint the four PinCircle views and show or hide the help
 * label. When the view model raises ShakeTheDots, the circles shake sideways and the device
 * vibrates. OnPinForgot logs out of Facebook. While the overlay flag is set, Back sends the app to
 * the background instead of closing the activity.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using MvvmCross.Binding.BindingContext;
using Android.Animation;
using Android.Views.Animations;
using Android.Runtime;
#pragma warning disable 414, 3021, 168

namespace FennoVex.Droid
{
	[Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar", AlwaysRetainTaskState = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
	ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
	public class PinView : BaseActivity<PinViewModel>
	{
		/// <summary>
		/// Holds the last status array from the view model; the setter repaints the circles every
		/// time it is assigned.
		/// </summary>
		PinViewModel.PinCircleStatus[] _pinCircleStatuses;

		public PinViewModel.PinCircleStatus[] PinCirclesStatuses
		{
			get
			{
				return _pinCircleStatuses;
			}
			set
			{
				_pinCircleStatuses = value;

				SetDigitColors();
			}
		}

		PinCircle[] _pinCircles;

		bool _isHelpVisible;

		public bool IsHelpVisible
		{
			get
			{
				return _isHelpVisible;
			}
			set
			{
				_isHelpVisible = value;

				// Invisible, unlike Gone, keeps the label's space in the layout, so the rest of
				// the screen doesn't shift.
				_helpButton.Visibility = _isHelpVisible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Invisible;
			}
		}

		TextView _helpButton;
		PinCircle _pin1;
		PinCircle _pin2;
		PinCircle _pin3;
		PinCircle _pin4;

		/// <summary>
		/// This needs exactly four statuses and throws otherwise; a null array fails on Length.
		/// Each circle takes IsWrong from WRONG and IsFilled from FILLED, and any other status sets
		/// both false. For example, FILLED, FILLED, then two other statuses, shows two filled
		/// circles.
		/// </summary>
		void SetDigitColors()
		{
			if (PinCirclesStatuses.Length != 4)
			{
				throw new Exception("wrong amount of pin circle colors");
			}

			for (int i = 0; i < 4; i++)
			{
				_pinCircles[i].IsWrong = PinCirclesStatuses[i] == PinViewModel.PinCircleStatus.WRONG;
				_pinCircles[i].IsFilled = PinCirclesStatuses[i] == PinViewModel.PinCircleStatus.FILLED;
			}
		}

		bool _isOverlay;

		/// <summary>
		/// The value is only stored; OnBackPressed reads it.
		/// </summary>
		public bool IsOverlay
		{
			get
			{
				return _isOverlay;
			}
			set
			{
				_isOverlay = value;
			}
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.PinView);
			_pin1 = FindViewById<PinCircle>(Resource.Id.pin1);
			_pin2 = FindViewById<PinCircle>(Resource.Id.pin2);
			_pin3 = FindViewById<PinCircle>(Resource.Id.pin3);
			_pin4 = FindViewById<PinCircle>(Resource.Id.pin4);

			Button btn1 = FindViewById<Button>(Resource.Id.btn1);
			Button btn2 = FindViewById<Button>(Resource.Id.btn2);
			Button btn3 = FindViewById<Button>(Resource.Id.btn3);
			Button btn4 = FindViewById<Button>(Resource.Id.btn4);
			Button btn5 = FindViewById<Button>(Resource.Id.btn5);
			Button btn6 = FindViewById<Button>(Resource.Id.btn6);
			Button btn7 = FindViewById<Button>(Resource.Id.btn7);
			Button btn8 = FindViewById<Button>(Resource.Id.btn8);
			Button btn9 = FindViewById<Button>(Resource.Id.btn9);
			Button btn0 = FindViewById<Button>(Resource.Id.btn0);

			// Each button passes its own digit, 0 to 9, to the same command.
			btn1.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(1); };
			btn2.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(2); };
			btn3.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(3); };
			btn4.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(4); };
			btn5.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(5); };
			btn6.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(6); };
			btn7.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(7); };
			btn8.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(8); };
			btn9.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(9); };
			btn0.Click += (sender, e) => { ViewModel.NumberTappedCommand.Execute(0); };

			// The bound setters read _pinCircles and _helpButton, so both are assigned before
			// set.Apply().
			_pinCircles = new PinCircle[] { _pin1, _pin2, _pin3, _pin4 };

			_helpButton = FindViewById<TextView>(Resource.Id.helpView);

			var set = this.CreateBindingSet<PinView, PinViewModel>();
			set.Bind(this).For(v => v.PinCirclesStatuses).To(vm => vm.Circles);
			set.Bind(this).For(v => v.IsHelpVisible).To(vm => vm.IsHelpVisible);
			set.Bind(this).For(v => v.IsOverlay).To(vm => vm.IsOverlay);
			set.Apply();

			// ShakeTheDots has two handlers, so each time it is raised the shake animation is
			// started and the phone vibrates.
			ViewModel.OnPinForgot += LogOutFromFacebook;
			ViewModel.ShakeTheDots += Animate;
			ViewModel.ShakeTheDots += Vibrate;
		}

		void Vibrate()
		{
			var v = (Android.OS.Vibrator)GetSystemService(Android.Content.Context.VibratorService);
			// The vibration lasts 250 milliseconds.
			v.Vibrate(250);
		}

		void Animate()
		{
			try
			{
				// Posting to the main looper puts the animator on the UI thread, whichever thread
				// raised the event. The catch covers creating the handler and posting the action.
				using (var handler = new Handler(Looper.MainLooper))
				{
					handler.Post(() =>
					{
						// The 13 keyframes swing 50 pixels right and left in three full cycles
						// over 750 ms. The accelerate interpolator makes the later swings faster.
						ValueAnimator valueAnimator = ValueAnimator.OfFloat(0f, 50f, 0f, -50f, 0f, 50f, 0f, -50f, 0f, 50f, 0f, -50f, 0f);
						valueAnimator.AddUpdateListener(new AnimatorListener(_pin1, _pin2, _pin3, _pin4));
						valueAnimator.SetInterpolator(new AccelerateInterpolator());
						valueAnimator.SetDuration(750);
						valueAnimator.Start();
					});
				}
			}
			catch (Exception e)
			{
				ViewModel.ReportService.RegisterException(e);
			}
		}

		/// <summary>
		/// The listener derives from Java.Lang.Object so it can be registered with the Java
		/// animator. It moves all four circles by the same offset, so they shake as one row.
		/// </summary>
		class AnimatorListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
		{
			PinCircle _pin1;
			PinCircle _pin2;
			PinCircle _pin3;
			PinCircle _pin4;

			public AnimatorListener(PinCircle pin1, PinCircle pin2, PinCircle pin3, PinCircle pin4)
			{
				_pin1 = pin1;
				_pin2 = pin2;
				_pin3 = pin3;
				_pin4 = pin4;
			}

			public void OnAnimationUpdate(ValueAnimator animation)
			{
				// The cast to float holds because the animator was built with OfFloat.
				var value = (float)animation.AnimatedValue;
				_pin1.TranslationX = value;
				_pin2.TranslationX = value;
				_pin3.TranslationX = value;
				_pin4.TranslationX = value;
			}
		}

		void LogOutFromFacebook()
		{
			Xamarin.Facebook.Login.LoginManager.Instance.LogOut();
		}

		/// <summary>
		/// With the overlay flag set, this returns before the base call, so the activity is not
		/// finished.
		/// </summary>
		public override void OnBackPressed()
		{
			if (IsOverlay)
			{
				GoToBackground();

				return;
			}

			base.OnBackPressed();
		}
	}
}
