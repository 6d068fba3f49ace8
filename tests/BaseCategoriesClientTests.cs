/*
 * Starts two in-process category services, each with its own public key, and builds clients
 * through RegisterBaseCategoryClient from in-memory configuration. The servers are static and
 * shared by all tests in the class. Each test instance gets its own application id, so tests see
 * only their own categories. The tests cover create and find, filtered paging, full and partial
 * updates, single and bulk deletes, rejection of an empty id, and routing of one application id to
 * a different service.
 */
using GALREVAN.BaseCategories.Client;
using GALREVAN.BaseCategories.Models;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.BaseCategories.Client.Tests;

/// <summary>
/// Runs the client that RegisterBaseCategoryClient registers against two stand-in services with different keys.
/// </summary>
public class BaseCategoriesClientTests
{
    /// <summary>
    /// Static initialisers run once for the class, so both servers stay up for every test.
    /// </summary>
    private static readonly string FirstUrl = Start("first-key");
    private static readonly string SecondUrl = Start("second-key");

    /// <summary>
    /// xUnit makes a new instance per test, and the service keeps categories apart per application
    /// id, so no test sees another's data.
    /// </summary>
    private readonly Guid applicationId = Guid.NewGuid();
    private readonly IBaseCategoriesClient client = RegisterClient(FirstUrl, "first-key");

    private static string Start(string publicKey)
    {
        // Port 0 lets the operating system choose a free port, so the two servers never clash.
        var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
            .UseSetting("PublicKey", publicKey)
            .UseSetting("urls", "http://127.0.0.1:0"));
        // Kestrel listens on a real socket, so clients built outside the factory can reach the
        // server by URL.
        factory.UseKestrel();
        factory.StartServer();
        return factory.ClientOptions.BaseAddress.ToString().TrimEnd('/');
    }

    /// <summary>
    /// A null tenantSettings adds no keys, leaving only the shared section; given tenant keys are
    /// added later and win on any key they repeat.
    /// </summary>
    private static IBaseCategoriesClient RegisterClient(string url, string key, Dictionary<string, string> tenantSettings = null)
    {
        IConfiguration configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string>
            {
                ["BaseCategoryServiceSettings:ServiceBaseUrl"] = url,
                ["BaseCategoryServiceSettings:PublicKey"] = key,
            })
            .AddInMemoryCollection(tenantSettings)
            .Build();
        var services = new ServiceCollection().AddSingleton(configuration).RegisterBaseCategoryClient(configuration);
        return services.BuildServiceProvider().GetRequiredService<IBaseCategoriesClient>();
    }

    /// <summary>
    /// Only the new id is returned, since most tests need nothing else from the response.
    /// </summary>
    private async Task<Guid> Create(string name, string description = null) =>
        (await this.client.CreateCategory(this.applicationId, "colors", new CategoryRequestModel { Name = name, Description = description })).Data.Id;

    [Fact]
    public async Task CreateThenFind()
    {
        var id = await this.Create("red", "warm");

        var found = await this.client.FindCategory(this.applicationId, "colors", id);

        Assert.NotEqual(Guid.Empty, id);
        Assert.Equal(("red", "warm"), (found.Data.Name, found.Data.Description));
    }

    [Fact]
    public async Task ListFiltersByNameAndPages()
    {
        // The names hold & and +, which would split or change the filter in a query string unless
        // the client escapes them.
        foreach (var name in new[] { "a&b+1", "other", "A&B+2", "a&b+3" })
        {
            await this.Create(name);
        }

        // Three names match "a&b+" without regard to case: a&b+1, A&B+2 and a&b+3. Page 2 of size
        // 2 skips the first two, leaving only a&b+3, while Total still counts all 3.
        var page = await this.client.GetAllCategories(this.applicationId, "colors", new BaseCategoryQueryModel { Name = "a&b+", Page = 2, PageSize = 2 });

        Assert.Equal(3, page.Total);
        Assert.Equal("a&b+3", Assert.Single(page.Data).Name);
    }

    [Fact]
    public async Task UpdateReplacesBothFields()
    {
        var id = await this.Create("red", "warm");

        // No description is given, so a full update is expected to clear "warm" to null.
        var updated = await this.client.UpdateCategory(this.applicationId, "colors", id, new CategoryRequestModel { Name = "blue" });

        Assert.Equal(("blue", null), (updated.Data.Name, updated.Data.Description));
    }

    [Fact]
    public async Task PatchChangesOnlyGivenFields()
    {
        var id = await this.Create("red", "warm");

        // Only Description is given, so Name is expected to stay "red".
        var patched = await this.client.PathUpdateCategory(this.applicationId, "colors", id, new CategoryPatchRequestModel { Description = "hot" });

        Assert.Equal(("red", "hot"), (patched.Data.Name, patched.Data.Description));
    }

    [Fact]
    public async Task DeleteOneRemovesIt()
    {
        var id = await this.Create("red");

        var deleted = await this.client.DeleteCategory(this.applicationId, "colors", id);

        Assert.Equal(1, deleted.DeletedCount);
        // The client is expected to give null, not throw, for an id the service no longer has.
        Assert.Null(await this.client.FindCategory(this.applicationId, "colors", id));
    }

    [Fact]
    public async Task DeleteManyRemovesThem()
    {
        // The third id was never created, so only 2 of the 3 are deleted and "green" is left.
        var ids = new[] { await this.Create("red"), await this.Create("blue"), Guid.NewGuid() };
        await this.Create("green");

        var deleted = await this.client.DeleteCategories(this.applicationId, "colors", ids);

        var left = await this.client.GetAllCategories(this.applicationId, "colors", new BaseCategoryQueryModel());
        Assert.Equal(2, deleted.DeletedCount);
        Assert.Equal("green", Assert.Single(left.Data).Name);
    }

    [Fact]
    public async Task ChangesWithEmptyIdThrowBeforeAnyRequest()
    {
        // An empty id must raise ArgumentException for both kinds of update.
        await Assert.ThrowsAsync<ArgumentException>(() => this.client.UpdateCategory(this.applicationId, "colors", Guid.Empty, new CategoryRequestModel()));
        await Assert.ThrowsAsync<ArgumentException>(() => this.client.PathUpdateCategory(this.applicationId, "colors", Guid.Empty, new CategoryPatchRequestModel()));
    }

    [Fact]
    public async Task EachApplicationIdReachesItsOwnServiceAndCategories()
    {
        var tenant = Guid.NewGuid();
        // The keys named by the tenant id send that one application id to the second server with
        // its key, while other ids keep the shared settings.
        var routing = RegisterClient(FirstUrl, "first-key", new Dictionary<string, string>
        {
            [$"{tenant}:ServiceBaseUrl"] = SecondUrl,
            [$"{tenant}:PublicKey"] = "second-key",
        });

        var own = await routing.CreateCategory(tenant, "colors", new CategoryRequestModel { Name = "red" });
        var shared = await routing.CreateCategory(this.applicationId, "colors", new CategoryRequestModel { Name = "blue" });

        // A plain client on the second server finds the category, so the tenant's create went
        // there.
        Assert.NotNull(await RegisterClient(SecondUrl, "second-key").FindCategory(tenant, "colors", own.Data.Id));
        Assert.NotNull(await this.client.FindCategory(this.applicationId, "colors", shared.Data.Id));
        // The same id under a new application id is not found, since the service keeps categories
        // per application id.
        Assert.Null(await this.client.FindCategory(Guid.NewGuid(), "colors", shared.Data.Id));
    }
}
