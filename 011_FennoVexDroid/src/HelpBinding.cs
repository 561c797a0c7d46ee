using Android.Widget;
using FennoVex.Core.MvvmCore;
using MvvmCross.Binding.Droid.Target;
using System;

namespace FennoVex.Droid
{
    /// <summary>
    /// One-way binding of a help page type to an image: the page's number selects the level of
    /// the image's level list.
    /// </summary>
    public class HelpBinding
        : MvxAndroidTargetBinding
    {
        public HelpBinding(object target)
            : base(target)
        {
        }

        public override Type TargetType
        {
            get { return typeof(HelpViewModel.HelpPage); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Targets that are not an ImageView, and values that are not a help page, are ignored.
            if (!(target is ImageView imageView) || !(value is HelpViewModel.HelpPage helpPage))
            {
                return;
            }

            imageView.SetImageLevel((int)helpPage);
        }
    }
}
