using System;
using System.Security.Principal;
using Csla;
using PrincipalLibrary.Security;

namespace SIVPP.Library.Security
{
    [Serializable()]
    public class SivppPrincipal : PrincipalLibrary.Security.Principal
    {
        #region Login

        private static SivppPrincipal principalInstance; // usado para armazenar a referência da autenticação principal


        private SivppPrincipal(SivppIdentity identity): base(identity)
        {
        }

        public static bool Login(string empresa, string username, string password, string modulo)
        {
            // cria os dados de identidade
            SivppIdentity identity = SivppIdentity.GetIdentity(empresa, username, password, modulo);

            if (identity.IsAuthenticated == true)
            {
                // cria as permissões para este login
                SivppPrincipal principal = new SivppPrincipal(identity);

                // substitui o usuário atual do contexto ativo
                ApplicationContext.User = principal;
                principalInstance = principal;
            }

            return identity.IsAuthenticated;
        }

        public static bool Login(string username, string password, string modulo)
        {
            // cria os dados de identidade
            SivppIdentity identity = SivppIdentity.GetIdentity(String.Empty, username, password, modulo);

            if (identity.IsAuthenticated == true)
            {
                // cria as permissões para este login
                SivppPrincipal principal = new SivppPrincipal(identity);

                // substitui o usuário atual do contexto ativo
                ApplicationContext.User = principal;
                principalInstance = principal;
            }

            return identity.IsAuthenticated;
        }
        #endregion


        #region Logout
        public static void Logout()
        {
            ApplicationContext.User = principalInstance = new SivppPrincipal(SivppIdentity.UnautheticatedIdentity());
        }
        #endregion


        #region IsInRole
        /// <summary>
        /// Returns whether the user has the given permission (role).
        /// </summary>
        /// <returns>True if the user has the permission.</returns>
        /// <param name="role">Role name to test.</param>
        public override bool IsInRole(string role)
        {
            return ((SivppIdentity)this.Identity).IsInRole(role);
        }
        #endregion


        #region Current User
        public static SivppIdentity UserIdentity
        {
            get
            {
                if (principalInstance != null)
                    return (SivppIdentity)principalInstance.Identity;
                else
                    return (SivppIdentity)ApplicationContext.User.Identity;
            }
        }
        #endregion
    }
}
