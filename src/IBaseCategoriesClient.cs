/*
 * Declares the category service operations, each scoped by application id and category type and
 * returning the service's response wrappers.
 */
using GALREVAN.BaseCategories.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.ApiUtils.Responses;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.BaseCategories.Client;
public interface IBaseCategoriesClient
{
    Task<ResponsePagination<BaseCategoryEntity>> GetAllCategories(Guid applicationId, string type, BaseCategoryQueryModel queryModel);
    Task<ResponseObject<BaseCategoryEntity>> FindCategory(Guid applicationId, string type, Guid categoryId);
    Task<ResponseObject<BaseCategoryEntity>> CreateCategory(Guid applicationId, string type, CategoryRequestModel category);
    Task<ResponseObject<BaseCategoryEntity>> UpdateCategory(Guid applicationId, string type, Guid categoryId, CategoryRequestModel category);
    /// <summary>
    /// Takes a patch model for partial changes, whereas UpdateCategory takes the full request
    /// model.
    /// </summary>
    Task<ResponseObject<BaseCategoryEntity>> PathUpdateCategory(Guid applicationId, string type, Guid categoryId, CategoryPatchRequestModel category);
    Task<ResponseDelete> DeleteCategory(Guid applicationId, string type, Guid categoryId);
    /// <summary>
    /// Removes several categories in one call, reporting through a single ResponseDelete.
    /// </summary>
    Task<ResponseDelete> DeleteCategories(Guid applicationId, string type, IEnumerable<Guid> categoryIds);
}
