/*
 * Renders transaction history rows inside the infinite-scroll list. The Adapter creates
 * ListItemView rows and, for each position, copies the transaction and its view model's derived
 * texts onto the row through property setters. Most of those setters rerun UpdateControls, which
 * chooses icons, visibility and opacity from the transaction type, transfer type, payment type and
 * status string. The setters therefore have a required order: Transaction before the others, and
 * the text-only setters after a status pass has cached their TextViews.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Controls.InfiniteScroll;
using FennoVex.Droid.Stuff;
using Java.Lang;
using MvvmCross.Binding.Droid.Views;
using System;

namespace FennoVex.Droid.Controls.TransactionList
{
    /// <summary>
    /// Extends the infinite-scroll adapter so every row is a ListItemView carrying the transaction
    /// fields.
    /// </summary>
    public class Adapter : InfiniteScroll.Adapter
    {
        /// <summary>
        /// One instance is built here and handed to every row, so all rows share the same
        /// coordinates object.
        /// </summary>
        private ListItemView.RectCoordsDp _rectCoords;

        public Adapter(Context context)
            : base(context)
        {
            this._rectCoords = new ListItemView.RectCoordsDp()
            {
                Left = 0,
                Top = 5,
                Right = 3,
                Bottom = 51,
            };
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The cast holds because CreateBindableView below creates ListItemView instances; a
            // recycled row may still hold values from an earlier position until the setters below
            // overwrite them.
            var item = (ListItemView)base.GetView(position, convertView, parent);
            item.RectCoordsDpObject = _rectCoords;

            // GetRawItem must return a TransactionCellViewModel at this position; any other item
            // type fails the cast.
            var vm = (TransactionCellViewModel)this.GetRawItem(position);
            // Transaction goes first because the setters below run UpdateControls, which reads
            // Transaction.RelatedAmount and OriginId for Check, Exchange and confirmed rows.
            item.Transaction = vm.Transaction;
            // Each of these four setters reruns UpdateControls. The earlier passes mix new and old
            // values, and only the pass from TransferType, the last one, sees all four current
            // values.
            item.PaymentType = vm.Transaction.PaymentType;
            item.TransactionType = vm.Transaction.TransactionType;
            item.Status = vm.Transaction.Status;
            item.TransferType = vm.Transaction.TransferType;
            // TimeElapsed and TransactionStatus write straight into TextViews that
            // UpdateStatusControls looks up and caches, so they must follow at least one
            // UpdateControls pass.
            item.TimeElapsed = vm.TimeElapsedString;
            item.TransactionStatus = vm.TransactionStatus;
            item.TransactionBalance = vm.Balance;
            return item;
        }

        /// <summary>
        /// Supplies the row type that the cast in GetView depends on.
        /// </summary>
        protected override IMvxListItemView CreateBindableView(object dataContext, int templateId)
        {
            return new ListItemView(this.Context, this.BindingContext.LayoutInflaterHolder, dataContext, templateId);
        }
    }
    /// <summary>
    /// Inflatable list that plugs the transaction adapter into the infinite-scroll base, so it gets
    /// the load-more-at-end behaviour with ListItemView rows.
    /// </summary>
    public class ListView : InfiniteScroll.ListView
    {
        public ListView(Context context, IAttributeSet attrs) :
          base(context, attrs, new Adapter(context))
        {
        }
    }

    
    

    /// <summary>
    /// One transaction row. Its property setters update the child views directly rather than
    /// through bindings, and it also holds helpers for painting a filled rectangle from dp
    /// coordinates.
    /// </summary>
    public class ListItemView : MvxListItemView
    {
        /// <summary>
        /// Plain holder for four rectangle edge values, which the adapter sets in dp.
        /// </summary>
        public class RectCoordsDp
        {
            public float Left { get; set; }
            public float Top { get; set; }
            public float Right { get; set; }
            public float Bottom { get; set; }
        }
        private readonly int minHeightDp = 8;
        private readonly int maxHeightDp = 16;

        private string _paymentType;
        private string _status;
        private string _transactionBalance;
        private TransactionType _transactionType;
        private Paint _rectPaint;

        private RectCoordsDp _rectCoordsDp;
        /// <summary>
        /// Holds the view with id paymentType; each UpdateRecipientVisibility call looks it up
        /// again, and OnDraw reads it.
        /// </summary>
        private TextView _recipient;
        private TransferTypes _transferType;
        private TransactionInfo _transaction;

        /// <summary>
        /// Both are assigned only in UpdateStatusControls and stay null until then; TimeElapsed and
        /// TransactionStatus write through them.
        /// </summary>
        private TextView transactionPendingTimer;
        private TextView transactionStatusTextStatus;

        /// <summary>
        /// SetWillNotDraw(false) is needed because a ViewGroup skips OnDraw by default; this method
        /// also builds the fill paint once.
        /// </summary>
        private void InitializeDrawing()
        {
            this.SetWillNotDraw(false);
            this._rectPaint = this.CreateRectPaint();
        }
        private Paint CreateRectPaint()
        {
            var paint = new Paint();
            paint.SetStyle(Paint.Style.Fill);
            return paint;
        }

        /// <summary>
        /// Each colour helper sets an opaque colour (alpha 255) on the given paint, changing that
        /// paint in place.
        /// </summary>
        private void SetPaint2RedColor(Paint paint)
        {
            paint.SetARGB(255, 168, 28, 28);
        }

        private void SetPaint2GreyColor(Paint paint)
        {
            paint.SetARGB(255, 205, 205, 205);
        }

        private void SetPaint2GreenColor(Paint paint)
        {
            paint.SetARGB(255, 108, 233, 108);
        }

        /// <summary>
        /// Rounds to the nearest pixel: 51 dp at density 1.5 is 76.5, which Java's Math.round takes
        /// up to 77, while 5 dp at density 2 is exactly 10.
        /// </summary>
        private int ConvertDpToPx(float dp, float dencity)
        {
            return Java.Lang.Math.Round(dp * dencity);
        }

        /// <summary>
        /// Builds a new ShapeDrawable on each call, copies the paint's settings into it, and draws
        /// it within the given pixel bounds on the canvas.
        /// </summary>
        private void DrawRect(Canvas canvas, Paint paint, int leftPx, int topPx, int rightPx, int bottomPx)
        {
            var shapeDrawable = new Android.Graphics.Drawables.ShapeDrawable(
                new Android.Graphics.Drawables.Shapes.RectShape());
            shapeDrawable.Paint.Set(paint);
            shapeDrawable.SetBounds(leftPx, topPx, rightPx, bottomPx);
            shapeDrawable.Draw(canvas);
        }

        /// <summary>
        /// Finds the balance TextView on each call and shows the string as given.
        /// </summary>
        private void UpdateTransactionBalance()
        {
            var tvBalance = this.FindViewById<TextView>(Resource.Id.transactionBalance);
            tvBalance.Text = this.TransactionBalance;
        }

        private void UpdateBtcSumImage()
        {
            var btcSumImage = (ImageView)this.FindViewById(Resource.Id.constrBtcSumImg);
            // Only a Check without a related amount hides the image; every other row shows it.
            if (this.TransferType != TransferTypes.Check || this.Transaction.RelatedAmount != null)
                btcSumImage.Visibility = ViewStates.Visible;
            else if (this.TransferType == TransferTypes.Check && this.Transaction.RelatedAmount == null)
                btcSumImage.Visibility = ViewStates.Invisible;
            // Credit with Transfer is white, and Credit with Check, or with Exchange plus a
            // related amount, is green; Debit with Check is white and any other Debit is green.
            // Any other TransactionType value leaves the image resource as it was.
            switch (this.TransactionType)
            {
                case TransactionType.Credit:
                    // Because of short-circuiting, Transaction.RelatedAmount is read here only for
                    // Exchange rows.
                    if (this.TransferType != TransferTypes.Check && (this.TransferType != TransferTypes.Exchange || this.Transaction.RelatedAmount == null))
                    {
                        btcSumImage.SetImageResource(Resource.Mipmap.btc_white_sum);
                        break;
                    }
                    else
                    {
                        btcSumImage.SetImageResource(Resource.Mipmap.btc_green_sum);
                        break;
                    }
                case TransactionType.Debit:
                    if (this.TransferType == TransferTypes.Check)
                    {
                        btcSumImage.SetImageResource(Resource.Mipmap.btc_white_sum);
                        break;
                    }
                    else
                    {
                        btcSumImage.SetImageResource(Resource.Mipmap.btc_green_sum);
                        break;
                    }
            }
        }

        /// <summary>
        /// Credit rows always hide the arrow, and Debit rows hide it for Exchange and Check.
        /// UpdateStatusControls runs after this in UpdateControls and also hides it for Debit
        /// Receipt rows.
        /// </summary>
        private void UpdateRecipientArrowVisibility()
        {
            var arrow = this.FindViewById(Resource.Id.rightArrow);
            switch (this.TransactionType)
            {
                case TransactionType.Credit:
                    arrow.Visibility = ViewStates.Invisible;
                    break;
                case TransactionType.Debit:
                    if (this.TransferType == TransferTypes.Exchange
                        || this.TransferType == TransferTypes.Check)
                    {
                        arrow.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        arrow.Visibility = ViewStates.Visible;
                    }
                    break;
            }
        }

        /// <summary>
        /// Looks up and caches the timer and status TextViews, then applies two passes. A switch on
        /// the status string sets container visibility, opacity and a default state icon. A switch
        /// on TransactionType may then replace that icon, and it sets the payment type view's
        /// visibility. Any status outside the four cases, null included, lands in default.
        /// </summary>
        private void UpdateStatusControls()
        {
            var imgState = this.FindViewById<ImageView>(Resource.Id.imgState);
            this.transactionPendingTimer = this.FindViewById<TextView>(Resource.Id.transactionPendingTimer);
            TextView tvPendingCaption = this.FindViewById<TextView>(Resource.Id.transactionPendingCaption);
            LinearLayout transactionAccepted = this.FindViewById<LinearLayout>(Resource.Id.transactionAccepted);
            LinearLayout transactionStatusContainer = this.FindViewById<LinearLayout>(Resource.Id.transactionStatusContainer);
            Android.Support.V7.Widget.AppCompatTextView paymentType = this.FindViewById<Android.Support.V7.Widget.AppCompatTextView>(Resource.Id.paymentType);
            ImageView rightArrow = this.FindViewById<ImageView>(Resource.Id.rightArrow);
            TextView transactionNumber = this.FindViewById<TextView>(Resource.Id.transactionNumber);
            TextView fennoVexValue = this.FindViewById<TextView>(Resource.Id.fennoVexValue);
            ImageView btcSumImg = this.FindViewById<ImageView>(Resource.Id.constrBtcSumImg);
            TextView tvTransferType = this.FindViewById<TextView>(Resource.Id.transactionTypeDescription);
            this.transactionStatusTextStatus = this.FindViewById<TextView>(Resource.Id.transactionStatusTextStatus);
            switch (this.Status)
            {
                case "new":
                    transactionAccepted.Visibility = ViewStates.Visible;
                    transactionStatusContainer.Visibility = ViewStates.Visible;
                    // Only Transfer rows show the countdown timer while the status is new.
                    if (this.TransferType == TransferTypes.Transfer)
                    {
                        this.transactionPendingTimer.Visibility = ViewStates.Visible;
                        tvPendingCaption.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        this.transactionPendingTimer.Visibility = ViewStates.Gone;
                        tvPendingCaption.Visibility = ViewStates.Gone;
                    }
                    imgState.SetImageResource(Resource.Mipmap.accepted);
                    this.SetAlphaForElements(1f, imgState, paymentType, rightArrow, transactionNumber, fennoVexValue, btcSumImg, tvTransferType, transactionStatusTextStatus);
                    break;
                case "unconfirmed":
                    transactionAccepted.Visibility = ViewStates.Visible;
                    transactionStatusContainer.Visibility = ViewStates.Visible;
                    // For unconfirmed, Transfer rows show the pending caption instead of the
                    // timer; other transfer types show neither.
                    if (this.TransferType != TransferTypes.Transfer)
                    {
                        this.transactionPendingTimer.Visibility = ViewStates.Gone;
                        tvPendingCaption.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        this.transactionPendingTimer.Visibility = ViewStates.Gone;
                        tvPendingCaption.Visibility = ViewStates.Visible;
                    }
                    imgState.SetImageResource(Resource.Mipmap.accepted);
                    this.SetAlphaForElements(1f, imgState, paymentType, rightArrow, transactionNumber, fennoVexValue, btcSumImg, tvTransferType, transactionStatusTextStatus);
                    break;
                case "invalid":
                    this.transactionPendingTimer.Visibility = ViewStates.Gone;
                    tvPendingCaption.Visibility = ViewStates.Gone;
                    transactionAccepted.Visibility = ViewStates.Visible;
                    transactionStatusContainer.Visibility = ViewStates.Gone;
                    // Invalid rows dim every listed view to half opacity and hide the status
                    // container.
                    this.SetAlphaForElements(0.5f, imgState, paymentType, rightArrow, transactionNumber, fennoVexValue, btcSumImg, tvTransferType, transactionStatusTextStatus);
                    imgState.SetImageResource(Resource.Mipmap.notaccepted_from_nework);
                    break;
                case "confirmed_pending":
                    this.transactionPendingTimer.Visibility = ViewStates.Gone;
                    tvPendingCaption.Visibility = ViewStates.Gone;
                    transactionAccepted.Visibility = ViewStates.Visible;
                    transactionStatusContainer.Visibility = ViewStates.Visible;
                    imgState.SetImageResource(Resource.Mipmap.accepted_locally);
                    // Only the state icon is dimmed here; the other views are shown fully opaque.
                    this.SetAlphaForElements(1f, paymentType, rightArrow, transactionNumber, fennoVexValue, btcSumImg, tvTransferType, transactionStatusTextStatus);
                    this.SetAlphaForElements(0.73f, imgState);
                    break;
                // Example: a Credit Exchange row with status confirmed lands here with the
                // not_processed icon. The TransactionType pass then keeps not_processed if
                // OriginId is set, and switches to received otherwise.
                default:
                    this.transactionPendingTimer.Visibility = ViewStates.Gone;
                    tvPendingCaption.Visibility = ViewStates.Gone;
                    transactionAccepted.Visibility = ViewStates.Gone;
                    transactionStatusContainer.Visibility = ViewStates.Visible;
                    this.SetAlphaForElements(1f, imgState, paymentType, rightArrow, transactionNumber, fennoVexValue, btcSumImg, tvTransferType, transactionStatusTextStatus);
                    imgState.SetImageResource(Resource.Mipmap.not_processed);
                    break;
            }
            switch (this.TransactionType)
            {
                case TransactionType.Credit:
                    paymentType.Visibility = ViewStates.Gone;
                    // Reward and Gift credits get the storage icon whatever the status, replacing
                    // the icon chosen above.
                    if (this.PaymentType == PaymentTypeCollection.Reward || this.PaymentType == PaymentTypeCollection.Gift)
                    {
                        imgState.SetImageResource(Resource.Mipmap.storage_icon);
                        break;
                    }
                    else
                    {
                        // Terminal credits that are still pending locally keep the
                        // accepted_locally icon instead of received.
                        if (this.Status == "confirmed_pending" && this.PaymentType == PaymentTypeCollection.Terminal)
                        {
                            imgState.SetImageResource(Resource.Mipmap.accepted_locally);
                            break;
                        }

                        if (this.Status == "confirmed" && this.TransferType == TransferTypes.Exchange && this.Transaction.OriginId != null)
                            imgState.SetImageResource(Resource.Mipmap.not_processed);
                        else
                            imgState.SetImageResource(Resource.Mipmap.received);
                        break;
                    }

                case TransactionType.Debit:
                    // Check debits take their icon from the status alone; other debits keep the
                    // icon from the first switch.
                    if (this.TransferType == TransferTypes.Check)
                    {
                        if (this.Status == "confirmed_pending")
                            imgState.SetImageResource(Resource.Mipmap.accepted_locally);
                        else if (this.Status == "invalid")
                            imgState.SetImageResource(Resource.Mipmap.notaccepted_from_nework);
                        else
                            imgState.SetImageResource(Resource.Mipmap.received);
                    }
                    if (this.TransferType == TransferTypes.Receipt
                        || this.TransferType == TransferTypes.Check)
                    {
                        rightArrow.Visibility = ViewStates.Invisible;
                        // Invisible rather than Gone, so the hidden views keep their space in the
                        // row layout.
                        paymentType.Visibility = ViewStates.Invisible;
                    }
                    else
                        paymentType.Visibility = ViewStates.Visible;
                    break;
            }
        }

        /// <summary>
        /// Sets the same alpha on each view passed. Every status branch resets the opacity of all
        /// listed views, so a recycled row doesn't keep an earlier row's dimming.
        /// </summary>
        private void SetAlphaForElements(float alpha, params View[] views)
        {
            foreach (var item in views)
            {
                item.Alpha = alpha;
            }
        }

        /// <summary>
        /// The order matters. UpdateStatusControls runs after UpdateRecipientArrowVisibility so
        /// that its hiding of rightArrow for Debit Receipt rows wins. UpdateRecipientVisibility
        /// runs last so that a Reward row's paymentType view ends Invisible even after the Credit
        /// branch set it Gone.
        /// </summary>
        private void UpdateControls()
        {
            this.UpdateBtcSumImage();
            this.UpdateRecipientArrowVisibility();
            this.UpdateStatusControls();
            this.UpdateRecipientVisibility();
        }
        /// <summary>
        /// Only prepares drawing; the Update methods look up the child views when they run.
        /// </summary>
        public ListItemView(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object dataContext, int templateId) : base(context, layoutInflaterHolder, dataContext, templateId)
        {
            this.InitializeDrawing();
        }

        /// <summary>
        /// Setter-only, and it needs transactionPendingTimer, which stays null until an
        /// UpdateControls pass has cached it.
        /// </summary>
        public string TimeElapsed
        {
            set
            {
                this.transactionPendingTimer.Text = value;
            }
        }
        /// <summary>
        /// Same precondition as TimeElapsed, applied to transactionStatusTextStatus.
        /// </summary>
        public string TransactionStatus
        {
            set
            {
                this.transactionStatusTextStatus.Text = value;
            }
        }

        public string TransactionBalance
        {
            get { return this._transactionBalance; }
            set
            {
                this._transactionBalance = value;
                this.UpdateTransactionBalance();
            }
        }
        /// <summary>
        /// Holds the adapter's shared instance by reference, so changing its values changes them
        /// for every row holding it.
        /// </summary>
        public RectCoordsDp RectCoordsDpObject 
        { 
            get
            {
                return this._rectCoordsDp;
            }
            set
            {
                this._rectCoordsDp = value;
            }
        }
        /// <summary>
        /// A plain store that triggers no update; it has to be set before the other setters because
        /// UpdateControls reads it.
        /// </summary>
        public TransactionInfo Transaction
        {
            get { return this._transaction; }
            set { this._transaction = value; }
        }
        /// <summary>
        /// Each of the four setters that call UpdateControls stores its value and then recomputes
        /// all row controls from the full current state.
        /// </summary>
        public TransactionType TransactionType
        {
            get
            {
                return this._transactionType;
            }
            set
            {
                this._transactionType = value;
                this.UpdateControls();
            }
        }
        
        public string PaymentType
        { 
            get
            {
                return this._paymentType;
            }
            set
            {
                this._paymentType = value;
                this.UpdateControls();
                this.UpdateRecipientVisibility();
            }
        }
        public string Status
        { 
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
                this.UpdateControls();
            }
        }
        public TransferTypes TransferType
        {
            get
            {
                return this._transferType;
            }
            set
            {
                this._transferType = value;
                this.UpdateControls();
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // _recipient stays null until a setter that runs UpdateControls has been called, so a
            // draw before then passes null.
            FennoVex.Droid.Stuff.TextSizeFixer.SetAppropriateTextSize(this.Context, this._recipient);
        }

        /// <summary>
        /// Only hides the view for Reward and never sets it Visible; other payment types rely on
        /// UpdateStatusControls having set the same view's visibility just before.
        /// </summary>
        private void UpdateRecipientVisibility()
        {
            this._recipient = this.FindViewById<TextView>(Resource.Id.paymentType);
            if (this.PaymentType == PaymentTypeCollection.Reward)
            {
                this._recipient.Visibility = ViewStates.Invisible;
            }
        }

        

        public void AfterTextChanged(IEditable s)
        {

        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {

        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
        }
    }
}
