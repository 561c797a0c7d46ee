/*
 * Factory contract building a Web3DsViewClient for a given Web3DSecureViewModel.
 */
using FennoVex.Core.MvvmCore;

namespace FennoVex.Droid
{
	public interface IWeb3DsViewClientCreator
	{
		Web3DsViewClient Create(Web3DSecureViewModel web3DSecureViewModel);
	}
}
