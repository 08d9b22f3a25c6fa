/*
 * Describes a payment's status as stored entities. PaymentStatus holds the paid document's id and
 * date, its references to other documents with their financial account, and a Status with a code,
 * description and effective time. DocumentReference and Status each have their own repository.
 */
using System;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.Fenlalioconnect
{
    public class DocumentReference : BaseEntity
    {
        public static readonly EntityRepository<DocumentReference> Repository = new EntityRepository<DocumentReference>();

        public string DocumentID { get; set; }

        public string AlternateDocumentID { get; set; }

        public string FinancialAccount { get; set; }
    }

    public class Status : BaseEntity
    {
        public static readonly EntityRepository<Status> Repository = new EntityRepository<Status>();

        public string Code { get; set; }

        public string Description { get; set; }

        public DateTime EffectiveDateTime { get; set; }
    }

    public class PaymentStatus : BaseEntity
    {
        public string DocumentID { get; set; }

        public DateTime DocumentDateTime { get; set; }

        /// <summary>
        /// Get-only and created empty, so references are added to this list rather than replacing
        /// it.
        /// </summary>
        public EntityList<DocumentReference> DocumentReferences { get; } = new EntityList<DocumentReference>();

        public Status Status { get; set; }
    }
}
