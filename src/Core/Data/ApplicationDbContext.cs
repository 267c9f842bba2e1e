/*
 * EF Core context whose model is a fixed list of entity types, registered one by one, followed by
 * reference data seeded through the model builder. Repositories take their DbSets from it, and the
 * options passed in choose the provider, as the checkout example does with a SQLite file.
 */
using System;
using Core.Models.ApplicationModels;
using Core.Models.ApplicationModels.Invoices;
using Microsoft.EntityFrameworkCore;

namespace Core.Data
{
    public class ApplicationDbContext : DbContext
    {
        /// <summary>
        /// Models.ApplicationModels.Attribute is qualified because the using System directive would
        /// make the bare name Attribute ambiguous.
        /// </summary>
        private static readonly Type[] EntityTypes =
        {
            typeof(Address), typeof(AppUser), typeof(Category), typeof(SubCategory), typeof(StoreCategory), typeof(Store),
            typeof(GroupType), typeof(GroupCategoryHeader), typeof(GroupCategoryDetail), typeof(GroupProductHeader),
            typeof(GroupProductDetail), typeof(GroupStoreHeader), typeof(GroupStoreDetail), typeof(Product),
            typeof(ProductItem), typeof(ProductPhoto), typeof(ProductAttribute), typeof(Models.ApplicationModels.Attribute),
            typeof(Brand), typeof(Unit), typeof(StatusProduct), typeof(Colour), typeof(Size), typeof(Order),
            typeof(OrderDetail), typeof(OrderStatus), typeof(Shipment), typeof(ShipmentStatus), typeof(Payment),
            typeof(PaymentMethod), typeof(Newsletter), typeof(Shopping), typeof(DeliveryState), typeof(DeliveryZipCode),
            typeof(DeliveryShoppingAddress), typeof(DeliveryShoppingCost), typeof(Email), typeof(EmailSubContent),
            typeof(Tax), typeof(InvoiceValueDetail), typeof(InvoiceInfoConfig)
        };

        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            foreach (var entityType in EntityTypes)
            {
                modelBuilder.Entity(entityType);
            }

            // Called after every listed type is registered, so the seeding sees the whole model.
            ReferenceData.Seed(modelBuilder);
        }
    }
}
