// Stand-in for the maker's package GALREVAN.Framework.ApiUtils.
using System.Collections.Generic;

namespace GALREVAN.Framework.ApiUtils.Responses;

public class ResponsePagination<T>
{
    public List<T> Data { get; set; }

    /// <summary>
    /// Matches before paging.
    /// </summary>
    public int Total { get; set; }
}
