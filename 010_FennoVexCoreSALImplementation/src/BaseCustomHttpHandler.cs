using System;
using System.Net.Http;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.Common;
using MvvmCross.Localization;

namespace FennoVex.Core.SAL.Implementation
{
	/// <summary>
	/// Base of the app's handlers in the HTTP chain, with the shared texts for the errors they
	/// raise.
	/// </summary>
	public abstract class BaseCustomHttpHandler : DelegatingHandler
	{
		protected readonly IBuildConfiguration _buildConfiguration;

		protected BaseCustomHttpHandler(HttpMessageHandler innerHandler, IBuildConfiguration buildConfiguration)
			: base(innerHandler)
		{
			_buildConfiguration = buildConfiguration ?? throw new ArgumentNullException(nameof(buildConfiguration));
		}

		protected IMvxLanguageBinder TextSource => new MvxLanguageBinder(Constants.GeneralNamespace, "Global");
	}
}
