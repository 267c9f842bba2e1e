/*
 * Entity for the shipment of an order, with an optional type, amount and creation date.
 * IdShipmentStatus is a required foreign key that loads ShipmentStatus.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class Shipment
    {
        public int Id { get; set; }
        public int IdOrder { get; set; }
        public int? IdShipmentType { get; set; }
        public decimal? ShipmentAmount { get; set; }
        public string Address { get; set; }
        public DateTime? CreateDate { get; set; }
        public int IdShipmentStatus { get; set; }

        [ForeignKey(nameof(IdShipmentStatus))]
        public ShipmentStatus ShipmentStatus { get; set; }
    }
}
