/*
 * Builds and saves the buyer company's default procedure teams as one step of the partial loader
 * class. The method creates each team in turn and persists it. It then adds the team to the
 * returned list and its Id to the shared defaultTeamsIdsFenlalioConnect field, and also keeps the
 * team in its own shared field (juriTeam, gestaoProcedimentoTeam, creatorTeam, approverTeam,
 * buyerTeam). compRefBuyer must already be set before this runs, because every team's OwnerCompany
 * is read from its Code. Calling it again creates new teams and replaces both the Id list and the
 * team fields.
 */
using AlneDex.Entities.Marketplace;
using AlneDex.Entities.Marketplace.ProcedureTeams;
using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.Entities.Marketplace.References;
using System.Collections.Generic;
using System.Data.OleDb;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Common;
using System.Data.SqlClient;

namespace AlneDex.DataBase.Loader
{
    public partial class AlneDexDBLoader : Fenlalio.CommonLibrary.DBLoaderBase.AlneDexDBLoaderBase
    {
        #region Teams

        /// <summary>
        /// Creates the buyer company's five default procedure teams, each owned by compRefBuyer,
        /// active, and holding exactly one role with no members. Returns them in creation order,
        /// which matches the order of defaultTeamsIdsFenlalioConnect.
        /// </summary>
        private EntityList<UsersGroup> LoadTeamFenlalioConnect()
        {
            EntityList<UsersGroup> teams = new EntityList<UsersGroup>();
            // The Id list is replaced by a new instance rather than cleared, so a list obtained
            // from an earlier call keeps its old contents.
            defaultTeamsIdsFenlalioConnect = new List<long>();

            //Juri
            juriTeam = new UsersGroup();
            juriTeam.Name = "Juri";
            juriTeam.Description = "Juri";
            // Each team gets a fresh role list with one role whose Members list is empty, so every
            // team is saved with no users assigned.
            juriTeam.Roles = new EntityList<UsersGroupRole>();
            juriTeam.Roles.Add(new UsersGroupRole { Name = "Juri", Members = new EntityList<UsersGroupMember>() });
            juriTeam.OwnerCompany = compRefBuyer.Code;
            juriTeam.ActivationState = BaseStateEnum.Active;
            // Persist runs before Id is read below; the Id list relies on whatever value the team
            // holds after this call.
            juriTeam.Persist();
            teams.Add(juriTeam);
            // Ids are added in the same order as teams, so index i in both refers to the same team.
            defaultTeamsIdsFenlalioConnect.Add(juriTeam.Id);


            //Gestao de Procedimento
            gestaoProcedimentoTeam = new UsersGroup();
            // Only this team has a Name that differs from its Description and role name: the Name
            // has no spaces, while the other two do.
            gestaoProcedimentoTeam.Name = "GestaodeProcedimento";
            gestaoProcedimentoTeam.Description = "Gestao de Procedimento";
            gestaoProcedimentoTeam.Roles = new EntityList<UsersGroupRole>();
            gestaoProcedimentoTeam.Roles.Add(new UsersGroupRole { Name = "Gestao de Procedimento", Members = new EntityList<UsersGroupMember>() });
            gestaoProcedimentoTeam.OwnerCompany = compRefBuyer.Code;
            gestaoProcedimentoTeam.ActivationState = BaseStateEnum.Active;
            gestaoProcedimentoTeam.Persist();
            teams.Add(gestaoProcedimentoTeam);
            defaultTeamsIdsFenlalioConnect.Add(gestaoProcedimentoTeam.Id);

            //Publicadores
            creatorTeam = new UsersGroup();
            creatorTeam.Name = "Publicadores";
            creatorTeam.Description = "Publicadores";
            creatorTeam.Roles = new EntityList<UsersGroupRole>();
            creatorTeam.Roles.Add(new UsersGroupRole { Name = "Publicadores", Members = new EntityList<UsersGroupMember>() });
            creatorTeam.OwnerCompany = compRefBuyer.Code;
            creatorTeam.ActivationState = BaseStateEnum.Active;
            creatorTeam.Persist();
            teams.Add(creatorTeam);
            defaultTeamsIdsFenlalioConnect.Add(creatorTeam.Id);

            //Aprovadores
            approverTeam = new UsersGroup();
            approverTeam.Name = "Aprovadores";
            approverTeam.Description = "Aprovadores";
            approverTeam.Roles = new EntityList<UsersGroupRole>();
            approverTeam.Roles.Add(new UsersGroupRole { Name = "Aprovadores", Members = new EntityList<UsersGroupMember>() });
            approverTeam.OwnerCompany = compRefBuyer.Code;
            approverTeam.ActivationState = BaseStateEnum.Active;
            approverTeam.Persist();
            teams.Add(approverTeam);
            defaultTeamsIdsFenlalioConnect.Add(approverTeam.Id);

            //Comprador
            buyerTeam = new UsersGroup();
            buyerTeam.Name = "Comprador";
            buyerTeam.Description = "Comprador";
            buyerTeam.Roles = new EntityList<UsersGroupRole>();
            buyerTeam.Roles.Add(new UsersGroupRole { Name = "Comprador", Members = new EntityList<UsersGroupMember>() });
            buyerTeam.OwnerCompany = compRefBuyer.Code;
            buyerTeam.ActivationState = BaseStateEnum.Active;
            buyerTeam.Persist();
            teams.Add(buyerTeam);
            defaultTeamsIdsFenlalioConnect.Add(buyerTeam.Id);
            // The returned list and the Id list both hold five entries in the same order: Juri,
            // Gestao de Procedimento, Publicadores, Aprovadores, Comprador.
            return teams;
        }
        #endregion
    }
}
