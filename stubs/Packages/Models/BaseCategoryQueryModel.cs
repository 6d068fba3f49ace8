// Stand-in for the maker's package GALREVAN.BaseCategories.Models.
namespace GALREVAN.BaseCategories.Models;

public class BaseCategoryQueryModel
{
    /// <summary>
    /// Part of a name to match; none matches all.
    /// </summary>
    public string Name { get; set; }

    public int Page { get; set; } = 1;

    public int PageSize { get; set; } = 10;
}
