/*
 * Builds one questionnaire template and saves it: a LineList-typed BusinessItemOutlineContainer
 * holding 59 outline lines arranged as a tree. First, every line is created and added to the
 * container's flat Outlines list in depth-first order. Thirteen lines carry only a Title and act
 * as headings. The other 46 each wrap a question together with the BusinessItem that the question
 * type's BuyerRepository returns from ConvertToBusinessItem. The container is then persisted, the
 * tree shape is written as Identifier references in FirstChildLine, SiblingLine and ParentLine,
 * and a second Persist stores those links.
 */
using System;
using Fenlalio.CommonLibrary.DBLoaderBase;
using AlneDex.Entities.Marketplace;
using AlneDex.Services.Community.Contracts;
using Marketplace = AlneDex.Entities.Marketplace;


namespace AlneDex.DataBase.Loader
{
    public partial class AlneDexDBLoader : AlneDexDBLoaderBase
    {
        /// <summary>
        /// Runs in two phases: first build and add every line, then save, link by identifiers, and
        /// save again. Each call creates brand-new objects, and nothing here looks for an existing
        /// template with the same Name, so calling it twice builds two separate containers. Nothing
        /// in this method derives the links from the Outlines order. Adding a line therefore means
        /// three edits: create it, add it to Outlines, and wire it into a parent and a sibling
        /// chain after the first Persist.
        /// </summary>
        private void LoadTechnicalCapacityTemplate()
        {
            // Persist is called only on this container. The outline objects are never saved one by
            // one in this method, so every line below must be added to tcTemplate.Outlines to be
            // part of what the two Persist calls receive.
            Marketplace.TenderingSupport.BusinessItemOutlineContainer tcTemplate = new Marketplace.TenderingSupport.BusinessItemOutlineContainer();
            tcTemplate.Name = "Capacidade Técnica Full";
            // Two separate enums are set here. Type marks the container itself as a template,
            // while TemplateType selects the DataSheet LineList kind. Changing one does not change
            // the other.
            tcTemplate.Type = Marketplace.TenderingSupport.BusinessItemOutlineContainerTypeEnum.Template;
            tcTemplate.TemplateType = Marketplace.DataSheet.DataSheetTemplateTypeEnum.LineList;
            // The list must exist before the first Add below. Every line of the template, headings
            // and questions alike, goes into this single flat list. Nesting is expressed only by
            // the link fields set after the first Persist, not by nested lists.
            tcTemplate.Outlines = new Fenlalio.CommonLibrary.Entities.EntityList<Marketplace.TenderingSupport.BusinessItemOutline>();

            // First top-level heading. It has a Title and no Question or BusinessItem. After the
            // first save it becomes the container's FirstChildLine, and hrManagement becomes its
            // only sibling. Its children are numOfContracts and biggestContracts.
            Marketplace.TenderingSupport.BusinessItemOutline serviceSimilarityExperience = new Marketplace.TenderingSupport.BusinessItemOutline();
            serviceSimilarityExperience.Title = "Experiência na Prestação de Serviços Similares";
            tcTemplate.Outlines.Add(serviceSimilarityExperience);

            // Sub-heading with exactly one child, the open question added just below. That
            // question gets a ParentLine pointing here but no SiblingLine, so it is the whole
            // child chain of this heading.
            Marketplace.TenderingSupport.BusinessItemOutline numOfContracts = new Marketplace.TenderingSupport.BusinessItemOutline();
            numOfContracts.Title = "Número de contratos de valor superior a 50.000€";
            tcTemplate.Outlines.Add(numOfContracts);

            // The open-question pattern used throughout: Content is the question text, IsMandatory
            // marks it required, AnswerMaxLength caps the answer at 200, and SingleLineAnswer
            // chooses a one-line field. Every setting is made before ConvertToBusinessItem is
            // called, so keep any new setting above that call so the converted item is made from
            // the finished question.
            Marketplace.TenderingSupport.SingleOpenQuestion numOfContracts1 = new Marketplace.TenderingSupport.SingleOpenQuestion();
            numOfContracts1.Content = "Número de contratos de prestação de serviços similares ao do objecto do concurso que possuam com um valor superior a 50.000 €";
            numOfContracts1.IsMandatory = true;
            numOfContracts1.AnswerMaxLength = 200;
            numOfContracts1.SingleLineAnswer = true;
            // Each question type is converted by the static BuyerRepository of that same type:
            // open questions by SingleOpenQuestion's, dates by SingleDateQuestion's, and amounts
            // by SinglePriceQuestion's. A question moved to another type must also switch
            // repository, or the call would not match the object passed.
            Marketplace.TenderingSupport.BusinessItem bustinessItemOfContracts1 = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(numOfContracts1);

            // A question line sets Question and BusinessItem and leaves Title unset. A heading
            // line does the reverse. Both kinds are plain BusinessItemOutline objects in the same
            // list, and the only difference in the data is which of these members is filled.
            Marketplace.TenderingSupport.BusinessItemOutline numOfContracts1outline = new Marketplace.TenderingSupport.BusinessItemOutline();
            numOfContracts1outline.Question = numOfContracts1;
            numOfContracts1outline.BusinessItem = bustinessItemOfContracts1;
            tcTemplate.Outlines.Add(numOfContracts1outline);

            // Heading for the block of five contracts. Its FirstChildLine becomes Contrato 1, and
            // Contrato 1 to 5 are chained by SiblingLine with ParentLine pointing back here. It
            // gets no SiblingLine of its own, which makes it the last child of the first section.
            Marketplace.TenderingSupport.BusinessItemOutline biggestContracts = new Marketplace.TenderingSupport.BusinessItemOutline();
            biggestContracts.Title = "Contratos de maior valor em 2010, referentes ao fornecimento de serviços similares aos do objecto do concurso";
            tcTemplate.Outlines.Add(biggestContracts);

            // Contract heading. Each of the five contract blocks has this heading plus eight
            // question lines in a fixed order: entity, service, service description, start date,
            // end date, value, contact name and contact number. The sibling chain wired later
            // follows exactly this order, so reordering the Adds alone does not reorder the tree.
            Marketplace.TenderingSupport.BusinessItemOutline firstContract = new Marketplace.TenderingSupport.BusinessItemOutline();
            firstContract.Title = "Contrato 1";
            tcTemplate.Outlines.Add(firstContract);

            // Required single-line text answer of up to 200 characters. The same four settings
            // recur for the entity line of every contract block, each set separately.
            Marketplace.TenderingSupport.SingleOpenQuestion entityFirstContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            entityFirstContract.Content = "Entidade";
            entityFirstContract.IsMandatory = true;
            entityFirstContract.AnswerMaxLength = 200;
            entityFirstContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessItementityFirstContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(entityFirstContract);

            Marketplace.TenderingSupport.BusinessItemOutline entityFirstContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            entityFirstContractoutline.Question = entityFirstContract;
            entityFirstContractoutline.BusinessItem = bustinessItementityFirstContract;
            tcTemplate.Outlines.Add(entityFirstContractoutline);

            // Service line. Like entity, it is required, single-line and limited to 200
            // characters.
            Marketplace.TenderingSupport.SingleOpenQuestion serviceFirstContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            serviceFirstContract.Content = "Serviço";
            serviceFirstContract.IsMandatory = true;
            serviceFirstContract.AnswerMaxLength = 200;
            serviceFirstContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessServiceFirstContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(serviceFirstContract);

            Marketplace.TenderingSupport.BusinessItemOutline serviceFirstContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            serviceFirstContractoutline.Question = serviceFirstContract;
            serviceFirstContractoutline.BusinessItem = bustinessServiceFirstContract;
            tcTemplate.Outlines.Add(serviceFirstContractoutline);

            // Service description is the only open question in a contract block with
            // SingleLineAnswer false. It keeps the same 200-character cap, so the multi-line field
            // does not allow a longer answer than the one-line fields.
            Marketplace.TenderingSupport.SingleOpenQuestion servicedescFirstContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            servicedescFirstContract.Content = "Descrição do serviço";
            servicedescFirstContract.IsMandatory = true;
            servicedescFirstContract.AnswerMaxLength = 200;
            servicedescFirstContract.SingleLineAnswer = false;
            Marketplace.TenderingSupport.BusinessItem bustinessServicedescFirstContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(servicedescFirstContract);

            Marketplace.TenderingSupport.BusinessItemOutline servicedescFirstContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            servicedescFirstContractoutline.Question = servicedescFirstContract;
            servicedescFirstContractoutline.BusinessItem = bustinessServicedescFirstContract;
            tcTemplate.Outlines.Add(servicedescFirstContractoutline);

            // Date questions set only Content and IsMandatory. There is no length or line setting
            // for this type here. The start date is required.
            Marketplace.TenderingSupport.SingleDateQuestion startFirstContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            startFirstContract.Content = "Data início";
            startFirstContract.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessStartFirstContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(startFirstContract);

            Marketplace.TenderingSupport.BusinessItemOutline startFirstContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            startFirstContractoutline.Question = startFirstContract;
            startFirstContractoutline.BusinessItem = bustinessStartFirstContract;
            tcTemplate.Outlines.Add(startFirstContractoutline);

            // End date is the one optional date (IsMandatory false), matching its label, which
            // marks it as applying only when relevant.
            Marketplace.TenderingSupport.SingleDateQuestion endFirstContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            endFirstContract.Content = "Data fim (se aplicável)";
            endFirstContract.IsMandatory = false;
            Marketplace.TenderingSupport.BusinessItem bustinessendFirstContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(endFirstContract);

            Marketplace.TenderingSupport.BusinessItemOutline endFirstContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            endFirstContractoutline.Question = endFirstContract;
            endFirstContractoutline.BusinessItem = bustinessendFirstContract;
            tcTemplate.Outlines.Add(endFirstContractoutline);

            // The contract value line sets only Content. IsMandatory is left at whatever
            // SinglePriceQuestion gives by default. The four training amounts near the end set it
            // to true explicitly.
            Marketplace.TenderingSupport.SinglePriceQuestion valueFirstContract = new Marketplace.TenderingSupport.SinglePriceQuestion();
            valueFirstContract.Content = "Valor";
            Marketplace.TenderingSupport.BusinessItem bustinessvalueFirstContract = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(valueFirstContract);

            Marketplace.TenderingSupport.BusinessItemOutline valueFirstContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            valueFirstContractoutline.Question = valueFirstContract;
            valueFirstContractoutline.BusinessItem = bustinessvalueFirstContract;
            tcTemplate.Outlines.Add(valueFirstContractoutline);

            // Contact name is optional, unlike the four required fields above it.
            Marketplace.TenderingSupport.SingleOpenQuestion nameFirstContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            nameFirstContract.Content = "Nome pessoa de contacto";
            nameFirstContract.IsMandatory = false;
            nameFirstContract.AnswerMaxLength = 200;
            nameFirstContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessNameFirstContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(nameFirstContract);

            Marketplace.TenderingSupport.BusinessItemOutline nameFirstContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            nameFirstContractoutline.Question = nameFirstContract;
            nameFirstContractoutline.BusinessItem = bustinessNameFirstContract;
            tcTemplate.Outlines.Add(nameFirstContractoutline);

            // The contact number is collected as free text through an open question, not a numeric
            // or price type, with the same optional, single-line, 200-character settings as the
            // contact name.
            Marketplace.TenderingSupport.SingleOpenQuestion telNumberFirstContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            telNumberFirstContract.Content = "Número de contacto";
            telNumberFirstContract.IsMandatory = false;
            telNumberFirstContract.AnswerMaxLength = 200;
            telNumberFirstContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessTelNumberFirstContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(telNumberFirstContract);

            Marketplace.TenderingSupport.BusinessItemOutline telNumberFirstContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            telNumberFirstContractoutline.Question = telNumberFirstContract;
            telNumberFirstContractoutline.BusinessItem = bustinessTelNumberFirstContract;
            tcTemplate.Outlines.Add(telNumberFirstContractoutline);

            // Second contract block. It copies the first block field for field, so a change to a
            // question's settings has to be repeated in all five blocks, because no shared object
            // or loop ties them together.
            Marketplace.TenderingSupport.BusinessItemOutline secondContract = new Marketplace.TenderingSupport.BusinessItemOutline();
            secondContract.Title = "Contrato 2";
            tcTemplate.Outlines.Add(secondContract);

            // Required entity line for the second contract, set up the same way as in the first
            // block.
            Marketplace.TenderingSupport.SingleOpenQuestion entitySecondContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            entitySecondContract.Content = "Entidade";
            entitySecondContract.IsMandatory = true;
            entitySecondContract.AnswerMaxLength = 200;
            entitySecondContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessItementitySecondContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(entitySecondContract);

            Marketplace.TenderingSupport.BusinessItemOutline entitySecondContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            entitySecondContractoutline.Question = entitySecondContract;
            entitySecondContractoutline.BusinessItem = bustinessItementitySecondContract;
            tcTemplate.Outlines.Add(entitySecondContractoutline);

            Marketplace.TenderingSupport.SingleOpenQuestion serviceSecondContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            serviceSecondContract.Content = "Serviço";
            serviceSecondContract.IsMandatory = true;
            serviceSecondContract.AnswerMaxLength = 200;
            serviceSecondContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessServiceSecondContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(serviceSecondContract);

            Marketplace.TenderingSupport.BusinessItemOutline serviceSecondContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            serviceSecondContractoutline.Question = serviceSecondContract;
            serviceSecondContractoutline.BusinessItem = bustinessServiceSecondContract;
            tcTemplate.Outlines.Add(serviceSecondContractoutline);

            // Multi-line description for the second contract, keeping the 200-character cap.
            Marketplace.TenderingSupport.SingleOpenQuestion servicedescSecondContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            servicedescSecondContract.Content = "Descrição do serviço";
            servicedescSecondContract.IsMandatory = true;
            servicedescSecondContract.AnswerMaxLength = 200;
            servicedescSecondContract.SingleLineAnswer = false;
            Marketplace.TenderingSupport.BusinessItem bustinessServicedescSecondContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(servicedescSecondContract);

            Marketplace.TenderingSupport.BusinessItemOutline servicedescSecondContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            servicedescSecondContractoutline.Question = servicedescSecondContract;
            servicedescSecondContractoutline.BusinessItem = bustinessServicedescSecondContract;
            tcTemplate.Outlines.Add(servicedescSecondContractoutline);

            // Required start date for the second contract.
            Marketplace.TenderingSupport.SingleDateQuestion startSecondContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            startSecondContract.Content = "Data início";
            startSecondContract.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessstartSecondContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(startSecondContract);

            Marketplace.TenderingSupport.BusinessItemOutline startSecondContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            startSecondContractoutline.Question = startSecondContract;
            startSecondContractoutline.BusinessItem = bustinessstartSecondContract;
            tcTemplate.Outlines.Add(startSecondContractoutline);

            // Optional end date for the second contract. Its outline variable is
            // EndecondContractoutline below, and that name is the one used when it is wired into
            // the sibling chain.
            Marketplace.TenderingSupport.SingleDateQuestion endSecondContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            endSecondContract.Content = "Data fim (se aplicável)";
            endSecondContract.IsMandatory = false;
            Marketplace.TenderingSupport.BusinessItem bustinessEndSecondContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(endSecondContract);

            Marketplace.TenderingSupport.BusinessItemOutline EndecondContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            EndecondContractoutline.Question = endSecondContract;
            EndecondContractoutline.BusinessItem = bustinessEndSecondContract;
            tcTemplate.Outlines.Add(EndecondContractoutline);

            // Contract value with IsMandatory left at its default, as in the first block. The
            // variable is valueSecondCountract, and its outline valueSecondCountractoutline is
            // referenced by that spelling in the linking phase.
            Marketplace.TenderingSupport.SinglePriceQuestion valueSecondCountract = new Marketplace.TenderingSupport.SinglePriceQuestion();
            valueSecondCountract.Content = "Valor";
            Marketplace.TenderingSupport.BusinessItem bustinessvalueSecondCountract = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(valueSecondCountract);

            Marketplace.TenderingSupport.BusinessItemOutline valueSecondCountractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            valueSecondCountractoutline.Question = valueSecondCountract;
            valueSecondCountractoutline.BusinessItem = bustinessvalueSecondCountract;
            tcTemplate.Outlines.Add(valueSecondCountractoutline);

            // Optional contact name and, next, optional contact number close the second block's
            // eight lines.
            Marketplace.TenderingSupport.SingleOpenQuestion nameSecondContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            nameSecondContract.Content = "Nome pessoa de contacto";
            nameSecondContract.IsMandatory = false;
            nameSecondContract.AnswerMaxLength = 200;
            nameSecondContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessNameSecondContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(nameSecondContract);

            Marketplace.TenderingSupport.BusinessItemOutline nameSecondContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            nameSecondContractoutline.Question = nameSecondContract;
            nameSecondContractoutline.BusinessItem = bustinessNameSecondContract;
            tcTemplate.Outlines.Add(nameSecondContractoutline);

            Marketplace.TenderingSupport.SingleOpenQuestion telNumberSecondContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            telNumberSecondContract.Content = "Número de contacto";
            telNumberSecondContract.IsMandatory = false;
            telNumberSecondContract.AnswerMaxLength = 200;
            telNumberSecondContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessTelNumberSecondContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(telNumberSecondContract);

            Marketplace.TenderingSupport.BusinessItemOutline telNumberSecondContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            telNumberSecondContractoutline.Question = telNumberSecondContract;
            telNumberSecondContractoutline.BusinessItem = bustinessTelNumberSecondContract;
            tcTemplate.Outlines.Add(telNumberSecondContractoutline);

            //third contract
            Marketplace.TenderingSupport.BusinessItemOutline thirdContract = new Marketplace.TenderingSupport.BusinessItemOutline();
            // Third contract heading. It joins the contract chain when the second block is wired,
            // which sets secondContract.SiblingLine and thirdContract.ParentLine.
            thirdContract.Title = "Contrato 3";
            tcTemplate.Outlines.Add(thirdContract);

            // The third block's eight questions repeat the settings of the first: entity, service
            // and description are required; the end date, contact name and contact number are
            // optional; the value is left at its default.
            Marketplace.TenderingSupport.SingleOpenQuestion entityThirdContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            entityThirdContract.Content = "Entidade";
            entityThirdContract.IsMandatory = true;
            entityThirdContract.AnswerMaxLength = 200;
            entityThirdContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessItementityThirdContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(entityThirdContract);

            Marketplace.TenderingSupport.BusinessItemOutline entityThirdContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            entityThirdContractoutline.Question = entityThirdContract;
            entityThirdContractoutline.BusinessItem = bustinessItementityThirdContract;
            tcTemplate.Outlines.Add(entityThirdContractoutline);

            Marketplace.TenderingSupport.SingleOpenQuestion serviceThirdContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            serviceThirdContract.Content = "Serviço";
            serviceThirdContract.IsMandatory = true;
            serviceThirdContract.AnswerMaxLength = 200;
            serviceThirdContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessServiceThirdContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(serviceThirdContract);

            Marketplace.TenderingSupport.BusinessItemOutline serviceThirdContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            serviceThirdContractoutline.Question = serviceThirdContract;
            serviceThirdContractoutline.BusinessItem = bustinessServiceThirdContract;
            tcTemplate.Outlines.Add(serviceThirdContractoutline);

            // Description again allows a multi-line answer capped at 200.
            Marketplace.TenderingSupport.SingleOpenQuestion servicedescThirdContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            servicedescThirdContract.Content = "Descrição do serviço";
            servicedescThirdContract.IsMandatory = true;
            servicedescThirdContract.AnswerMaxLength = 200;
            servicedescThirdContract.SingleLineAnswer = false;
            Marketplace.TenderingSupport.BusinessItem bustinessServicedescThirdContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(servicedescThirdContract);

            Marketplace.TenderingSupport.BusinessItemOutline servicedescThirdContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            servicedescThirdContractoutline.Question = servicedescThirdContract;
            servicedescThirdContractoutline.BusinessItem = bustinessServicedescThirdContract;
            tcTemplate.Outlines.Add(servicedescThirdContractoutline);

            Marketplace.TenderingSupport.SingleDateQuestion startThirdContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            startThirdContract.Content = "Data início";
            startThirdContract.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessStartThirdContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(startThirdContract);

            Marketplace.TenderingSupport.BusinessItemOutline startThirdContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            startThirdContractoutline.Question = startThirdContract;
            startThirdContractoutline.BusinessItem = bustinessStartThirdContract;
            tcTemplate.Outlines.Add(startThirdContractoutline);

            // Optional end date for the third contract.
            Marketplace.TenderingSupport.SingleDateQuestion endThirdContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            endThirdContract.Content = "Data fim (se aplicável)";
            endThirdContract.IsMandatory = false;
            Marketplace.TenderingSupport.BusinessItem bustinessendThirdContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(endThirdContract);

            Marketplace.TenderingSupport.BusinessItemOutline endThirdContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            endThirdContractoutline.Question = endThirdContract;
            endThirdContractoutline.BusinessItem = bustinessendThirdContract;
            tcTemplate.Outlines.Add(endThirdContractoutline);

            // Third contract value, converted through SinglePriceQuestion's repository.
            Marketplace.TenderingSupport.SinglePriceQuestion valueThirdContract = new Marketplace.TenderingSupport.SinglePriceQuestion();
            valueThirdContract.Content = "Valor";
            Marketplace.TenderingSupport.BusinessItem bustinessvalueThirdContract = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(valueThirdContract);

            Marketplace.TenderingSupport.BusinessItemOutline valueThirdContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            valueThirdContractoutline.Question = valueThirdContract;
            valueThirdContractoutline.BusinessItem = bustinessvalueThirdContract;
            tcTemplate.Outlines.Add(valueThirdContractoutline);

            Marketplace.TenderingSupport.SingleOpenQuestion nameThirdContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            nameThirdContract.Content = "Nome pessoa de contacto";
            nameThirdContract.IsMandatory = false;
            nameThirdContract.AnswerMaxLength = 200;
            nameThirdContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessNameThirdContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(nameThirdContract);

            Marketplace.TenderingSupport.BusinessItemOutline nameThirdContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            nameThirdContractoutline.Question = nameThirdContract;
            nameThirdContractoutline.BusinessItem = bustinessNameThirdContract;
            tcTemplate.Outlines.Add(nameThirdContractoutline);

            // Last line of the third block. It ends that block's sibling chain because no
            // SiblingLine is ever set on it.
            Marketplace.TenderingSupport.SingleOpenQuestion telNumberThirdContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            telNumberThirdContract.Content = "Número de contacto";
            telNumberThirdContract.IsMandatory = false;
            telNumberThirdContract.AnswerMaxLength = 200;
            telNumberThirdContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessTelNumberThirdContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(telNumberThirdContract);

            Marketplace.TenderingSupport.BusinessItemOutline telNumberThirdContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            telNumberThirdContractoutline.Question = telNumberThirdContract;
            telNumberThirdContractoutline.BusinessItem = bustinessTelNumberThirdContract;
            tcTemplate.Outlines.Add(telNumberThirdContractoutline);

            //fourth contract
            Marketplace.TenderingSupport.BusinessItemOutline fourthContract = new Marketplace.TenderingSupport.BusinessItemOutline();
            // Fourth contract heading. It is linked in from the third block's wiring, which sets
            // thirdContract.SiblingLine and fourthContract.ParentLine.
            fourthContract.Title = "Contrato 4";
            tcTemplate.Outlines.Add(fourthContract);

            // Fourth block. Its entity line's business item variable is
            // bustinessItemEntityFourthContract, with a capital E, unlike the other blocks.
            Marketplace.TenderingSupport.SingleOpenQuestion entityFourthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            entityFourthContract.Content = "Entidade";
            entityFourthContract.IsMandatory = true;
            entityFourthContract.AnswerMaxLength = 200;
            entityFourthContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessItemEntityFourthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(entityFourthContract);

            Marketplace.TenderingSupport.BusinessItemOutline entityFourthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            entityFourthContractoutline.Question = entityFourthContract;
            entityFourthContractoutline.BusinessItem = bustinessItemEntityFourthContract;
            tcTemplate.Outlines.Add(entityFourthContractoutline);

            Marketplace.TenderingSupport.SingleOpenQuestion serviceFourthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            serviceFourthContract.Content = "Serviço";
            serviceFourthContract.IsMandatory = true;
            serviceFourthContract.AnswerMaxLength = 200;
            serviceFourthContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessServiceFourthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(serviceFourthContract);

            Marketplace.TenderingSupport.BusinessItemOutline serviceFourthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            serviceFourthContractoutline.Question = serviceFourthContract;
            serviceFourthContractoutline.BusinessItem = bustinessServiceFourthContract;
            tcTemplate.Outlines.Add(serviceFourthContractoutline);

            // Multi-line description for the fourth contract.
            Marketplace.TenderingSupport.SingleOpenQuestion servicedescFourthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            servicedescFourthContract.Content = "Descrição do serviço";
            servicedescFourthContract.IsMandatory = true;
            servicedescFourthContract.AnswerMaxLength = 200;
            servicedescFourthContract.SingleLineAnswer = false;
            Marketplace.TenderingSupport.BusinessItem bustinessServicedescFourthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(servicedescFourthContract);

            Marketplace.TenderingSupport.BusinessItemOutline servicedescFourthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            servicedescFourthContractoutline.Question = servicedescFourthContract;
            servicedescFourthContractoutline.BusinessItem = bustinessServicedescFourthContract;
            tcTemplate.Outlines.Add(servicedescFourthContractoutline);

            Marketplace.TenderingSupport.SingleDateQuestion startFourthContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            startFourthContract.Content = "Data início";
            startFourthContract.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessStartFourthContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(startFourthContract);

            Marketplace.TenderingSupport.BusinessItemOutline startFourthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            startFourthContractoutline.Question = startFourthContract;
            startFourthContractoutline.BusinessItem = bustinessStartFourthContract;
            tcTemplate.Outlines.Add(startFourthContractoutline);

            // Optional end date for the fourth contract.
            Marketplace.TenderingSupport.SingleDateQuestion endFourthContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            endFourthContract.Content = "Data fim (se aplicável)";
            endFourthContract.IsMandatory = false;
            Marketplace.TenderingSupport.BusinessItem bustinessendFourthContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(endFourthContract);

            Marketplace.TenderingSupport.BusinessItemOutline endFourthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            endFourthContractoutline.Question = endFourthContract;
            endFourthContractoutline.BusinessItem = bustinessendFourthContract;
            tcTemplate.Outlines.Add(endFourthContractoutline);

            // Fourth contract value, IsMandatory left at its default.
            Marketplace.TenderingSupport.SinglePriceQuestion valueFourthContract = new Marketplace.TenderingSupport.SinglePriceQuestion();
            valueFourthContract.Content = "Valor";
            Marketplace.TenderingSupport.BusinessItem bustinessvalueFourthContract = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(valueFourthContract);

            Marketplace.TenderingSupport.BusinessItemOutline valueFourthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            valueFourthContractoutline.Question = valueFourthContract;
            valueFourthContractoutline.BusinessItem = bustinessvalueFourthContract;
            tcTemplate.Outlines.Add(valueFourthContractoutline);

            Marketplace.TenderingSupport.SingleOpenQuestion nameFourthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            nameFourthContract.Content = "Nome pessoa de contacto";
            nameFourthContract.IsMandatory = false;
            nameFourthContract.AnswerMaxLength = 200;
            nameFourthContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessNameFourthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(nameFourthContract);

            Marketplace.TenderingSupport.BusinessItemOutline nameFourthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            nameFourthContractoutline.Question = nameFourthContract;
            nameFourthContractoutline.BusinessItem = bustinessNameFourthContract;
            tcTemplate.Outlines.Add(nameFourthContractoutline);

            // Final optional contact number of the fourth block.
            Marketplace.TenderingSupport.SingleOpenQuestion telNumberFourthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            telNumberFourthContract.Content = "Número de contacto";
            telNumberFourthContract.IsMandatory = false;
            telNumberFourthContract.AnswerMaxLength = 200;
            telNumberFourthContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessTelNumberFourthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(telNumberFourthContract);

            Marketplace.TenderingSupport.BusinessItemOutline telNumberFourthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            telNumberFourthContractoutline.Question = telNumberFourthContract;
            telNumberFourthContractoutline.BusinessItem = bustinessTelNumberFourthContract;
            tcTemplate.Outlines.Add(telNumberFourthContractoutline);

            //fifth contract
            Marketplace.TenderingSupport.BusinessItemOutline fifthContract = new Marketplace.TenderingSupport.BusinessItemOutline();
            // Fifth and last contract heading. Its ParentLine is set in the fourth block's wiring,
            // and it never gets a SiblingLine, so the chain under biggestContracts ends here with
            // five entries.
            fifthContract.Title = "Contrato 5";
            tcTemplate.Outlines.Add(fifthContract);

            // Fifth block, built with the same eight-question layout and settings as the others.
            Marketplace.TenderingSupport.SingleOpenQuestion entityFifthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            entityFifthContract.Content = "Entidade";
            entityFifthContract.IsMandatory = true;
            entityFifthContract.AnswerMaxLength = 200;
            entityFifthContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessItementityFifthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(entityFifthContract);

            Marketplace.TenderingSupport.BusinessItemOutline entityFifthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            entityFifthContractoutline.Question = entityFifthContract;
            entityFifthContractoutline.BusinessItem = bustinessItementityFifthContract;
            tcTemplate.Outlines.Add(entityFifthContractoutline);

            Marketplace.TenderingSupport.SingleOpenQuestion serviceFifthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            serviceFifthContract.Content = "Serviço";
            serviceFifthContract.IsMandatory = true;
            serviceFifthContract.AnswerMaxLength = 200;
            serviceFifthContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessServiceFifthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(serviceFifthContract);

            Marketplace.TenderingSupport.BusinessItemOutline serviceFifthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            serviceFifthContractoutline.Question = serviceFifthContract;
            serviceFifthContractoutline.BusinessItem = bustinessServiceFifthContract;
            tcTemplate.Outlines.Add(serviceFifthContractoutline);

            // Multi-line description for the fifth contract.
            Marketplace.TenderingSupport.SingleOpenQuestion servicedescFifthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            servicedescFifthContract.Content = "Descrição do serviço";
            servicedescFifthContract.IsMandatory = true;
            servicedescFifthContract.AnswerMaxLength = 200;
            servicedescFifthContract.SingleLineAnswer = false;
            Marketplace.TenderingSupport.BusinessItem bustinessServicedescFifthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(servicedescFifthContract);

            Marketplace.TenderingSupport.BusinessItemOutline servicedescFifthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            servicedescFifthContractoutline.Question = servicedescFifthContract;
            servicedescFifthContractoutline.BusinessItem = bustinessServicedescFifthContract;
            tcTemplate.Outlines.Add(servicedescFifthContractoutline);

            Marketplace.TenderingSupport.SingleDateQuestion startFifthContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            startFifthContract.Content = "Data início";
            startFifthContract.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessstartFifthContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(startFifthContract);

            Marketplace.TenderingSupport.BusinessItemOutline startFifthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            startFifthContractoutline.Question = startFifthContract;
            startFifthContractoutline.BusinessItem = bustinessstartFifthContract;
            tcTemplate.Outlines.Add(startFifthContractoutline);

            // Optional end date for the fifth contract.
            Marketplace.TenderingSupport.SingleDateQuestion endFifthContract = new Marketplace.TenderingSupport.SingleDateQuestion();
            endFifthContract.Content = "Data fim (se aplicável)";
            endFifthContract.IsMandatory = false;
            Marketplace.TenderingSupport.BusinessItem bustinessendFifthContract = Marketplace.TenderingSupport.SingleDateQuestion.BuyerRepository.ConvertToBusinessItem(endFifthContract);

            Marketplace.TenderingSupport.BusinessItemOutline endFifthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            endFifthContractoutline.Question = endFifthContract;
            endFifthContractoutline.BusinessItem = bustinessendFifthContract;
            tcTemplate.Outlines.Add(endFifthContractoutline);

            // The price question variable here is valueworkFifthContract, while its outline is
            // valueFifthContractoutline. The linking phase refers only to the outline.
            Marketplace.TenderingSupport.SinglePriceQuestion valueworkFifthContract = new Marketplace.TenderingSupport.SinglePriceQuestion();
            valueworkFifthContract.Content = "Valor";
            Marketplace.TenderingSupport.BusinessItem bustinessvalueFifthContract = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(valueworkFifthContract);

            Marketplace.TenderingSupport.BusinessItemOutline valueFifthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            valueFifthContractoutline.Question = valueworkFifthContract;
            valueFifthContractoutline.BusinessItem = bustinessvalueFifthContract;
            tcTemplate.Outlines.Add(valueFifthContractoutline);

            Marketplace.TenderingSupport.SingleOpenQuestion nameFifthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            nameFifthContract.Content = "Nome pessoa de contacto";
            nameFifthContract.IsMandatory = false;
            nameFifthContract.AnswerMaxLength = 200;
            nameFifthContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessNameFifthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(nameFifthContract);

            Marketplace.TenderingSupport.BusinessItemOutline nameFifthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            nameFifthContractoutline.Question = nameFifthContract;
            nameFifthContractoutline.BusinessItem = bustinessNameFifthContract;
            tcTemplate.Outlines.Add(nameFifthContractoutline);

            // Optional contact number. It is the last line of the contract part of the tree.
            Marketplace.TenderingSupport.SingleOpenQuestion telNumberFifthContract = new Marketplace.TenderingSupport.SingleOpenQuestion();
            telNumberFifthContract.Content = "Número de contacto";
            telNumberFifthContract.IsMandatory = false;
            telNumberFifthContract.AnswerMaxLength = 200;
            telNumberFifthContract.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessTelNumberFifthContract = Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(telNumberFifthContract);

            Marketplace.TenderingSupport.BusinessItemOutline telNumberFifthContractoutline = new Marketplace.TenderingSupport.BusinessItemOutline();
            telNumberFifthContractoutline.Question = telNumberFifthContract;
            telNumberFifthContractoutline.BusinessItem = bustinessTelNumberFifthContract;
            tcTemplate.Outlines.Add(telNumberFifthContractoutline);

            // Second top-level heading and the end of the top-level chain: it is
            // serviceSimilarityExperience's SiblingLine and gets no SiblingLine itself. Like the
            // first section, it gets no ParentLine. Only the container's FirstChildLine points
            // into this top level.
            Marketplace.TenderingSupport.BusinessItemOutline hrManagement = new Marketplace.TenderingSupport.BusinessItemOutline();
            hrManagement.Title = "Recursos Humanos na Área da Prestação de Serviços";
            tcTemplate.Outlines.Add(hrManagement);

            // Sub-heading with one child question. It is also the first child of hrManagement and
            // leads to trainingInvestment through its SiblingLine.
            Marketplace.TenderingSupport.BusinessItemOutline numOfEmployess = new Marketplace.TenderingSupport.BusinessItemOutline();
            numOfEmployess.Title = "Número de trabalhadores efectivos";
            tcTemplate.Outlines.Add(numOfEmployess);

            // Required one-line open question. The answer is free text capped at 200 characters,
            // not a number type.
            Marketplace.TenderingSupport.SingleOpenQuestion numOfEmployess1 = new Marketplace.TenderingSupport.SingleOpenQuestion();
            numOfEmployess1.Content = "Número máximo de trabalhadores efectivos em 2010";
            numOfEmployess1.IsMandatory = true;
            numOfEmployess1.AnswerMaxLength = 200;
            numOfEmployess1.SingleLineAnswer = true;
            Marketplace.TenderingSupport.BusinessItem bustinessItemNumOfEmployess1= Marketplace.TenderingSupport.SingleOpenQuestion.BuyerRepository.ConvertToBusinessItem(numOfEmployess1);

            Marketplace.TenderingSupport.BusinessItemOutline numOfEmployess1outline = new Marketplace.TenderingSupport.BusinessItemOutline();
            numOfEmployess1outline.Question = numOfEmployess1;
            numOfEmployess1outline.BusinessItem = bustinessItemNumOfEmployess1;
            tcTemplate.Outlines.Add(numOfEmployess1outline);

            // Heading over the two training sections. It is the last child of hrManagement, and
            // its own children are the two formula headings below.
            Marketplace.TenderingSupport.BusinessItemOutline trainingInvestment = new Marketplace.TenderingSupport.BusinessItemOutline();
            trainingInvestment.Title = "Investimento em Formação";
            tcTemplate.Outlines.Add(trainingInvestment);

            // The title writes a ratio, such as 2,000 invested over a net result of 40,000 giving
            // 0.05. This method computes nothing from it and only collects the two inputs as
            // separate price questions, which become this heading's two children.
            Marketplace.TenderingSupport.BusinessItemOutline workTrainigInvestment = new Marketplace.TenderingSupport.BusinessItemOutline();
            workTrainigInvestment.Title = "Formação de Supervisores = Investimento em formação de supervisores / Resultado Líquido";
            tcTemplate.Outlines.Add(workTrainigInvestment);

            // Required price question, unlike the contract values, which leave IsMandatory at its
            // default.
            Marketplace.TenderingSupport.SinglePriceQuestion workTrainigInvestment1 = new Marketplace.TenderingSupport.SinglePriceQuestion();
            workTrainigInvestment1.Content = "Investimento em formação de supervisores";
            workTrainigInvestment1.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessworkTrainigInvestment1 = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(workTrainigInvestment1);

            Marketplace.TenderingSupport.BusinessItemOutline workTrainigInvestment1outline = new Marketplace.TenderingSupport.BusinessItemOutline();
            workTrainigInvestment1outline.Question = workTrainigInvestment1;
            workTrainigInvestment1outline.BusinessItem = bustinessworkTrainigInvestment1;
            tcTemplate.Outlines.Add(workTrainigInvestment1outline);

            // Net result for the supervisor-training ratio. A second question with identical
            // Content is created at 575 for the hygiene ratio. They are separate objects, each
            // converted and linked under its own heading, and nothing here requires Content to be
            // unique.
            Marketplace.TenderingSupport.SinglePriceQuestion workResultFormation1 = new Marketplace.TenderingSupport.SinglePriceQuestion();
            workResultFormation1.Content = "Resultado Líquido";
            workResultFormation1.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessworkResultFormation1 = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(workResultFormation1);

            Marketplace.TenderingSupport.BusinessItemOutline workResultFormation1outline = new Marketplace.TenderingSupport.BusinessItemOutline();
            workResultFormation1outline.Question = workResultFormation1;
            workResultFormation1outline.BusinessItem = bustinessworkResultFormation1;
            tcTemplate.Outlines.Add(workResultFormation1outline);

            // Second formula heading, in the same pattern as the supervisor one: the title gives
            // the ratio, and the two children collect the numerator and the denominator.
            Marketplace.TenderingSupport.BusinessItemOutline specificTrainingHygene = new Marketplace.TenderingSupport.BusinessItemOutline();
            specificTrainingHygene.Title = "Formação Específica na área de higiene = Investimento em formação específica na área de higiene / Resultado Líquido";
            tcTemplate.Outlines.Add(specificTrainingHygene);

            // Required hygiene-training investment amount, the numerator of the ratio in the
            // heading above.
            Marketplace.TenderingSupport.SinglePriceQuestion specificTrainingHygene1 = new Marketplace.TenderingSupport.SinglePriceQuestion();
            specificTrainingHygene1.Content = "Investimento em formação específica na área de higiene";
            specificTrainingHygene1.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessworkspecificTrainingHygene1 = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(specificTrainingHygene1);

            Marketplace.TenderingSupport.BusinessItemOutline specificTrainingHygene1outline = new Marketplace.TenderingSupport.BusinessItemOutline();
            specificTrainingHygene1outline.Question = specificTrainingHygene1;
            specificTrainingHygene1outline.BusinessItem = bustinessworkspecificTrainingHygene1;
            tcTemplate.Outlines.Add(specificTrainingHygene1outline);

            // Required net result, the denominator of the hygiene ratio. It is the last line added
            // to Outlines, which gives 59 lines in total.
            Marketplace.TenderingSupport.SinglePriceQuestion workResultFormation2 = new Marketplace.TenderingSupport.SinglePriceQuestion();
            workResultFormation2.Content = "Resultado Líquido";
            workResultFormation2.IsMandatory = true;
            Marketplace.TenderingSupport.BusinessItem bustinessworpecificTrainigResultFormation2 = Marketplace.TenderingSupport.SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(workResultFormation2);

            Marketplace.TenderingSupport.BusinessItemOutline workResultFormation2outline = new Marketplace.TenderingSupport.BusinessItemOutline();
            workResultFormation2outline.Question = workResultFormation2;
            workResultFormation2outline.BusinessItem = bustinessworpecificTrainigResultFormation2;
            tcTemplate.Outlines.Add(workResultFormation2outline);

            // First save. All 59 lines are in Outlines at this point and no link field has been
            // set. Every Identifier read below comes after this call, so the linking code must
            // stay below it.
            tcTemplate.Persist();

            // The container stores only a FirstChildLine. The rest of the top level is reached by
            // following SiblingLine from that line.
            tcTemplate.FirstChildLine = serviceSimilarityExperience.Identifier;
            // The top-level chain has exactly two lines. Neither gets a ParentLine, which is how
            // the top level differs from every nested line below.
            serviceSimilarityExperience.SiblingLine = hrManagement.Identifier;

            // Section one's children in order: numOfContracts, then biggestContracts through
            // numOfContracts.SiblingLine. Each child gets ParentLine set back to the section.
            serviceSimilarityExperience.FirstChildLine = numOfContracts.Identifier;
            numOfContracts.SiblingLine = biggestContracts.Identifier;
            numOfContracts.ParentLine = serviceSimilarityExperience.Identifier;
            // A one-child list: FirstChildLine and ParentLine are set, and the child gets no
            // SiblingLine.
            numOfContracts.FirstChildLine = numOfContracts1outline.Identifier;
            numOfContracts1outline.ParentLine = numOfContracts.Identifier;

            // biggestContracts gets a FirstChildLine and a ParentLine but no SiblingLine, so it
            // ends section one's chain after two children.
            biggestContracts.FirstChildLine = firstContract.Identifier;
            biggestContracts.ParentLine = serviceSimilarityExperience.Identifier;
            // The contract chain is built one step per block. The first link is here, and each
            // later block's wiring sets the current contract's SiblingLine and the next contract's
            // ParentLine. Contrato 2's ParentLine is set on the line after next, before its own
            // block begins.
            firstContract.SiblingLine = secondContract.Identifier;
            firstContract.ParentLine = biggestContracts.Identifier;
            secondContract.ParentLine = biggestContracts.Identifier;

            // Walking this block from firstContract.FirstChildLine gives entity, service,
            // description, start, end, value, name and telNumber. telNumber has no SiblingLine, so
            // the walk stops after 8 lines, each of whose ParentLine is firstContract.
            firstContract.FirstChildLine = entityFirstContractoutline.Identifier;
            entityFirstContractoutline.SiblingLine = serviceFirstContractoutline.Identifier;
            entityFirstContractoutline.ParentLine = firstContract.Identifier;
            serviceFirstContractoutline.SiblingLine = servicedescFirstContractoutline.Identifier;
            serviceFirstContractoutline.ParentLine = firstContract.Identifier;
            servicedescFirstContractoutline.SiblingLine = startFirstContractoutline.Identifier;
            servicedescFirstContractoutline.ParentLine = firstContract.Identifier;
            startFirstContractoutline.SiblingLine = endFirstContractoutline.Identifier;
            startFirstContractoutline.ParentLine = firstContract.Identifier;
            endFirstContractoutline.SiblingLine = valueFirstContractoutline.Identifier;
            endFirstContractoutline.ParentLine = firstContract.Identifier;
            valueFirstContractoutline.SiblingLine = nameFirstContractoutline.Identifier;
            valueFirstContractoutline.ParentLine = firstContract.Identifier;
            nameFirstContractoutline.SiblingLine = telNumberFirstContractoutline.Identifier;
            nameFirstContractoutline.ParentLine = firstContract.Identifier;
            // The last child gets only a ParentLine. Leaving SiblingLine unset is what ends the
            // chain.
            telNumberFirstContractoutline.ParentLine = firstContract.Identifier;

            // Second block wiring. It adds the link to Contrato 3 and sets Contrato 3's ParentLine
            // here, before linking its own eight children in the same order as the first block.
            secondContract.SiblingLine = thirdContract.Identifier;
            thirdContract.ParentLine = biggestContracts.Identifier;
            secondContract.FirstChildLine = entitySecondContractoutline.Identifier;
            entitySecondContractoutline.SiblingLine = serviceSecondContractoutline.Identifier;
            entitySecondContractoutline.ParentLine = secondContract.Identifier;
            serviceSecondContractoutline.SiblingLine = servicedescSecondContractoutline.Identifier;
            serviceSecondContractoutline.ParentLine = secondContract.Identifier;
            servicedescSecondContractoutline.SiblingLine = startSecondContractoutline.Identifier;
            servicedescSecondContractoutline.ParentLine = secondContract.Identifier;
            // The end-date line is referenced here under the name EndecondContractoutline, the
            // variable created for it when it was built.
            startSecondContractoutline.SiblingLine = EndecondContractoutline.Identifier;
            startSecondContractoutline.ParentLine = secondContract.Identifier;
            EndecondContractoutline.SiblingLine = valueSecondCountractoutline.Identifier;
            EndecondContractoutline.ParentLine = secondContract.Identifier;
            valueSecondCountractoutline.SiblingLine = nameSecondContractoutline.Identifier;
            valueSecondCountractoutline.ParentLine = secondContract.Identifier;
            nameSecondContractoutline.SiblingLine = telNumberSecondContractoutline.Identifier;
            nameSecondContractoutline.ParentLine = secondContract.Identifier;
            // telNumberSecondContractoutline closes the second block's chain with only a
            // ParentLine.
            telNumberSecondContractoutline.ParentLine = secondContract.Identifier;

            // Third block wiring. It links to Contrato 4, sets Contrato 4's parent, then chains
            // the third contract's eight children.
            thirdContract.SiblingLine = fourthContract.Identifier;
            fourthContract.ParentLine = biggestContracts.Identifier;
            thirdContract.FirstChildLine = entityThirdContractoutline.Identifier;
            entityThirdContractoutline.SiblingLine = serviceThirdContractoutline.Identifier;
            entityThirdContractoutline.ParentLine = thirdContract.Identifier;
            serviceThirdContractoutline.SiblingLine = servicedescThirdContractoutline.Identifier;
            serviceThirdContractoutline.ParentLine = thirdContract.Identifier;
            servicedescThirdContractoutline.SiblingLine = startThirdContractoutline.Identifier;
            servicedescThirdContractoutline.ParentLine = thirdContract.Identifier;
            startThirdContractoutline.SiblingLine = endThirdContractoutline.Identifier;
            startThirdContractoutline.ParentLine = thirdContract.Identifier;
            endThirdContractoutline.SiblingLine = valueThirdContractoutline.Identifier;
            endThirdContractoutline.ParentLine = thirdContract.Identifier;
            valueThirdContractoutline.SiblingLine = nameThirdContractoutline.Identifier;
            valueThirdContractoutline.ParentLine = thirdContract.Identifier;
            nameThirdContractoutline.SiblingLine = telNumberThirdContractoutline.Identifier;
            nameThirdContractoutline.ParentLine = thirdContract.Identifier;
            // End of the third block's child chain.
            telNumberThirdContractoutline.ParentLine = thirdContract.Identifier;

            // Fourth block wiring. It links to Contrato 5 and sets its parent, which completes the
            // five-entry contract chain.
            fourthContract.SiblingLine = fifthContract.Identifier;
            fifthContract.ParentLine = biggestContracts.Identifier;
            fourthContract.FirstChildLine = entityFourthContractoutline.Identifier;
            entityFourthContractoutline.SiblingLine = serviceFourthContractoutline.Identifier;
            entityFourthContractoutline.ParentLine = fourthContract.Identifier;
            serviceFourthContractoutline.SiblingLine = servicedescFourthContractoutline.Identifier;
            serviceFourthContractoutline.ParentLine = fourthContract.Identifier;
            servicedescFourthContractoutline.SiblingLine = startFourthContractoutline.Identifier;
            servicedescFourthContractoutline.ParentLine = fourthContract.Identifier;
            startFourthContractoutline.SiblingLine = endFourthContractoutline.Identifier;
            startFourthContractoutline.ParentLine = fourthContract.Identifier;
            endFourthContractoutline.SiblingLine = valueFourthContractoutline.Identifier;
            endFourthContractoutline.ParentLine = fourthContract.Identifier;
            valueFourthContractoutline.SiblingLine = nameFourthContractoutline.Identifier;
            valueFourthContractoutline.ParentLine = fourthContract.Identifier;
            nameFourthContractoutline.SiblingLine = telNumberFourthContractoutline.Identifier;
            nameFourthContractoutline.ParentLine = fourthContract.Identifier;
            // End of the fourth block's child chain.
            telNumberFourthContractoutline.ParentLine = fourthContract.Identifier;

            // Fifth block wiring. It has no step to a next contract, since fifthContract is the
            // last one, and it chains only its own eight children.
            fifthContract.FirstChildLine = entityFifthContractoutline.Identifier;
            entityFifthContractoutline.SiblingLine = serviceFifthContractoutline.Identifier;
            entityFifthContractoutline.ParentLine = fifthContract.Identifier;
            serviceFifthContractoutline.SiblingLine = servicedescFifthContractoutline.Identifier;
            serviceFifthContractoutline.ParentLine = fifthContract.Identifier;
            servicedescFifthContractoutline.SiblingLine = startFifthContractoutline.Identifier;
            servicedescFifthContractoutline.ParentLine = fifthContract.Identifier;
            startFifthContractoutline.SiblingLine = endFifthContractoutline.Identifier;
            startFifthContractoutline.ParentLine = fifthContract.Identifier;
            endFifthContractoutline.SiblingLine = valueFifthContractoutline.Identifier;
            endFifthContractoutline.ParentLine = fifthContract.Identifier;
            valueFifthContractoutline.SiblingLine = nameFifthContractoutline.Identifier;
            valueFifthContractoutline.ParentLine = fifthContract.Identifier;
            nameFifthContractoutline.SiblingLine = telNumberFifthContractoutline.Identifier;
            nameFifthContractoutline.ParentLine = fifthContract.Identifier;
            // End of the fifth block's child chain and of all contract wiring.
            telNumberFifthContractoutline.ParentLine = fifthContract.Identifier;

            // Section two's tree: numOfEmployess, with one question child, then trainingInvestment
            // as the last child. trainingInvestment holds the two formula headings, each with an
            // investment line followed by a net result line.
            hrManagement.FirstChildLine = numOfEmployess.Identifier;
            numOfEmployess.ParentLine = hrManagement.Identifier;
            numOfEmployess.FirstChildLine = numOfEmployess1outline.Identifier;
            numOfEmployess1outline.ParentLine = numOfEmployess.Identifier;
            numOfEmployess.SiblingLine = trainingInvestment.Identifier;
            trainingInvestment.ParentLine = hrManagement.Identifier;
            // The two formula headings are siblings under trainingInvestment, and
            // specificTrainingHygene ends that chain because it has no SiblingLine.
            trainingInvestment.FirstChildLine = workTrainigInvestment.Identifier;
            workTrainigInvestment.SiblingLine = specificTrainingHygene.Identifier;
            workTrainigInvestment.ParentLine = trainingInvestment.Identifier;
            specificTrainingHygene.ParentLine = trainingInvestment.Identifier;
            // Supervisor pair: the investment is the first child and the net result its sibling,
            // which ends the chain. Both point back to workTrainigInvestment.
            workTrainigInvestment.FirstChildLine = workTrainigInvestment1outline.Identifier;
            workTrainigInvestment1outline.ParentLine = workTrainigInvestment.Identifier;
            workTrainigInvestment1outline.SiblingLine = workResultFormation1outline.Identifier;
            workResultFormation1outline.ParentLine = workTrainigInvestment.Identifier;
            // Hygiene pair, wired the same way under specificTrainingHygene.
            specificTrainingHygene.FirstChildLine = specificTrainingHygene1outline.Identifier;
            specificTrainingHygene1outline.ParentLine = specificTrainingHygene.Identifier;
            specificTrainingHygene1outline.SiblingLine = workResultFormation2outline.Identifier;
            workResultFormation2outline.ParentLine = specificTrainingHygene.Identifier;


            // Second save, after every FirstChildLine, SiblingLine and ParentLine assignment
            // above. Any new link must be assigned above this call to be included in it.
            tcTemplate.Persist();
        }   
    }
}
