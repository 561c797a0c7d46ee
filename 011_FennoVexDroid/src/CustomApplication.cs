/*
 * Application class that stores itself in a static Instance on creation and then builds the
 * background listener, which reads that Instance.
 */
using System;

using Android.App;
using Android.Support.Multidex;

namespace FennoVex.Droid
{
    [Application]
    public class CustomApplication : MultiDexApplication
    {
        public static CustomApplication Instance { get; private set; }
        public WasInBackgroundListener WasInBackgroundListener { get; private set; }

        public CustomApplication(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Must run before InitializeBackgroundListener, since WasInBackgroundListener.Init
            // reads CustomApplication.Instance.
            Instance = this;
            InitializeBackgroundListener();
        }

        /// <summary>
        /// Calling this again still yields the first listener, because Init returns the existing
        /// WasInBackgroundListener.Instance.
        /// </summary>
        public static void InitializeBackgroundListener()
        {
            Instance.WasInBackgroundListener = new WasInBackgroundListener().Init();
        }
    }
}
