/*
 * Lists help topics and opens one in detail. The constructor loads the topics from the help
 * service and wraps each one in a cell view model. ShowHelpCommand serializes the chosen cell's
 * topic to JSON so it can travel in HelpDetailedNavigation, and HelpDetailedViewModel.Init turns
 * it back into a Topic.
 */
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;

namespace FennoVex.Core.MvvmCore
{
    public class HelpReferenceViewModel : BaseViewModel
    {
        private readonly IHelpReferenceService _helpService;
        private readonly IMvxJsonConverter _jsonConverter;
        private List<TopicCellViewModel> _topics;

        public HelpReferenceViewModel(ConstructorParameters baseParameters, IHelpReferenceService helpService, IMvxJsonConverter jsonConverter) : base(baseParameters)
        {
            _helpService = helpService;
            _jsonConverter = jsonConverter;

            Initialise();
        }

        public void Initialise()
        {
            var topics = _helpService.GetTopics();

            // If the service returns null, Topics becomes null rather than an empty list.
            Topics = topics?.Select(s => new TopicCellViewModel(s, TextSource)).ToList();
        }

        public List<TopicCellViewModel> Topics
        {
            get => _topics;
            set
            {
                _topics = value;
                RaisePropertyChanged(() => Topics);
            }
        }

        public ICommand ShowHelpCommand
        {
            // A new command object is built each time this property is read.
            get => new MvxCommand<TopicCellViewModel>(ShowHelp);
        }

        private void ShowHelp(TopicCellViewModel topic)
        {
            ShowViewModel<HelpDetailedViewModel>(
                new HelpDetailedNavigation()
                {
                    Topic = _jsonConverter.SerializeObject(topic.Topic) 
                });
        }
    }
}
