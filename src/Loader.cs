using AlneDex.DataBase.Loader;
using Vortal.CommonLibrary.BusinessTransactions;
using Vortal.CommonLibrary.Common;
using Vortal.CommonLibrary.DBLoaderBase;
using Vortal.CommonLibrary.Code.Common;

namespace AlneDex.DataBase.Loader
{
    class Loader
    {
        static void Main(string[] args)
        {
            // The using block makes sure the loader is disposed even when Execute throws.
            using (AlneDexDBLoader loader = new AlneDexDBLoader(CommonSettings.SystemUserCode, CommonSettings.SystemCompanyCode, System.Globalization.CultureInfo.CurrentCulture.Name))
            {
                // Runs the whole load with the system user, company and current culture.
                loader.Execute();
            }
        }
    }
}
