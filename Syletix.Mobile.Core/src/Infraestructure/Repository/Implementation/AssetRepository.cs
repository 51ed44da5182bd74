/*
 * Reads assets, optionally restricted to those flagged for work requests and to a set of layouts,
 * and looks up one asset by its key.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class AssetRepository : BaseRepository<Asset>, IAssetRepository
    {
        public async Task<List<Asset>> GetAll(bool onlyShowInWorkRequest, IEnumerable<string> layout = null)
        {
            // A null or empty layout list skips layout filtering. When onlyShowInWorkRequest is
            // false, the test ShowInWorkRequest == 1 || !onlyShowInWorkRequest passes every asset.
            if (layout == null || layout.Count() == 0)
            {
                return await DbSet().Where(w => w.ShowInWorkRequest == 1 || !onlyShowInWorkRequest).OrderBy(o => o.Description).ToListAsync();
            }
            else
            {
                var layoutIds = layout.ToList();
                // Builds one ? placeholder per layout id, so two ids give LayoutId IN (?,?), and
                // binds the ids as parameters. The negated flag is written into the SQL as the
                // text True or False. Unlike the other branch, this result is not ordered.
                return await _db.QueryAsync<Asset>($"SELECT * FROM Asset WHERE LayoutId IN ({string.Join(",", layoutIds.Select(x => "?"))}) AND (ShowInWorkRequest == 1 OR {!onlyShowInWorkRequest})", layoutIds.Cast<object>().ToArray());
            }
        }

        public async Task<Asset> GetByKey(string key)
        {
            // Yields null when no asset has this key.
            return await DbSet().Where(w => w.Key == key).FirstOrDefaultAsync();
        }
    }
}
