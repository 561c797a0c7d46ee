/*
 * Contract that returns the help topics as a list of Topic entries.
 */
using System.Collections.Generic;
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.BLL.Abstraction
{
    public interface IHelpReferenceService
    {
        List<Topic> GetTopics();
    }
}
