/*
 * Shows one help page. The navigation parameter picks a HelpPage value, and the name of that value
 * is turned into text keys for the page's title and body. The two commands announce that the
 * dialog has closed by publishing a HelpDialogClosedMessage through the messenger.
 */
using FennoVex.Core.MvvmCore.Messages;
using MvvmCross.Core.ViewModels;
using System;
using System.Windows.Input;

namespace FennoVex.Core.MvvmCore
{
    public class HelpViewModel : BaseViewModel,IChildView
    {
        #region private fields
        HelpPage _type;
        string _label;
        string _description;

        MvxCommand _goBackCommand;
        MvxCommand _onBackPublishMessage;
        #endregion

        /// <summary>
        /// The numbers run Cvv = 0, ValidTill = 1, AddFundsHelp1 = 2 and AddFundsHelp2 = 3. The
        /// names also serve as text-key prefixes in Init, so renaming a member changes which text
        /// is looked up.
        /// </summary>
        public enum HelpPage
        {
            Cvv, ValidTill,
            AddFundsHelp1 = 2, AddFundsHelp2 = 3
        }

        public class Nav
        {
            public HelpPage Type { get; set; }

            public Action OnClose { get; set; }
        }

        public HelpViewModel(ConstructorParameters baseParameters) : base(baseParameters) { }

        /// <summary>
        /// Init for xamarin navigation
        /// </summary>
        public void Init(Nav nav)
        {
            // With a null nav nothing is set, so Type stays at its default Cvv and Label and
            // Description stay null.
            if (nav!=null)
            {
                Type = nav.Type;
                // The key is the enum name plus a suffix. For example, ValidTill gives
                // "ValidTillTitle" here and "ValidTillDescription" below.
                Label = TextSource.GetText(Type + "Title");
                Description = TextSource.GetText(Type + "Description");
            }          
        }

        #region Properties

        public HelpPage Type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged(() => Type); }
        }
        public string Label
        {
            get { return _label; }
            set { _label = value;RaisePropertyChanged(()=>Label); }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; RaisePropertyChanged(() => Description); }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Created once on first access. It closes the view first, then tells subscribers that the
        /// help dialog has closed.
        /// </summary>
        public ICommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new MvxCommand(() =>
         {
             Close(this);
             Messenger.Publish(new HelpDialogClosedMessage(this));
         }));
        /// <summary>
        /// Publishes the same closed message but leaves the view open.
        /// </summary>
        public ICommand OnBackPublishMessage => _onBackPublishMessage ?? (_onBackPublishMessage = new MvxCommand(() =>
        {
            Messenger.Publish(new HelpDialogClosedMessage(this));
        }));
        #endregion

        public Action OnClose { get; set; }
    }
}
