/*
 * Shopping service that returns the parameters dictionary and a zip code verification flag.
 */
using System.Collections.Generic;
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface IShoppingService : IGenericService<Shopping>
    {
        Dictionary<string, string> GetShoppingParameters();
        bool GetZipCodeVerificationFlag();
    }
}
