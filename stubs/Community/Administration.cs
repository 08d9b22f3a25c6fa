// Stand-in for the community server's administration service: answers from the markets
// stored in the same database.
using System;
using System.Collections.Generic;
using System.Linq;
using Fenlalio.CommonLibrary.DBLoaderBase;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Services.Community.Contracts
{
    public class QueryResult<T>
    {
        public List<T> Items { get; set; } = new List<T>();
    }
}

namespace AlneDex.Services.Community.Contracts.Administration
{
    /// <summary>A market of the community; only active ones are answered.</summary>
    public class Market : BaseEntity
    {
        public string MarketCode { get; set; }

        public bool Active { get; set; }
    }

    public class MarketGetActiveMarketsRequestMessage
    {
        public MarketGetActiveMarketsRequestMessage(AlneDexDBLoaderBase loader)
        {
        }
    }

    public class MarketGetActiveMarketsResponseMessage
    {
        public QueryResult<Market> QueryResult { get; set; }
    }

    public class AdministrationServiceClient : IDisposable
    {
        public MarketGetActiveMarketsResponseMessage MarketGetActiveMarkets(MarketGetActiveMarketsRequestMessage request)
        {
            var result = new QueryResult<Market>();
            result.Items.AddRange(new EntityRepository<Market>().GetAll().Where(m => m.Active));
            return new MarketGetActiveMarketsResponseMessage { QueryResult = result };
        }

        public void Dispose()
        {
        }
    }
}
