/*
 * Customer order with its amount, status and invoice flag, plus its lines, shipments and invoice
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Core.Models.ApplicationModels.Invoices;

namespace Core.Models.ApplicationModels
{
    public class Order
    {
        public int Id { get; set; }
        public string IdUser { get; set; }
        public decimal Amount { get; set; }
        public string OrderInfo { get; set; }
        /// <summary>
        /// This must match a seeded OrderStatus Id. OrderRepository.UpdateOrderStatusAsync rewrites
        /// it directly in the database.
        /// </summary>
        public int IdOrderStatus { get; set; }
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// OrderRepository.UpdateInvoiceRequired writes this flag without loading the order.
        /// </summary>
        public bool InvoiceRequired { get; set; }

        [ForeignKey(nameof(IdUser))]
        public AppUser AppUser { get; set; }

        [ForeignKey(nameof(IdOrderStatus))]
        public OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// Each child collection starts empty, so new children can be added without null checks.
        /// Each one joins on its own IdOrder column.
        /// </summary>
        [ForeignKey(nameof(OrderDetail.IdOrder))]
        public ICollection<OrderDetail> OrderDetails { get; set; } = new List<OrderDetail>();

        [ForeignKey(nameof(Shipment.IdOrder))]
        public ICollection<Shipment> Shipments { get; set; } = new List<Shipment>();

        [ForeignKey(nameof(InvoiceValueDetail.IdOrder))]
        public ICollection<InvoiceValueDetail> InvoiceValueDetails { get; set; } = new List<InvoiceValueDetail>();
    }
}
