/*
 * Keeps the messenger and build configuration for derived services and rejects a null for either
 * when the service is built.
 */
using System;
using FennoVex.Core.Common;
using MvvmCross.Localization;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Base of the services that publish messages and read the shared texts.
    /// </summary>
    public abstract class BaseService
    {
        protected readonly IMvxMessenger _messenger;
        protected readonly IBuildConfiguration _buildConfiguration;

        protected BaseService(IMvxMessenger messenger, IBuildConfiguration buildConfiguration)
        {
            _messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
            _buildConfiguration = buildConfiguration ?? throw new ArgumentNullException(nameof(buildConfiguration));
        }

        /// <summary>
        /// Builds a new binder on every read, bound to the general namespace and the "Global" text
        /// type; derived services may override it.
        /// </summary>
        public virtual IMvxLanguageBinder TextSource => new MvxLanguageBinder(Constants.GeneralNamespace, "Global");
    }
}
