/*
 * Settings type for the category client, with every member inherited.
 */
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.BaseCategories.Client.Configs;
public class BaseCategoryServiceSettings : BaseServiceSettings
{
}
