// Stands in for the Google Play services bindings (Android.Gms.Tasks and the SMS retriever of
// Com.Google.Android.Gms.Auth.Api.Phone) and Firebase instance ids (Firebase.Iid), as
// VerificationSmsRetriever and TokenRefresher call them. Plain: no SMS and no token arrive (a phone
// with no push token).
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Tasks
{
    public interface IOnFailureListener : IJavaObject
    {
        void OnFailure(Java.Lang.Exception e);
    }

    public interface IOnSuccessListener : IJavaObject
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public abstract class Task : Java.Lang.Object
    {
        public virtual Task AddOnFailureListener(IOnFailureListener listener) => this;
        public virtual Task AddOnSuccessListener(IOnSuccessListener listener) => this;
    }
}

namespace Com.Google.Android.Gms.Auth.Api.Phone
{
    public sealed class SmsRetriever : Java.Lang.Object
    {
        public static SmsRetrieverClient GetClient(Context context) => default;
    }

    public abstract class SmsRetrieverClient : Java.Lang.Object
    {
        public virtual global::Android.Gms.Tasks.Task StartSmsRetriever() => default;
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public virtual string Token => default;
        public virtual void DeleteInstanceId() { }
    }
}
