// Stand-in for the maker's package GALREVAN.Framework.ApiUtils.
namespace GALREVAN.Framework.ApiUtils.Responses;

public class ResponseObject<T>
{
    public T Data { get; set; }
}
