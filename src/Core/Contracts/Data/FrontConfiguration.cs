/*
 * The front end's base URL and its link paths for user data, order history, stores and web e-mail.
 */
namespace Core.Contracts.Data
{
    public class FrontConfiguration
    {
        public string BaseUrl { get; set; }
        public string LinkUserData { get; set; }
        public string LinkOrderHistory { get; set; }
        public string LinkStores { get; set; }
        public string LinkEmailWeb { get; set; }
    }
}
