/*
 * Creates the shipment record of an order, starting it in the InPreparation status and reporting
 * success as a boolean.
 */
using System;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;


namespace Core.Business.Services
{
    public class ShipmentService : GenericService<Shipment>, IShipmentService
    {
        private readonly IShipmentRepository _shipmentRepository;


        public ShipmentService(IUnitOfWork unitOfWork, IDataRepository dataRepository) 
            : base(unitOfWork,
            unitOfWork.GetRepository<IShipmentRepository>(),
            dataRepository)
        {
            this._shipmentRepository = unitOfWork.GetRepository<IShipmentRepository>();
        }

        public async Task<bool> CreateShipment(int idOrder, int? idType, decimal? amount, string serializedAddress)
        {
            // The shipment type and amount may be null and are stored as given. CreateDate uses
            // the server's local time, and the address is kept as the serialized text it arrives
            // as.
            var shipmentToCreate = new Shipment
            {
                IdOrder = idOrder,
                IdShipmentType = idType,
                ShipmentAmount = amount,
                Address = serializedAddress,
                CreateDate = DateTime.Now,
                IdShipmentStatus = (int)ShipmentStatus.InPreparation
            };

            try
            {
                await CreateAsync(shipmentToCreate);

                return true;
            }
            catch (Exception)
            {
               // Any failure during creation is reported only as false; the exception itself is
               // not passed on.
               return false;
            }
        }
    }
}
