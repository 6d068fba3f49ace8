// Stand-in for the maker's package GALREVAN.Framework.ApiUtils.
namespace GALREVAN.Framework.ApiUtils.Responses;

public class ResponseDelete
{
    public int DeletedCount { get; set; }
}
