/*
 * Keeps a local copy of categories and their detail rows in step with a remote entities service,
 * and reads them back either as a tree or as one enriched category. Synchronize runs inside
 * ExecuteService, fetches all categories with a token, then replaces the contents of both category
 * tables. GetAllAsTree starts from categories with an empty Parent and attaches descendants
 * through the recursive GetChildren. GetById maps one category and, for each of its detail rows,
 * turns the comma-separated Ids into query parameters via BuildInParameters and loads layouts or
 * parameters according to the detail's type code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyleBex.Services;
using MvvmCross;

using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using System.Collections;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class CategoryService : BaseService, ICategoryService
    {
        #region "Members"

        private readonly ICategoryRepository _categoryRepository;
        private readonly ICategoryDetailRepository _categoryDetailRepository;
        private readonly ILayoutRepository _layoutRepository;
        private readonly IParameterRepository _parameterRepository;

        #endregion

        #region "Constructors"

        public CategoryService(ICategoryRepository categoryRepository, ICategoryDetailRepository categoryDetailRepository, ILayoutRepository layoutRepository, IParameterRepository parameterRepository)
        {
            _categoryRepository = categoryRepository;
            _categoryDetailRepository = categoryDetailRepository;
            _layoutRepository = layoutRepository;
            _parameterRepository = parameterRepository;
        }

        #endregion

        #region "ICategoryService"


        public override async Task<bool> Synchronize(bool forceSync, CurrentlySyncing currentlySyncing = null)
        {
            const ServiceExecutionMode serviceExecutionMode = ServiceExecutionMode.Synchronization;

            return await this.ExecuteService(async () =>
            {
                IEntitiesRestService client = BuildRestClientService<IEntitiesRestService>(null);

                string token = await GetToken();

                IList<CategoryGetDto> categories = await client.GetCategories(token);

                // Each table is cleared before the fetched rows are inserted, so rows no longer
                // returned by the server do not remain locally.
                await _categoryRepository.RemoveAll();
                await _categoryRepository.InsertList(categories.Select(c => CategoryMapping.MapToDomain(c)));

                await _categoryDetailRepository.RemoveAll();
                // Detail rows come only from non-container categories; container categories are
                // stored as categories but add no details.
                await _categoryDetailRepository.InsertList(categories.Where(c => !c.IsContainer).SelectMany(c => c.Details).Select(d => CategoryMapping.MapToDetailDomain(d)));

                return true;

            }, serviceExecutionMode, forceSync);

        }

        public async Task<IList<CategoryDto>> GetAllAsTree()
        {
            IList<Category> dbCategories = await _categoryRepository.GetAll();

            IList<CategoryDto> categories = new List<CategoryDto>();
            // Only categories whose Parent is Guid.Empty become roots; a category whose Parent
            // points to an id absent from the list is reachable from no root and is left out of
            // the tree.
            foreach (var category in dbCategories.Where(c => c.Parent.Equals(Guid.Empty)))
            {
                var catDto = CategoryMapping.MapToDto(category);
                catDto.Children = GetChildren(dbCategories, catDto.Id);

                categories.Add(catDto);
            }

            return categories;
        }

        public async Task<CategoryDto> GetById(Guid id)
        {
            CategoryDto category = CategoryMapping.MapToDto(await _categoryRepository.GetById(id));

            // Detail lookups run only when mapping yielded a category; otherwise the null result
            // is returned unchanged.
            if (category != null)
            {
                IList<CategoryDetail> categoryDetails = await _categoryDetailRepository.GetByCategoryId(id);

                string sql = string.Empty;

                foreach (var catDetail in categoryDetails)
                {
                    // args receives the cleaned id values, one per placeholder in inParameters, in
                    // the same order.
                    string inParameters = BuildInParameters(catDetail.Ids, out object[] args);

                    // Type codes other than these four are ignored; if two detail rows share a
                    // type, the later one overwrites the earlier list.
                    switch (catDetail.Type)
                    {
                        case "LY":
                            // Only ? placeholders are interpolated into the SQL text; the id
                            // values themselves travel separately in args.
                            sql = $@"  SELECT *
                                            FROM Layout L
                                            WHERE L.Id IN ({inParameters})";

                            category.Layout = (await _layoutRepository.Query(sql, args)).Select(l => LayoutMapping.MapToDto(l)).ToList(); ;
                            break;

                        case "TE":
                            sql = $@"  SELECT *
                                            FROM Parameter P
                                            WHERE P.TypeId = 'TE'
                                                AND P.Id IN ({inParameters})";

                            category.AssetTypes = (await _parameterRepository.Query(sql, args)).Select(l => ParameterMapping.MapToDto(l)).ToList();
                            break;

                        case "NU":
                            sql = $@"  SELECT *
                                            FROM Parameter P
                                            WHERE P.TypeId = 'NU'
                                                AND P.Id IN ({inParameters})";

                            category.UrgencyLevels = (await _parameterRepository.Query(sql, args)).Select(l => ParameterMapping.MapToDto(l)).ToList();
                            break;

                        case "PY":
                            sql = $@"  SELECT *
                                            FROM Parameter P
                                            WHERE P.TypeId = 'PY'
                                                AND P.Id IN ({inParameters})";

                            category.Projects = (await _parameterRepository.Query(sql, args)).Select(l => ParameterMapping.MapToDto(l)).ToList();
                            break;
                    }
                }
            }

            return category;
        }

        /// <summary>
        /// Converts a comma-separated id string into positional parameter values plus the matching
        /// placeholder list for an IN clause.
        /// </summary>
        private static string BuildInParameters(string ids, out object[] args)
        {
            // Each piece is trimmed of spaces and surrounding single or double quotes, and empty
            // pieces are dropped; for example "'a', \"b\",,c" gives args a, b, c and the result
            // "?, ?, ?". A null ids gives empty args and an empty string.
            args = (ids ?? string.Empty)
                .Split(',')
                .Select(i => i.Trim().Trim('\'', '"').Trim())
                .Where(i => i.Length > 0)
                .Cast<object>()
                .ToArray();

            return string.Join(", ", args.Select(a => "?"));
        }

        /// <summary>
        /// Returns the direct children of parent, each with its own subtree filled in, by scanning
        /// the full flat list at every level; when none match, an empty list is returned.
        /// </summary>
        private IList<CategoryDto> GetChildren(IList<Category> categories, Guid parent)
        {
            IList<CategoryDto> children = new List<CategoryDto>();

            if (categories.Any(l => l.Parent == parent))
            {
                children = categories.Where(l => l.Parent == parent).Select(l => CategoryMapping.MapToDto(l)).ToList();

                foreach (var child in children)
                {
                    // The recursive call is made only for children that have children of their
                    // own, so leaf nodes keep whatever Children value MapToDto gave them.
                    if (categories.Any(l => l.Parent == child.Id))
                    {

                        child.Children = GetChildren(categories, child.Id);
                    }
                }

            }

            return children;
        }

        #endregion
    }
}
