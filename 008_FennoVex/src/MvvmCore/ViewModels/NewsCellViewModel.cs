/*
 * Cell for one news item. Setting News raises change notices for both News and NewsTitle, because
 * the title is derived from the item and falls back to an empty string when none is set. ReadMore
 * is looked up in the text source on every read.
 */
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using MvvmCore.ViewModels.Navigation;
using MvvmCore.ViewModels.Validation.Validators;
using MvvmCore.ViewModels.VerificationPhoneNumber;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;

namespace MvvmCore.ViewModels
{
    public class NewsCellViewModel : BaseCellViewModel
    {
        private News _news;
        public News News
        {
            get => _news;
            set
            {
                _news = value;
                RaisePropertyChanged(() => News);
                RaisePropertyChanged(() => NewsTitle);
            }
        }
        public string NewsTitle => _news == null ? string.Empty : _news.Title;
        public string ReadMore
        {
            get => TextSource.GetText("ReadMore");
        }
    }
}
