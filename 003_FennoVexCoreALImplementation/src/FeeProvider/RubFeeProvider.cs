/*
 * Keeps the Rub fee as a single FeeDto in secure storage, serialized to JSON by the wrapper under
 * its own key. Saving overwrites the previous value, null models are refused, and reading a
 * missing key gives the wrapper's default.
 */
using System;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;

namespace FennoVex.Core.AL.Implementation.FeeProvider
{
    public class RubFeeProvider : IRubFeeProvider
    {
        private ISecureStorageWrapper _secureStorageWrapper;
        private string FeeKey = "RubFeeKey";

        public RubFeeProvider(ISecureStorageWrapper secureStorageWrapper)
        {
            _secureStorageWrapper = secureStorageWrapper
                                    ?? throw new ArgumentNullException(nameof(secureStorageWrapper));
        }

        public FeeDto Get()
        {
            return _secureStorageWrapper.Get<FeeDto>(FeeKey);
        }

        public void Save(FeeDto model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _secureStorageWrapper.Set(FeeKey, model);
        }

        /// <summary>
        /// Deletes the stored fee so the next Get finds no saved value.
        /// </summary>
        public void Remove()
        {
            _secureStorageWrapper.Remove(FeeKey);
        }
    }
}
