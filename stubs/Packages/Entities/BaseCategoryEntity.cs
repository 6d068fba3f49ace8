// Stand-in for the maker's package GALREVAN.BaseService.Entities.
using System;

namespace GALREVAN.BaseService.Entities;

public class BaseCategoryEntity
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
}
