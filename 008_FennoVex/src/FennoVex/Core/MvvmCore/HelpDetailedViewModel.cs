/*
 * Shows one help topic. Init receives the topic as a JSON string inside the navigation object and
 * deserializes it, and the Topic setter copies its title and text into two bound properties that
 * each raise their own change notification.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore.Services;
using MvvmCross.Platform.Platform;

namespace FennoVex.Core.MvvmCore
{
    public class HelpDetailedViewModel : BaseViewModel
    {
        private readonly IMvxJsonConverter _jsonConverter;
        private Topic _topic;
        private string _topicTitle;
        private string _text;


        public HelpDetailedViewModel(ConstructorParameters baseParameters, IMvxJsonConverter jsonConverter) : base(baseParameters)
        {
            _jsonConverter = jsonConverter;
        }

        /// <summary>
        /// Text lookups use the HelpReferenceViewModel section, so the detail screen shares its
        /// strings with the topic list.
        /// </summary>
        public override ISupportGlobalSource TextSource => new LanguageBinder("FennoVex", nameof(HelpReferenceViewModel));

        public void Init(HelpDetailedNavigation nav)
        {
            Topic = _jsonConverter.DeserializeObject<Topic>(nav.Topic);
        }

        public Topic Topic
        {
            get => _topic;
            set
            {
                _topic = value;
                // The setter reads Title and Text straight from the value, so it expects a
                // non-null topic.
                TopicTitle = _topic.Title;
                Text = _topic.Text;
                RaisePropertyChanged(() => Topic);
            }
        }

        public string TopicTitle { 
            get => _topicTitle;
            set
            {
                _topicTitle = value;
                RaisePropertyChanged(() => TopicTitle);
            } 
        }

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                RaisePropertyChanged(() => Text);
            } 
        }
    }
}
