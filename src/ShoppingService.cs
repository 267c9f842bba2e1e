/*
 * Reads the store-wide shopping parameters as a key/value dictionary, and derives from it whether
 * postal codes must be checked.
 */
using System;
using System.Collections.Generic;
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;

namespace Core.Business.Services
{
    public class ShoppingService: GenericService<Shopping>, IShoppingService
    {
        public ShoppingService(IUnitOfWork unitOfWork, IDataRepository dataRepository)
            : base(
                unitOfWork,
                unitOfWork.GetRepository<IShoppingRepository>(),
                dataRepository)
        {
        }

        public Dictionary<string, string> GetShoppingParameters()
        {
            return _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();
        }

        public bool GetZipCodeVerificationFlag()
        {
            var parameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();
            // The ZipCodeValidation key must exist, or the dictionary indexer throws
            // KeyNotFoundException.
            string result = parameters["ZipCodeValidation"];

            // Convert.ToBoolean accepts "true" or "false" in any letter case and returns false for
            // null; any other text throws FormatException.
            bool boolResult = Convert.ToBoolean(result);
            
            return boolResult;
        }
    }
}
