// Stand-in for the maker's package GALREVAN.BaseCategories.Models.
namespace GALREVAN.BaseCategories.Models;

/// <summary>
/// Only the fields that are not null change a category.
/// </summary>
public class CategoryPatchRequestModel
{
    public string Name { get; set; }

    public string Description { get; set; }
}
