/*
 * Navigation presenter that adds two cases to the default MvvmCross fragments presenter. Requests
 * for HelpViewModel go to a registered fragment shower instead of opening an activity. Requests
 * whose presentation values set NavigationMode to "ClearStack" open their activity as a fresh task
 * with the back stack cleared. Everything else follows the base behaviour.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Android.Content;

using FennoVex.Core.MvvmCore;

using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Shared.Presenter;

namespace FennoVex.Droid
{
    public class CustomPresenter : MvxFragmentsPresenter
    {
        #region Backing field

        /// <summary>
        /// Map from view model type to the shower that displays it; filled through
        /// RegisterAsFragmentShower.
        /// </summary>
        private Dictionary<Type, IFragmentShower> _fragmentShowers;

        #endregion

        #region Ctor

        public CustomPresenter(IEnumerable<Assembly> AndroidViewAssemblies) : base(AndroidViewAssemblies)
        {
            _fragmentShowers = new Dictionary<Type, IFragmentShower>();
        }

        #endregion

        #region Implementation

        protected override void ShowFragment(MvxViewModelRequest request)
        {
            base.ShowFragment(request);
        }

        protected override void ShowActivity(MvxViewModelRequest request, MvxViewModelRequest fragmentRequest = null)
        {
            // A help request with no registered shower is dropped without showing anything.
            if (request.ViewModelType == typeof(HelpViewModel))
            {
                if (_fragmentShowers.ContainsKey(typeof(HelpViewModel)))
                {
                    _fragmentShowers[typeof(HelpViewModel)].Show(request);
                }

                return;
            }

            // The null and ContainsKey checks come first, so the indexer never runs on a missing
            // map or key.
            if (request.PresentationValues != null && request.PresentationValues.ContainsKey("NavigationMode") && request.PresentationValues["NavigationMode"] == "ClearStack")
            {
                var intent = this.CreateIntentForRequest(request);
                // ClearTask only takes effect together with NewTask, so both flags are set.
                intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                base.Show(intent);
                return;
            }

            base.ShowActivity(request, fragmentRequest);
        }

        public void RegisterAsFragmentShower(Type vmType, IFragmentShower shower)
        {
            // Indexer assignment, so registering the same type again replaces the earlier shower.
            _fragmentShowers[vmType] = shower;
        }

        #endregion
    }
}
