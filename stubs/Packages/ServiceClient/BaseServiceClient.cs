// Stand-in for the maker's package GALREVAN.Framework.ServiceClient.
using GALREVAN.Framework.ServiceClient.Configs;
using System.Net.Http;

namespace GALREVAN.Framework.ServiceClient;

/// <summary>
/// Holds one HttpClient with no base address: subclasses build absolute URLs themselves.
/// </summary>
public abstract class BaseServiceClient
{
    protected BaseServiceClient(BaseServiceSettings settings)
    {
        this.Client = new HttpClient();
    }

    protected HttpClient Client { get; }
}
