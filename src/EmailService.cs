/*
 * Builds and sends transactional emails from stored templates. These cover account confirmation,
 * password recovery, password change, and order confirmations for the customer, the shop operator
 * and each store in an order. Every message starts from an Email record fetched by name, whose
 * Content holds @-placeholders filled either by direct Replace calls or through a
 * placeholder-to-value dictionary passed to ReplaceContent. Order emails deserialize the product
 * snapshot in Order.OrderInfo and render repeated rows from the template's SubContent entries,
 * then add footer data and an encrypted web-view link before the single substitution pass. Every
 * send path ends in SendEmailAsync, which wraps the result in a Message for the injected sender;
 * the order senders log and swallow exceptions, and a null from a GetHtml builder means nothing is
 * sent.
 */
using Cryptography;
using CrossCutting.Helpers;
using Core.Contracts;
using Core.Contracts.Data;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using Core.Models.ApplicationModels.Invoices;
using EmailService;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Core.Business.Services
{
    /// <summary>
    /// Adds template lookup by name and the email builders to the generic Email service. The three
    /// GetHtml methods are public, so rendered content can also be obtained without sending it.
    /// </summary>
    public class EmailService : GenericService<Email>, IEmailService
    {
        /// <summary>
        /// Delivery backend; SendEmailAsync is the only place in this class that uses it.
        /// </summary>
        private readonly IEmailSender _emailSender;
        /// <summary>
        /// Used only to resolve each store of an order for the per-store confirmation.
        /// </summary>
        private readonly IStoreService _storeService;
        private readonly ILogger<EmailService> _logger;
        /// <summary>
        /// BaseUrl prefixes asset paths and backoffice links; EncodingPrivateKey keys the cipher
        /// used for the web-view link.
        /// </summary>
        private AssetsConfiguration _assetsConfiguration;
        /// <summary>
        /// Storefront base URL and relative link paths used for the customer-facing links.
        /// </summary>
        private FrontConfiguration _frontConfiguration;

        /// <summary>
        /// The base service receives the email repository taken from the same unit of work that the
        /// later lookups use.
        /// </summary>
        public EmailService(IUnitOfWork unitOfWork, IDataRepository dataRepository, IEmailSender emailSender, IStoreService storeService, ILogger<EmailService> logger,
            AssetsConfiguration assetsConfiguration, FrontConfiguration frontConfiguration) : base(unitOfWork, unitOfWork.GetRepository<IEmailRepository>(), dataRepository)
        {
            _emailSender = emailSender;
            _logger = logger;
            _assetsConfiguration = assetsConfiguration;
            _frontConfiguration = frontConfiguration;
            _storeService = storeService;
        }

        public async Task<Email> GetByNameAsync(string name)
        {
            // Delegates to the repository's synchronous GetByName. Callers dereference the result
            // without a null check, so the named template must exist.
            return _unitOfWork.GetRepository<IEmailRepository>().GetByName(name);
        }

        public override async Task<Email> GetByIdAsync(object id)
        {
            // The id is unboxed to int, so an id boxed as any other numeric type throws
            // InvalidCastException; an unknown id yields null through FirstOrDefault.
            return (await _unitOfWork.GetRepository<IEmailRepository>().Get(e => e.Id == (int)id, null, "")).FirstOrDefault();
        }

        public async Task SendRegistrationEmailAsync(AppUser user, string callbackUrl)
        {
            // Requires a template named ConfirmAccount. Its Content is filled by direct Replace
            // calls rather than through ReplaceContent.
            Email email = await GetByNameAsync("ConfirmAccount");
            Dictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();

            // Placeholders are case-sensitive: these account templates use @domain in lower case,
            // while the order templates use @Domain.
            email.Content = email.Content.Replace("@Link", callbackUrl);
            email.Content = email.Content.Replace("@domain", _assetsConfiguration.BaseUrl);
            // The parameter indexer throws KeyNotFoundException when ShoppingLogo is absent; the
            // ?? only covers a stored null value.
            email.Content = email.Content.Replace("@ShoppingLogo", shoppingParameters["ShoppingLogo"] ?? "");

            // There is no try block here, so lookup, parameter and sending failures reach the
            // caller, unlike in the order confirmation senders.
            await SendEmailAsync(user.Email, email);

            _logger.LogDebug("{name} email has been sent to {userEmail}", email.Id, user.Email);
        }

        public async Task SendPasswordResetTokenEmailAsync(AppUser user, string callbackUrl)
        {
            // Same substitution sequence as the registration email, applied to the RecoverPassword
            // template.
            Email email = await GetByNameAsync("RecoverPassword");
            Dictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();

            email.Content = email.Content.Replace("@Link", callbackUrl);
            email.Content = email.Content.Replace("@domain", _assetsConfiguration.BaseUrl);
            email.Content = email.Content.Replace("@ShoppingLogo", shoppingParameters["ShoppingLogo"] ?? "");

            await SendEmailAsync(user.Email, email);

            _logger.LogDebug("{name} email has been sent to {userEmail}", email.Name, user.Email);
        }

        public async Task SendPasswordChangeConfirmationEmailAsync(AppUser user)
        {
            // No link is substituted for this template; only the domain and logo placeholders are
            // filled.
            Email email = await GetByNameAsync("ConfirmPassword");
            Dictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();

            email.Content = email.Content.Replace("@domain", _assetsConfiguration.BaseUrl);
            email.Content = email.Content.Replace("@ShoppingLogo", shoppingParameters["ShoppingLogo"] ?? "");

            await SendEmailAsync(user.Email, email);

            _logger.LogDebug("{name} Email to be sent to {userEmail}", email.Name, user.Email);
        }

        public async Task SendConfirmOrderCustomerEmailAsync(Order order)
        {
            // Any exception from building or sending is logged and swallowed here, so it never
            // reaches the caller.
            try
            {
                Email email = await GetHtmlConfirmOrderCustomerEmailAsync(order);
                // A null result means the builder already logged its failure; nothing is sent in
                // that case.
                if (email != null)
                {
                    await SendEmailAsync(order.AppUser.Email, email);

                    _logger.LogDebug("{name} email for {orderId} has been sent to {userEmail}", email.Name, order.Id, order.AppUser.Email);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An exception occurred");
            }
        }

        public async Task SendConfirmOrderShoppingEmailAsync(Order order)
        {
            try
            {
                // The recipient is the OrderEmail shop parameter, not the customer. A missing key
                // throws and is logged by the catch below.
                Dictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();
                Email email = await GetHtmlConfirmOrderShoppingEmailAsync(order);
                if (email != null)
                {
                    await SendEmailAsync(shoppingParameters["OrderEmail"], email);

                    _logger.LogDebug("{name} email for {orderId} has been sent to {userName}", email.Name, order.Id, order.AppUser.Email);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An exception occurred");
            }
        }

        public async Task SendConfirmOrderStoreEmailAsync(Order order)
        {
            try
            {
                // OrderInfo is a JSON snapshot of the ordered products. The distinct IdStore
                // values decide how many store emails go out; for example, products from stores 3,
                // 3 and 7 yield two emails.
                var details = JsonConvert.DeserializeObject<List<Product>>(order.OrderInfo);
                var storesId = details
                    .GroupBy(p => p.IdStore)
                    .Select(g => g.Key);

                Dictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();

                // Stores are handled in sequence. A failure in the store lookup or in sending ends
                // the whole loop through the outer catch, so the remaining stores are skipped. A
                // builder failure only skips that one store, because the builder returns null.
                foreach (var storeId in storesId)
                {
                    // The builder filters the snapshot by store.Id and uses store.Name in the
                    // header. store.Email is the recipient.
                    Store store = await _storeService.GetByIdAsync(storeId);

                    Email email = await GetHtmlConfirmOrderStoreEmailAsync(order, store);
                    if (email != null)
                    {
                        await SendEmailAsync(store.Email, email);

                        _logger.LogDebug("{name} email has been sent to {storeEmail}", email.Id, store.Email);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An exception occurred");
            }
        }

        private string ReplaceContent(Dictionary<string, string> values, string content)
        {
            foreach (var value in values)
            {
                content = content.Replace(value.Key, value.Value);
            }

            return content;
        }

        /// <summary>
        /// Sends one recipient per message; subject, body and sender address all come from the
        /// template record.
        /// </summary>
        private async Task SendEmailAsync(string toEmail, Email email)
        {
            Message message = new Message(new string[] { toEmail }, email.Subject, email.Content, email.EmailFrom, null);
            await _emailSender.SendEmailAsync(message);
        }

        public async Task<Email> GetHtmlConfirmOrderStoreEmailAsync(Order order, Store store)
        {
            //Ajustes de layout
            Email email = await GetByNameAsync("ConfirmOrderStore");
            // Template lookup, parameter loading and deserialization run before the try block.
            // Failures here propagate to SendConfirmOrderStoreEmailAsync's catch instead of
            // returning null.
            Dictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();
            var details = JsonConvert.DeserializeObject<List<Product>>(order.OrderInfo);
            string htmlSubContent = email.Content;

            try
            {
                //Obtengo los productos asociados con la tienda
                var storeProducts = details.Where(p => p.IdStore == store.Id);

                // Dictionary.Add throws on a duplicate key, so each placeholder may be registered
                // only once per email. Rendered row tables are added as single values, so
                // ReplaceContent makes one pass over the main template.
                Dictionary<string, string> values = new Dictionary<string, string>
                {
                    { "@Domain", _assetsConfiguration.BaseUrl ?? "" },
                    { "@ShoppingLogo", shoppingParameters["ShoppingLogo"] ?? "" },
                    { "@StoreName", store.Name },
                    { "@UserName", WebUtility.HtmlEncode(order.AppUser.FirstName + " " + order.AppUser.LastName) },
                };

                // Both address shapes are read from the first shipment, so the order needs at
                // least one shipment. Collect shipments store a pickup address as
                // DeliveryShoppingAddress; other types store the customer's Address. The joined
                // text is HTML-encoded before insertion.
                if (order.Shipments.First().IdShipmentType == (int)Enums.Delivery.Types.Collect)
                {
                    var address = GetShipmentShoppingAddress(order);
                    values.Add("@UserAddress", WebUtility.HtmlEncode(address.Address1 + ", " + address.City + ", " + address.DeliveryState.Name));
                }
                else
                {
                    var address = GetShipmentUserAddress(order);
                    values.Add("@UserAddress", WebUtility.HtmlEncode(address.Street + ", " + address.Neighborhood + ", " + address.City + ", " + address.State));
                }

                // The store variant is the only one that embeds a storeId in the web-view link
                // parameters.
                AddLinkWebEmail(values, order.Id, "store", store.Id);

                //Links a ventanas de backoffice y sitio
                values.Add("@LNKWBO", _assetsConfiguration.BaseUrl ?? "");
                values.Add("@LNKSiteCustomerAccount", _frontConfiguration.BaseUrl ?? "");
                values.Add("@LNKCustomerMail", WebUtility.HtmlEncode(order.AppUser.Email));
                values.Add("@LNKOrderView", _assetsConfiguration.BaseUrl ?? "");
                values.Add("@LNKOrderDetail", _assetsConfiguration.BaseUrl ?? "");

                values.Add("@IdOrder", order.Id.ToString());
                // Invariant culture fixes the month/day/year 24-hour pattern regardless of the
                // server locale.
                values.Add("@OrderDate", order.CreateDate.Value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                values.Add("@ShippingStatusDescription", order.Shipments.First().ShipmentStatus.Description);

                // Sums quantity times price over the order details whose item belongs to this
                // store's products. Example: the store's items are 5 and 6, and the details are
                // item 5 (2 × 10), item 6 (1 × 30) and item 9 from another store. The total is 50.
                decimal total = order.OrderDetails.Where(d => storeProducts.SelectMany(p => p.ProductsItems).Select(x => x.Id).Contains(d.IdProductItem)).Select(d => d.Quantity * d.Price).Sum().Value;
                // Currency text uses the current culture's C format with spaces stripped; a
                // culture rendering "$ 1,234.50" yields "$1,234.50". The whole order delivery cost
                // is added to the store subtotal.
                values.Add("@OrderTotal", (total + DeliveryCost(order)).ToString("C").Replace(" ", "") ?? "");

                #region SubTemplate

                //Obtengo el HTML del subtemplate para la fila del producto
                string htmlRawProduct = email.SubContent.ElementAt(0).Content;
                string htmlContent = string.Empty;
                string htmlContentProduct = string.Empty;

                // Collects every applicable tax of each product's first item, duplicates included,
                // so equally named taxes are summed in the next loop.
                List<Core.Models.ApplicationModels.Taxes.ApplicableTax> tax = new List<Core.Models.ApplicationModels.Taxes.ApplicableTax>();
                //Compongo el contenido de la tabla para el detalle de productos
                foreach (var product in storeProducts)
                {
                    // Each row is rebuilt from the untouched row template, so one product's values
                    // never leak into the next.
                    htmlContent = htmlRawProduct;
                    htmlContent = htmlContent.Replace("@StorePhoto", _assetsConfiguration.BaseUrl + product.Store.LogoSmall);
                    // A null brand name makes Replace remove the placeholder, since String.Replace
                    // treats a null replacement as empty.
                    htmlContent = htmlContent.Replace("@ProductBranch", product.Brand?.Name);
                    htmlContent = htmlContent.Replace("@ProductPhoto", _assetsConfiguration.BaseUrl + product.ProductsItems.ElementAt(0)?.Photo);
                    htmlContent = htmlContent.Replace("@ProductDescription", product.ShortDescription ?? "");
                    htmlContent = htmlContent.Replace("@ProductName", product.Name ?? "");
                    // The first item's price takes precedence. When it is null, product.Price must
                    // have a value or .Value throws and the email becomes null.
                    if (product.ProductsItems.First().Price == null)
                    {
                        htmlContent = htmlContent.Replace("@UnitTotal", product.Price.Value.ToString("C").Replace(" ", "") ?? "");
                    }
                    else
                    {
                        htmlContent = htmlContent.Replace("@UnitTotal", product.ProductsItems.First().Price.Value.ToString("C").Replace(" ", "") ?? "");
                    }
                    // Quantity comes from the first order detail matching the product's first
                    // item. If no detail matches, First throws and the catch turns the whole email
                    // into null.
                    htmlContent = htmlContent.Replace("@ProductQuantity", order.OrderDetails.Where(x => x.IdProductItem == product.ProductsItems.ElementAt(0).Id).First().Quantity.Value.ToString("0"));
                    htmlContentProduct += htmlContent;

                    foreach (var item in product.ProductsItems.First().ApplicableTaxes)
                    {
                        tax.Add(item);
                    };
                }

                string htmlTaxContent = string.Empty;
                // Writes one tax row per distinct name. For example, two products carrying IVA 16
                // and 8 give a single IVA row showing 24 in currency format.
                foreach (var taxType in tax.Select(x => x.Name).Distinct())
                {
                    // In this template SubContent holds the product row at index 0, the tax row at
                    // index 1 and the invoice row at index 2.
                    htmlContent = email.SubContent.ElementAt(1).Content;
                    htmlContent = htmlContent.Replace("@TaxName", taxType);
                    htmlContent = htmlContent.Replace("@TaxValue", tax.Where(t => t.Name == taxType).Sum(t => t.Amount).Value.ToString("C").Replace(" ", ""));
                    htmlTaxContent += htmlContent;
                }

                values.Add("@Table_Tax", htmlTaxContent);

                // When no invoice is required, the placeholder is still registered as empty, so it
                // does not remain in the output.
                if (order.InvoiceRequired)
                {
                    string htmlInvoiceContent = string.Empty;

                    // Invoice fields are listed by their configured Order. Labels are inserted as
                    // stored, while the entered values are HTML-encoded.
                    foreach (var invoiceInfoDetail in order.InvoiceValueDetails.OrderBy(p => p.InvoiceInfoConfig.Order))
                    {
                        htmlContent = email.SubContent.ElementAt(2).Content;
                        htmlContent = htmlContent.Replace("@InvoiceName", invoiceInfoDetail.InvoiceInfoConfig.Label);
                        htmlContent = htmlContent.Replace("@InvoiceValue", WebUtility.HtmlEncode(invoiceInfoDetail.Value));
                        htmlInvoiceContent += htmlContent;
                    }

                    values.Add("@Table_Invoice", htmlInvoiceContent);
                }
                else
                {
                    values.Add("@Table_Invoice", "");
                }

                #endregion

                values.Add("@Table_Product", htmlContentProduct);
                values.Add("@DeliveryCost", DeliveryCost(order).ToString("C").Replace(" ", ""));
                // @Total holds the same figure as @OrderTotal: the store's product subtotal plus
                // the order's delivery cost.
                values.Add("@Total", (total + DeliveryCost(order)).ToString("C").Replace(" ", "") ?? "");
                // The literal text SI or NO is inserted into the template.
                values.Add("@RequireInvoice", order.InvoiceRequired ? "SI" : "NO");

                //Asigno footer con información de la tienda
                EmailService.AddFooterInformation(shoppingParameters, values);

                email.Content = ReplaceContent(values, email.Content);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An exception occurred");
                return null;
            }

            return email;
        }

        public async Task<Email> GetHtmlConfirmOrderCustomerEmailAsync(Order order)
        {
            Email email = null;
            try
            {
                //Ajustes de layout
                email = await GetByNameAsync("ConfirmOrderCustomer");

                // Every shop parameter read below must exist as a key; a missing one throws, is
                // logged, and makes the builder return null.
                Dictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();
                Dictionary<string, string> values = new Dictionary<string, string>
                {
                    { "@Domain", _assetsConfiguration.BaseUrl ?? "" },
                    { "@ShoppingLogo", shoppingParameters["ShoppingLogo"] ?? "" },
                    { "@UserName", WebUtility.HtmlEncode(order.AppUser.FirstName + " " + order.AppUser.LastName) },
                    { "@IdOrder", order.Id.ToString() },
                    { "@OrderDate", order.CreateDate.Value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) }
                };

                if (order.Shipments.First().IdShipmentType == (int)Enums.Delivery.Types.Collect)
                {
                    var address = GetShipmentShoppingAddress(order);
                    values.Add("@UserAddress", WebUtility.HtmlEncode(address.Address1 + ", " + address.City + ", " + address.DeliveryState.Name));
                }
                else
                {
                    var address = GetShipmentUserAddress(order);
                    values.Add("@UserAddress", WebUtility.HtmlEncode(address.Street + ", " + address.Neighborhood + ", " + address.City + ", " + address.State));
                }

                // Customer links carry no store id, so storeId serializes as null in the encrypted
                // payload.
                AddLinkWebEmail(values, order.Id, "customer");

                //Links a ventanas del sitio
                values.Add("@LinkSiteCustomerAccount", _frontConfiguration.BaseUrl + _frontConfiguration.LinkUserData);
                values.Add("@LinkContinue", _frontConfiguration.BaseUrl ?? "");
                values.Add("@LinkOrderDetail", _frontConfiguration.BaseUrl + _frontConfiguration.LinkOrderHistory);

                values.Add("@ShippingStatusDescription", order.Shipments.First().ShipmentStatus.Description);
                // Totals use order.Amount plus delivery cost rather than recomputing them from the
                // order details.
                values.Add("@OrderTotal", (order.Amount + DeliveryCost(order)).ToString("C").Replace(" ", "") ?? "");
                values.Add("@Total", (order.Amount + DeliveryCost(order)).ToString("C").Replace(" ", "") ?? "");
                values.Add("@TermsShopping", shoppingParameters["TermsShopping"] ?? "");

                //Cálculo de productos y tiendas
                var details = JsonConvert.DeserializeObject<List<Product>>(order.OrderInfo);

                // Groups the product snapshot by store. The group count drives the summary text,
                // and each group produces one store block.
                var stores = details
                   .GroupBy(p => p.IdStore);

                // With zero products, control falls to the else branch, where details.First()
                // throws and the builder returns null.
                if (stores.Count() == 1)
                {
                    values.Add("@StoreInfo", details.First().Store.Name);
                    values.Add("@LinkStore", string.Format("{0}{1}{2}", _frontConfiguration.BaseUrl, _frontConfiguration.LinkStores, details.First().Store.Id));
                }
                else
                {
                    // With 3 stores the summary reads "<first store> y 2 tiendas más."; with 2
                    // stores it reads "<first store> y 1 tienda más.".
                    string tiendas = stores.Count() > 2 ? " tiendas más." : " tienda más.";
                    values.Add("@StoreInfo", details.First().Store.Name + " y " + (stores.Count() - 1).ToString() + tiendas);
                    // Both branches link to the store of the first product in the snapshot.
                    values.Add("@LinkStore", string.Format("{0}{1}{2}", _frontConfiguration.BaseUrl, _frontConfiguration.LinkStores, details.First().Store.Id));
                }

                string htmlContent = string.Empty;
                string htmlContentProduct = string.Empty;
                string htmlContentStore = string.Empty;

                decimal ivaTotal = 0;


                foreach (var group in stores)
                {
                    // The store object is taken from the first product of the group.
                    Store store = details.Where(p => p.IdStore == group.Key).Select(p => p.Store).First();

                    foreach (var product in group)
                    {
                        htmlContent = email.SubContent.ElementAt(0).Content;
                        htmlContent = htmlContent.Replace("@StoreName", store.Name);
                        htmlContent = htmlContent.Replace("@ProductName", product.Name);
                        htmlContent = htmlContent.Replace("@ProductDescription", product.ShortDescription);
                        // FirstOrDefault makes a missing detail yield null, which removes the
                        // placeholder instead of throwing as in the other two builders.
                        htmlContent = htmlContent.Replace("@ProductQuantity", order.OrderDetails.Where(x => x.IdProductItem == product.ProductsItems.ElementAt(0).Id).FirstOrDefault()?.Quantity.Value.ToString("0"));
                        if (product.ProductsItems.ElementAt(0).Price == null)
                        {
                            htmlContent = htmlContent.Replace("@UnitTotal", product.Price.Value.ToString("C").Replace(" ", "") ?? "");
                        }
                        else
                        {
                            htmlContent = htmlContent.Replace("@UnitTotal", product.ProductsItems.ElementAt(0).Price.Value.ToString("C").Replace(" ", "") ?? "");
                        }
                        htmlContentProduct += htmlContent;
                    }

                    // This filter returns the same products as the current group; their IVA
                    // amounts are added to the running total.
                    var productsIVA = details.Where(p => p.IdStore == group.Key);
                    ivaTotal += TaxForProductList("IVA", productsIVA);
                    // In this template index 1 is a per-store contact and return-policy block, not
                    // a tax row as in the store template.
                    htmlContent = email.SubContent.ElementAt(1).Content;
                    htmlContent = htmlContent.Replace("@StoreName", store.Name);
                    htmlContent = htmlContent.Replace("@StorePhone2", store.Phone2);
                    htmlContent = htmlContent.Replace("@StoreMail", store.Email);
                    htmlContent = htmlContent.Replace("@StorePolicy", store.ReturnPolicy);
                    htmlContentStore += htmlContent;
                }

                values.Add("@Table_Product", htmlContentProduct);
                values.Add("@Table_Store", htmlContentStore);
                values.Add("@IVA", ivaTotal.ToString("C").Replace(" ", ""));
                values.Add("@DeliveryCost", DeliveryCost(order).ToString("C").Replace(" ", ""));
                values.Add("@RequireInvoice", order.InvoiceRequired ? "SI" : "NO");

                EmailService.AddFooterInformation(shoppingParameters, values);

                email.Content = ReplaceContent(values, email.Content);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An exception occurred");
                return null;
            }

            return email;
        }

        public async Task<Email> GetHtmlConfirmOrderShoppingEmailAsync(Order order)
        {
            Email email = null;
            try
            {
                //Ajustes de layout
                email = await GetByNameAsync("ConfirmOrderShopping");
                Dictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();
                #region Segments
                //Segmento de información sobre orden y usuario
                Dictionary<string, string> values = new Dictionary<string, string>
                {
                    { "@Domain", _assetsConfiguration.BaseUrl ?? "" },
                    { "@ShoppingLogo", shoppingParameters["ShoppingLogo"] ?? "" },
                    { "@UserName", WebUtility.HtmlEncode(order.AppUser.FirstName + " " + order.AppUser.LastName) },
                    { "@IdOrder", order.Id.ToString() },
                    { "@OrderDate", order.CreateDate.Value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) }
                };

                if (order.Shipments.First().IdShipmentType == (int)Enums.Delivery.Types.Collect)
                {
                    var address = GetShipmentShoppingAddress(order);
                    values.Add("@UserAddress", WebUtility.HtmlEncode(address.Address1 + ", " + address.City + ", " + address.DeliveryState.Name));
                }
                else
                {
                    var address = GetShipmentUserAddress(order);
                    values.Add("@UserAddress", WebUtility.HtmlEncode(address.Street + ", " + address.Neighborhood + ", " + address.City + ", " + address.State));
                }
                AddLinkWebEmail(values, order.Id, "shopping");

                //Links a ventanas del sitio y backoffice
                values.Add("@LNKCustomerMail", WebUtility.HtmlEncode(order.AppUser.Email));
                // Operator-facing links here all use the assets base URL, not the storefront.
                values.Add("@LNKSiteCustomerAccount", _assetsConfiguration.BaseUrl ?? "");
                values.Add("@LNKWBO", _assetsConfiguration.BaseUrl ?? "");
                values.Add("@LNKOrderView", _assetsConfiguration.BaseUrl ?? "");

                values.Add("@ShippingStatusDescription", order.Shipments.First().ShipmentStatus.Description);
                values.Add("@OrderTotal", (order.Amount + DeliveryCost(order)).ToString("C").Replace(" ", "") ?? "");
                values.Add("@Total", (order.Amount + DeliveryCost(order)).ToString("C").Replace(" ", "") ?? "");
                values.Add("@LNKOrderDetail", _assetsConfiguration.BaseUrl ?? "");

                //Segmento de productos, tiendas y total
                var details = JsonConvert.DeserializeObject<List<Product>>(order.OrderInfo);

                var stores = details
                   .GroupBy(p => p.IdStore);

                // Same store summary as the customer email, but no store link is added.
                if (stores.Count() == 1)
                {
                    values.Add("@StoreInfo", details.First().Store.Name);
                }
                else
                {
                    string tiendas = stores.Count() > 2 ? " tiendas más." : " tienda más.";
                    values.Add("@StoreInfo", details.First().Store.Name + " y " + (stores.Count() - 1).ToString() + tiendas);
                }

                //Obtengo el HTML del subtemplate para la fila del producto
                string htmlRawProduct = email.SubContent.ElementAt(0).Content;
                string htmlContent = string.Empty;
                string htmlContentProduct = string.Empty;

                // Renders every product of the order, across all stores, into one table.
                foreach (var product in details)
                {
                    htmlContent = htmlRawProduct;
                    htmlContent = htmlContent.Replace("@StorePhoto", _assetsConfiguration.BaseUrl + product.Store.LogoSmall);
                    htmlContent = htmlContent.Replace("@ProductBranch", product.Brand?.Name);
                    // ElementAt(0) is used without a null check, so each product in the snapshot
                    // needs at least one item.
                    htmlContent = htmlContent.Replace("@ProductPhoto", _assetsConfiguration.BaseUrl + product.ProductsItems.ElementAt(0).Photo);
                    htmlContent = htmlContent.Replace("@ProductDescription", product.ShortDescription);
                    htmlContent = htmlContent.Replace("@ProductName", product.Name);
                    if (product.ProductsItems.First().Price == null)
                    {
                        htmlContent = htmlContent.Replace("@UnitTotal", product.Price.Value.ToString("C").Replace(" ", "") ?? "");
                    }
                    else
                    {
                        htmlContent = htmlContent.Replace("@UnitTotal", product.ProductsItems.First().Price.Value.ToString("C").Replace(" ", "") ?? "");
                    }
                    htmlContent = htmlContent.Replace("@ProductQuantity", order.OrderDetails.Where(x => x.IdProductItem == product.ProductsItems.ElementAt(0).Id).First().Quantity.Value.ToString("0"));
                    htmlContentProduct += htmlContent;
                }


                // The IVA total covers every product of the order, taken from each product's first
                // item.
                decimal ivaTotal = TaxForProductList("IVA", details);
                // In this template the product rows go into @Table, not @Table_Product.
                values.Add("@Table", htmlContentProduct);
                values.Add("@IVA", ivaTotal.ToString("C").Replace(" ", ""));
                values.Add("@DeliveryCost", DeliveryCost(order).ToString("C").Replace(" ", ""));
                values.Add("@RequireInvoice", order.InvoiceRequired ? "SI" : "NO");

                //Footer con domicilio y contacto de la tienda
                EmailService.AddFooterInformation(shoppingParameters, values);
                #endregion

                email.Content = ReplaceContent(values, email.Content);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An exception occurred");
                return null;
            }

            return email;
        }

        /// <summary>
        /// Subtracts the sum of taxes marked with a '-' sign from the item price. Example: price
        /// 100 with '-' taxes 10 and 5 gives 85 in currency format. A null price makes .Value
        /// throw.
        /// </summary>
        private string UnitPriceNoTax(ProductItem productItem)
        {
            decimal? adjust = productItem.ApplicableTaxes.Where(t => t.Sign == '-').Sum(t => t.Amount);
            return (productItem.Price - adjust).Value.ToString("C").Replace(" ", "");
        }

        /// <summary>
        /// For each product, adds the amounts of taxes named type on its first item only. Example:
        /// two products with IVA 16 and 8 give 24.
        /// </summary>
        private decimal TaxForProductList(string type, IEnumerable<Product> productsList)
        {
            decimal? tax = 0;

            foreach (var product in productsList)
            {
                tax += product.ProductsItems.ElementAt(0).ApplicableTaxes.Where(t => t.Name == type).Sum(t => t.Amount);
            }
            // Sum over nullable decimals skips null amounts and yields 0 when nothing matches, so
            // the total stays non-null in practice.
            return tax ?? 0;
        }

        /// <summary>
        /// Returns the first shipment's amount, or 0 when the order has no shipment or the amount
        /// is null. For example, an order without shipments adds nothing to any total.
        /// </summary>
        private decimal DeliveryCost(Order order)
        {
            var shipment = order.Shipments.FirstOrDefault();

            if (shipment != null)
            {
                if (shipment.ShipmentAmount != null)
                {
                    return order.Shipments.First().ShipmentAmount.Value;
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads the first shipment's Address JSON in the customer's home-delivery address shape.
        /// </summary>
        private Address GetShipmentUserAddress(Order order)
        {
            return JsonConvert.DeserializeObject<Address>(order.Shipments.First().Address);
        }

        /// <summary>
        /// Reads the same JSON field in the pickup address shape used for Collect shipments.
        /// </summary>
        private DeliveryShoppingAddress GetShipmentShoppingAddress(Order order)
        {
            return JsonConvert.DeserializeObject<DeliveryShoppingAddress>(order.Shipments.First().Address);
        }

        private void AddLinkWebEmail(Dictionary<string, string> values, int orderId, string type, int? storeId = null)
        {
            string json = JsonConvert.SerializeObject(new Dictionary<string, object>() { { "orderId", orderId }, { "type", type }, { "storeId", storeId } });
            string encripted = DataCipher.Encrypt(json, _assetsConfiguration.EncodingPrivateKey);
            string base64Param = Base64.CodeToBase64(encripted);

            values.Add("@LNKMailWeb", _frontConfiguration.BaseUrl + _frontConfiguration.LinkEmailWeb + "?info=" + base64Param);
        }

        /// <summary>
        /// Adds the ten footer placeholders from the shop parameters. Every key must exist because
        /// the indexer throws otherwise, and ?? only replaces stored null values. A second call on
        /// the same dictionary would throw from Add.
        /// </summary>
        private static void AddFooterInformation(Dictionary<string, string> shoppingParameters, Dictionary<string, string> values)
        {
            values.Add("@ShoppingName", shoppingParameters["ShoppingName"] ?? "");
            values.Add("@ShoppingAddress", shoppingParameters["ShoppingAddress"] ?? "");
            values.Add("@ShoppingPhone", shoppingParameters["ShoppingPhone"] ?? "");
            values.Add("@UrlShopping", shoppingParameters["UrlShopping"] ?? "");
            values.Add("@LinkShopping", shoppingParameters["LinkShopping"] ?? "");
            values.Add("@HelpDeskPhone", shoppingParameters["HelpDeskPhone"] ?? "");
            values.Add("@HelpDeskMail", shoppingParameters["HelpDeskMail"] ?? "");
            values.Add("@LinkRedInstagram", shoppingParameters["Instagram"] ?? "");
            values.Add("@LinkRedFacebook", shoppingParameters["Facebook"] ?? "");
            values.Add("@LinkRedTwitter", shoppingParameters["Twitter"] ?? "");
        }
    }
}
