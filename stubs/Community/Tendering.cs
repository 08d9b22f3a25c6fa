// Stand-in for the community server's tendering service and its procedure profile catalogs,
// kept in the same database.
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDex.Entities.Community.Tendering;
using AlneDex.Services.Community.Contracts;
using AlneDex.Services.Community.Contracts.Tendering;
using Fenlalio.CommonLibrary.DBLoaderBase;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Community.Tendering
{
    public class PPCatalog : BaseEntity
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public List<long> MarketplaceIds { get; } = new List<long>();
    }
}

namespace AlneDex.Services.Community.Contracts.Tendering
{
    public class PPCatalogGetAllRequestMessage
    {
        public PPCatalogGetAllRequestMessage(AlneDexDBLoaderBase loader)
        {
        }
    }

    public class PPCatalogGetAllResponseMessage
    {
        public QueryResult<PPCatalog> QueryResult { get; set; }
    }

    public class CUDPPCatalogRequestMessage
    {
        public CUDPPCatalogRequestMessage(AlneDexDBLoaderBase loader)
        {
        }

        public List<PPCatalog> EntitiesToUpdate { get; set; }
    }

    public class PPCatalogCUDListDataContract
    {
        public List<PPCatalog> ExistingEntities { get; } = new List<PPCatalog>();
    }

    public class TenderingServiceClient : IDisposable
    {
        private static readonly EntityRepository<PPCatalog> catalogs = new EntityRepository<PPCatalog>();

        public PPCatalogGetAllResponseMessage PPCatalogGetAll(PPCatalogGetAllRequestMessage request)
        {
            var result = new QueryResult<PPCatalog>();
            result.Items.AddRange(catalogs.GetAll());
            return new PPCatalogGetAllResponseMessage { QueryResult = result };
        }

        /// <summary>Updates the catalogs held under the same name and adds the others.</summary>
        public void CUDPPCatalog(CUDPPCatalogRequestMessage request)
        {
            var held = catalogs.GetAll();
            foreach (var sent in request.EntitiesToUpdate)
            {
                var catalog = held.FirstOrDefault(c => c.Name == sent.Name);
                if (catalog == null)
                {
                    catalog = new PPCatalog { Name = sent.Name };
                    held.Add(catalog);
                }
                catalog.Label = sent.Label;
                catalog.MarketplaceIds.Clear();
                catalog.MarketplaceIds.AddRange(sent.MarketplaceIds);
                catalog.Persist();
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace AlneDex.Services.Community.Implementation.Tendering
{
    public static class TenderingServiceAdapter
    {
        public static EntityList<PPCatalog> Transform(QueryResult<PPCatalog> queryResult)
        {
            var catalogs = new EntityList<PPCatalog>();
            catalogs.AddRange(queryResult.Items);
            return catalogs;
        }

        public static PPCatalogCUDListDataContract Transform(EntityList<PPCatalog> catalogs)
        {
            var contract = new PPCatalogCUDListDataContract();
            contract.ExistingEntities.AddRange(catalogs);
            return contract;
        }
    }
}
