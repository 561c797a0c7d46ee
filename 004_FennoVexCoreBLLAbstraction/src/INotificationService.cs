/*
 * Contract for handling one or many Notification objects, registering and unregistering
 * ICanShowNotification presenters, and removing a splash from those presenters.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Collections.Generic;

namespace FennoVex.Core.BLL.Abstraction
{
    public interface INotificationService
    {
        void HandleNotification(Notification notification);

        void HandleNotifications(List<Notification> notifications);

        void AddNotificationPresenter(ICanShowNotification presenter);

        void RemoveNotificationPresenter(ICanShowNotification presenter);

        void RemoveSplashFromPresenters();
    }
}
