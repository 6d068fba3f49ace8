// Stand-in for the maker's package GALREVAN.Framework.ServiceClient.
namespace GALREVAN.Framework.ServiceClient.Configs;

public class BaseServiceSettings
{
    public string ServiceBaseUrl { get; set; }

    public string PublicKey { get; set; }
}
