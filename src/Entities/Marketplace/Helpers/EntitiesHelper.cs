using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.Helpers
{
    /// <summary>A translated text of the platform, one for each key and culture.</summary>
    public class Sentence : BaseEntity
    {
        public string Key { get; set; }

        public string Culture { get; set; }

        public string Text { get; set; }
    }

    public static class EntitiesHelper
    {
        /// <summary>Inserts or updates each text for the culture.</summary>
        public static void PersistSentences(string name, string scope, CultureInfo culture, Dictionary<string, string> sentences, BusinessTransaction context)
        {
            Persist(culture, sentences, true);
        }

        /// <summary>Stores each text for the culture only where its key has none yet.</summary>
        public static void PersistSentencesEN(string name, string scope, CultureInfo culture, Dictionary<string, string> sentences, BusinessTransaction context)
        {
            Persist(culture, sentences, false);
        }

        private static void Persist(CultureInfo culture, Dictionary<string, string> sentences, bool replace)
        {
            var stored = new EntityRepository<Sentence>().GetAll().Where(s => s.Culture == culture.Name).ToList();
            foreach (var sentence in sentences)
            {
                var current = stored.FirstOrDefault(s => s.Key == sentence.Key);
                if (current != null && !replace) continue;
                current = current ?? new Sentence { Key = sentence.Key, Culture = culture.Name };
                current.Text = sentence.Value;
                current.Persist();
            }
        }
    }
}
