// Stands in for the maker's PrincipalLibrary.Security: Principal (IPrincipal over a PrincipalIdentity)
// and PrincipalIdentity (IIdentity filled by the application's DataPortal_Fetch(Criteria), as
// SIVPP.Library.Security.SivppIdentity does). Written from the callers in src.
using System;
using System.Security.Principal;

namespace PrincipalLibrary.Security
{
    [Serializable]
    public abstract class Principal : IPrincipal
    {
        public Principal(IIdentity identity) { Identity = identity; }

        public IIdentity Identity { get; private set; }

        public abstract bool IsInRole(string role);
    }

    [Serializable]
    public abstract class PrincipalIdentity : IIdentity
    {
        [Serializable]
        public class Criteria
        {
            // The third argument is not read by any caller here.
            public Criteria(string userName, string password, bool lembrar)
            {
                UserName = userName;
                Password = password;
            }

            public string UserName { get; private set; }
            public string Password { get; private set; }
        }

        public string AuthenticationType { get { return "Csla"; } }
        public bool IsAuthenticated { get; protected set; }
        public string Name { get; protected set; } = string.Empty;
        public Guid GrupoGerencialId { get; protected set; }
        public bool IsAdministrador { get; protected set; }

        // Called by Csla.DataPortal.Fetch with the login criteria.
        protected abstract void DataPortal_Fetch(Criteria criteria);
    }
}
