/*
 * Delivers info-message data through the Retrieved event, which Start and Stop switch on and off.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System;

namespace FennoVex.Core.BLL.Abstraction.Services.Messages
{
    public interface IInfoMessagesDataRetriever
    {
        event EventHandler<InfoMessagesDataEventArgs> Retrieved;

        void Start();
        void Stop();
    }
}
