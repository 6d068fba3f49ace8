// Stand-in for the category service that the client calls: it keeps categories in memory, apart per
// X-ApplicationId header value and per type, and accepts only "Bearer <PublicKey setting>".
using GALREVAN.BaseCategories.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.ApiUtils.Responses;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

var app = WebApplication.CreateBuilder(args).Build();
var stores = new Dictionary<(string, string), List<BaseCategoryEntity>>();
var gate = new SemaphoreSlim(1);

app.Use(async (context, next) =>
{
    if (context.Request.Headers.Authorization != $"Bearer {app.Configuration["PublicKey"]}")
    {
        context.Response.StatusCode = 401;
        return;
    }

    // One request at a time, so the plain collections need no locks of their own.
    await gate.WaitAsync();
    try
    {
        await next();
    }
    finally
    {
        gate.Release();
    }
});

List<BaseCategoryEntity> Store(HttpRequest request, string type)
{
    var key = (request.Headers["X-ApplicationId"].ToString(), type);
    return stores.TryGetValue(key, out var store) ? store : stores[key] = new List<BaseCategoryEntity>();
}

IResult Change(HttpRequest request, string type, Guid id, Action<BaseCategoryEntity> change)
{
    var category = Store(request, type).Find(c => c.Id == id);
    if (category == null)
    {
        return Results.NotFound();
    }

    change(category);
    return Results.Ok(new ResponseObject<BaseCategoryEntity> { Data = category });
}

ResponseDelete Delete(HttpRequest request, string type, IEnumerable<Guid> ids) =>
    new ResponseDelete { DeletedCount = Store(request, type).RemoveAll(c => ids.Contains(c.Id)) };

app.MapGet("/v1/categories/{type}", (HttpRequest request, string type, string filter) =>
{
    var query = JsonConvert.DeserializeObject<BaseCategoryQueryModel>(filter);
    var matches = Store(request, type)
        .Where(c => string.IsNullOrEmpty(query.Name) || c.Name?.Contains(query.Name, StringComparison.OrdinalIgnoreCase) == true)
        .ToList();
    var page = matches.Skip((query.Page - 1) * query.PageSize).Take(query.PageSize).ToList();
    return new ResponsePagination<BaseCategoryEntity> { Data = page, Total = matches.Count };
});

app.MapGet("/v1/categories/{type}/{id:guid}", (HttpRequest request, string type, Guid id) =>
    Change(request, type, id, _ => { }));

app.MapPost("/v1/categories/{type}", (HttpRequest request, string type, CategoryRequestModel model) =>
{
    var category = new BaseCategoryEntity { Id = Guid.NewGuid(), Name = model.Name, Description = model.Description };
    Store(request, type).Add(category);
    return new ResponseObject<BaseCategoryEntity> { Data = category };
});

app.MapPut("/v1/categories/{type}/{id:guid}", (HttpRequest request, string type, Guid id, CategoryRequestModel model) =>
    Change(request, type, id, c =>
    {
        c.Name = model.Name;
        c.Description = model.Description;
    }));

app.MapPatch("/v1/categories/{type}/{id:guid}", (HttpRequest request, string type, Guid id, CategoryPatchRequestModel model) =>
    Change(request, type, id, c =>
    {
        c.Name = model.Name ?? c.Name;
        c.Description = model.Description ?? c.Description;
    }));

app.MapDelete("/v1/categories/{type}/{id:guid}", (HttpRequest request, string type, Guid id) =>
    Delete(request, type, new[] { id }));

app.MapPost("/v1/categories/{type}/delete/many", (HttpRequest request, string type, [FromBody] Guid[] ids) =>
    Delete(request, type, ids));

app.Run();
