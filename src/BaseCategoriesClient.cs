/*
 * Wraps the remote category service's REST endpoints for one application at a time, turning each
 * call into an HTTP request and the JSON reply into a response object. Every public method
 * resolves settings for the given application id and builds an absolute URL from that
 * application's ServiceBaseUrl plus a path under /v1/categories/{type}. It then stamps the
 * application id and bearer key onto the shared Client's default headers, sends the request, and
 * deserializes the body with Newtonsoft.Json. Settings come from configuration keyed by
 * application id, falling back to the instance passed at construction.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GALREVAN.BaseCategories.Client.Configs;
using GALREVAN.BaseCategories.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Configuration;
using GALREVAN.Framework.ServiceClient;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;


namespace GALREVAN.BaseCategories.Client;

public class BaseCategoriesClient : BaseServiceClient, IBaseCategoriesClient
{
    /// <summary>
    /// Queried on every call by GetCategorySettings for per-application settings.
    /// </summary>
    private readonly IConfiguration _configuration;
    /// <summary>
    /// Fallback settings when configuration holds no entry for an application; also handed to the
    /// base class.
    /// </summary>
    private readonly BaseCategoryServiceSettings _settings;

    /// <summary>
    /// Path prefix appended after ServiceBaseUrl; the type and id segments follow it.
    /// </summary>
    private string baseUrl = "/v1/categories";

    public BaseCategoriesClient(IConfiguration configuration, BaseCategoryServiceSettings settings) : base(settings)
    {
        _configuration = configuration;
        _settings = settings;
    }

    public async Task<ResponsePagination<BaseCategoryEntity>> GetAllCategories(Guid applicationId, string type, BaseCategoryQueryModel queryModel)
    {
        BuildHttpClient(applicationId);
        var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{type}");
        // The whole query model travels as one escaped JSON value in the filter parameter; a null
        // model serializes to the text null.
        url += $"?filter={Uri.EscapeDataString(JsonConvert.SerializeObject(queryModel))}";
        var response = await this.Client.GetAsync(url);
        var result = JsonConvert.DeserializeObject<ResponsePagination<BaseCategoryEntity>>(await response.Content.ReadAsStringAsync());
        return result;
    }


    public async Task<ResponseObject<BaseCategoryEntity>> FindCategory(Guid applicationId, string type, Guid categoryId)
    {
        // For type "tags" the path is /v1/categories/tags/{categoryId}, with the Guid in its
        // default hyphenated form.
        var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{type}/{categoryId}");
        this.BuildHttpClient(applicationId);
        var response = await this.Client.GetAsync(url);
        ResponseObject<BaseCategoryEntity> result = JsonConvert.DeserializeObject<ResponseObject<BaseCategoryEntity>>(await response.Content.ReadAsStringAsync());
        return result;
    }


    public async Task<ResponseObject<BaseCategoryEntity>> CreateCategory(Guid applicationId, string type, CategoryRequestModel category)
    {
        var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{type}");
        this.BuildHttpClient(applicationId);
        var content = new StringContent(JsonConvert.SerializeObject(category), Encoding.UTF8, "application/json");
        var response = await this.Client.PostAsync(url, content);
        ResponseObject<BaseCategoryEntity> result = JsonConvert.DeserializeObject<ResponseObject<BaseCategoryEntity>>(await response.Content.ReadAsStringAsync());
        return result;
    }


    public async Task<ResponseObject<BaseCategoryEntity>> UpdateCategory(Guid applicationId, string type, Guid categoryId, CategoryRequestModel category)
    {
        // An empty id is rejected before settings, headers or any request are touched.
        if (categoryId == Guid.Empty)
        {
            throw new ArgumentException("Id is required.");
        }

        var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{type}/{categoryId}");
        this.BuildHttpClient(applicationId);
        var content = new StringContent(JsonConvert.SerializeObject(category), Encoding.UTF8, "application/json");
        var response = await this.Client.PutAsync(url, content);
        ResponseObject<BaseCategoryEntity> result = JsonConvert.DeserializeObject<ResponseObject<BaseCategoryEntity>>(await response.Content.ReadAsStringAsync());
        return result;

    }


    /// <summary>
    /// Same flow as UpdateCategory, but sends a partial model with PATCH instead of PUT.
    /// </summary>
    public async Task<ResponseObject<BaseCategoryEntity>> PathUpdateCategory(Guid applicationId, string type, Guid categoryId, CategoryPatchRequestModel category)
    {
        if (categoryId == Guid.Empty)
        {
            throw new ArgumentException("Id is required.");
        }

        var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{type}/{categoryId}");
        this.BuildHttpClient(applicationId);
        var content = new StringContent(JsonConvert.SerializeObject(category), Encoding.UTF8, "application/json");
        var response = await this.Client.PatchAsync(url, content);
        ResponseObject<BaseCategoryEntity> result = JsonConvert.DeserializeObject<ResponseObject<BaseCategoryEntity>>(await response.Content.ReadAsStringAsync());
        return result;
    }


    public async Task<ResponseDelete> DeleteCategory(Guid applicationId, string type, Guid categoryId)
    {
        var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{type}/{categoryId}");
        this.BuildHttpClient(applicationId);
        var response = await this.Client.DeleteAsync(url);
        ResponseDelete result = JsonConvert.DeserializeObject<ResponseDelete>(await response.Content.ReadAsStringAsync());
        return result;
    }


    public async Task<ResponseDelete> DeleteCategories(Guid applicationId, string type, IEnumerable<Guid> categoryIds)
    {
        // Bulk delete goes over POST to a fixed delete/many path, with the ids sent as a JSON
        // array body.
        var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{type}/delete/many");
        this.BuildHttpClient(applicationId);
        var content = new StringContent(JsonConvert.SerializeObject(categoryIds), Encoding.UTF8, "application/json");
        var response = await this.Client.PostAsync(url, content);
        ResponseDelete result = JsonConvert.DeserializeObject<ResponseDelete>(await response.Content.ReadAsStringAsync());
        return result;
    }


    /// <summary>
    /// Mutates the Client's default headers, which apply to every later request on that client
    /// until the next call replaces them.
    /// </summary>
    protected virtual void BuildHttpClient(Guid applicationId)
    {
        BaseCategoryServiceSettings settings = this.GetCategorySettings(applicationId);

        // Remove comes before Add because Add on an existing name appends another value, so
        // without it the header would gather one id per call.
        this.Client.DefaultRequestHeaders.Remove("X-ApplicationId");
        this.Client.DefaultRequestHeaders.Add("X-ApplicationId", applicationId.ToString());

        this.Client.DefaultRequestHeaders.Remove("Authorization");
        // The bearer token is the resolved application's PublicKey, so each configured application
        // authenticates with its own key.
        this.Client.DefaultRequestHeaders.Add("Authorization", $"Bearer {settings.PublicKey}");
    }



    /// <summary>
    /// Plain concatenation: a ServiceBaseUrl ending in a slash gives a doubled slash before v1.
    /// </summary>
    protected virtual string BuildUrl(Guid applicationId, string url)
    {
        var baseSettings = this.GetCategorySettings(applicationId);
        return baseSettings.ServiceBaseUrl + url;
    }

    protected virtual BaseCategoryServiceSettings GetCategorySettings(Guid applicationId)
    {
        var settings = this._configuration.GetSetting<BaseCategoryServiceSettings>(applicationId.ToString());

        // A null lookup result, meaning no entry for this application, yields the constructor
        // settings.
        return settings ?? this._settings;
    }
}
