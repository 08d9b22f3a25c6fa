/*
 * Models questionnaires built from business items. A container holds a flat list of outlines that
 * point to each other by identifier. When the container is persisted, any outline without an
 * identifier gets a new one. Each question type carries a static QuestionBuyerRepository fixed to
 * one answer type. That repository turns a question into the BusinessItem a supplier answers,
 * copying the length and single-line settings only for open questions.
 */
using System;
using AlneDex.Entities.Marketplace.DataSheet;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.TenderingSupport
{
    public enum BusinessItemOutlineContainerTypeEnum
    {
        Template,
        RootContainer,
        Grid
    }

    /// <summary>
    /// A questionnaire: its outlines form a tree through the identifiers that FirstChildLine,
    /// SiblingLine and ParentLine name.
    /// </summary>
    public class BusinessItemOutlineContainer : BaseEntity
    {
        public string Name { get; set; }

        public BusinessItemOutlineContainerTypeEnum Type { get; set; }

        public DataSheetTemplateTypeEnum TemplateType { get; set; }

        /// <summary>
        /// May be null, in which case OnPersisting does nothing.
        /// </summary>
        public EntityList<BusinessItemOutline> Outlines { get; set; }

        public int TotalQuestions { get; set; }

        public int TotalIncompleteQuestions { get; set; }

        public int TotalReadyToSendQuestions { get; set; }

        public int TotalReadyToSubmitQuestions { get; set; }

        /// <summary>
        /// Holds an outline Identifier, in the same way as the links on BusinessItemOutline.
        /// </summary>
        public string FirstChildLine { get; set; }

        /// <summary>Each outline that has no identifier yet gets one.</summary>
        protected override void OnPersisting()
        {
            if (Outlines == null) return;
            foreach (var outline in Outlines)
            {
                // Existing identifiers are kept, so links that other outlines hold to them stay
                // valid across saves.
                if (string.IsNullOrEmpty(outline.Identifier)) outline.AssignIdentifier();
            }
        }
    }

    public class BusinessItemOutline
    {
        public string Identifier { get; set; }

        public string Title { get; set; }

        public Question Question { get; set; }

        public BusinessItem BusinessItem { get; set; }

        public string FirstChildLine { get; set; }

        public string SiblingLine { get; set; }

        public string ParentLine { get; set; }

        public void AssignIdentifier()
        {
            // Uses the 32-digit hex form of a new Guid, without hyphens.
            Identifier = Guid.NewGuid().ToString("N");
        }
    }

    public enum BusinessItemAnswerTypeEnum
    {
        Price,
        OpenText,
        Date
    }

    /// <summary>What a supplier answers for one question.</summary>
    public class BusinessItem
    {
        public string Content { get; set; }

        public bool IsMandatory { get; set; }

        public BusinessItemAnswerTypeEnum AnswerType { get; set; }

        /// <summary>
        /// Nullable and left null for price and date items; ConvertToBusinessItem fills this and
        /// SingleLineAnswer only from a SingleOpenQuestion.
        /// </summary>
        public int? AnswerMaxLength { get; set; }

        public bool? SingleLineAnswer { get; set; }
    }

    /// <summary>
    /// Abstract; each concrete type pairs with one answer type through its static BuyerRepository.
    /// </summary>
    public abstract class Question : BaseEntity
    {
        public string Content { get; set; }

        public bool IsMandatory { get; set; }
    }

    public class QuestionBuyerRepository<T> where T : Question
    {
        /// <summary>
        /// Fixed for each question class by its static BuyerRepository and copied into every
        /// BusinessItem it creates.
        /// </summary>
        private readonly BusinessItemAnswerTypeEnum answerType;

        public QuestionBuyerRepository(BusinessItemAnswerTypeEnum answerType)
        {
            this.answerType = answerType;
        }

        public BusinessItem ConvertToBusinessItem(T question)
        {
            // For example, a SingleDateQuestion converted through
            // SingleDateQuestion.BuyerRepository gives AnswerType Date, with AnswerMaxLength and
            // SingleLineAnswer left null.
            var businessItem = new BusinessItem { Content = question.Content, IsMandatory = question.IsMandatory, AnswerType = answerType };
            // The test is on the runtime type, so the open-question settings are copied whenever
            // the object is a SingleOpenQuestion, whichever repository converts it.
            var openQuestion = question as SingleOpenQuestion;
            if (openQuestion != null)
            {
                businessItem.AnswerMaxLength = openQuestion.AnswerMaxLength;
                businessItem.SingleLineAnswer = openQuestion.SingleLineAnswer;
            }
            return businessItem;
        }
    }

    public class SinglePriceQuestion : Question
    {
        public static readonly QuestionBuyerRepository<SinglePriceQuestion> BuyerRepository = new QuestionBuyerRepository<SinglePriceQuestion>(BusinessItemAnswerTypeEnum.Price);
    }

    public class SingleOpenQuestion : Question
    {
        public static readonly QuestionBuyerRepository<SingleOpenQuestion> BuyerRepository = new QuestionBuyerRepository<SingleOpenQuestion>(BusinessItemAnswerTypeEnum.OpenText);

        public int AnswerMaxLength { get; set; }

        public bool SingleLineAnswer { get; set; }
    }

    public class SingleDateQuestion : Question
    {
        public static readonly QuestionBuyerRepository<SingleDateQuestion> BuyerRepository = new QuestionBuyerRepository<SingleDateQuestion>(BusinessItemAnswerTypeEnum.Date);
    }
}
