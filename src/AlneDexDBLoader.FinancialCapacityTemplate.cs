/*
 * Builds one financial-capacity data sheet template and saves it. A container is created with
 * zeroed counters. Five heading outlines and ten mandatory single-price questions are then created
 * in reading order. Each question gets a random Id, is turned into a business item by the buyer
 * repository, is wrapped in an outline, gets an identifier and is appended to the container's flat
 * Outlines list. Only after every outline exists are they wired into a tree through
 * FirstChildLine, SiblingLine and ParentLine, which hold identifiers. A single Persist call on the
 * container ends the method.
 */
using System;
using AlneDex.Entities.Community;
using AlneDex.Entities.Marketplace;
using AlneDex.Entities.Marketplace.DataSheet;
using AlneDex.Entities.Marketplace.TenderingSupport;
using AlneDex.ProcurementProcedureProfile.MetaModel;
using Fenlalio.CommonLibrary.DBLoaderBase;
using Fenlalio.CommonLibrary.Entities;
using AlneDex.Services.Community.Implementation;
using AlneDex.BLTemplate.Entities;

namespace AlneDex.DataBase.Loader
{
    public partial class AlneDexDBLoader : AlneDexDBLoaderBase
    {
        /// <summary>
        /// Takes no input and returns nothing, so its only lasting effect is what Persist stores at
        /// the end. Each call builds a separate set of objects with the same Name and new random
        /// question Ids.
        /// </summary>
        private void LoadFinantialCapacityTemplate()
        {
            // The container is typed as a Template of the financial template type, and all four
            // question counters start at zero. Nothing in this method updates them as questions
            // are added.
            var outlineContainer = new BusinessItemOutlineContainer()
            {
                Name = "Capacidade Financeira Full",
                Type = BusinessItemOutlineContainerTypeEnum.Template,
                TemplateType = DataSheetTemplateTypeEnum.FinancialType,
                Outlines = new EntityList<BusinessItemOutline>(),
                TotalQuestions = 0,
                TotalIncompleteQuestions = 0,
                TotalReadyToSendQuestions = 0,
                TotalReadyToSubmitQuestions = 0
            };

            // Heading outlines carry only a Title, with no Question or BusinessItem. The formula
            // in the title is text for the reader, and nothing here computes it from the answers
            // listed under it.
            var capacidadeEndividamento = new BusinessItemOutline()
            {
                Title = "Capacidade de Endividamento (CE) = Capital Próprio / Capital Permanente"
            };
            // AssignIdentifier must run before the link section at the end, because every
            // FirstChildLine, SiblingLine and ParentLine value is copied from an outline's
            // Identifier at that point.
            capacidadeEndividamento.AssignIdentifier();
            // Outlines is a flat list in display order. Nesting comes only from the link fields
            // set later, not from position in this list.
            outlineContainer.Outlines.Add(capacidadeEndividamento);

            // Capital Próprio
            var cpQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Capital Próprio (CP)",
                IsMandatory = true
            };
            // The conversion runs after Id, Content and IsMandatory are set, so the business item
            // is built from the finished question. The outline then keeps both the question and
            // its business item.
            var cpQuestionBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(cpQuestion);

            var cpOutline = new BusinessItemOutline()
            {
                BusinessItem = cpQuestionBi,
                Question = cpQuestion
            };
            // Same step as for the heading: the identifier is needed later to link this question
            // under its heading.
            cpOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(cpOutline);

            //Divida
            var dividaQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Dívidas a terceiros de médio e longo prazo",
                IsMandatory = true
            };
            var dividaBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(dividaQuestion);

            var dividaOutline = new BusinessItemOutline()
            {
                BusinessItem = dividaBi,
                Question = dividaQuestion
            };
            dividaOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(dividaOutline);


            //------------------------------------------//
            var autonomiaFinanceira = new BusinessItemOutline()
            {
                Title = "Autonomia Financeira (AF) = Capital Próprio / Activo Líquido"
            };
            autonomiaFinanceira.AssignIdentifier();
            outlineContainer.Outlines.Add(autonomiaFinanceira);

            // Capital Próprio
            var cpQuestion2 = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Capital Próprio (CP)",
                IsMandatory = true
            };
            // A second Capital Próprio question is built instead of reusing cpQuestion. It gets
            // its own random Id and business item, so the same figure appears under two headings
            // as two separate outlines.
            var cpQuestion2Bi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(cpQuestion2);

            var cpOutline2 = new BusinessItemOutline()
            {
                BusinessItem = cpQuestion2Bi,
                Question = cpQuestion2
            };
            cpOutline2.AssignIdentifier();
            outlineContainer.Outlines.Add(cpOutline2);

            //Ativo Líquido
            var ativoQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Activo Líquido Total (AL)",
                IsMandatory = true
            };
            var ativoQuestionBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(ativoQuestion);

            var ativoOutline = new BusinessItemOutline()
            {
                BusinessItem = ativoQuestionBi,
                Question = ativoQuestion

            };
            ativoOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(ativoOutline);

            // Liquidez Geral (LG) = (Existências + Dívidas de Terceiras de Curto Prazo + Disponibilidades) / Dívidas a terceiros de Curto Prazo"
            var liquidezGeral = new BusinessItemOutline()
            {
                Title = "Liquidez Geral (LG) = (Existências + Dívidas de Terceiras de Curto Prazo + Disponibilidades) / Dívidas a terceiros de Curto Prazo"
            };
            // Liquidez Geral is the only heading with four children. They follow its title's
            // formula: three numerator terms, then the denominator.
            liquidezGeral.AssignIdentifier();
            outlineContainer.Outlines.Add(liquidezGeral);

            // Existencias
            var existenciasQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Existências",
                IsMandatory = true
            };
            var existenciasBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(existenciasQuestion);

            var existenciasOutline = new BusinessItemOutline()
            {
               Question = existenciasQuestion,
               BusinessItem = existenciasBi
            };
            existenciasOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(existenciasOutline);

            // Dividas a Terceiros de Curto Prazo
            var dividaCurtoPrazoQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Dívidas de Terceiros de Curto Prazo",
                IsMandatory = true
            };
            // This question and dividaTerceiroQuestion below differ only by "de" against "a" in
            // their text. They stay separate questions with separate Ids and business items.
            var dividaCurtoPrazoBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(dividaCurtoPrazoQuestion);

            var dividaCurtoPrazoOutline = new BusinessItemOutline()
            {
                Question = dividaCurtoPrazoQuestion,
                BusinessItem = dividaCurtoPrazoBi
            };
            dividaCurtoPrazoOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(dividaCurtoPrazoOutline);

            // Disponiblidades
            var disponibilidadesQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Disponibilidades",
                IsMandatory = true
            };
            var disponibilidadesBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(disponibilidadesQuestion);

            var disponibilidadesOutline = new BusinessItemOutline()
            {
                Question = disponibilidadesQuestion,
                BusinessItem = disponibilidadesBi
            };
            disponibilidadesOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(disponibilidadesOutline);

            // Dividas a Terceiros CP
            var dividaTerceiroQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Dívidas a Terceiros de Curto Prazo",
                IsMandatory = true
            };
            var dividaTerceiroBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(dividaTerceiroQuestion);

            var dividaTerceiroOutline = new BusinessItemOutline()
            {
                Question = dividaTerceiroQuestion,
                BusinessItem = dividaTerceiroBi
            };
            dividaTerceiroOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(dividaTerceiroOutline);

            //------------------------------------------//
            var volumeNegociosOutline = new BusinessItemOutline()
            {
                Title = "Volume de Negócios (VN)"
            };
            volumeNegociosOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(volumeNegociosOutline);

            // Volume de Negócios and Resultados Líquidos each have exactly one question, so that
            // child is both the first and the last of its group.
            var vnQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Volume de negócios do concorrente associado ao tipo de serviços objecto do presente procedimento",
                IsMandatory = true
            };
            // Same conversion pattern as every other question: one business item per question,
            // created before the outline that holds them.
            var vnBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(vnQuestion);

            var vnOutline = new BusinessItemOutline()
            {
                Question = vnQuestion,
                BusinessItem = vnBi
            };
            vnOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(vnOutline);

            //------------------------------------------//
            var resultadosLiquidos = new BusinessItemOutline()
            {
                Title = "Resultados Líquidos (RL)"
            };
            resultadosLiquidos.AssignIdentifier();
            outlineContainer.Outlines.Add(resultadosLiquidos);

            var rlQuestion = new SinglePriceQuestion()
            {
                Id = BaseEntity.GenerateRandomId(),
                Content = "Resultados Líquidos",
                IsMandatory = true
            };
            var rlQuestionBi = SinglePriceQuestion.BuyerRepository.ConvertToBusinessItem(rlQuestion);

            var rlOutline = new BusinessItemOutline()
            {
                Question = rlQuestion,
                BusinessItem = rlQuestionBi
            };
            rlOutline.AssignIdentifier();
            outlineContainer.Outlines.Add(rlOutline);

            // Links
            outlineContainer.FirstChildLine = capacidadeEndividamento.Identifier;

            // Capacidade Endividamento
            capacidadeEndividamento.FirstChildLine = cpOutline.Identifier;
            // Children within a group form a singly linked chain. The heading points to the first
            // child, each child points to the next through SiblingLine, and the last child's
            // SiblingLine is left unset. For Capacidade de Endividamento the chain is cpOutline
            // then dividaOutline.
            cpOutline.SiblingLine = dividaOutline.Identifier;
            // Every question outline also points back to its heading through ParentLine, so links
            // run both from parent to child and from child to parent.
            cpOutline.ParentLine = capacidadeEndividamento.Identifier;
            dividaOutline.ParentLine = capacidadeEndividamento.Identifier;

            //Autonomia financeira
            capacidadeEndividamento.SiblingLine = autonomiaFinanceira.Identifier;
            // Headings are chained the same way, starting from the container's FirstChildLine: CE,
            // AF, LG, VN, then RL. No heading gets a ParentLine, so the top level is reached only
            // from the container.
            autonomiaFinanceira.FirstChildLine = cpOutline2.Identifier;
            // The Autonomia Financeira chain is cpOutline2 then ativoOutline. It uses the second
            // Capital Próprio outline, not cpOutline, so each outline keeps a single parent.
            cpOutline2.SiblingLine = ativoOutline.Identifier;
            cpOutline2.ParentLine = autonomiaFinanceira.Identifier;
            ativoOutline.ParentLine = autonomiaFinanceira.Identifier;

            //Liquidez Geral
            autonomiaFinanceira.SiblingLine = liquidezGeral.Identifier;
            // The Liquidez Geral chain is existencias, dividaCurtoPrazo, disponibilidades,
            // dividaTerceiro. Reordering these SiblingLine assignments changes the order in which
            // the children are linked, whatever order the Outlines list holds.
            liquidezGeral.FirstChildLine = existenciasOutline.Identifier;
            existenciasOutline.SiblingLine = dividaCurtoPrazoOutline.Identifier;
            existenciasOutline.ParentLine = liquidezGeral.Identifier;
            dividaCurtoPrazoOutline.ParentLine = liquidezGeral.Identifier;
            dividaCurtoPrazoOutline.SiblingLine = disponibilidadesOutline.Identifier;
            disponibilidadesOutline.ParentLine = liquidezGeral.Identifier;
            disponibilidadesOutline.SiblingLine = dividaTerceiroOutline.Identifier;
            // dividaTerceiroOutline gets a ParentLine but no SiblingLine, which ends the Liquidez
            // Geral group.
            dividaTerceiroOutline.ParentLine = liquidezGeral.Identifier;

            // Volume negócios
            liquidezGeral.SiblingLine = volumeNegociosOutline.Identifier;
            // A single child: the heading's FirstChildLine and the child's ParentLine are the only
            // links, and the child has no sibling.
            volumeNegociosOutline.FirstChildLine = vnOutline.Identifier;
            vnOutline.ParentLine = volumeNegociosOutline.Identifier;

            // Resultados Líquidos
            volumeNegociosOutline.SiblingLine = resultadosLiquidos.Identifier;
            // resultadosLiquidos is the last heading. It gets no SiblingLine, which ends the
            // top-level chain that began at the container.
            resultadosLiquidos.FirstChildLine = rlOutline.Identifier;
            rlOutline.ParentLine = resultadosLiquidos.Identifier;

            // Persist is called once, on the container, after every link and identifier is set.
            // None of the individual outlines or questions is persisted on its own in this method.
            outlineContainer.Persist();
        }

    }
}
