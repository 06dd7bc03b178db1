/*
 * Holds one read-only alert built from the current row of a SafeDataReader through the internal
 * Get factory. Its constructor runs Fetch, which calls FetchObject to copy the columns and then
 * the empty FetchChildren hook. The three dates are kept as SmartDate values that treat an empty
 * date as the minimum. Each date has a DateTime getter and a text getter in day/month/year 24-hour
 * format. Ativo compares the validity date with InternalDateTime.Now, and the alert's identity is
 * its Id.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCoreSF;
using Otimiza;

namespace SIVPP.Library.Alertas
{
    [Serializable()]
    public class AlertaViewChildInfo : ReadOnlyBase<AlertaViewChildInfo>
    {
        #region Business Methods

        private Guid _id = Guid.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _empresaId = Guid.Empty;

        public Guid EmpresaId
        {
            get { return _empresaId; }
        }

        private bool _reconhecido = false;

        public bool Reconhecido
        {
            get { return _reconhecido; }
        }

        private string _descricao = string.Empty;

        public string Descricao
        {
            get { return _descricao; }
        }

        private string _criadoNomeMaquina = string.Empty;

        public string CriadoNomeMaquina
        {
            get { return _criadoNomeMaquina; }
        }

        /// <summary>
        /// Created with empty-is-min set, so a missing date reads back as DateTime.MinValue from
        /// the Date getter.
        /// </summary>
        private SmartDate _criadoDataHora = new SmartDate(true);

        public DateTime CriadoDataHora
        {
            get { return _criadoDataHora.Date; }
        }

        public string CriadoDataHoraString
        {
            get
            {
                // Sets the format on the field each time before reading Text. The result is day,
                // month and four-digit year separated by slashes, then 24-hour time separated by
                // colons.
                _criadoDataHora.FormatString = "dd/MM/yyyy HH:mm:ss";
                return _criadoDataHora.Text;
            }
        }

        private SmartDate _reconhecidoDataHora = new SmartDate(true);

        public DateTime ReconhecidoDataHora
        {
            get { return _reconhecidoDataHora.Date; }
        }

        public string ReconhecidoDataHoraString
        {
            get
            {
                _reconhecidoDataHora.FormatString = "dd/MM/yyyy HH:mm:ss";
                return _reconhecidoDataHora.Text;
            }
        }

        private string _reconhecidoUsuarioNome = string.Empty;

        public string ReconhecidoUsuarioNome
        {
            get { return _reconhecidoUsuarioNome; }
        }

        private SmartDate _validadeDataHora = new SmartDate(true);

        public DateTime ValidadeDataHora
        {
            get { return _validadeDataHora.Date; }
        }

        public string ValidadeDataHoraString
        {
            get
            {
                _validadeDataHora.FormatString = "dd/MM/yyyy HH:mm:ss";
                return _validadeDataHora.Text;
            }
        }

        private string _origem = string.Empty;

        public string Origem
        {
            get { return _origem; }
        }

        /// <summary>
        /// Retorna true se a data de validade é maior que a data e hora corrente
        /// </summary>
        public bool Ativo
        {
            // Uses >=, so a validity equal to the current moment still counts as active. An empty
            // validity date holds the minimum value and makes the alert inactive.
            get { return _validadeDataHora >= InternalDateTime.Now; }
        }

        /// <summary>
        /// The alert Id is the identity for the CSLA base class; FindBy in the list also matches on
        /// it.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Método executado durante o processo de recuperação do registro, usado para transferir os valores do SafeDataReader para os campos do Objeto de Negócio 
        /// </summary>
        /// <param name="dr">SafeDataReader contendo os dados que serão transferidos</param>
        internal static AlertaViewChildInfo Get(SafeDataReader dr)
        {
            return new AlertaViewChildInfo(dr);
        }

        private AlertaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // Chamada para recuperar os campos da tabela principal
            FetchObject(dr);
            // Chamada para recuperar os campos das tabelas ligadas
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Column names must match the view exactly. Any read failure is rethrown as
            // DataReaderException, and the constructor does not complete.
            try
            {
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _reconhecido = dr.GetBoolean("Reconhecido");
                _descricao = dr.GetString("Descricao");
                _criadoNomeMaquina = dr.GetString("CriadoNomeMaquina");
                // Passes the field's own EmptyIsMin setting, which is true from its initializer,
                // so a null column becomes an empty SmartDate that still counts as the minimum.
                // Dates read here are tagged as local time.
                _criadoDataHora = dr.GetSmartDate("CriadoDataHora", _criadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _reconhecidoDataHora = dr.GetSmartDate("ReconhecidoDataHora", _reconhecidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _reconhecidoUsuarioNome = dr.GetString("ReconhecidoUsuarioNome");
                _validadeDataHora = dr.GetSmartDate("ValidadeDataHora", _validadeDataHora.EmptyIsMin, DateTimeKind.Local);
                _origem = dr.GetString("Origem");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // Chamar chamar método para buscar os filhos, caso algo precise ser feito 
        }

        #endregion
    }
}
