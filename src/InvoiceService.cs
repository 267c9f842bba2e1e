using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels.Invoices;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Business.Services
{
    /// <summary>
    ///  Invoice service for CRUD operations
    /// </summary>
    public class InvoiceService : GenericService<InvoiceValueDetail>, IInvoiceService
    {
        /// <summary>
        /// Service's constructor
        /// </summary>
        /// <param name="unitOfWork">UOW</param>
        /// <param name="dataRepository">DataRepository</param>
        public InvoiceService(IUnitOfWork unitOfWork, IDataRepository dataRepository)
            : base(unitOfWork, unitOfWork.GetRepository<IInvoiceValueDetailRepository>(), dataRepository)
        {
        }

        /// <summary>
        /// Method to obtain the all active invoice info configuration
        /// </summary>
        /// <param name="idCountry">IdCountry config param</param>
        /// <param name="userId">Current User Id</param>
        /// <returns>collection of <see cref="InvoiceInfoConfig"/></returns>
        public async Task<IEnumerable<InvoiceInfoConfig>> GetInvoiceInfoConfigByCountry(int? idCountry, string userId)
        {
            if (!idCountry.HasValue)
            {
                idCountry = 1;
            }

            var configs = await _unitOfWork.GetRepository<IInvoiceInfoConfigRepository>()
                .GetWithUserPreviousValues(ic => ic.Active && ic.IdCountry == idCountry, null,
                    "", userId);
            return configs;
        }
    }
}
