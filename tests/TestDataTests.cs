/*
 * Tests the test-data load that runs after the static data: users groups, the approval workflow, a
 * buyer and a supplier team for each procedure profile, the connect teams, and payment statuses. A
 * local.properties file changes the buyer user and company, and running the test data without the
 * static catalogs fails before any team is stored.
 */
using System.Linq;
using AlneDex.Entities.Marketplace.Fenlalioconnect;
using AlneDex.Entities.Marketplace.ProcedureTeams;
using AlneDex.Entities.Marketplace.Workflow;
using Xunit;

namespace AlneDex.DataBase.Loader.Tests
{
    public class TestDataTests
    {
        [Fact]
        public void TestDataLoadBuildsTeamsWorkflowAndPaymentStatuses()
        {
            // The static data is loaded first because the teams refer to stored profile catalogs,
            // which the last test shows are required.
            using (var run = new LoaderRun().Loads("LoadStaticData", "LoadTestData"))
            {
                run.RunWell();
                Assert.Contains("Procedure Teams Fenlalio Connect created.", run.Output);
                var groups = LoaderRun.Stored<UsersGroup>();
                var defaultTeam = groups.Single(g => g.Name == "DefaultUserTeam");
                // These are the default owner company and member used when no local.properties
                // file is written, as the second test shows.
                Assert.Equal("100000001", defaultTeam.OwnerCompany);
                Assert.Equal("1000001 Ana Compradora", string.Join(",", defaultTeam.Roles[0].Members.Select(m => m.Key + " " + m.Label)));

                var roles = groups.Single(g => g.Name == "EvaluationTeam").Roles;
                var workflow = Assert.Single(LoaderRun.Stored<ApprovalWorkflow>());
                // Flattened across groups, the tasks' owner codes point at the evaluation roles in
                // the order 1, 2, 0.
                Assert.Equal(
                    new[] { roles[1].UniqueIdentifier, roles[2].UniqueIdentifier, roles[0].UniqueIdentifier },
                    workflow.TaksGroups.SelectMany(g => g.Tasks).Select(t => t.Template.OwnerCode));
                // Without non-empty identifiers, the equality above could pass by matching empty
                // strings.
                Assert.All(roles, r => Assert.False(string.IsNullOrEmpty(r.UniqueIdentifier)));

                var teams = LoaderRun.Stored<ProcedureTeam>();
                // Ordinal order puts ConcursoPublico_V2 after ConcursoPublicoUrgente, because '_'
                // (95) sorts after 'U' (85).
                var names = new[] { "AjusteDireto", "AjusteDiretoSimplificado", "ConcursoPublico", "ConcursoPublicoUrgente", "ConcursoPublico_V2", "ContratacaoExcluida",
                                    "Privado", "ProcedimentoPorNegociacao", "PublicoComPreviaQualificacao" };
                var buyerTeams = teams.Where(t => t.Name == "BuyerTeam1").ToList();
                // There is exactly one BuyerTeam1 and one SupplierTeam1 for each of the nine
                // profiles.
                Assert.Equal(names, buyerTeams.Select(t => t.ProcedureUniqueName).OrderBy(n => n, System.StringComparer.Ordinal));
                Assert.Equal(names, teams.Where(t => t.Name == "SupplierTeam1").Select(t => t.ProcedureUniqueName).OrderBy(n => n, System.StringComparer.Ordinal));
                foreach (var team in teams.Where(t => t.Name.EndsWith("Team1")))
                {
                    // Buyer teams hold Invitation and Questions and supplier teams hold Proposal
                    // and Questions, each document on its team's side.
                    var expected = team.BelongsTo == ProcedureOriginSideEnum.Buyer ? "Invitation,Questions" : "Proposal,Questions";
                    Assert.Equal(expected, string.Join(",", team.ProcedureDocuments.Select(d => d.DocumentName)));
                    Assert.All(team.ProcedureDocuments, d => Assert.Equal(team.BelongsTo, d.BelongsTo));
                }
                // Buyer teams link only the default group and carry two hooks, and only the
                // proposals hook allows a free skeleton.
                Assert.All(buyerTeams, t => Assert.Equal(new[] { defaultTeam.Id }, t.UsersGroupsIds));
                Assert.All(buyerTeams, t => Assert.Equal("OpenProcedureInboxProposals True,OpenProcedureInboxQuestions False",
                    string.Join(",", t.ApprovalWorkflowHooks.Select(h => h.ProcedureHookName + " " + h.AllowFreeSkeleton))));
                Assert.Equal(defaultTeam.UniqueIdentifier, buyerTeams[0].ProcedureDocuments[0].ProcedureMembers.Single().Key);
                Assert.Equal("Open Workflow", buyerTeams[0].ApprovalWorkflowHooks[0].Workflow.Name);

                var connectTeams = teams.Where(t => t.Name.StartsWith("FenlalioConnect")).ToList();
                // 16 connect teams.
                Assert.Equal(16, connectTeams.Count);
                var privado = connectTeams.Single(t => t.UniqueIdentifier == "VC100000001Privado");
                // The Privado connect team redefines an approvers group that is also stored among
                // the users groups, and that group has permission level 3 on every document.
                var approvers = privado.RedefinedUsersGroups.Single(g => g.Name == "Aprovadores");
                Assert.Contains(approvers.UniqueIdentifier, groups.Select(g => g.UniqueIdentifier));
                Assert.All(privado.ProcedureDocuments, d => Assert.Equal(3, d.ProcedureMembers.Single(m => m.Key == approvers.UniqueIdentifier).PermissionLevel));
                // Supplier-side connect teams are all owned by one fixed company code.
                Assert.All(connectTeams.Where(t => t.BelongsTo == ProcedureOriginSideEnum.Supplier), t => Assert.Equal("200020031", t.OwnerCompany));

                var payments = LoaderRun.Stored<PaymentStatus>();
                // Two payment statuses in stored order, each with its referenced document ids,
                // both Approved.
                Assert.Equal(new[] { "108 CR32 Approved", "79 CR-DOC02,FC-GUA 22,FC-GUA 34 Approved" },
                    payments.Select(p => p.DocumentID + " " + string.Join(",", p.DocumentReferences.Select(d => d.DocumentID)) + " " + p.Status.Code));
                // The two statuses must not share an effective time.
                Assert.NotEqual(payments[0].Status.EffectiveDateTime, payments[1].Status.EffectiveDateTime);
            }
        }

        [Fact]
        public void LocalPropertiesNameTheBuyerUserAndCompany()
        {
            using (var run = new LoaderRun().Loads("LoadStaticData", "LoadTestData"))
            {
                // Ant-style project properties: loginname and companycode replace the default
                // buyer member and owner company.
                run.Write("0_Scripts/Properties/local.properties",
                          "<project><property name=\"loginname\" value=\"1000181\" /><property name=\"companycode\" value=\"200000032\" /></project>");

                run.RunWell();

                var defaultTeam = LoaderRun.Stored<UsersGroup>().Single(g => g.Name == "DefaultUserTeam");
                Assert.Equal("200000032", defaultTeam.OwnerCompany);
                Assert.Equal("1000181", defaultTeam.Roles[0].Members[0].Key);
                Assert.Contains("Company Code: 200000032", run.Output);
            }
        }

        [Fact]
        public void CatalogNameWithNoStoredCatalogStopsTheLoadBeforeAnyTeamIsStored()
        {
            using (var run = new LoaderRun().Loads("LoadTestData"))
            {
                // Without the static load no catalog matches the names the teams use, so the run
                // fails nonzero and stores no team.
                Assert.NotEqual(0, run.Run());

                Assert.Empty(LoaderRun.Stored<ProcedureTeam>());
                Assert.DoesNotContain("Procedure Teams created.", run.Output);
            }
        }
    }
}
