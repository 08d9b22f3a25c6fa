/*
 * Maps a procedure profile's XML configuration onto objects through XmlSerializer: the profile's
 * attributes plus its Documents and Workflows arrays. Validate collects missing names and repeated
 * document names as text lines. DefaultLanguageStringValue turns the stored language code into a
 * culture name. Deserialize is the reader that the catalog code and MetaModel call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace AlneDex.ProcurementProcedureProfile.MetaModel
{
    public enum DocBelongsTo
    {
        Buyer,
        Supplier,
        Common
    }

    /// <summary>A procedure profile as its configuration file describes it.</summary>
    [XmlRoot("ProcedureProfile")]
    public class ProcedureProfile
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Label { get; set; }

        [XmlAttribute]
        public string MarketCode { get; set; }

        /// <summary>The language code with an underscore, such as PT_PT or EN.</summary>
        [XmlAttribute]
        public string DefaultLanguage { get; set; }

        [XmlAttribute]
        public bool DisplayInPublicSearch { get; set; }

        /// <summary>
        /// Read from a Documents element of Document items; stays an empty list rather than null
        /// when the file has none.
        /// </summary>
        [XmlArrayItem("Document")]
        public List<Document> Documents { get; set; } = new List<Document>();

        [XmlArrayItem("ApprovalWorkflow")]
        public List<ApprovalWorkflow> Workflows { get; set; } = new List<ApprovalWorkflow>();

        /// <summary>The culture name of the default language: pt-PT for PT_PT, en for EN.</summary>
        public string DefaultLanguageStringValue()
        {
            // DefaultLanguage must be set, because Split on null throws. For example, pt_br gives
            // pt-BR and EN gives en; with more than one underscore, only the first two parts are
            // used.
            var parts = DefaultLanguage.Split('_');
            return parts.Length > 1 ? parts[0].ToLowerInvariant() + "-" + parts[1].ToUpperInvariant() : parts[0].ToLowerInvariant();
        }

        /// <summary>The profile's errors, one a line; empty when it is valid.</summary>
        public StringBuilder Validate()
        {
            var errors = new StringBuilder();
            if (string.IsNullOrEmpty(Name)) errors.AppendLine("The procedure profile has no Name.");
            // Documents with no UniqueName are reported by Label, and only the named ones are
            // checked for repeats below.
            foreach (var document in Documents.Where(d => string.IsNullOrEmpty(d.UniqueName)))
                errors.AppendLine(string.Format("The document '{0}' has no UniqueName.", document.Label));
            foreach (var workflow in Workflows.Where(w => string.IsNullOrEmpty(w.UniqueName)))
                errors.AppendLine(string.Format("The workflow '{0}' has no UniqueName.", workflow.Label));
            // For example, two documents named A give one line saying that A appears 2 times;
            // workflow names are not checked for repeats.
            foreach (var name in Documents.Where(d => !string.IsNullOrEmpty(d.UniqueName)).GroupBy(d => d.UniqueName).Where(g => g.Count() > 1))
                errors.AppendLine(string.Format("The document UniqueName '{0}' appears {1} times.", name.Key, name.Count()));
            return errors;
        }
    }

    public class Document
    {
        [XmlAttribute]
        public string UniqueName { get; set; }

        [XmlAttribute]
        public string Label { get; set; }

        [XmlAttribute]
        public DocBelongsTo BelongsTo { get; set; }
    }

    public class ApprovalWorkflow
    {
        [XmlAttribute]
        public string UniqueName { get; set; }

        [XmlAttribute]
        public string Label { get; set; }

        [XmlAttribute]
        public string HookType { get; set; }

        public SkeletonList SkeletonList { get; set; }
    }

    public class SkeletonList
    {
        [XmlAttribute]
        public bool AllowFreeSkeleton { get; set; }
    }

    public static class ProcurementProcedureProfileConfiguration
    {
        public static ProcedureProfile Deserialize(Stream stream)
        {
            // Throws InvalidOperationException when the stream is not well formed or its root is
            // not ProcedureProfile; the stream is not closed here.
            return (ProcedureProfile)new XmlSerializer(typeof(ProcedureProfile)).Deserialize(stream);
        }
    }
}
