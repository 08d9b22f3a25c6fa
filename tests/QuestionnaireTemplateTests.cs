/*
 * Tests questionnaire templates stored as BusinessItemOutlineContainer. Each container keeps a
 * flat Outlines list that is linked into a tree by string identifiers in FirstChildLine,
 * SiblingLine and ParentLine. Walk follows these links depth-first from the container and checks
 * each ParentLine on the way. The tests compare the walk with the list to prove that the tree
 * reaches every outline exactly once. They also check that each question is mirrored onto its
 * BusinessItem, and that a container persisted, linked and persisted again is stored as one row.
 */
using System.Collections.Generic;
using System.Linq;
using AlneDex.Entities.Marketplace.DataSheet;
using AlneDex.Entities.Marketplace.TenderingSupport;
using Fenlalio.CommonLibrary.Entities;
using Xunit;

namespace AlneDex.DataBase.Loader.Tests
{
    public class QuestionnaireTemplateTests
    {
        [Fact]
        public void StaticLoadStoresFourTemplatesWithIntactTrees()
        {
            using (var run = new LoaderRun())
            {
                run.RunWell();
                var containers = LoaderRun.Stored<BusinessItemOutlineContainer>();

                // This order fixes the indexes used below: containers[0] is the financial Full
                // Template and containers[2] is the financial RootContainer.
                Assert.Equal(
                    new[]
                    {
                        "Capacidade Financeira Full Template FinancialType",
                        "Capacidade Técnica Full Template LineList",
                        "Capacidade Financeira RootContainer Finantial",
                        "Capacidade Técnica Grid CapacidadeTécnica"
                    },
                    containers.Select(c => c.Name + " " + c.Type + " " + c.TemplateType));
                foreach (var container in containers)
                {
                    var walked = Walk(container);
                    // Equal counts together with no duplicates mean every outline is reached
                    // exactly once, with none orphaned and none reached twice.
                    Assert.Equal(container.Outlines.Count, walked.Count);
                    Assert.Equal(walked.Count, walked.Distinct().Count());
                    var identifiers = container.Outlines.Select(o => o.Identifier).ToList();
                    foreach (var outline in container.Outlines)
                    {
                        // Every link that is set must name an outline inside the same container.
                        foreach (var link in new[] { outline.FirstChildLine, outline.SiblingLine, outline.ParentLine }.Where(l => l != null))
                            Assert.Contains(link, identifiers);
                        if (outline.Question == null) continue;
                        // The BusinessItem copies the question's content, mandatory flag and
                        // answer type, and for open questions also the length and single-line
                        // settings.
                        Assert.Equal(outline.Question.Content, outline.BusinessItem.Content);
                        Assert.Equal(outline.Question.IsMandatory, outline.BusinessItem.IsMandatory);
                        Assert.Equal(AnswerType(outline.Question), outline.BusinessItem.AnswerType);
                        var open = outline.Question as SingleOpenQuestion;
                        if (open != null)
                        {
                            Assert.Equal(open.AnswerMaxLength, outline.BusinessItem.AnswerMaxLength);
                            Assert.Equal(open.SingleLineAnswer, outline.BusinessItem.SingleLineAnswer);
                        }
                    }
                }
                // Preorder of the RootContainer: section outlines show their Title and question
                // outlines fall back to the question text.
                Assert.Equal(
                    new[] { "Capacidade Financeira", "Capacidade de Endividamento (CE)", "Autonomia Financeira (AF)", "Líquido Geral (LG)", "Volume de Negócios (VN)", "Resultado Líquido (RL)" },
                    Walk(containers[2]).Select(o => o.Title ?? o.Question.Content));
                var financialQuestionIds = containers[0].Outlines.Where(o => o.Question != null).Select(o => o.Question.Id).ToList();
                // Dropping zeros and duplicates must keep the full count. With five questions, one
                // id of 0 would leave at most four and fail.
                Assert.Equal(financialQuestionIds.Count, financialQuestionIds.Where(id => id != 0).Distinct().Count());
                // Any question whose text starts with "Data " must have been built as a date
                // question.
                Assert.All(containers.SelectMany(c => c.Outlines).Where(o => o.Question != null && o.Question.Content.StartsWith("Data ")),
                           o => Assert.IsType<SingleDateQuestion>(o.Question));
            }
        }

        [Fact]
        public void ContainerPersistedLinkedAndPersistedAgainIsStoredOnce()
        {
            using (new LoaderRun())
            {
                var parent = new BusinessItemOutline { Title = "Parent" };
                var child = new BusinessItemOutline { Title = "Child" };
                var container = new BusinessItemOutlineContainer { Name = "Demo", Outlines = new EntityList<BusinessItemOutline> { parent, child } };
                // The links are set only after this first Persist, using the Identifier values the
                // outlines have at that point.
                container.Persist();
                container.FirstChildLine = parent.Identifier;
                parent.FirstChildLine = child.Identifier;
                child.ParentLine = parent.Identifier;
                container.Persist();

                // A single stored row with the same Id shows that the second Persist updated the
                // container instead of adding another one.
                var stored = Assert.Single(LoaderRun.Stored<BusinessItemOutlineContainer>());
                Assert.Equal(container.Id, stored.Id);
                Assert.Equal(new[] { "Parent", "Child" }, Walk(stored).Select(o => o.Title));
                Assert.Equal(stored.Outlines[0].Identifier, stored.Outlines[1].ParentLine);
            }
        }

        /// <summary>The outlines reached from the container, each before its children, children in sibling order.</summary>
        private static List<BusinessItemOutline> Walk(BusinessItemOutlineContainer container)
        {
            var walked = new List<BusinessItemOutline>();
            // Starting with no parent means top-level outlines must have a null ParentLine.
            Walk(container, container.FirstChildLine, null, walked);
            return walked;
        }

        private static void Walk(BusinessItemOutlineContainer container, string identifier, BusinessItemOutline parent, List<BusinessItemOutline> walked)
        {
            // The count bound stops a link cycle from looping forever. With two outlines where B's
            // SiblingLine points back to A, the walk goes A, B, A, reaches 3 > 2 and ends, and the
            // caller's count check then fails.
            while (identifier != null && walked.Count <= container.Outlines.Count)
            {
                // Fails if the identifier matches no outline or more than one.
                var outline = Assert.Single(container.Outlines, o => o.Identifier == identifier);
                Assert.Equal(parent?.Identifier, outline.ParentLine);
                walked.Add(outline);
                Walk(container, outline.FirstChildLine, outline, walked);
                // The next sibling is taken only after the whole subtree of this outline is
                // walked, which gives preorder.
                identifier = outline.SiblingLine;
            }
        }

        private static BusinessItemAnswerTypeEnum AnswerType(Question question)
        {
            // A price question maps to Price, another open question to OpenText, and anything else
            // to Date.
            if (question is SinglePriceQuestion) return BusinessItemAnswerTypeEnum.Price;
            return question is SingleOpenQuestion ? BusinessItemAnswerTypeEnum.OpenText : BusinessItemAnswerTypeEnum.Date;
        }
    }
}
