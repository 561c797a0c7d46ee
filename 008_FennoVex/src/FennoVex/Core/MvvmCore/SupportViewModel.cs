/*
 * Backs a support-request form where the user types a message capped at a character limit, enters
 * an email and attaches images from the library. Attachment count and total megabytes are checked
 * against limits fetched from UserService. The Text and Email setters restart async validation,
 * and its result drives IsSubmitEnabled. SendToSupport uploads the text, email and image bytes,
 * one send at a time, and closes the view on success. Close requests come from the menu view
 * model's SupportAskCloseEvent, which asks for confirmation when data was entered; the outcome and
 * each change of IsEmpty are published through the messenger.
 */
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.MvvmCore.Helpers.MenuHelper;
using FennoVex.ApiShared.DTO;
using MvvmCross.Core.ViewModels;
using MvvmCross.Localization;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FennoVex.Core.MvvmCore
{
	public class SupportViewModel : BaseViewModel, IChildView
	{
		private MvxSubscriptionToken _askCloseToken;
		private IMenuHelperService _menuHelperService;
		/// <summary>
		/// Null until GetAttachmentLimits returns; the count and size checks and both limit
		/// messages dereference it.
		/// </summary>
		private AttachmentLimits _attachmentLimits;
		private IPictureChoosingService _pictureChooserService;
		private string _text;
		private bool _isSubmitEnabled;
		private int _textLimit;
		private string _email;
		private MvxCommand _sendToSupportCommand;
		private MvxCommand _choosePictureCommand;
		private List<AttachmentCell> _attachments;
		/// <summary>
		/// Guards SendToSupport against overlapping sends; it is set under _locker and cleared in
		/// that method's finally block.
		/// </summary>
		private bool _isSendingNow;
		private MvxCommand _cancelCommand;
		private readonly object _locker = new object();
		/// <summary>
		/// Last emptiness state; IsEmpty publishes only when this changes.
		/// </summary>
		private bool _isEmpty;

		public SupportViewModel(ConstructorParameters baseParameters, IMenuHelperService menuHelperService, IPictureChoosingService pictureChooser) : base(baseParameters)
		{
			try
			{
				_attachments = new List<AttachmentCell>();
				_menuHelperService = menuHelperService;
				_pictureChooserService = pictureChooser;

				// Set before Text so that SymbolsLeft, raised from the Text setter, uses the
				// limit; with empty text it shows 500.
				TextLimit = 500;
				Text = string.Empty;
				Email = UserService.CurrentUser;

				SubscribeSupportAskCloseEvent();
			}
			catch (Exception ex)
			{
				ExceptionHandle(ex);
			}

			// Runs outside the try, so loading the limits starts even if setup threw; it is not
			// awaited, so the limits may still be null when the user first tries to attach.
			InitializeAsync();
		}

		/// <summary>
		/// This is async void, so failures cannot reach the caller; they are handled here and
		/// IsLoading is reset in finally.
		/// </summary>
		private async void InitializeAsync()
		{
			try
			{
				IsLoading = true;
				_attachmentLimits = await UserService.GetAttachmentLimits();
			}
			catch (Exception ex)
			{
				ExceptionHandle(ex);
			}
			finally
			{
				IsLoading = false;
			}
		}

		private void ShowCloseConfirmationDialog(Action<bool> confirmationCallback)
        {
			// Asks only when something was entered; with empty text and no attachments the
			// callback receives true directly.
			if(Text != string.Empty || Attachments.Count > 0)
            {
				var config = new Acr.UserDialogs.ConfirmConfig()
				{
					Message = TextSource.GetText("ClosingConfirmationMessageText"),
					OkText = TextSource.GetText("OK"),
					CancelText = TextSource.GetText("Cancel"),
					OnAction = (bool confirmationResult) =>
					{
						confirmationCallback.Invoke(confirmationResult);
					},
				};

				UserDialogs.Confirm(config);
			}
			else
            {
				confirmationCallback.Invoke(true);
			}
			
        }

		protected override void OnAsyncValidationFinished(bool isSuccessValidation)
		{
			base.OnAsyncValidationFinished(isSuccessValidation);
			// Submit follows the combined outcome of the Text and Email validators.
			IsSubmitEnabled = isSuccessValidation;
		}

		[Validator(typeof(EmptyOrWhitespaceStringValidator))]
		public string Text
		{
			get { return _text; }
            set
            {
				// Keeps at most 500 characters; pasting 620 characters stores the first 500, so
				// SymbolsLeft becomes 0.
				_text = (value.Length > TextLimit) ? value.Substring(0, 500) : value;
				UpdateEmptyState();
				RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => SymbolsLeft);
                RaisePropertyChanged(() => Text);
            }
        }

        

		public bool IsSubmitEnabled
		{
			get => _isSubmitEnabled;
			set
			{
				_isSubmitEnabled = value;
				RaisePropertyChanged(() => IsSubmitEnabled);
			}
		}

        public int TextLimit
        {
			get => _textLimit;
            set
            {
				_textLimit = value;
				RaisePropertyChanged(() => SymbolsLeft);
				RaisePropertyChanged(() => TextLimit);
			}
        }

		public string SymbolsLeft
		{
			get
			{
				string symbolsLeftText = TextSource.GetText("SymbolsLeft");

				// Computed on each read as the limit minus the length, so 500 - 120 gives 380; the
				// Text and TextLimit setters raise it.
				return $"{symbolsLeftText}: {TextLimit - Text.Length}";
			}
		}

        [Validator(typeof(EmailValidator))]
        [Validator(typeof(EmptyStringValidator))]
		public string Email
		{
			get => _email;
			set
			{
				_email = value;
				RestartGeneralAsyncValidation();
				RaisePropertyChanged(() => Email);
			}
		}

        public ICommand SendToSupportCommand
		{
			get
			{
				// The command is created on first access and reused afterwards.
				_sendToSupportCommand = _sendToSupportCommand ?? new MvxCommand(SendToSupport);
				return _sendToSupportCommand;
			}
		}

		public ICommand ChoosePictureCommand
		{
			get
			{
				_choosePictureCommand = _choosePictureCommand ?? new MvxCommand(ChoosePicture);
				return _choosePictureCommand;
			}
		}


		public async void ChoosePicture()
        {
            try
            {
				// The limits may not have arrived from InitializeAsync yet; if this fetch throws,
				// the catch below handles it.
				if (_attachmentLimits == null)
				{
					await InitializeAttachmentsLimits();
				}

				// Checked before opening the picker so the user is told at once; the picture
				// handler checks again when the image arrives.
				if (!IsAttachmentsCountValid(Attachments.Count))
				{
					string message = GenerateMaxNumberOfAttachmentsMessage();
					UserDialogs.Alert(message, null, TextSource.Global.GetText("Ok"));
					return;
				}

				// Uses the current total without the new picture, converted to megabytes.
				if (!IsAttachmentsSizeValid(BytesToMegaBytes(Attachments.Sum(a => a.ImageBytes.Length))))
				{					
					string message = GenerateAttachmentsTotalSizeMessage();
					await UserDialogs.AlertAsync(message, null, TextSource.Global.GetText("Ok"));
					return;
				}

				// Passes 3000 and 90 to the picker service together with the handler; the second
				// callback does nothing.
				_pictureChooserService.ChoosePictureFromLibrary(3000, 90, CreateOnPictureAvaliable(), delegate { });
			}
			catch (Exception ex)
			{
				ExceptionHandle(ex);
			}
		}

        private Action<Stream> CreateOnPictureAvaliable()
        {
			// Captured per handler, so only the first non-null stream from one pick is added; null
			// or later streams are only disposed.
			bool taskAlreadyStartedOnce = false;

			return new Action<Stream>((stream) =>
			{
				if (stream == null || taskAlreadyStartedOnce)
				{
					stream?.Dispose();
					return;
				}

				taskAlreadyStartedOnce = true;

				if (!IsAttachmentsCountValid(Attachments.Count))
				{
					var message = GenerateMaxNumberOfAttachmentsMessage();
					// Queues the alert for the view's next appearance only when no appearance
					// handler is already waiting, so repeated rejections do not stack alerts.
					if (OnAppearedEvent == null)
					{
						ShowMessageOnReturnToView(message);
					}						
					return;
				}

				// Copies the picked stream into memory so that sizes can be summed and the bytes
				// sent later.
				var memoryStream = new MemoryStream();
				stream.CopyTo(memoryStream);
				byte[] bytes = memoryStream.ToArray();

				var attachment = new AttachmentCell(this)
				{
					Name = string.Format(TextSource.GetText("Image"), Attachments.Count + 1),
					ImageBytes = bytes
				};

				int attachmentsTotalSizeBytes = Attachments.Sum(a => a.ImageBytes.Length);
				// Includes the new image: 4 MB already attached plus 1.5 MB new gives 5.5 MB,
				// which must stay strictly below AttachmentsTotalSize.
				double newAttachmentsTotalSizeMb = BytesToMegaBytes(attachmentsTotalSizeBytes + attachment.ImageBytes.Length);

				if (!IsAttachmentsSizeValid(newAttachmentsTotalSizeMb))
				{
					string message = GenerateAttachmentsTotalSizeMessage();
					if (OnAppearedEvent == null)
					{
						ShowMessageOnReturnToView(message);
					}			
					return;
				}

				Attachments.Add(attachment);
				UpdateEmptyState();
				// The list is changed in place, so the property change is raised explicitly to
				// refresh bindings.
				RaisePropertyChanged(() => Attachments);
			});
		}

		/// <summary>
		/// Runs the same checks and append as the handler built by CreateOnPictureAvaliable, but
		/// without its single-use flag.
		/// </summary>
		private void OnPictureAvaliable(Stream stream)
		{
			if (stream == null)
			{
				return;
			}

			if (!IsAttachmentsCountValid(Attachments.Count))
			{
				var message = GenerateMaxNumberOfAttachmentsMessage();
				if (OnAppearedEvent == null)
				{
					ShowMessageOnReturnToView(message);
				}					
				return;
			}

			var memoryStream = new MemoryStream();
			stream.CopyTo(memoryStream);
			byte[] bytes = memoryStream.ToArray();

			var attachment = new AttachmentCell(this)
			{
				Name = string.Format(TextSource.GetText("Image"), Attachments.Count + 1),
				ImageBytes = bytes
			};

			int attachmentsTotalSizeBytes = Attachments.Sum(a => a.ImageBytes.Length);
			double newAttachmentsTotalSizeMb = BytesToMegaBytes(attachmentsTotalSizeBytes + attachment.ImageBytes.Length);

			if (!IsAttachmentsSizeValid(newAttachmentsTotalSizeMb))
			{
				string message = GenerateAttachmentsTotalSizeMessage();
				if (OnAppearedEvent == null)
				{
					ShowMessageOnReturnToView(message);
				}					
				return;
			}

			Attachments.Add(attachment);
			UpdateEmptyState();
			RaisePropertyChanged(() => Attachments);
		}

		private double BytesToMegaBytes(int bytes)
		{
			// 1048576 is 1024 * 1024, so 2097152 bytes gives 2.0.
			return bytes / 1048576.0;
		}

		private string GenerateAttachmentsTotalSizeMessage()
		{
			return string.Format(TextSource.GetText("MaxSumMbOfAttachments"), _attachmentLimits.AttachmentsTotalSize);
		}

		private string GenerateMaxNumberOfAttachmentsMessage()
		{
			return string.Format(TextSource.GetText("MaxNumberOfAttachments"), _attachmentLimits.AttachedFilesCount);
		}

		private void ShowMessageOnReturnToView(string msg)
		{
			// Declared before it is assigned so the lambda can unsubscribe itself after the alert,
			// which makes it fire once.
			Action onReturnToThisView = null;
			onReturnToThisView = async () =>
			{
				await UserDialogs.AlertAsync(msg, null, TextSource.Global.GetText("Ok"));
				OnAppearedEvent -= onReturnToThisView;
			};
			OnAppearedEvent += onReturnToThisView;
			// On Android OnAppeared is raised right away, so the alert shows now instead of on the
			// next appearance.
			if (SystemService.Platform == FennoVex.ApiShared.ClientPlatform.Android)
				OnAppeared();
        }

		private bool IsAttachmentsCountValid(int count)
		{
			// Uses strict less-than: with a limit of 5, adding is allowed while 0 to 4 images are
			// attached.
			return count < _attachmentLimits.AttachedFilesCount;
		}

		private bool IsAttachmentsSizeValid(double sizeMb)
		{
			return sizeMb < _attachmentLimits.AttachmentsTotalSize;
		}

		private async Task InitializeAttachmentsLimits()
		{
			try
			{
				IsLoading = true;
				_attachmentLimits = await UserService.GetAttachmentLimits();
			}
			finally
			{
				IsLoading = false;
			}
		}

		public void RemoveAttachment(AttachmentCell attachment)
		{
			Attachments.Remove(attachment);
			UpdateEmptyState();

			for (int i = 0; i < Attachments.Count; i++)
			{
				// Renumbers the remaining items so names stay sequential; removing Image 2 of 3
				// turns the old Image 3 into Image 2.
				Attachments[i].Name = string.Format(TextSource.GetText("Image"), i + 1);
			}

			RaisePropertyChanged(() => Attachments);
		}

		public List<AttachmentCell> Attachments
		{
			get => _attachments;
			set
			{
				_attachments = value;
				RaisePropertyChanged(() => Attachments);
			}
		}

        public async void SendToSupport()
        {
			// The lock makes the test and set atomic, so a double tap starts only one send.
			lock (_locker)
			{
				if (_isSendingNow == true)
					return;

				_isSendingNow = true;
			}

			try
			{
				IsLoading = true;
				// Stays null when nothing is attached, rather than becoming an empty array.
				byte[][] bytes = null;

				if (Attachments.Count > 0)
				{
					bytes = Attachments.Select(x => x.ImageBytes).ToArray();
				}

				await UserService.SendMessageToSupport(Text, Email, bytes);

				await UserDialogs.AlertAsync(TextSource.GetText("Success"), null, TextSource.Global.GetText("Ok"));

				// Reached only after the upload and the success alert; on failure the view stays
				// open.
				Close(this);
			}
			catch (Exception ex)
			{
				ExceptionHandle(ex);
			}
			finally
			{
				IsLoading = false;
				_isSendingNow = false;
			}
        }

		public ICommand CancelCommand
		{
			get
            {
				_cancelCommand = _cancelCommand ?? new MvxCommand(CancelChanges);
				return _cancelCommand;

			}
        }
		private void CancelChanges()
		{
			// Going through the property also restarts validation and refreshes SymbolsLeft.
			Text = string.Empty;
			// The list is replaced, not cleared, so IsEmpty is recomputed here after the swap.
			Attachments = new List<AttachmentCell>();
			UpdateEmptyState();
		}

        public string WarningMessage => TextSource.GetText("WarningMessage");
        public string OkText => TextSource.Global.GetText("Ok");
        public string CancelText => TextSource.Global.GetText("Cancel");

        public async Task<bool> CanBeClosed()
        {
			bool result = true;
			// Uses the same entered-data test as ShowCloseConfirmationDialog; with nothing entered
			// it returns true without a dialog.
			bool isEnteredDataAvailable = (Text != string.Empty || Attachments.Count > 0);
			if (isEnteredDataAvailable)
			{
				var config = new Acr.UserDialogs.ConfirmConfig()
				{
					Message = TextSource.GetText("ClosingConfirmationMessageText"),
					OkText = TextSource.GetText("OK"),
					CancelText = TextSource.GetText("Cancel")
				};
				result = await UserDialogs.ConfirmAsync(config);
			}

			return result;
        }

		public override void ReleaseResources()
		{
			
			base.ReleaseResources();
			// Unsubscribes from the menu view model before announcing the close, so this instance
			// stops handling close requests.
			ReleaseSupportAskCloseMessage();
			Messenger.Publish(new SupportCloseOnBackMessage(this));
		}

		public void ReleaseSupportAskCloseMessage()
		{
			_menuHelperService.GetMenuViewModel().SupportAskCloseEvent -= OnSupportAskClose;
		}

		public void SubscribeSupportAskCloseEvent()
		{
			var menuViewModel = _menuHelperService.GetMenuViewModel();
            // Removing the handler first keeps a single subscription when this is called more than
            // once.
            menuViewModel.SupportAskCloseEvent -= OnSupportAskClose;
			menuViewModel.SupportAskCloseEvent += OnSupportAskClose;
		}

		private async void OnSupportAskClose(object sender, MenuItemViewModel menuItem) 
		{
			var isMessageCanBeClosed = await CanBeClosed();
			// SupportAskedCloseMessage is published after the dialog whatever the answer;
			// SupportCloseMessage with the chosen menu item follows only when closing is
			// confirmed.
			Messenger.Publish(new SupportAskedCloseMessage(this));
			if (isMessageCanBeClosed) 
			{ 
				Messenger.Publish(new SupportCloseMessage(this, menuItem));
			}
			 
		}

		// Infos which tell support items must be cleared; 
		// if user does't send support message after writing something or adding attachments  
		public void UpdateEmptyState()
		{
			IsEmpty = string.IsNullOrEmpty(Text) && Attachments.Count == 0;
		}

        public bool IsEmpty
        {
            get { return _isEmpty; }
            set 
			{
				if (_isEmpty != value)
				{
					// Publishes only on a real change; because the field starts false, the first
					// update in the constructor, which yields true, publishes.
					Messenger.Publish(new SupportIsEmptyMessage(this, value)); 
				}					
				_isEmpty = value;
			}
        }
		/// <summary>
		/// Raised by OnAppeared; ShowMessageOnReturnToView attaches one pending alert to it.
		/// </summary>
		public event Action OnAppearedEvent;
		public void OnAppeared()
		{
			OnAppearedEvent?.Invoke();
		}        
    }
}
