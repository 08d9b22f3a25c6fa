/*
 * Seeds a demo financial-capacity template: a root container holding one title line and five
 * mandatory single-price questions, each paired with a business item converted from it. The
 * container and its lines are persisted once. The tree links are then set from the lines'
 * Identifier values, read only after that first save, and a second Persist stores them.
 */
using AlneDex.Entities.Marketplace;
using AlneDex.Entities.Marketplace.TenderingSupport;
using DataSheet = AlneDex.Entities.Marketplace.DataSheet;
using Fenlalio.CommonLibrary.DBLoaderBase;

namespace AlneDex.DataBase.Loader
{
    public partial class AlneDexDBLoader : AlneDexDBLoaderBase
    {
        private void LoadFinantialCapacityTemplateDemo()
        {
            // Outlines starts empty, and lines are appended in the order they appear under the
            // root.
            BusinessItemOutlineContainer businessItemOutlineContainer = new BusinessItemOutlineContainer
            {
                Name = "Capacidade Financeira",
                Type = BusinessItemOutlineContainerTypeEnum.RootContainer,
                TemplateType = DataSheet.DataSheetTemplateTypeEnum.Finantial,
                Outlines = new Fenlalio.CommonLibrary.Entities.EntityList<BusinessItemOutline>()
            };

            // The root line carries only a title, with no question or business item, and becomes
            // the parent of the five question lines.
            BusinessItemOutline rootLine = new BusinessItemOutline { Title = "Capacidade Financeira" };
            businessItemOutlineContainer.Outlines.Add(rootLine);

            SinglePriceQuestion ceQuestion = new SinglePriceQuestion { Content = "Capacidade de Endividamento (CE)", IsMandatory = true };
            // The question's business item is built from the question itself, and both are then
            // held together by one outline line.
            BusinessItem ceBusinessItem = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(ceQuestion);
            BusinessItemOutline ceLine = new BusinessItemOutline { Question = ceQuestion, BusinessItem = ceBusinessItem };
            businessItemOutlineContainer.Outlines.Add(ceLine);

            SinglePriceQuestion afQuestion = new SinglePriceQuestion { Content = "Autonomia Financeira (AF)", IsMandatory = true };
            BusinessItem afBusinessItem = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(afQuestion);
            BusinessItemOutline afLine = new BusinessItemOutline { Question = afQuestion, BusinessItem = afBusinessItem };
            businessItemOutlineContainer.Outlines.Add(afLine);

            SinglePriceQuestion lgQuestion = new SinglePriceQuestion { Content = "Líquido Geral (LG)", IsMandatory = true };
            BusinessItem lgBusinessItem = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(lgQuestion);
            BusinessItemOutline lgLine = new BusinessItemOutline { Question = lgQuestion, BusinessItem = lgBusinessItem };
            businessItemOutlineContainer.Outlines.Add(lgLine);

            SinglePriceQuestion vnQuestion = new SinglePriceQuestion { Content = "Volume de Negócios (VN)", IsMandatory = true };
            BusinessItem vnBusinessItem = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(vnQuestion);
            BusinessItemOutline vnLine = new BusinessItemOutline { Question = vnQuestion, BusinessItem = vnBusinessItem };
            businessItemOutlineContainer.Outlines.Add(vnLine);

            SinglePriceQuestion rlQuestion = new SinglePriceQuestion { Content = "Resultado Líquido (RL)", IsMandatory = true };
            BusinessItem rlBusinessItem = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(rlQuestion);
            BusinessItemOutline rlLine = new BusinessItemOutline { Question = rlQuestion, BusinessItem = rlBusinessItem };
            businessItemOutlineContainer.Outlines.Add(rlLine);

            // The first save covers the container and all six lines. The link fields below are
            // filled from Identifier values read after this call.
            businessItemOutlineContainer.Persist();

            // The tree is stored as first-child and next-sibling links. The container points to
            // root and root points to CE. CE chains to AF, then LG, then VN, then RL, and each of
            // the five names root as its parent.
            businessItemOutlineContainer.FirstChildLine = rootLine.Identifier;
            rootLine.FirstChildLine = ceLine.Identifier;
            ceLine.SiblingLine = afLine.Identifier;
            ceLine.ParentLine = rootLine.Identifier;
            afLine.SiblingLine = lgLine.Identifier;
            afLine.ParentLine = rootLine.Identifier;
            lgLine.SiblingLine = vnLine.Identifier;
            lgLine.ParentLine = rootLine.Identifier;
            vnLine.SiblingLine = rlLine.Identifier;
            vnLine.ParentLine = rootLine.Identifier;
            // RL is the last sibling, so its SiblingLine is left unset.
            rlLine.ParentLine = rootLine.Identifier;

            // The second save stores the link fields set above.
            businessItemOutlineContainer.Persist();
        }
    }
}
