/*
 * Entry point that creates an AlneDexDBLoader from the system user and company codes and the
 * current culture name, runs Execute once, then disposes it.
 */
using AlneDex.DataBase.Loader;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.DBLoaderBase;

namespace AlneDex.DataBase.Loader
{
    class Loader
    {
        static void Main(string[] args)
        {
            using (AlneDexDBLoader loader = new AlneDexDBLoader(CommonSettings.SystemUserCode, CommonSettings.SystemCompanyCode, System.Globalization.CultureInfo.CurrentCulture.Name))
            {
                loader.Execute();
            }
        }
    }
}
