// Stands in for the Xamarin.Facebook bindings (core, app events, login and its button), as the
// splash screen, the activities and DevSocialNetworkService call them. Plain: nobody logs in, and
// logging out of the one LoginManager does nothing.
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Xamarin.Facebook
{
    public sealed class AccessToken : Java.Lang.Object
    {
        public string Token => default;
    }

    public class CallbackManagerFactory : Java.Lang.Object
    {
        /// <summary>
        /// Returns null here, unlike the SDK, which creates a callback manager, so calling
        /// OnActivityResult on the result throws.
        /// </summary>
        public static ICallbackManager Create() => default;
    }

    public class FacebookException : Java.Lang.RuntimeException { }

    public sealed class FacebookSdk : Java.Lang.Object
    {
        public static void SdkInitialize(Context applicationContext) { }
    }

    public interface ICallbackManager : IJavaObject
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public interface IFacebookCallback : IJavaObject
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }
}

namespace Xamarin.Facebook.AppEvents
{
    public class AppEventsLogger : Java.Lang.Object
    {
        public static AppEventsLogger NewLogger(Context context) => new AppEventsLogger();
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginManager : Java.Lang.Object
    {
        public static LoginManager Instance { get; } = new LoginManager();
        public virtual void LogOut() { }
    }

    public class LoginResult : Java.Lang.Object
    {
        public Xamarin.Facebook.AccessToken AccessToken => default;
    }
}

namespace Xamarin.Facebook.Login.Widget
{
    public class LoginButton : Android.Widget.Button
    {
        public LoginButton(Context context) : base(context) { }

        public void RegisterCallback(Xamarin.Facebook.ICallbackManager callbackManager, Xamarin.Facebook.IFacebookCallback callback) { }
        public void SetReadPermissions(IList<string> permissions) { }
    }
}
