/*
 * Holds one read-only row of inspection document data, filled column by column from a CSLA
 * SafeDataReader. Callers in the same assembly get instances only through Get, which runs the
 * private constructor and then Fetch. Fetch reads the scalar columns in FetchObject and then calls
 * FetchChildren, which is empty. Any read error is rethrown as a Csla.DataReaderException, and the
 * values cannot be changed after loading.
 */
using System;
using System.Text;
using System.ComponentModel;
using Csla;


namespace SIVPP.Library.DocumentoInspecao
{
    #region DocumentoInspecaoListValueViewChildInfo

    [Serializable()]
    public class DocumentoInspecaoListValueViewChildInfo : Csla.ReadOnlyBase<DocumentoInspecaoListValueViewChildInfo>
    {
        #region [ Atributos de Mapeamento com o Banco de Dados ]

        private Guid _id = Guid.Empty;
        /// <summary>
        /// DataObjectField(true, false) marks Id as the primary key, and not an identity column,
        /// for data-binding designers.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _nome = string.Empty;
        public string Nome
        {
            get { return _nome; }
        }

        private string _normasCompativeis = string.Empty;
        public string NormasCompativeis
        {
            get { return _normasCompativeis; }
        }

        private bool _normasDeContrucao;
        public bool NormasDeContrucao
        {
            get { return _normasDeContrucao; }
        }

        private string _norma = string.Empty;
        public string Norma
        {
            get { return _norma; }
        }

        public string NormasDeContrucaoString
        {
            get
            {
                // Turns the flag into display text: Sim when true and Não when false.
                if (this._normasDeContrucao) return "Sim"; else return "Não";
            }
        }

        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get { return _tipoServico; }
        }

        private int _ordenacao = 0;
        public int Ordenacao
        {
            get { return _ordenacao; }
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get { return _descricao; }
        }

        /// <summary>
        /// Built with emptyIsMin true, so an empty date reads as DateTime.MinValue through
        /// DataAtualizacao and as an empty string through DataAtualizacaoString.
        /// </summary>
        private Csla.SmartDate _dataAtualizacao = new Csla.SmartDate(true);

        public DateTime DataAtualizacao
        {
            get
            {
                return _dataAtualizacao.Date;
            }
        }
        public string DataAtualizacaoString
        {
            get
            {
                return _dataAtualizacao.Text;
            }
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

        internal static DocumentoInspecaoListValueViewChildInfo Get(Csla.Data.SafeDataReader dr)
        {
            return new DocumentoInspecaoListValueViewChildInfo(dr);
        }

        #endregion

        #region Construtor e Fetch

        private DocumentoInspecaoListValueViewChildInfo(Csla.Data.SafeDataReader dr)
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
                this._nome = dr.GetString("Nome");
                this._normasCompativeis = dr.GetString("NormasCompativeis");
                this._normasDeContrucao = dr.GetBoolean("NormasDeContrucao");
                this._norma = dr.GetString("Norma");
                this._tipoServico = dr.GetString("TipoServico");
                this._ordenacao = dr.GetInt32("Ordenacao");
                this._descricao = dr.GetString("Descricao");
                // Passes the field's current EmptyIsMin setting, so a null column gives an empty
                // date with the same empty handling, and tags the value as local time.
                this._dataAtualizacao = dr.GetSmartDate("DataAtualizacao", this._dataAtualizacao.EmptyIsMin, System.DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                // Wraps whatever failed, such as a column name missing from the row, so callers
                // see one exception type for any read failure.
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
