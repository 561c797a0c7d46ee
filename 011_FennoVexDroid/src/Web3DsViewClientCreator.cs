/*
 * Creates a new Web3DsViewClient for the given view model on each call; a null model makes the
 * client throw ArgumentNullException.
 */
using FennoVex.Core.MvvmCore;

namespace FennoVex.Droid
{
    public class Web3DsViewClientCreator : IWeb3DsViewClientCreator
    {
        public Web3DsViewClient Create(Web3DSecureViewModel web3DSecureViewModel)
        {
            return new Web3DsViewClient(web3DSecureViewModel);
        }
    }
}
