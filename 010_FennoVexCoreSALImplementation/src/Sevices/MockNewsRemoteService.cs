/*
 * Declares a private list of news items for this INewsRemoteService implementation.
 */
using System.Collections.Generic;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public partial class MockNewsRemoteService : INewsRemoteService
    {
        /// <summary>
        /// Starts as null because no initializer is given here.
        /// </summary>
        private List<NewsDto> _newsList;
    }
}
