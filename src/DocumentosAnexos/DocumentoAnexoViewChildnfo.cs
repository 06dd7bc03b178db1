/*
 * Holds one read-only row of attached-document data, read by column name from a CSLA
 * SafeDataReader positioned on a row of the attachments view. DocumentoAnexoViewListInfo creates
 * one per row through Get, which runs the private constructor and then Fetch. Fetch reads every
 * column in FetchObject and then calls the empty FetchChildren. Read failures surface as
 * Csla.DataReaderException, and the values cannot be changed after loading.
 */
using System;
using System.Text;
using System.ComponentModel;
using Csla;

namespace SIVPP.Library.DocumentosAnexos
{
    #region DocumentosAnexoViewInfo

    [Serializable()]
    public class DocumentoAnexoViewChildnfo : Csla.ReadOnlyBase<DocumentoAnexoViewChildnfo>
    { 
        #region [ Atributos de Mapeamento com o Banco de Dados ]

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// SafeDataReader reads a null column as Guid.Empty here, as it reads null strings as empty
        /// strings.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        private string _tipo = string.Empty;
        public string Tipo
        {
            get { return _tipo; }
        }

        private string _titulo = string.Empty;
        public string Titulo
        {
            get { return _titulo; }
        }

        private string _caminhoRelativo = string.Empty;
        public string CaminhoRelativo
        {
            get { return _caminhoRelativo; }
        }

        private string _arquivoNome = string.Empty;
        public string ArquivoNome
        {
            get { return _arquivoNome; }
        }

        private bool _possuiVencimento;
        public bool PossuiVencimento
        {
            get { return _possuiVencimento; }
        }
        public string PossuiVencimentoString
        {
            get
            {
                // Display text for the flag: SIM when true and NÃO when false.
                if (this._possuiVencimento) return "SIM"; else return "NÃO";
            }
        }

        /// <summary>
        /// Built with emptyIsMin true, so an empty due date reads as DateTime.MinValue from
        /// VencimentoData and as an empty string from VencimentoDataString.
        /// </summary>
        private Csla.SmartDate _vencimentoData = new Csla.SmartDate(true);

        public DateTime VencimentoData
        {
            get
            {
                return _vencimentoData.Date;
            }
        }
        public string VencimentoDataString
        {
            get
            {
                return _vencimentoData.Text;
            }
        }

        /// <summary>
        /// Follows the same empty-date rules as _vencimentoData.
        /// </summary>
        private Csla.SmartDate _incluidoDataHora = new Csla.SmartDate(true);

        public DateTime IncluidoDataHora
        {
            get
            {
                return _incluidoDataHora.Date;
            }
        }
        public string IncluidoDataHoraString
        {
            get
            {
                return _incluidoDataHora.Text;
            }
        }

        private string _incluidoPor = string.Empty;
        public string IncluidoPor
        {
            get { return _incluidoPor; }
        }

        private string _principal_EmpresaNome = string.Empty;
        public string Principal_EmpresaNome
        {
            get { return _principal_EmpresaNome; }
        }

        #endregion
            
        #region [ Overrides ]

        /// <summary>
        /// Supplies Id as the key CSLA uses to identify this object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region [ Métodos ]

        /// <summary>
        /// The only way to build an instance, and it is internal, so code outside the assembly gets
        /// items only through the list.
        /// </summary>
        internal static DocumentoAnexoViewChildnfo Get(Csla.Data.SafeDataReader dr)
        {
            return new DocumentoAnexoViewChildnfo(dr);
        }

        #endregion

        #region Construtor e Fetch

        private DocumentoAnexoViewChildnfo(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }
        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }
        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetGuid("Id");
                this._principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                this._tipo = dr.GetString("Tipo");
                this._titulo = dr.GetString("Titulo");
                this._caminhoRelativo = dr.GetString("CaminhoRelativo");
                this._arquivoNome = dr.GetString("ArquivoNome");
                this._possuiVencimento = dr.GetBoolean("PossuiVencimento");
                // Reuses each field's EmptyIsMin flag, so a null column gives an empty date with
                // the same empty handling, and tags the value as local time.
                this._vencimentoData = dr.GetSmartDate("VencimentoData", this._vencimentoData.EmptyIsMin, System.DateTimeKind.Local);
                this._incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", this._incluidoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                this._incluidoPor = dr.GetString("IncluidoPor");
                this._principal_EmpresaNome = dr.GetString("Principal_EmpresaNome");
            }
            catch (Exception ex)
            {
                // Any failure, such as a column missing from the view, is wrapped so the list
                // loader sees a single exception type.
                throw new Csla.DataReaderException(ex);
            }
        }
        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
        }
        #endregion
    }

    #endregion
}
