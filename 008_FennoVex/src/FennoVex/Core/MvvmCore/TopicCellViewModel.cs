/*
 * Wraps one help topic as a list cell, copying its title for display and keeping the Topic for the
 * detail page.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore.Services;

namespace FennoVex.Core.MvvmCore
{
    public class TopicCellViewModel : BaseCellViewModel
    {
        public TopicCellViewModel(Topic topic, ISupportGlobalSource textSource)
        {
            Topic = topic;
            Title = topic.Title;
        }

        public Topic Topic { get; set; }
    }
}
