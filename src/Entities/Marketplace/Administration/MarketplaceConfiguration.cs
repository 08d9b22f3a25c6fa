/*
 * Stores marketplace configurations by code; the nested repository, reached through the static
 * Repository, returns the configurations whose Code is among the codes given.
 */
using System.Linq;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Utils;

namespace AlneDex.Entities.Marketplace.Administration
{
    /// <summary>The configuration of a marketplace, owned by the platform's administration.</summary>
    public class MarketplaceConfigurationGenerated : BaseEntity
    {
        public static readonly MarketplaceConfigurationRepository Repository = new MarketplaceConfigurationRepository();

        public string Code { get; set; }

        public class MarketplaceConfigurationRepository : EntityRepository<MarketplaceConfigurationGenerated>
        {
            public EntityList<MarketplaceConfigurationGenerated> GetConfigurationsByCodes(StringListDataRecord codes)
            {
                var configurations = new EntityList<MarketplaceConfigurationGenerated>();
                // Scans every stored configuration and keeps each one whose Code the list
                // contains, in the order GetAll yields them.
                configurations.AddRange(GetAll().Where(c => codes.Contains(c.Code)));
                return configurations;
            }
        }
    }
}
