using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.BaseCategories.Client.Configs;

namespace GALREVAN.BaseCategories.Client;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection RegisterBaseCategoryClient(this IServiceCollection services, IConfiguration configuration)
    {
        // Binds the "BaseCategoryServiceSettings" section; if the section is absent, empty settings
        // are registered as the fallback, so only tenants with their own entry can be called.
        var settings = configuration.GetSection("BaseCategoryServiceSettings").Get<BaseCategoryServiceSettings>() ?? new BaseCategoryServiceSettings();
        services.AddSingleton(typeof(BaseCategoryServiceSettings), settings);
        // Registered as a singleton, so every consumer shares one client and its default headers.
        services.AddSingleton<IBaseCategoriesClient, BaseCategoriesClient>();
        return services;
    }
}
