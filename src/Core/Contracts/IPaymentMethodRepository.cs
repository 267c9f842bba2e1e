/*
 * Repository contract for PaymentMethod; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IPaymentMethodRepository : IGenericRepository<PaymentMethod>
    {
    }
}
