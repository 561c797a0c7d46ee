/*
 * Starts the Google Play services SMS Retriever for the application context when Init is called.
 * Whether that start succeeded or failed is written through Mvx.Trace. The listeners only report
 * the outcome of starting; nothing here reads a received message.
 */
using Android.App;
using Android.Gms.Tasks;
using Com.Google.Android.Gms.Auth.Api.Phone;
using MvvmCross.Platform;

namespace FennoVex.Droid.Services.AutoSmsParser
{
    public class VerificationSmsRetriever : IVerificationMessageRetriever
    {
        public VerificationSmsRetriever()
        {
        }

        /// <summary>
        /// Must be called to begin listening; each call starts a new retrieval task and attaches
        /// fresh listeners to it.
        /// </summary>
        public void Init()
        {
            var client = SmsRetriever.GetClient(Application.Context);

            var task = client.StartSmsRetriever();
            task.AddOnSuccessListener(new OnSuccessListener());
            task.AddOnFailureListener(new OnFailureListener());
        }

        class OnSuccessListener : Java.Lang.Object, IOnSuccessListener
        {
            public void OnSuccess(Java.Lang.Object result)
            {
                Mvx.Trace("Receiver started successfully");
            }
        }

        class OnFailureListener : Java.Lang.Object, IOnFailureListener
        {
            /// <summary>
            /// Only the message text of the Java exception is logged.
            /// </summary>
            public void OnFailure(Java.Lang.Exception e)
            {
                Mvx.Trace(e.Message);
            }
        }
    }
}
