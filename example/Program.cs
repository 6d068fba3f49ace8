/*
 * Builds the category client through dependency injection from appsettings.json and environment
 * variables, with environment values winning where both set a key. It creates one category per
 * name given after the application id and type, then walks the first created id through find, full
 * update, patch and delete, bulk-deletes the rest and lists again, printing each response as JSON.
 */
using GALREVAN.BaseCategories.Client;
using GALREVAN.BaseCategories.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

// At least one name is needed, since args[2] and ids[0] below rely on it.
if (args.Length < 3)
{
    Console.WriteLine("usage: dotnet run --project example -- <applicationId> <type> <name> [<name>...]");
    return;
}

// A tenant's own entry may be given as <applicationId>__ServiceBaseUrl and <applicationId>__PublicKey.
IConfiguration configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").AddEnvironmentVariables().Build();
var services = new ServiceCollection();
services.AddSingleton(configuration);
services.RegisterBaseCategoryClient(configuration);
var client = services.BuildServiceProvider().GetRequiredService<IBaseCategoriesClient>();

// Guid.Parse throws a FormatException when the first argument is not a GUID.
var applicationId = Guid.Parse(args[0]);
var type = args[1];
var ids = new List<Guid>();
void Print(string label, object response) => Console.WriteLine($"{label}: {JsonConvert.SerializeObject(response)}");

foreach (var name in args.Skip(2))
{
    var created = await client.CreateCategory(applicationId, type, new CategoryRequestModel { Name = name });
    Print("Created", created);
    ids.Add(created.Data.Id);
}

Print("Listed", await client.GetAllCategories(applicationId, type, new BaseCategoryQueryModel()));
Print("Found", await client.FindCategory(applicationId, type, ids[0]));
// The full update resets the name to the first one given and sets a description.
Print("Updated", await client.UpdateCategory(applicationId, type, ids[0], new CategoryRequestModel { Name = args[2], Description = "updated" }));
// Only Name is set here, so the description from the update should remain.
Print("Patched", await client.PathUpdateCategory(applicationId, type, ids[0], new CategoryPatchRequestModel { Name = $"{args[2]} patched" }));
Print("Deleted", await client.DeleteCategory(applicationId, type, ids[0]));
// With a single name this passes an empty sequence, since ids[0] was already deleted by itself.
Print("Removed", await client.DeleteCategories(applicationId, type, ids.Skip(1)));
Print("Listed", await client.GetAllCategories(applicationId, type, new BaseCategoryQueryModel()));
