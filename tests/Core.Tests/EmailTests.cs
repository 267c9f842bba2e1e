/*
 * Sends the account and order emails through the real SMTP sender to a local netDumbster server on
 * a random port. It then parses what arrived to check recipients, subjects, links and that
 * template placeholders were filled in. Each test builds its own database and server, so the
 * received mail holds only that test's messages.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using netDumbster.smtp;
using Stubs;
using Xunit;

namespace Core.Tests
{
    public class EmailTests
    {
        [Fact]
        public async Task AccountEmailsReachTheUserWithTheirLinks()
        {
            using var db = new MallDatabase();
            using var smtp = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();
            var emails = db.Emails(smtp.Configuration.Port);

            await emails.SendRegistrationEmailAsync(db.User, "https://mall.com/confirmar?t=1");
            await emails.SendPasswordResetTokenEmailAsync(db.User, "https://mall.com/restablecer?t=2");
            await emails.SendPasswordChangeConfirmationEmailAsync(db.User);

            // Messages are keyed by subject, so the three subjects must differ or ToDictionary
            // throws.
            var messages = smtp.ReceivedEmail.Select(SmtpStub.Read).ToDictionary(m => m.Subject);
            Assert.All(messages.Values, m => Assert.Equal("ana.lopez@gmail.com", m.To.Mailboxes.Single().Address));
            Assert.Equal(new[] { "Confirma tu cuenta", "Recupera tu contraseña", "Tu contraseña cambió" }, messages.Keys.Order());
            Assert.Contains("href=\"https://mall.com/confirmar?t=1\"", messages["Confirma tu cuenta"].HtmlBody);
            Assert.Contains("href=\"https://mall.com/restablecer?t=2\"", messages["Recupera tu contraseña"].HtmlBody);
            // The logo URL is built from the fixture's assets base URL.
            Assert.All(messages.Values, m => Assert.Contains("https://assets.mall.com/img/logo.png", m.HtmlBody));
            // The stored template still holds the @Link placeholder; only the sent copy has it
            // replaced by the link.
            Assert.Contains("@Link", (await emails.GetByNameAsync("ConfirmAccount")).Content);
        }

        [Fact]
        public async Task OrderEmailsReachCustomerEachStoreAndTheMallFilledFromTheOrder()
        {
            using var db = new MallDatabase();
            using var smtp = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();
            var emails = db.Emails(smtp.Configuration.Port);
            // PlaceOrder leaves a 200 order with home delivery of 100 attached.
            var order = await db.PlaceOrder(db.Orders(emails));

            await emails.SendConfirmOrderCustomerEmailAsync(order);
            await emails.SendConfirmOrderStoreEmailAsync(order);
            await emails.SendConfirmOrderShoppingEmailAsync(order);

            // One message per recipient is expected: the customer, each of the two stores, and the
            // mall's own order address, which the fixture never sets and so comes from the
            // database as created.
            var messages = smtp.ReceivedEmail.Select(SmtpStub.Read).ToDictionary(m => m.To.Mailboxes.Single().Address, m => m.HtmlBody);
            Assert.Equal(new[] { "ana.lopez@gmail.com", "pedidos@mall.example.com", "ventas@tiendados.com", "ventas@tiendauno.com" }, messages.Keys.Order());
            // Any @ followed by a capital letter would be a placeholder left unfilled.
            Assert.All(messages.Values, body => Assert.DoesNotMatch("@[A-Z]", body));
            Assert.All(messages.Values, body => Assert.Contains($"Pedido {order.Id} del", body));
            Assert.All(messages.Values, body => Assert.Contains(WebUtility.HtmlEncode("Ana López"), body));
            // 300 is the order amount of 200 plus the delivery of 100.
            Assert.Contains($"Total: {300m:C}", messages["ana.lopez@gmail.com"]);
            // 20.69 is the sum of the per-item IVA amounts that OrderTests checks: 13.79 for the
            // shirt and 6.90 for the mug.
            Assert.Contains($"IVA incluido: {20.69m:C}", messages["pedidos@mall.example.com"]);
            Assert.Contains("Camisa azul", messages["ventas@tiendauno.com"]);
            Assert.DoesNotContain("Taza roja", messages["ventas@tiendauno.com"]);
            // Each store sees only its own products and their tax, so Tienda Uno has the shirt
            // alone.
            Assert.Contains($"<td>IVA</td><td>{13.79m:C}</td>", messages["ventas@tiendauno.com"]);
        }
    }
}
