/*
 * Assets settings: a base URL and an encoding private key.
 */
namespace Core.Contracts.Data
{
    public class AssetsConfiguration
    {
        public string BaseUrl { get; set; }
        public string EncodingPrivateKey { get; set; }
    }
}
