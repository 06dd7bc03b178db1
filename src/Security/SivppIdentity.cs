/*
 * Authenticates a user against the database and holds the resulting identity, company link and
 * permission list. GetIdentity stores the module and company in static fields under a lock and
 * then fetches through the data portal. The fetch reads those statics back to choose between a
 * company-scoped and an administrative stored procedure and sends the encoded password. It fills
 * the identity from the first result set and the permissions from the second. IsInRole then
 * answers from that permission list, with administrators passing every check.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using Csla;
using Csla.Data;
using CoreLibrary;
using Talberia;

namespace SIVPP.Library.Security
{
    [Serializable()]
    public class SivppIdentity :  PrincipalLibrary.Security.PrincipalIdentity
    {
        #region Fields
        /// <summary>
        /// Filled only from the second result set of the login procedure. IsInRole looks names up
        /// with List.Contains, so matching is exact and case-sensitive.
        /// </summary>
        private List<string> _roles = new List<string>();
        private Guid _id = Guid.Empty;
        private Guid _principalEmpresaId = Guid.Empty;
        private string _principalEmpresaCpfCnpj = string.Empty;
        private string _nomeUsuario = string.Empty;
        #endregion


        #region Properties
        public static string Modulo
        {
            get { return SivppIdentity._modulo; }
            set { SivppIdentity._modulo = value; }
        }
        public static string Empresa
        {
            get { return SivppIdentity._empresa; }
            set { SivppIdentity._empresa = value; }
        }
        private static string _modulo = string.Empty;
        private static string _empresa = string.Empty;
        /// <summary>
        /// Serializes logins so one caller's Modulo and Empresa are not overwritten by another
        /// caller before its fetch has read them.
        /// </summary>
        private static readonly object _loginLock = new object();
        
        public string TipoLoginWeb
        {
            get { return this._tipoLoginWeb; }
            set { this._tipoLoginWeb = value; }
        }
        private string _tipoLoginWeb = string.Empty;

        public string AuthenticationType
        {
            get { return "Csla"; }
        }

        public Guid Id
        {
            get { return _id; }
        }

        public Guid PrincipalEmpresaId
        {
            get { return _principalEmpresaId; }
            set { this._principalEmpresaId = value; }
        }

        public string PrincipalEmpresaCpfCnpj
        {
            get { return _principalEmpresaCpfCnpj; }
            set { _principalEmpresaCpfCnpj = value; }
        }

        public string NomeUsuario
        {
            get { return _nomeUsuario; }
        }

        internal bool IsInRole(string role)
        {
            // IsAdministrador short-circuits the check, so an administrator is in every role
            // regardless of the list.
            return IsAdministrador || _roles.Contains(role);
        }

        public System.Security.Cryptography.X509Certificates.X509Certificate2 CertificadoDigitalSelecionado
        {
            get { return _certificadoDigitalSelecionado; }
            set { this._certificadoDigitalSelecionado = value; }
        }
        System.Security.Cryptography.X509Certificates.X509Certificate2 _certificadoDigitalSelecionado;
        #endregion


        #region Factory Methods
        /// <summary>
        /// Both statics are set before the fetch because ExecuteFetch reads them rather than the
        /// criteria, and they keep these values after the call returns.
        /// </summary>
        public static SivppIdentity GetIdentity(string empresa, string username, string password, string modulo)
        {
            lock (_loginLock)
            {
                Modulo = modulo;
                Empresa = empresa;
                return DataPortal.Fetch<SivppIdentity>(new PrincipalLibrary.Security.PrincipalIdentity.Criteria(username, password, false));
            }
        }

        /// <summary>
        /// Creates an identity without any fetch, so every field keeps its initial empty value;
        /// SivppPrincipal.Logout installs it.
        /// </summary>
        public static SivppIdentity UnautheticatedIdentity()
        {
            return new SivppIdentity();
        }
        #endregion


        #region Constructors
        private SivppIdentity()
        {}
        #endregion


        #region DataPortal hooks

        protected override void DataPortal_Fetch(PrincipalLibrary.Security.PrincipalIdentity.Criteria criteria)
        {
            using (OtmSqlConnection connection = new OtmSqlConnection(Database.SivppConnection))
            {
                // abre a conexão
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    // The wrapper exposes its underlying SqlConnection so the open failure can be
                    // reported as DatabaseConnectionException.
                    throw new Csla.DatabaseConnectionException(connection.SqlConnection, ex);
                }

                // carrega os dados
                ExecuteFetch(criteria, connection);
            }
        }
     
        private void ExecuteFetch(PrincipalLibrary.Security.PrincipalIdentity.Criteria criteria, OtmSqlConnection cn)
        {

            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                // An empty company name, as passed by the three-argument SivppPrincipal.Login,
                // selects the administrative procedure, which gets no company parameter.
                if (!Empresa.Equals(string.Empty))
                {
                    cm.CommandText = "SIVPP_AutenticarUsuarioLogin";
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.Parameters.AddWithValue("@Principal_EmpresasNomeIdentificacaoRapida", Empresa);
                }
                else
                {
                    cm.CommandText = "SIVPP_AutenticarUsuarioLoginAdministrativo";
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                }

                cm.Parameters.AddWithValue("@Login", criteria.UserName);
                // The procedure receives the value returned by Cryptography.EncodePassword, not
                // criteria.Password as typed.
                cm.Parameters.AddWithValue("@Senha", Cryptography.EncodePassword(criteria.Password));
                cm.Parameters.AddWithValue("@Modulo", SivppIdentity.Modulo);

                try
                {
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        if (dr.Read())
                        {
                            // Columns are read by position: 0 is the id, 2 the user name, 3 the
                            // company id, 4 the GrupoGerencialId and 5 the PrincipalEmpresaCpfCnpj
                            // value. Column 1 is skipped and Name comes from the login text, so
                            // the procedure's column order must not change.
                            _id = dr.GetGuid(0);
                            Name = criteria.UserName;
                            _nomeUsuario = dr.GetString(2);
                            _principalEmpresaId = dr.GetGuid(3);
                            GrupoGerencialId = dr.GetGuid(4);
                            PrincipalEmpresaCpfCnpj = dr.GetString(5);
                            IsAuthenticated = true;
                        }
                        else
                        {
                            // When no row matches, every identity field and the role list are
                            // reset, leaving an unauthenticated identity.
                            _id = Guid.Empty;
                            Name = string.Empty;
                            _nomeUsuario = string.Empty;
                            _principalEmpresaId = Guid.Empty;
                            GrupoGerencialId = Guid.Empty;
                            PrincipalEmpresaCpfCnpj = string.Empty;
                            IsAuthenticated = false;
                            _roles.Clear();
                        }
                        // roles
                        if (dr.NextResult())
                        {
                            while (dr.Read())
                                _roles.Add(dr.GetString("Permissao"));
                        }
                    }
                }
                catch
                {
                    // Any failure while executing or reading is swallowed and reported only as
                    // IsAuthenticated false, so GetIdentity returns an identity instead of
                    // throwing.
                    IsAuthenticated = false;
                }
            }
        }
        #endregion
    }
}
