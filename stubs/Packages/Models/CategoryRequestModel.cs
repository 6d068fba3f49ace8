// Stand-in for the maker's package GALREVAN.BaseCategories.Models.
namespace GALREVAN.BaseCategories.Models;

public class CategoryRequestModel
{
    public string Name { get; set; }

    public string Description { get; set; }
}
