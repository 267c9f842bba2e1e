/*
 * Seeds fixed lookup and configuration rows into the EF Core model: order and shipment statuses,
 * named mall parameters, one tax, one payment method, and six HTML email templates with their row
 * fragments. Seed receives the ModelBuilder while the model is built, and HasData turns every row
 * into migration data. Each row therefore needs an explicit key, and any edit here appears as a
 * data change in the next migration. The private constants are shared text pieces spliced into the
 * templates.
 */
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
        /// <summary>
        /// This base address is placed into both gateway URLs in the payment method settings.
        /// </summary>
        private const string RedPayUrl = "http://127.0.0.1:5180";

        /// <summary>
        /// Opening HTML shared by the three order emails, Ids 4 to 6. The @ tokens stay as literal
        /// placeholder text in the stored template.
        /// </summary>
        private const string Header = "<html><body><img src=\"@Domain@ShoppingLogo\" alt=\"@ShoppingName\"/>";

        /// <summary>
        /// Closing HTML for the same three emails. Tokens such as ShoppingName, ShoppingPhone,
        /// UrlShopping and HelpDeskMail share their names with parameters seeded below.
        /// </summary>
        private const string Footer = "<p>@ShoppingName, @ShoppingAddress, @ShoppingPhone, <a href=\"@UrlShopping\">@LinkShopping</a></p>"
            + "<p>Ayuda: @HelpDeskPhone, @HelpDeskMail</p><p><a href=\"@LinkRedInstagram\">Instagram</a> "
            + "<a href=\"@LinkRedFacebook\">Facebook</a> <a href=\"@LinkRedTwitter\">Twitter</a></p></body></html>";

        /// <summary>
        /// All three order emails use this order line, so a change here alters each of them.
        /// </summary>
        private const string OrderSummary = "<p>Pedido @IdOrder del @OrderDate, de @UserName, entrega en @UserAddress (@ShippingStatusDescription).</p>";

        /// <summary>
        /// This row fragment is stored as sub-content 3 of email 5 and as sub-content 6 of email 6.
        /// </summary>
        private const string ProductRow = "<tr><td><img src=\"@StorePhoto\"/></td><td>@ProductBranch</td><td><img src=\"@ProductPhoto\"/></td>"
            + "<td>@ProductName</td><td>@ProductDescription</td><td>@ProductQuantity</td><td>@UnitTotal</td></tr>";

        /// <summary>
        /// Sender address for every seeded email.
        /// </summary>
        private const string From = "no-reply@mall.example.com";

        public static void Seed(ModelBuilder modelBuilder)
        {
            // Status rows with fixed Ids. Stored IdOrderStatus values and calls to
            // UpdateOrderStatusAsync rely on these exact numbers.
            modelBuilder.Entity<OrderStatus>().HasData(
                new OrderStatus { Id = 1, Name = "PaymentPending" },
                new OrderStatus { Id = 3, Name = "OrderConfirmed" },
                new OrderStatus { Id = 4, Name = "OrderFailed" },
                new OrderStatus { Id = 5, Name = "OrderCancelled" });

            // The key comes from ShipmentStatus.InPreparation, so the seeded row and the code
            // share one value.
            modelBuilder.Entity<ShipmentStatus>().HasData(
                new ShipmentStatus { Id = ShipmentStatus.InPreparation, Description = "En preparación" });

            // Name and value pairs for the Shopping table. Every value is a string, including the
            // flag and the amount.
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
            // Ids follow array position and start at one, so ShoppingName gets 1 and
            // DeliveryWithCostCaption gets 17. Inserting or reordering entries renumbers the later
            // rows. Names must stay unique, because ShoppingRepository.GetParameters keys a
            // dictionary on Name.
            modelBuilder.Entity<Shopping>().HasData(parameters.Select((p, i) => new Shopping { Id = i + 1, Name = p.Name, Value = p.Value }));

            modelBuilder.Entity<Tax>().HasData(new Tax { Id = 1, Name = "IVA", Sign = '-', Percentage = 16, Active = true });

            // Settings is a JSON string built from a plain literal followed by an interpolated
            // one. In the interpolated part, the doubled closing brace yields the single brace
            // that ends the object. Each gateway URL becomes the base address followed by
            // /api/token or /api/report.
            modelBuilder.Entity<PaymentMethod>().HasData(new PaymentMethod
            {
                Id = 1,
                Name = "RedPayGateway",
                Active = true,
                Settings = "{\"APIKey\":\"mall-api-key\",\"Password\":\"mall-password\",\"CompanyId\":\"1\","
                    + $"\"ApiTokenUrl\":\"{RedPayUrl}/api/token\",\"ApiReportUrl\":\"{RedPayUrl}/api/report\"}}"
            });

            // Emails 1 to 3 hold standalone HTML. Emails 4 to 6 are built from the shared
            // constants, and because every piece is constant, each Content is one fixed string.
            modelBuilder.Entity<Email>().HasData(
                new Email { Id = 1, Name = "ConfirmAccount", Subject = "Confirma tu cuenta", EmailFrom = From,
                    Content = "<html><body><img src=\"@domain@ShoppingLogo\"/><p>Confirma tu cuenta en <a href=\"@Link\">este enlace</a>.</p></body></html>" },
                new Email { Id = 2, Name = "RecoverPassword", Subject = "Recupera tu contraseña", EmailFrom = From,
                    Content = "<html><body><img src=\"@domain@ShoppingLogo\"/><p>Crea una contraseña nueva en <a href=\"@Link\">este enlace</a>.</p></body></html>" },
                new Email { Id = 3, Name = "ConfirmPassword", Subject = "Tu contraseña cambió", EmailFrom = From,
                    Content = "<html><body><img src=\"@domain@ShoppingLogo\"/><p>Tu contraseña fue cambiada.</p></body></html>" },
                new Email { Id = 4, Name = "ConfirmOrderCustomer", Subject = "Tu pedido está confirmado", EmailFrom = From,
                    Content = Header + OrderSummary + "<p>Tiendas: <a href=\"@LinkStore\">@StoreInfo</a></p><table>@Table_Product</table>"
                        + "<table>@Table_Store</table><p>IVA incluido: @IVA. Envío: @DeliveryCost. Total: @OrderTotal (@Total). Factura: @RequireInvoice</p>"
                        + "<p><a href=\"@LinkOrderDetail\">Tu pedido</a> <a href=\"@LinkSiteCustomerAccount\">Tu cuenta</a> "
                        + "<a href=\"@LinkContinue\">Seguir comprando</a> <a href=\"@LNKMailWeb\">Ver en la web</a> <a href=\"@TermsShopping\">Términos</a></p>" + Footer },
                new Email { Id = 5, Name = "ConfirmOrderStore", Subject = "Nuevo pedido para tu tienda", EmailFrom = From,
                    Content = Header + "<p>@StoreName:</p>" + OrderSummary + "<p>Cliente: <a href=\"mailto:@LNKCustomerMail\">@LNKCustomerMail</a></p>"
                        + "<table>@Table_Product</table><table>@Table_Tax</table><p>Factura: @RequireInvoice</p><table>@Table_Invoice</table>"
                        + "<p>Envío: @DeliveryCost. Total: @OrderTotal (@Total)</p><p><a href=\"@LNKOrderView\">Ver</a> <a href=\"@LNKOrderDetail\">Detalle</a> "
                        + "<a href=\"@LNKWBO\">Backoffice</a> <a href=\"@LNKSiteCustomerAccount\">Sitio</a> <a href=\"@LNKMailWeb\">Ver en la web</a></p>" + Footer },
                new Email { Id = 6, Name = "ConfirmOrderShopping", Subject = "Nuevo pedido en el centro comercial", EmailFrom = From,
                    Content = Header + OrderSummary + "<p>Cliente: @LNKCustomerMail. Tiendas: @StoreInfo</p><table>@Table</table>"
                        + "<p>IVA incluido: @IVA. Envío: @DeliveryCost. Total: @OrderTotal (@Total). Factura: @RequireInvoice</p>"
                        + "<p><a href=\"@LNKOrderView\">Ver</a> <a href=\"@LNKOrderDetail\">Detalle</a> <a href=\"@LNKWBO\">Backoffice</a> "
                        + "<a href=\"@LNKSiteCustomerAccount\">Sitio</a> <a href=\"@LNKMailWeb\">Ver en la web</a></p>" + Footer });

            // Each fragment points at its parent through IdEmail, so the values 4, 5 and 6 must
            // match the Email Ids above. Email 4 gets two fragments, email 5 gets three and email
            // 6 gets one.
            modelBuilder.Entity<EmailSubContent>().HasData(
                new EmailSubContent { Id = 1, IdEmail = 4, Content = "<tr><td>@StoreName</td><td>@ProductName</td><td>@ProductDescription</td><td>@ProductQuantity</td><td>@UnitTotal</td></tr>" },
                new EmailSubContent { Id = 2, IdEmail = 4, Content = "<tr><td>@StoreName</td><td>@StorePhone2</td><td>@StoreMail</td><td>@StorePolicy</td></tr>" },
                new EmailSubContent { Id = 3, IdEmail = 5, Content = ProductRow },
                new EmailSubContent { Id = 4, IdEmail = 5, Content = "<tr><td>@TaxName</td><td>@TaxValue</td></tr>" },
                new EmailSubContent { Id = 5, IdEmail = 5, Content = "<tr><td>@InvoiceName</td><td>@InvoiceValue</td></tr>" },
                new EmailSubContent { Id = 6, IdEmail = 6, Content = ProductRow });
        }
    }
}
