/*
 * Tax service adding an async tax calculation over a list of products.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface ITaxService : IGenericService<Tax>
    {
        Task CalculateTaxes(List<Product> products);
    }
}
