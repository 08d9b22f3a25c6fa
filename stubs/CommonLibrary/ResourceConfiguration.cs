// Stand-in for the framework's resource configuration files: reads the views, their include
// actions with the assemblies they name, and the procedure profile descriptions.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Fenlalio.CommonLibrary.ResourceConfiguration
{
    [XmlRoot("Resource")]
    public class Resource
    {
        public ResourceItemsElement ResourceItems { get; set; }

        public static Resource Deserialize(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (Resource)new XmlSerializer(typeof(Resource)).Deserialize(stream);
            }
        }
    }

    public class ResourceItemsElement
    {
        [XmlArrayItem("View")]
        public List<ViewElement> Views { get; set; }

        public ProcedureProfilesElement ProcedureProfiles { get; set; }
    }

    public class ViewElement
    {
        public ViewActionsElement Actions { get; set; }
    }

    public class ViewActionsElement
    {
        [XmlArrayItem("Action")]
        public List<ActionsElement> IncludeActions { get; set; }
    }

    public class ActionsElement
    {
        [XmlArrayItem("Queue")]
        public List<CreditQueueElement> CreditQueueBasedOnAssembly { get; set; }
    }

    public class CreditQueueElement
    {
        public AssemblyElement Assembly { get; set; }
    }

    public class AssemblyElement
    {
        [XmlAttribute]
        public string AssemblyName { get; set; }
    }

    public class ProcedureProfilesElement
    {
        [XmlElement("ProcedureProfile")]
        public List<ProcedureProfileElement> ProcedureProfile { get; set; }
    }

    public class ProcedureProfileElement
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Description { get; set; }
    }
}
