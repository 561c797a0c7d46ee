/*
 * Shows one message as a row whose body expands and collapses, and whose look differs for read and
 * unread messages. The constructor looks up the child views and paints the unread look once. It
 * then binds the title, date and body texts and the IsRead and IsSelected flags to
 * InfoMessageCellViewModel. Writing IsSelected swaps the arrow icon and shows or hides the body
 * container; writing IsRead re-tints the status indicator and fades the title and date.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using MvvmCore.ViewModels;
using MvvmCore.ViewModels.Messages;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;

namespace FennoVex.Droid.Controls.MessageList
{
    public class MessageItemView : MvxListItemView
    {
        private bool _isRead;
        private bool _isSelected;
        private Context _context;
        private ImageView _statusIndicator;
        private TextView _tvTitle;
        private TextView _tvDate;
        private ImageView _arrow;
        private LinearLayout _bodyContainer;
        
        public MessageItemView(Context context, IMvxLayoutInflaterHolder layoutInflater,
            object dataContext, int templateId) :
            base(context, layoutInflater, dataContext, templateId)
        {
            this._context = context;
            this._tvTitle = this.FindViewById<TextView>(Resource.Id.textViewTitle);
            this._tvDate = this.FindViewById<TextView>(Resource.Id.textViewDate);
            var tvBody = this.FindViewById<TextView>(Resource.Id.textViewBody);
            this._bodyContainer = this.FindViewById<LinearLayout>(Resource.Id.bodyContainer);
            var containerTitle = this.FindViewById<LinearLayout>(Resource.Id.containerTitle);
            this._arrow = this.FindViewById<ImageView>(Resource.Id.imageArrow);
            this._statusIndicator = this.FindViewById<ImageView>(Resource.Id.imageStatusIndicator);
            // This must run after the fields above are assigned, because UndateReadMessage reads
            // _context, _statusIndicator, _tvTitle and _tvDate; with _isRead still false it draws
            // the unread style.
            this.UndateReadMessage();

            var set = this.CreateBindingSet<MessageItemView, InfoMessageCellViewModel>();
            set.Bind(this._tvTitle).To(vm => vm.Message.Title);
            // The date passes through the converter registered as ToLocalDateTimeWithFormat before
            // it reaches the TextView.
            set.Bind(this._tvDate).To(vm => vm.Message.RetrievingDateTime).WithConversion("ToLocalDateTimeWithFormat");
            set.Bind(tvBody).To(vm => vm.Message.Body);
            // These two bind to this view's own properties, so every value the view model pushes
            // runs the setter and its visual update.
            set.Bind(this).For(v => v.IsRead).To(vm => vm.IsRead);
            set.Bind(this).For(v => v.IsSelected).To(vm => vm.IsSelected);
           
            set.Apply();
        }
        public bool IsSelected
        {
            get { return this._isSelected;}
            set
            { 
                this._isSelected = value;
                this.UpdateExtendableItem();
            }
        }
        public bool IsRead
        {
            get { return this._isRead; }
            set
            {
                this._isRead = value;
                this.UndateReadMessage();
            }
        }

        /// <summary>
        /// The constructor doesn't call this, so the body container keeps its layout visibility
        /// until IsSelected is first assigned.
        /// </summary>
        private void UpdateExtendableItem()
        {
            if (this.IsSelected)
            {
                this._arrow.SetImageResource(Resource.Mipmap.collapce_button_arrow_up_iOS_exhibition);
                this._bodyContainer.Visibility = ViewStates.Visible;
                this._bodyContainer.RequestFocus();
            }
            else
            {
                this._arrow.SetImageResource(Resource.Mipmap.collapce_button_arrow_down_iOS_exhibition);
                // Gone rather than Invisible, so the collapsed row gives up the body's height.
                this._bodyContainer.Visibility = ViewStates.Gone;
            }
            
        }
        /// <summary>
        /// Unread gets the full green tint with title alpha 1 and date 0.6; read gets the dimmer
        /// green with title 0.8 and date 0.45, so read rows look faded.
        /// </summary>
        private void UndateReadMessage()
        {
            if (!this._isRead)
            {
                this._statusIndicator.SetColorFilter(new Android.Graphics.Color(
                    ContextCompat.GetColor(this._context, Resource.Color.FennoVexGreen)), PorterDuff.Mode.SrcIn);
                this._tvTitle.Alpha = 1f;
                this._tvDate.Alpha = 0.6f;
            }
            else
            {
                this._statusIndicator.SetColorFilter(new Android.Graphics.Color(
                    ContextCompat.GetColor(this._context, Resource.Color.FennoVexGreenDim)), PorterDuff.Mode.SrcIn);
                this._tvTitle.Alpha = 0.8f;
                this._tvDate.Alpha = 0.45f;
            }
        }
            
    }
}
