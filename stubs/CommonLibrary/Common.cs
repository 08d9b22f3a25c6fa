// Stand-in for the framework's settings, collections and XML file helpers.
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Fenlalio.CommonLibrary.Common
{
    public static class CommonSettings
    {
        public static string ApplicationName
        {
            get { return ConfigurationManager.AppSettings["ApplicationName"]; }
        }

        public static string SystemUserCode
        {
            get { return ConfigurationManager.AppSettings["SystemUserCode"]; }
        }

        public static string SystemCompanyCode
        {
            get { return ConfigurationManager.AppSettings["SystemCompanyCode"]; }
        }
    }
}

namespace Fenlalio.CommonLibrary.Common.SpecificFileTypes
{
    public static class XmlHelper
    {
        /// <summary>Loads the file; false, with no document, when it is missing or malformed.</summary>
        public static bool LoadXmlFile(string path, out XmlDocument document)
        {
            document = new XmlDocument();
            try
            {
                document.Load(path);
                return true;
            }
            catch (System.Exception)
            {
                document = null;
                return false;
            }
        }
    }
}

namespace Fenlalio.CommonLibrary.Collections
{
    public class CustomList<T> : List<T>
    {
    }

    public static class CollectionExtensions
    {
        /// <summary>Adds the item only when the collection does not hold it yet.</summary>
        public static void AddIfNew<T>(this ICollection<T> collection, T item)
        {
            if (!collection.Contains(item)) collection.Add(item);
        }
    }
}

namespace Fenlalio.CommonLibrary.Utils
{
    public class StringListDataRecord : List<string>
    {
    }
}
