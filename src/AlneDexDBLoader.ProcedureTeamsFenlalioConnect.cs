/*
 * Seeds the database with procedure teams for a fixed list of eight procedure names and submits
 * them all through one create transaction. For each name it builds a buyer team and a supplier
 * team, looks up the procedure profile catalog with that name and walks its meta model documents.
 * Each document is copied into the buyer team, the supplier team or both, according to the
 * document's side, and filled with members. Buyer-side copies get the buyer user plus three group
 * entries, chosen by whether the procedure is Privado; supplier-side copies get only the supplier
 * user. The method reads the loader fields userRefBuyer, compRefBuyer, compRefSupplierVC,
 * userRefSupplierVC, creatorTeam, approverTeam, buyerTeam, juriTeam and gestaoProcedimentoTeam, so
 * these must hold values before it runs.
 */
using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.Entities.Marketplace.ProcedureTeams;
using AlneDex.Entities.Marketplace.ProcedureTeams.BusinessTransactions;
using AlneDex.ProcurementProcedureProfile.MetaModel;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Common;
using Fenlalio.CommonLibrary.SOA;

namespace AlneDex.DataBase.Loader
{
    #region #Class Doc#
    /// <summary>
    /// Class that contains data of AlneDexDBLoader.cs
    /// </summary>
    #endregion
    public partial class AlneDexDBLoader : Fenlalio.CommonLibrary.DBLoaderBase.AlneDexDBLoaderBase
    {
        // Notice! Do not remove ANY of the following comments!
        //<Area: FenlalioConnect 'Procedure Teams'>
        //<Begin_Section: method_definition>
        private void LoadProcedureTeamsFenlalioConnect()
        {
            // Each name serves twice: as the teams' ProcedureUniqueName and as the catalog lookup
            // key. So every entry must match a procedure profile catalog name. The list order is
            // also the order in which the team pairs are queued.
            CustomList<string> _procedures = new CustomList<string>();
            _procedures.Add("AjusteDireto");
            _procedures.Add("AjusteDiretoSimplificado");
            _procedures.Add("ConcursoPublico");
            _procedures.Add("ConcursoPublicoUrgente");
            _procedures.Add("Privado");
            _procedures.Add("ProcedimentoPorNegociacao");
            _procedures.Add("PublicoComPreviaQualificacao");
            _procedures.Add("ContratacaoExcluida");

            // The request info carries the application name, the system company and the buyer
            // user's code. The application, session and process infos below are all built from it,
            // so the transaction is issued under the buyer user's code.
            RequestMessageInfo messageInfo = new RequestMessageInfo()
            {
                ApplicationName = CommonSettings.ApplicationName,
                CompanyCode = CommonSettings.SystemCompanyCode,
                UserCode = userRefBuyer.Code,
            };

            ApplicationInfo appInfo = new ApplicationInfo(messageInfo);
            SessionInfo sessionInfo = new SessionInfo(messageInfo);
            // The session's logged company and responsible user are copied from the same request
            // values, which keeps the session consistent with the request info.
            sessionInfo.LoggedCompanyCode = messageInfo.CompanyCode;
            sessionInfo.ResponsibleUser = messageInfo.UserCode;
            ProcessInfo processInfo = new ProcessInfo(messageInfo);


            // create the transaction
            CUDProcedureTeamBusinessTransaction transaction = new CUDProcedureTeamBusinessTransaction(appInfo, sessionInfo, processInfo);

            // The try/finally disposes the transaction whether building the input or Execute
            // completes or throws.
            try
            {
                // set the properties you need for the transaction (INPUTS)
                transaction.Input = new CUDProcedureTeamBusinessTransactionInput();
                // Every team for every procedure accumulates in this one list, and the single
                // Execute after the loop submits them together: two teams per name, sixteen in
                // all.
                transaction.Input.EntitiesToCreate = new Fenlalio.CommonLibrary.Collections.CustomList<ProcedureTeam>();

                foreach (string procedure in _procedures)
                {
                    // Create The Procedure
                    ProcedureTeam _procedureTeam = new ProcedureTeam();
                    // The supplier team is built alongside the buyer team. The pair shares
                    // procedure name, version, activation state and the Default flag, but differs
                    // in side, owner company, name and description.
                    ProcedureTeam _supplierProcedureTeam = new ProcedureTeam();
                    // The buyer team's identifier is "VC" followed by the buyer company code and
                    // the procedure name; with a company code of B1 and the procedure Privado it
                    // becomes VCB1Privado.
                    _procedureTeam.UniqueIdentifier = "VC" + compRefBuyer.Code + procedure;
                    _procedureTeam.BelongsTo = ProcedureOriginSideEnum.Buyer;
                    _supplierProcedureTeam.BelongsTo = ProcedureOriginSideEnum.Supplier;
                    // Chained assignments give both teams the same value, so both are created with
                    // Default set to false.
                    _procedureTeam.Default = _supplierProcedureTeam.Default = false;
                    _procedureTeam.Description = "Fenlalio Connect Buyer Team";
                    _supplierProcedureTeam.Description = "Fenlalio Connect Supplier Team";
                    _procedureTeam.Name = "FenlalioConnectBuyerTeam";
                    _supplierProcedureTeam.Name = "FenlalioConnectSupplierTeam";
                    _procedureTeam.OwnerCompany = compRefBuyer.Code;
                    _supplierProcedureTeam.OwnerCompany = compRefSupplierVC.Code;
                    _procedureTeam.ProcedureUniqueName = _supplierProcedureTeam.ProcedureUniqueName = procedure;
                    _procedureTeam.ProcedureVersion = _supplierProcedureTeam.ProcedureVersion = 1;
                    _procedureTeam.ActivationState = _supplierProcedureTeam.ActivationState = BaseStateEnum.Active;
                    // Each team gets its own empty document list, which the document loop below
                    // fills.
                    _procedureTeam.ProcedureDocuments = new Fenlalio.CommonLibrary.Entities.EntityList<ProcedureTeamDocument>();
                    _supplierProcedureTeam.ProcedureDocuments = new Fenlalio.CommonLibrary.Entities.EntityList<ProcedureTeamDocument>();
                    // An empty group-id list is set on the buyer team here; its user groups are
                    // attached after the document loop.
                    _procedureTeam.UsersGroupsIds = new AggregationList();

                    // Create the Users Groups for the Team
                    EntityList<UsersGroup> usersGroups = LoadTeamFenlalioConnect();

                    // Create the Procedure References for the Team
                    ProcedureProfileCatalog profile = (ProcedureProfileCatalog.Repository.GetProcedureProfileCatalogByName(procedure, null, null))[0];

                    // Create the Documents for the Team
                    foreach (var document in profile.MetaModel.Documents)
                    {
                        // Every profile document yields a buyer copy and a supplier copy with the
                        // same unique name and label, each starting with an empty member list. A
                        // copy whose side does not match the document is never added to a team and
                        // is simply dropped.
                        ProcedureTeamDocument procedureTeamDocument = new ProcedureTeamDocument();
                        procedureTeamDocument.DocumentName = document.UniqueName;
                        procedureTeamDocument.DocumentLabel = document.Label;
                        procedureTeamDocument.ProcedureMembers = new Fenlalio.CommonLibrary.Entities.EntityList<ProcedureTeamMember>();
                        // A separate document object is built for the supplier side because one
                        // document instance is never shared between the two teams. It is added
                        // only when the profile document belongs to the supplier or to both sides.
                        ProcedureTeamDocument procedureTeamDocument2 = new ProcedureTeamDocument();
                        procedureTeamDocument2.DocumentName = document.UniqueName;
                        procedureTeamDocument2.DocumentLabel = document.Label;
                        procedureTeamDocument2.ProcedureMembers = new Fenlalio.CommonLibrary.Entities.EntityList<ProcedureTeamMember>();
                        // CompareTo returning zero means the values are equal. A profile document
                        // whose side is none of Buyer, Supplier or Common is added to neither team.
                        if (document.BelongsTo.CompareTo(DocBelongsTo.Buyer) == 0)
                        {
                            // A buyer-side document goes to the buyer team only. Its first member
                            // is the buyer user, with key type "0", keyed by user code, at
                            // permission level 31.
                            procedureTeamDocument.BelongsTo = ProcedureOriginSideEnum.Buyer;
                            _procedureTeam.ProcedureDocuments.Add(procedureTeamDocument);

                            ProcedureTeamMember member1 = new ProcedureTeamMember();
                            // The member is added to the list before its fields are set. The list
                            // holds the same object, so the assignments that follow still reach
                            // the stored member.
                            procedureTeamDocument.ProcedureMembers.Add(member1);
                            member1.Key = userRefBuyer.Code;
                            member1.PermissionLevel = 31;
                            member1.KeyType = "0";
                            member1.Label = userRefBuyer.DisplayName;

                            // For Privado the three group members are creatorTeam at 31,
                            // approverTeam at 3 and buyerTeam at 31. Every other procedure gets
                            // creatorTeam, juriTeam and gestaoProcedimentoTeam, all at 31. Group
                            // members use key type "3", are keyed by the team's UniqueIdentifier
                            // and are labelled with its Name.
                            if (procedure.Equals("Privado"))
                            {
                                ProcedureTeamMember member2 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member2);
                                member2.Key = creatorTeam.UniqueIdentifier;
                                member2.PermissionLevel = 31;
                                member2.KeyType = "3";
                                member2.Label = creatorTeam.Name;

                                ProcedureTeamMember member3 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member3);
                                member3.Key = approverTeam.UniqueIdentifier;
                                // The approver group is the one member given level 3 instead of
                                // 31, here and in the matching Privado branch for common
                                // documents.
                                member3.PermissionLevel = 3;
                                member3.KeyType = "3";
                                member3.Label = approverTeam.Name;

                                ProcedureTeamMember member4 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member4);
                                member4.Key = buyerTeam.UniqueIdentifier;
                                member4.PermissionLevel = 31;
                                member4.KeyType = "3";
                                member4.Label = buyerTeam.Name;
                            }
                            else
                            {
                                ProcedureTeamMember member2 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member2);
                                member2.Key = creatorTeam.UniqueIdentifier;
                                member2.PermissionLevel = 31;
                                member2.KeyType = "3";
                                member2.Label = creatorTeam.Name;

                                ProcedureTeamMember member3 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member3);
                                member3.Key = juriTeam.UniqueIdentifier;
                                member3.PermissionLevel = 31;
                                member3.KeyType = "3";
                                member3.Label = juriTeam.Name;

                                ProcedureTeamMember member4 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member4);
                                member4.Key = gestaoProcedimentoTeam.UniqueIdentifier;
                                member4.PermissionLevel = 31;
                                member4.KeyType = "3";
                                member4.Label = gestaoProcedimentoTeam.Name;
                            }



                        }
                        else if (document.BelongsTo.CompareTo(DocBelongsTo.Supplier) == 0)
                        {
                            // For a supplier-side document only the supplier copy is used. It
                            // holds just the supplier user at level 31 and is added to the
                            // supplier team, while the buyer copy is discarded.
                            ProcedureTeamMember member5 = new ProcedureTeamMember();
                            procedureTeamDocument2.ProcedureMembers.Add(member5);
                            procedureTeamDocument2.BelongsTo = ProcedureOriginSideEnum.Supplier;
                            _supplierProcedureTeam.ProcedureDocuments.Add(procedureTeamDocument2);
                            member5.Key = userRefSupplierVC.Code;
                            member5.KeyType = "0";
                            member5.PermissionLevel = 31;
                            member5.Label = userRefSupplierVC.DisplayName;
                        }
                        else if (document.BelongsTo.CompareTo(DocBelongsTo.Common) == 0)
                        {
                            // A common document goes to both teams. The buyer copy gets the same
                            // members as a buyer-side document, and the supplier copy gets the
                            // same single member as a supplier-side one. For example, a profile
                            // with two Buyer, one Supplier and one Common document gives the buyer
                            // team three documents and the supplier team two.
                            procedureTeamDocument.BelongsTo = ProcedureOriginSideEnum.Buyer;
                            _procedureTeam.ProcedureDocuments.Add(procedureTeamDocument);

                            ProcedureTeamMember member1 = new ProcedureTeamMember();
                            procedureTeamDocument.ProcedureMembers.Add(member1);
                            member1.Key = userRefBuyer.Code;
                            member1.PermissionLevel = 31;
                            member1.KeyType = "0";
                            member1.Label = userRefBuyer.DisplayName;

                            // BelongsTo was set to Buyer at the start of this branch, so the side
                            // test always holds. The choice between the two member sets therefore
                            // rests on the procedure name alone, just as in the buyer-side branch.
                            if (procedure.Equals("Privado") && procedureTeamDocument.BelongsTo == ProcedureOriginSideEnum.Buyer)
                            {
                                ProcedureTeamMember member2 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member2);
                                member2.Key = creatorTeam.UniqueIdentifier;
                                member2.PermissionLevel = 31;
                                member2.KeyType = "3";
                                member2.Label = creatorTeam.Name;

                                ProcedureTeamMember member3 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member3);
                                member3.Key = approverTeam.UniqueIdentifier;
                                member3.PermissionLevel = 3;
                                member3.KeyType = "3";
                                member3.Label = approverTeam.Name;

                                ProcedureTeamMember member4 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member4);
                                member4.Key = buyerTeam.UniqueIdentifier;
                                member4.PermissionLevel = 31;
                                member4.KeyType = "3";
                                member4.Label = buyerTeam.Name;
                            }
                            else if (procedureTeamDocument.BelongsTo == ProcedureOriginSideEnum.Buyer)
                            {
                                ProcedureTeamMember member2 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member2);
                                member2.Key = creatorTeam.UniqueIdentifier;
                                member2.PermissionLevel = 31;
                                member2.KeyType = "3";
                                member2.Label = creatorTeam.Name;

                                ProcedureTeamMember member3 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member3);
                                member3.Key = juriTeam.UniqueIdentifier;
                                member3.PermissionLevel = 31;
                                member3.KeyType = "3";
                                member3.Label = juriTeam.Name;

                                ProcedureTeamMember member4 = new ProcedureTeamMember();
                                procedureTeamDocument.ProcedureMembers.Add(member4);
                                member4.Key = gestaoProcedimentoTeam.UniqueIdentifier;
                                member4.PermissionLevel = 31;
                                member4.KeyType = "3";
                                member4.Label = gestaoProcedimentoTeam.Name;
                            }
                            // The supplier copy of a common document is added to the supplier team
                            // whichever buyer member set was chosen above.
                            ProcedureTeamMember member5 = new ProcedureTeamMember();
                            procedureTeamDocument2.ProcedureMembers.Add(member5);
                            procedureTeamDocument2.BelongsTo = ProcedureOriginSideEnum.Supplier;
                            _supplierProcedureTeam.ProcedureDocuments.Add(procedureTeamDocument2);
                            member5.Key = userRefSupplierVC.Code;
                            member5.KeyType = "0";
                            member5.PermissionLevel = 31;
                            member5.Label = userRefSupplierVC.DisplayName;
                        }

                    }
                    // The groups come from a fresh LoadTeamFenlalioConnect call on every pass of
                    // the loop, so each buyer team receives its own list.
                    _procedureTeam.RedefinedUsersGroups.AddRange(usersGroups);
                    // The buyer team is queued before its supplier counterpart, so the input list
                    // alternates buyer and supplier teams, procedure by procedure, in the order of
                    // the name list.
                    transaction.Input.EntitiesToCreate.Add(_procedureTeam);
                    transaction.Input.EntitiesToCreate.Add(_supplierProcedureTeam);

                }
                // execute the transaction (run it)
                transaction.Execute();
            }

            finally
            {
                if (transaction != null)
                    transaction.Dispose();
            }

            // This message prints only when Execute returns normally; an exception leaves the
            // method after the finally block and skips it.
            System.Console.Out.WriteLine("Procedure Teams Fenlalio Connect created.\n");

        }
    }
}
