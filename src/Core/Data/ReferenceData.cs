using System.Linq;
using Core.Models.ApplicationModels;
using Microsoft.EntityFrameworkCore;

namespace Core.Data
{
    /// <summary>
    /// The rows the services read by name or id, shipped with the schema.
    /// </summary>
    public static class ReferenceData
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<OrderStatus>().HasData(
                new OrderStatus { Id = 1, Name = "PaymentPending" },
                new OrderStatus { Id = 3, Name = "OrderConfirmed" },
                new OrderStatus { Id = 4, Name = "OrderFailed" },
                new OrderStatus { Id = 5, Name = "OrderCancelled" });

            modelBuilder.Entity<ShipmentStatus>().HasData(
                new ShipmentStatus { Id = ShipmentStatus.InPreparation, Description = "En preparación" });

            var parameters = new (string Name, string Value)[]
            {
                ("ShoppingName", "Plaza Central"), ("ShoppingLogo", "/img/logo.png"),
                ("ShoppingAddress", "Av. Reforma 100, Ciudad de México"), ("ShoppingPhone", "55 5555 0100"),
                ("UrlShopping", "https://mall.example.com"), ("LinkShopping", "mall.example.com"),
                ("HelpDeskPhone", "55 5555 0199"), ("HelpDeskMail", "ayuda@mall.example.com"),
                ("OrderEmail", "pedidos@mall.example.com"), ("TermsShopping", "https://mall.example.com/terminos"),
                ("Instagram", "https://instagram.com/plazacentral"), ("Facebook", "https://facebook.com/plazacentral"),
                ("Twitter", "https://twitter.com/plazacentral"), ("ZipCodeValidation", "false"),
                ("FreeDeliveryFromAmount", "1000.00"), ("FreeDeliveryCaption", "Envío gratis"),
                ("DeliveryWithCostCaption", "Envío a domicilio")
            };
            modelBuilder.Entity<Shopping>().HasData(parameters.Select((p, i) => new Shopping { Id = i + 1, Name = p.Name, Value = p.Value }));

            modelBuilder.Entity<Tax>().HasData(new Tax { Id = 1, Name = "IVA", Sign = '-', Percentage = 16, Active = true });
        }
    }
}
