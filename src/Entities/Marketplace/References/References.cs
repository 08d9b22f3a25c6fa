/*
 * Keeps references to companies and users by code. Each is reached through a static repository
 * whose lookup returns the first stored entity with a matching code.
 */
using System.Linq;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.References
{
    public class CompanyRefGenerated : BaseEntity
    {
        public static readonly CompanyRefRepository Repository = new CompanyRefRepository();

        public string Code { get; set; }

        public class CompanyRefRepository : EntityRepository<CompanyRef>
        {
            /// <summary>The company of that code, or null.</summary>
            public CompanyRef GetCompanyRefByCode(string code)
            {
                // Reads every stored company; if codes repeat, the first one GetAll yields is
                // returned.
                return GetAll().FirstOrDefault(c => c.Code == code);
            }
        }
    }

    public class CompanyRef : CompanyRefGenerated
    {
    }

    public class UserRefGenerated : BaseEntity
    {
        public static readonly UserRefRepository Repository = new UserRefRepository();

        public string Code { get; set; }

        public string DisplayName { get; set; }

        public class UserRefRepository : EntityRepository<UserRef>
        {
            /// <summary>The user of that code, or null.</summary>
            public UserRef GetUserRefByCode(string code)
            {
                // Same lookup for users: a full scan, with the first match winning.
                return GetAll().FirstOrDefault(u => u.Code == code);
            }
        }
    }

    public class UserRef : UserRefGenerated
    {
    }
}
