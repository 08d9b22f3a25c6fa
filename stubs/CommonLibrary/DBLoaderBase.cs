// Stand-in for the framework's database loader base class: opens the entity store and runs
// the loads that the app settings switch on, within the loader's business transaction.
using System;
using System.Configuration;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities;

namespace Fenlalio.CommonLibrary.DBLoaderBase
{
    public abstract class AlneDexDBLoaderBase : IDisposable
    {
        private readonly string responsibleUser;
        private readonly string loggedCompanyCode;

        protected AlneDexDBLoaderBase(string responsibleUser, string loggedCompanyCode, string cultureCode)
        {
            this.responsibleUser = responsibleUser;
            this.loggedCompanyCode = loggedCompanyCode;
        }

        /// <summary>The transaction the loads run in; the current context while Execute runs.</summary>
        public BusinessTransaction Context { get; private set; }

        public abstract void LoadStaticData();

        public abstract void LoadTestData();

        public abstract void LoadEvolutiveData();

        public void Execute()
        {
            EntityStore.Open();
            Context = new BusinessTransaction("DBLoader",
                new ApplicationInfo { ClientApplicationName = CommonSettings.ApplicationName, ClientApplicationDateTime = DateTime.UtcNow },
                new SessionInfo { ResponsibleUser = responsibleUser, LoggedCompanyCode = loggedCompanyCode },
                new ProcessInfo()) { Console = Console.Out };
            if (IsSwitchedOn("LoadStaticData")) LoadStaticData();
            if (IsSwitchedOn("LoadTestData")) LoadTestData();
            if (IsSwitchedOn("LoadEvolutiveData")) LoadEvolutiveData();
        }

        public void Dispose()
        {
            if (Context != null) Context.Dispose();
            EntityStore.Close();
        }

        private static bool IsSwitchedOn(string settingName)
        {
            return string.Equals(ConfigurationManager.AppSettings[settingName], "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
