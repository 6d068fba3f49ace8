// Stand-in for the maker's package GALREVAN.Framework.Configuration.
using Microsoft.Extensions.Configuration;

namespace GALREVAN.Framework.Configuration;

public static class ConfigurationExtensions
{
    /// <summary>
    /// Binds the section named key to T; null where there is no such section.
    /// </summary>
    public static T GetSetting<T>(this IConfiguration configuration, string key)
    {
        return configuration.GetSection(key).Get<T>();
    }
}
