/*
 * Shows one news item. Init takes the id from navigation or, when none is given, from the saved
 * view-model state. It then loads the item through INewsService and raises the dependent text
 * properties. SaveViewModelState stores the current id so a later Init can restore it.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using System;

namespace FennoVex.Core.MvvmCore
{
    public class NewsDetailedViewModel : BaseViewModel
    {
        private readonly INewsService _newsService;
        private News _news;
        private int _newsId;

        public NewsDetailedViewModel(
            ConstructorParameters baseParameters, 
            INewsService newsService) : base(baseParameters)
        {
            _newsService = newsService ?? throw new ArgumentNullException(nameof(newsService));
        }

        public async void Init(NewsDetailedNavigation nav)
        {
            IsLoading = true;
            try
            {
                // A null parameter and a NewsId of 0 are both treated as missing, which makes Init
                // fall back to the restored state.
                if (nav == null || nav?.NewsId == 0)
                {
                    var vmState = _viewModelStateProvider.RestoreState<NewsDetailedViewModelState>();
                    if (vmState != null)
                    {
                        _newsId = vmState.NewsId;
                    }
                    else
                    {
                        // With no navigation id and no saved state, the screen has no item to
                        // show.
                        Close(this);
                    }
                }
                else
                {
                    _newsId = nav.NewsId;
                }

                // The fetch runs with whatever _newsId holds at this point. Any failure goes to
                // ExceptionHandle, and IsLoading is cleared in finally.
                News = await _newsService.GetNewsAsync(_newsId);
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public News News
        {
            get { return _news; }
            set
            {
                _news = value;
                RaisePropertyChanged(() => News);
                // NewsTitle, Body and NewsImage are read from _news, so they are re-raised
                // whenever the item changes.
                RaisePropertyChanged(() => NewsTitle);
                RaisePropertyChanged(() => Body);
                RaisePropertyChanged(() => NewsImage);
            }
        }

        /// <summary>
        /// Each of these returns an empty string until a news item is loaded.
        /// </summary>
        public string NewsTitle => _news == null ? string.Empty : _news.Title;
        public string Title => TextSource.GetText("Title");
        public string Body => _news == null ? string.Empty : _news.Body;
        public string NewsImage => _news == null ? string.Empty : _news.Image;


        public override void SaveViewModelState()
        {
            var vmState = new NewsDetailedViewModelState
            {
                NewsId = _newsId
            };
            // Only the id is saved. The item itself is fetched again on restore.
            _viewModelStateProvider.SaveState(vmState);
        }
    }
}
