/*
 * Gives the picked item of each ordered product the active taxes, as amounts for one unit. A tax
 * signed '-' is already in the price and is taken out of it; any other is added on top of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using Core.Models.ApplicationModels.Taxes;

namespace Core.Business.Services
{
    public class TaxService : GenericService<Tax>, ITaxService
    {
        public TaxService(IUnitOfWork unitOfWork, IDataRepository dataRepository)
            : base(unitOfWork, unitOfWork.GetRepository<ITaxRepository>(), dataRepository)
        {
        }

        public async Task CalculateTaxes(List<Product> products)
        {
            var taxes = await _unitOfWork.GetRepository<ITaxRepository>().Get(t => t.Active);

            foreach (var product in products)
            {
                var productItem = product.ProductsItems.First();
                var price = productItem.Price ?? product.Price ?? 0;

                productItem.ApplicableTaxes = taxes.Select(t => new ApplicableTax
                {
                    Name = t.Name,
                    Sign = t.Sign,
                    Amount = Math.Round(t.Sign == '-' ? price - price / (1 + t.Percentage / 100) : price * t.Percentage / 100, 2)
                }).ToList();
            }
        }
    }
}
