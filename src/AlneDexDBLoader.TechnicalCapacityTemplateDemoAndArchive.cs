/*
 * Builds a demo data-sheet template and stores disk files in the archive, as part of the partial
 * loader class. LoadTechnicalCapacityTemplateDemo builds a grid container holding one title
 * outline and a run of question outlines. Each question outline is paired with a business item
 * made by its question type's BuyerRepository. It persists the container, links the outlines into
 * a tree through their Identifier values, and persists again. The archive helpers each read a
 * whole file, pass the bytes to a new ClientArchive, and report the byte count and the id the
 * archive returns.
 */
using AlneDex.Archive.Client;
using AlneDex.Entities.Marketplace.TenderingSupport;
using AlneDex.ProcurementProcedureProfile.MetaModel;
using Fenlalio.CommonLibrary.Entities;
using System;
using System.IO;
using Fenlalio.CommonLibrary.DBLoaderBase;
using AlneDex.Entities.Marketplace;
using AlneDex.Entities.Marketplace.DataSheet;

namespace AlneDex.DataBase.Loader
{
    public partial class AlneDexDBLoader : AlneDexDBLoaderBase
    {
        /// <summary>
        /// Work happens in two passes. First every outline is created and added to Outlines, then
        /// the container is persisted. Only after that does the method read each outline's
        /// Identifier to set the tree links, and the second Persist saves those links. Moving the
        /// linking above the first Persist would make it read Identifier before that call.
        /// </summary>
        private void LoadTechnicalCapacityTemplateDemo() {
            BusinessItemOutlineContainer outlineContainer = new BusinessItemOutlineContainer();
            outlineContainer.Name = "Capacidade Técnica";
            outlineContainer.Type = BusinessItemOutlineContainerTypeEnum.Grid;
            outlineContainer.TemplateType = DataSheetTemplateTypeEnum.CapacidadeTécnica;
            outlineContainer.Outlines = new EntityList<BusinessItemOutline>();
            // The title outline has only a Title and no Question or BusinessItem. It acts as the
            // single parent: every question outline later gets ParentLine set to its Identifier.
            BusinessItemOutline outline = new BusinessItemOutline();
            outline.Title = "Capacidade Técnica";
            outlineContainer.Outlines.Add(outline);

            // Every question follows the same steps: configure it, convert it with the
            // BuyerRepository of its own type, wrap question and business item in an outline, and
            // add that outline. The Add order here matches the sibling chain built further down.
            SingleOpenQuestion question01 = new SingleOpenQuestion();
            question01.Content = "Número de contratos de valor superior a 50.000 €";
            question01.IsMandatory = true;
            // All open questions use the same 200-character limit.
            question01.AnswerMaxLength = 200;
            question01.SingleLineAnswer = true;
            BusinessItem businessItem01 = SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(question01);
            BusinessItemOutline outline01 = new BusinessItemOutline();
            outline01.Question = question01;
            outline01.BusinessItem = businessItem01;
            outlineContainer.Outlines.Add(outline01);

            SingleOpenQuestion question02 = new SingleOpenQuestion();
            question02.Content = "Entidade";
            question02.IsMandatory = true;
            question02.AnswerMaxLength = 200;
            question02.SingleLineAnswer = true;
            BusinessItem businessItem02 = SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(question02);
            BusinessItemOutline outline02 = new BusinessItemOutline();
            outline02.Question = question02;
            outline02.BusinessItem = businessItem02;
            outlineContainer.Outlines.Add(outline02);

            SingleOpenQuestion question03 = new SingleOpenQuestion();
            question03.Content = "Serviço";
            question03.IsMandatory = true;
            question03.AnswerMaxLength = 200;
            question03.SingleLineAnswer = true;
            BusinessItem businessItem03 = SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(question03);
            BusinessItemOutline outline03 = new BusinessItemOutline();
            outline03.Question = question03;
            outline03.BusinessItem = businessItem03;
            outlineContainer.Outlines.Add(outline03);

            SingleOpenQuestion question04 = new SingleOpenQuestion();
            question04.Content = "Descrição do serviço";
            question04.IsMandatory = true;
            question04.AnswerMaxLength = 200;
            // This is the only open question with SingleLineAnswer false, so it is the one not
            // limited to a single line.
            question04.SingleLineAnswer = false;
            BusinessItem businessItem04 = SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(question04);
            BusinessItemOutline outline04 = new BusinessItemOutline();
            outline04.Question = question04;
            outline04.BusinessItem = businessItem04;
            outlineContainer.Outlines.Add(outline04);

            SingleDateQuestion question05 = new SingleDateQuestion();
            question05.Content = "Data início";
            question05.IsMandatory = true;
            BusinessItem businessItem05 = SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(question05);
            BusinessItemOutline outline05 = new BusinessItemOutline();
            outline05.Question = question05;
            outline05.BusinessItem = businessItem05;
            outlineContainer.Outlines.Add(outline05);

            SingleDateQuestion question06 = new SingleDateQuestion();
            question06.Content = "Data fim (se aplicável)";
            // Of the two date questions, this is the only one left optional.
            question06.IsMandatory = false;
            BusinessItem businessItem06 = SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(question06);
            BusinessItemOutline outline06 = new BusinessItemOutline();
            outline06.Question = question06;
            outline06.BusinessItem = businessItem06;
            outlineContainer.Outlines.Add(outline06);

            // This is the only question that never sets IsMandatory, so it keeps whatever value
            // the type starts with. Questions 13 and 14 set it to true.
            SinglePriceQuestion question07 = new SinglePriceQuestion();
            question07.Content = "Valor";
            BusinessItem businessItem07 = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(question07);
            BusinessItemOutline outline07 = new BusinessItemOutline();
            outline07.Question = question07;
            outline07.BusinessItem = businessItem07;
            outlineContainer.Outlines.Add(outline07);

            SingleOpenQuestion question08 = new SingleOpenQuestion();
            question08.Content = "Nome pessoa de contacto";
            question08.IsMandatory = false;
            question08.AnswerMaxLength = 200;
            question08.SingleLineAnswer = true;
            BusinessItem businessItem08 = SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(question08);
            BusinessItemOutline outline08 = new BusinessItemOutline();
            outline08.Question = question08;
            outline08.BusinessItem = businessItem08;
            outlineContainer.Outlines.Add(outline08);

            SingleOpenQuestion question09 = new SingleOpenQuestion();
            question09.Content = "Número de contacto";
            question09.IsMandatory = false;
            question09.AnswerMaxLength = 200;
            question09.SingleLineAnswer = true;
            BusinessItem businessItem09 = SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(question09);
            BusinessItemOutline outline09 = new BusinessItemOutline();
            outline09.Question = question09;
            outline09.BusinessItem = businessItem09;
            outlineContainer.Outlines.Add(outline09);
           
            SingleOpenQuestion question10 = new SingleOpenQuestion();
            question10.Content = "Número máximo de trabalhadores efectivos em 2010";
            question10.IsMandatory = true;
            question10.AnswerMaxLength = 200;
            question10.SingleLineAnswer = true;
            BusinessItem businessItem10 = SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(question10);
            BusinessItemOutline outline10 = new BusinessItemOutline();
            outline10.Question = question10;
            outline10.BusinessItem = businessItem10;
            outlineContainer.Outlines.Add(outline10);

            // The variable numbering jumps from 10 to 13. The sibling chain links outline10
            // straight to outline13, so the gap leaves no missing link.
            SinglePriceQuestion question13 = new SinglePriceQuestion();
            question13.Content = "Investimento em formação de supervisores";
            question13.IsMandatory = true;
            BusinessItem businessItem13 = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(question13);
            BusinessItemOutline outline13 = new BusinessItemOutline();
            outline13.Question = question13;
            outline13.BusinessItem = businessItem13;
            outlineContainer.Outlines.Add(outline13);

            SinglePriceQuestion question14 = new SinglePriceQuestion();
            question14.Content = "Investimento em formação específica na área de higiene";
            question14.IsMandatory = true;
            BusinessItem businessItem14 = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(question14);
            BusinessItemOutline outline14 = new BusinessItemOutline();
            outline14.Question = question14;
            outline14.BusinessItem = businessItem14;
            outlineContainer.Outlines.Add(outline14);

            // The first save comes before any Identifier is read for the links below.
            outlineContainer.Persist();
            // The tree uses first-child and next-sibling links. The container points to the title
            // outline, the title outline points to its first question, and each question names the
            // next with SiblingLine and the parent with ParentLine. For example, outline01 points
            // to outline02 and to outline.
            outlineContainer.FirstChildLine = outline.Identifier;

            outline.FirstChildLine = outline01.Identifier;
            outline01.SiblingLine = outline02.Identifier;
            outline01.ParentLine = outline.Identifier;
            outline02.SiblingLine = outline03.Identifier;
            outline02.ParentLine = outline.Identifier;
            outline03.SiblingLine = outline04.Identifier;
            outline03.ParentLine = outline.Identifier;
            outline04.SiblingLine = outline05.Identifier;
            outline04.ParentLine = outline.Identifier;
            outline05.SiblingLine = outline06.Identifier;
            outline05.ParentLine = outline.Identifier;
            outline06.SiblingLine = outline07.Identifier;
            outline06.ParentLine = outline.Identifier;
            outline07.SiblingLine = outline08.Identifier;
            outline07.ParentLine = outline.Identifier;
            outline08.SiblingLine = outline09.Identifier;
            outline08.ParentLine = outline.Identifier;
            outline09.SiblingLine = outline10.Identifier;
            outline09.ParentLine = outline.Identifier;
            outline10.SiblingLine = outline13.Identifier;
            outline10.ParentLine = outline.Identifier;
            outline13.SiblingLine = outline14.Identifier;
            outline13.ParentLine = outline.Identifier;
            // outline14 is last, so it gets ParentLine but no SiblingLine, which ends the chain.
            // To add a question, create it above, add it to Outlines, and splice it into this
            // chain by setting the SiblingLine of the question before it.
            outline14.ParentLine = outline.Identifier;

            // This second save stores the parent, child and sibling links set after the first one.
            outlineContainer.Persist();
        }

        /// <summary>
        /// Reads the whole file into memory and hands the bytes to the archive, so memory use grows
        /// with file size. fileSize is the byte count, for example 2048 for a 2 KB file. fileId
        /// is the id the archive returns for the stored file.
        /// </summary>
        private void StoreFileInArchive(string fileName, string filePath, out string fileId, out long fileSize)
        {
            // The read happens before the archive client is created. If File.ReadAllBytes throws,
            // for example on a missing file, nothing is stored and the exception reaches the
            // caller with neither out value assigned.
            byte[] documentFileStreamBuffer = File.ReadAllBytes(filePath);
            ClientArchive client = new ClientArchive();

            // LongLength gives the size as a long, matching the fileSize type.
            fileSize = documentFileStreamBuffer.LongLength;
            fileId = client.StoreFileFromByteArr(fileName, documentFileStreamBuffer);
        }

        /// <summary>
        /// Works like StoreFileInArchive but calls StorePublicFileFromByteArr. It also hands the
        /// bytes read back through documentFileStreamBuffer, so a caller that needs the content can
        /// skip a second disk read. The buffer is assigned before the archive call, so it is set
        /// even if that call throws.
        /// </summary>
        private void StorePublicFileInArchive(string fileName, string filePath, out string fileId, out long fileSize, out byte[] documentFileStreamBuffer)
        {
            documentFileStreamBuffer = File.ReadAllBytes(filePath);
            ClientArchive client = new ClientArchive();

            fileSize = documentFileStreamBuffer.LongLength;
            fileId = client.StorePublicFileFromByteArr(fileName, documentFileStreamBuffer);
        }

        /// <summary>
        /// Overload for callers that only need the id and size. The buffer is discarded.
        /// </summary>
        private void StorePublicFileInArchive(string fileName, string filePath, out string fileId, out long fileSize)
        {

            // The discard out _ accepts the buffer from the five-argument overload and drops it.
            // The file is still read fully into memory, as in that overload.
            StorePublicFileInArchive(fileName,filePath,out fileId,out fileSize,out _);
        }
    }
}
