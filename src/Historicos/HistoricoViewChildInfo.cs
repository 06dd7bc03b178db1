/*
 * Holds one row of the history view as read-only values: record references, user, property and
 * field names, previous and current values, a timestamp and an operation code. Only
 * HistoricoViewListInfo builds it, through the internal Get, which copies the reader's current row
 * into private fields. No setters exist, so values change only by fetching again. Operacao is kept
 * as an enum parsed from the row's text code and mapped back to a code and display text through
 * OperationTypeListValue.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;
using Csla;
using Csla.Data;
using TalberiaCsla;
using System.Data.SqlTypes;
using TalberiaCsla.HistoryLogging;

using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Historicos
{
    [Serializable()]
    public class HistoricoViewChildInfo : ReadOnlyBase<HistoricoViewChildInfo>
    {
        #region Propriedades

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid Principal_GruposGerenciais_Id
        {
            get { return _principal_GruposGerenciais_Id; }
        }

        public String Objeto
        {
            get { return _objeto; }
        }

        public Guid Identificador
        {
            get { return _identificador; }
        }

        public DateTime RegistroDataHora
        {
            // The date and RegistroDataHoraString both come from one SmartDate; because that field
            // treats empty as the minimum date, a null timestamp reads here as DateTime.MinValue.
            get { return _registroDataHora.Date; }
        }

        public string RegistroDataHoraString
        {
            get { return _registroDataHora.Text; }
        }

        public OperationTypes Operacao
        {
            get { return _operacao; }
        }

        public string OperacaoCodigo
        {
            // The code and display text are derived from the enum on each call, not stored, so
            // they always agree with Operacao.
            get { return OperationTypeListValue.GetKey(_operacao); }
        }

        public string OperacaoValor
        {
            get { return OperationTypeListValue.GetValue(_operacao); }
        }

        public String Usuario
        {
            get { return _usuario; }
        }

        public string PropriedadeNome
        {
            get { return _propriedadeNome; }
        }

        public string CampoNome
        {
            get { return _campoNome; }
        }

        public String ValorAnterior
        {
            get { return _valorAnterior; }
        }

        public String ValorAtual
        {
            get { return _valorAtual; }
        }

        public String VersaoAplicacao
        {
            get { return _versaoAplicacao; }
        }

        #endregion
        #region Métodos

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// The caller must already have advanced the reader with Read; this copies the current row
        /// and does not move the reader.
        /// </summary>
        internal static HistoricoViewChildInfo Get(SafeDataReader dr)
        {
            return new HistoricoViewChildInfo(dr);
        }

        #endregion
        
        private HistoricoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _principal_GruposGerenciais_Id = dr.GetGuid("Principal_GruposGerenciais_Id");
                _objeto = dr.GetString("Objeto");
                _identificador = dr.GetGuid("Identificador");
                // Passes the field's own EmptyIsMin flag and DateTimeKind.Local, so a null column
                // becomes an empty date that counts as the minimum, and read values are marked as
                // local time.
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
                // The column holds a text code, and it is converted to OperationTypes here so that
                // the later code and display lookups start from the enum.
                _operacao = OperationTypeListValue.GetEnum(dr.GetString("Operacao"));
                _usuario = dr.GetString("Usuario");
                _propriedadeNome = dr.GetString("PropriedadeNome");
                _campoNome = dr.GetString("CampoNome");
                _valorAnterior = dr.GetString("ValorAnterior");
                _valorAtual = dr.GetString("ValorAtual");
                _versaoAplicacao = dr.GetString("VersaoAplicacao");
            }
            catch (Exception ex)
            {
                // Any failure reading a column is rethrown as DataReaderException and escapes
                // through the list's fetch loop, so one bad row aborts the whole list.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #region Atributos

        private Guid _id = Guid.Empty;
        private Guid _principal_GruposGerenciais_Id = Guid.Empty;
        private String _objeto = string.Empty;
        private Guid _identificador = Guid.Empty;
        /// <summary>
        /// Created as an empty date counting as the minimum; FetchObject reuses this flag when it
        /// reads the column.
        /// </summary>
        private SmartDate _registroDataHora = new SmartDate(true);
        private OperationTypes _operacao;
        private String _usuario = string.Empty;
        private string _propriedadeNome = string.Empty;
        private string _campoNome = string.Empty;
        private String _valorAnterior = string.Empty;
        private String _valorAtual = string.Empty;
        private String _versaoAplicacao = string.Empty;

        #endregion
    }
}
