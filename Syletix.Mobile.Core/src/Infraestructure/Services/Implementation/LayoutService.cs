/*
 * Keeps a local copy of the layout hierarchy in step with the server, and turns it into DTOs whose
 * enabled flag depends on the current user's layout paths. Synchronize replaces the whole stored
 * set with what the REST service returns. GetAllAsTree and GetAllAsPlain read that set, can narrow
 * it to the filtered nodes plus their ancestors through PreFilterTreeList, and map each node. The
 * tree form builds nested Children from Parent links, starting at level-1 nodes, while the plain
 * form returns one flat list ordered by level, then sequence. Both read the user first, and a user
 * with no layouts gets every node disabled.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using SyleBex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class LayoutService : BaseService, ILayoutService
    {
        /// <summary>
        /// Synchronize writes the stored layouts here, and the read methods read them from here.
        /// </summary>
        private readonly ILayoutRepository _layoutRepository;
        /// <summary>
        /// Supplies the current user, whose Layouts paths decide which nodes are enabled.
        /// </summary>
        private readonly IUserService _userService;

        public LayoutService(ILayoutRepository layoutRepository, IUserService userService)            
        {
            _layoutRepository = layoutRepository;
            _userService = userService;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            // The body runs through ExecuteService in synchronization mode and passes on
            // forceSync; what happens on failure or skipping is decided there.
            return await ExecuteService(async () =>
            {
                IEntitiesRestService restService = BuildRestClientService<IEntitiesRestService>();
                string token = await GetToken();

                IList<LayoutGetDto> lst = await restService.GetLayout(token);

                // Removal runs only after the download has returned, so a GetLayout that throws
                // leaves the stored layouts untouched. Afterwards the store holds exactly the
                // server set, not a merge with older rows.
                await _layoutRepository.RemoveAll();                                
                await _layoutRepository.InsertList(lst.Select(s => LayoutMapping.MapToDomain(s)));

                return true;

            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        public async Task<IList<LayoutDto>> GetAllAsTree(IList<LayoutDto> filter)
        {
            var user = await _userService.Get().ConfigureAwait(false);
            var layoutList = await _layoutRepository.GetAll();
            var result = new List<LayoutDto>();
            int levelToRemove = -1;

            layoutList = PreFilterTreeList(layoutList, filter);

            // With a filter, the narrowed list goes once more through the same ancestor collection
            // as PreFilterTreeList. It keeps the matched nodes and every ancestor reachable
            // through Parent links.
            if (filter?.Count>0)
            {
                // inserimento dei nodi padre per pulizia finale
                var treeList = new List<Layout>();

                foreach (var node in layoutList)
                {
                    if (filter.Any(f=>f.Id == node.Id))
                        treeList.Add(node);

                    bool newAdded = true;

                    while (newAdded)
                    {
                        newAdded = false;

                        foreach (var node2 in layoutList)
                        {
                            if (treeList.Any(n1 => n1.Parent == node2.Id)
                                &&
                                !treeList.Any(n1=>n1.Id == node2.Id))
                            {
                                treeList.Add(node2);
                                newAdded = true;
                            }
                        }
                    }
                }

                layoutList = treeList;
            }

            // Only level-1 nodes become roots, and deeper nodes enter the result through
            // GetChildren. A node whose parent chain does not reach a level-1 node in layoutList
            // is therefore left out.
            foreach (var node in layoutList.Where(l => l.Level == 1).OrderBy(n => n.Sequence))
            {
                bool enabled = false;

                if (user.Layouts.Count == 0)
                {
                    enabled = false;
                }
                else
                {
                    // Enabled solo se valida l'option Layouts e il LAyout non e' nella lista dei layout dell'utente
                    enabled = !user.Layouts.Any(l => node.Path.StartsWith(l.Path));

                    // Example: with a user layout path "A", a node with path "A/B" matches by
                    // prefix and is disabled, and its level is recorded in levelToRemove.
                    if (!enabled)
                    {
                        levelToRemove = node.Level;
                    }
                    else
                    {
                        // Verifica se si resetta il flag per eliminazione nodi inferiori
                        enabled = levelToRemove >= node.Level || levelToRemove == -1;

                        // Every node here is level 1, so a disabled root sets levelToRemove to 1.
                        // The next enabled root then sees 1 >= 1, stays enabled, and resets the
                        // marker to -1.
                        if (levelToRemove >= node.Level)
                            levelToRemove = -1;
                    }
                }

                var item = LayoutMapping.MapToDto(node, enabled);
                // Only the direct children are sorted by Sequence here; deeper levels keep the
                // order that GetChildren produces from the repository list.
                item.Children = GetChildren(layoutList, user, node.Id)
                                    .OrderBy(n => n.Sequence).ToList();

                result.Add(item);
            }

            return result;
        }

        public async Task<IList<LayoutDto>> GetAllAsPlain(IList<LayoutDto> filter)
        {
            var user = await _userService.Get().ConfigureAwait(false);
            var layoutList = await _layoutRepository.GetAll();
            var result = new List<LayoutDto>();
            int levelToRemove = -1;

            layoutList = PreFilterTreeList(layoutList, filter);            

            // Ordering by level, then sequence, puts all nodes of one level before any deeper
            // level, so levelToRemove is cleared when a deeper level begins; descendants of a
            // disabled node are still caught by the path check.
            foreach (var node in layoutList.OrderBy(n => n.Level).ThenBy(n=>n.Sequence))
            {
                bool enabled = false;

                // Example: a disabled level-2 node sets levelToRemove to 2, and the first level-3
                // node clears it here. A level-2 node that comes before any level-3 node instead
                // passes 2 >= 2 and stays enabled.
                if (levelToRemove != -1 && node.Level > levelToRemove)
                    levelToRemove = -1;

                if (user.Layouts.Count == 0)
                {
                    enabled = false;
                }
                else
                {
                    // Enabled solo se valida l'option Layouts e il LAyout non e' nella lista dei layout dell'utente
                    enabled = !user.Layouts.Any(l => node.Path.StartsWith(l.Path));

                    if (!enabled)
                    {
                        levelToRemove = node.Level;
                    }
                    else
                    {
                        // Verifica se si resetta il flag per eliminazione nodi inferiori
                        enabled = levelToRemove >= node.Level || levelToRemove == -1;

                        if (levelToRemove >= node.Level)
                            levelToRemove = -1;
                    }
                }

                result.Add(LayoutMapping.MapToDto(node, enabled));
            }

            return result;
        }

        /// <summary>
        /// Recursively maps the nodes whose Parent equals the given id. Each child's enabled flag
        /// comes only from the user path check, without the levelToRemove marker. Children is
        /// assigned only for children that have children of their own.
        /// </summary>
        private IList<LayoutDto> GetChildren(IList<Layout> layout, UserDto user, Guid parent)
        {
            IList<LayoutDto> list = new List<LayoutDto>();

            if (layout.Any(l => l.Parent == parent))
            {
                list = layout
                        .Where(l => l.Parent == parent)
                        .Select(l => LayoutMapping.MapToDto(l, user.Layouts.Count>0 && !user.Layouts.Any(l2 => l.Path.StartsWith(l2.Path))))
                        .ToList();

                foreach (var child in list)
                {
                    if (layout.Any(l => l.Parent == child.Id))
                    {
                        child.Children = GetChildren(layout, user, child.Id);
                    }
                }                
            }
            return list;
        }

        /// <summary>
        /// Returns all descendants as one flat list, each mapped as disabled. Direct children come
        /// first, then each child's subtree is appended in child order.
        /// </summary>
        private IList<LayoutDto> GetChildrenAsPlain(IList<Layout> layout, Guid parent)
        {
            var list = new List<LayoutDto>();

            if (layout.Any(l => l.Parent == parent))
            {
                list = layout.Where(l => l.Parent == parent)
                        .Select(l => LayoutMapping.MapToDto(l, false))
                        .ToList();

                // The loop walks a copy because AddRange grows list, and changing a List while
                // enumerating it throws InvalidOperationException.
                foreach (var child in new List<LayoutDto>(list))
                {
                    if (layout.Any(l => l.Parent == child.Id))
                    {
                        list.AddRange(GetChildrenAsPlain(layout, child.Id));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Keeps the nodes whose Id appears in filter, plus every ancestor found by following
        /// Parent to a matching Id. A null or empty filter returns the input list itself.
        /// </summary>
        private IList<Layout> PreFilterTreeList(IList<Layout> treeList, IList<LayoutDto> filter)
        {
            IList<Layout> treeListFiltered = new List<Layout>();

            if (filter != null && filter.Count > 0)
            {
                // inserimento dei nodi padre per pulizia finale                

                foreach (var node in treeList)
                {
                    if (filter.Any(f => f.Id == node.Id))
                        treeListFiltered.Add(node);

                    bool newAdded = true;

                    // After each node, ancestors are added in repeated passes until a full pass
                    // adds nothing. A chain such as grandchild, child, root is thus completed
                    // whatever order the list has.
                    while (newAdded)
                    {
                        newAdded = false;

                        foreach (var node2 in treeList)
                        {
                            if (treeListFiltered.Any(n1 => n1.Parent == node2.Id)
                                &&
                                !treeListFiltered.Any(n1 => n1.Id == node2.Id))
                            {
                                treeListFiltered.Add(node2);
                                newAdded = true;
                            }
                        }
                    }
                }

                treeList = treeListFiltered;
            }
            else
            {
                treeListFiltered = treeList;
            }

            // The result is in insertion order, not repository order, and both callers sort by
            // Level and Sequence afterwards.
            return treeListFiltered;
        }
    }
}
