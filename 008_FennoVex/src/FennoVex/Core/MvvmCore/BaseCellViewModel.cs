/*
 * Cell view models with a change-notifying selection flag and title, an overridable cleanup hook,
 * and a text source keyed by the concrete class. Setting either property always raises
 * PropertyChanged, even when the value is unchanged.
 */
using System.Linq.Expressions;
using FennoVex.Core.MvvmCore.Services;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore
{
    public class BaseCellViewModel : MvxViewModel
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public BaseCellViewModel()
        {
        }

        public virtual void ReleaseResources()
        {
        }

        /// <summary>
        /// A new LanguageBinder is built on every access from the runtime type's name, so each
        /// subclass gets its own name as the key rather than BaseCellViewModel's.
        /// </summary>
        public virtual ISupportGlobalSource TextSource => new LanguageBinder("FennoVex", GetType().Name);



    }
}
