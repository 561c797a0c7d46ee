using Android.Widget;
using MvvmCross.Binding.Droid.Target;
using System;

namespace FennoVex.Droid
{
    /// <summary>
    /// One-way binding of an address's HasAlias to its alias button: the button is selected when
    /// an alias exists, so its state list shows the matching icon.
    /// </summary>
    public class AliasBinding
        : MvxAndroidTargetBinding
    {
        public AliasBinding(object target)
            : base(target)
        {
        }

        public override Type TargetType
        {
            get { return typeof(bool); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Targets that are not an ImageButton are ignored.
            if (!(target is ImageButton imageButton))
            {
                return;
            }

            imageButton.Selected = value is bool hasAlias && hasAlias;
        }
    }
}
