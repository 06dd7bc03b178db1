/*
 * Holds one read-only row of the inspections-performed report, copied column by column from a
 * SafeDataReader already positioned on a row. Code in the same assembly calls the internal Get
 * factory, which runs the private constructor, which calls Fetch; FetchObject fills the fields
 * once, and the object exposes them only through getters, so its state does not change after
 * construction. Three dates are SmartDate values whose empty state reads as DateTime.MinValue, and
 * VencimentoInspecao chooses between two of them.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Relatorio.InspecoesRealizadas
{
    [Serializable]
    public class InspecoesRealizadasChildInfo : ReadOnlyBase<InspecoesRealizadasChildInfo>
    {
        #region Business Methods

        /// <summary>
        /// Row key read from the Id column; it is the value GetIdValue returns and the key marked
        /// by the DataObjectField attribute on Id.
        /// </summary>
        private Guid _id;
        private int _ordemServicoId = 0;
        private int _tipoServicoId = 0;
        private int _servicoId = 0;
        private decimal _valor = 0;
        private decimal _desconto = 0;
        private decimal _valorLiquido = 0;
        private int _validadeDia = 0;
        private int _validadeMes = 0;
        private string _ordemServicoNumero = string.Empty;
        private string _tipoServico = string.Empty;
        private string _servico = string.Empty;
        private string _situacao = string.Empty;
        /// <summary>
        /// Dates start as empty SmartDate values built with emptyIsMin true, so an empty date
        /// compares as DateTime.MinValue; FetchObject passes that same flag when reading, which
        /// keeps the convention after loading.
        /// </summary>
        private SmartDate _dataAbertura = new SmartDate(true);
        private decimal _descontoMaximo = 0;
        private string _numeroCIPP = string.Empty;
        private string _numerioCIV = string.Empty;
        private SmartDate _vencimentoCiv = new SmartDate(true);
        private SmartDate _vencimentoCipp = new SmartDate(true);
        private int _nfNumero = 0;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _renavam = string.Empty;
        private string _marcaModeloVersao = string.Empty;
        private string _tipoVeiculo = string.Empty;
        private string _tipoEquipamento = string.Empty;
        private string _contratante = string.Empty;
        private string _cpfContratante = string.Empty;
        private string _proprietario = string.Empty;
        private string _cpfProprietario = string.Empty;
        private string _condutor = string.Empty;
        private string _cpfCondutor = string.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public int OrdemServicoId
        {
            get { return _ordemServicoId; }
        }

        public string OrdemServicoNumero
        {
            get { return _ordemServicoNumero; }
        }

        public int TipoServicoId
        {
            get { return _tipoServicoId; }
        }

        public int ServicoId
        {
            get { return _servicoId; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        public decimal Desconto
        {
            get { return _desconto; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string Servico
        {
            get { return _servico; }
        }

        public string Situacao
        {
            get { return _situacao; }
        }
        
        public decimal ValorLiquido
        {
            get { return _valorLiquido; }
        }

        public int ValidadeDia
        {
            get { return _validadeDia; }
        }

        public int ValidadeMes
        {
            get { return _validadeMes; }
        }

        /// <summary>
        /// Gives the opening date as the SmartDate's text form rather than as a DateTime value.
        /// </summary>
        public string DataAberturaString
        {
            get { return _dataAbertura.Text; }
        }

        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
        }

        public string NumeroCIPP
        {
            get { return _numeroCIPP; }
        }

        public string NumerioCIV
        {
            get { return _numerioCIV; }
        }

        public string VencimentoCivString
        {
            get { return _vencimentoCiv.Text; }
        }

        public string VencimentoCippString
        {
            get { return _vencimentoCipp.Text; }
        }

        /// <summary>
        /// Shows the CIPP expiry when it holds a date and otherwise falls back to the CIV expiry,
        /// both formatted as dd/MM/yyyy; for example, an empty CIPP expiry with a CIV expiry
        /// present yields the CIV date.
        /// </summary>
        public string VencimentoInspecao
        {
            get
            {
                // An empty CIPP date equals DateTime.MinValue only because the field was created
                // and read with emptyIsMin true, so this check depends on that flag.
                if (_vencimentoCipp.Date.Equals(DateTime.MinValue))
                    return _vencimentoCiv.ToString("dd/MM/yyyy");

                return _vencimentoCipp.ToString("dd/MM/yyyy");
            }
        }

        public int NfNumero
        {
            get { return _nfNumero; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        public string Renavam
        {
            get { return _renavam; }
        }

        public string MarcaModeloVersao
        {
            get { return _marcaModeloVersao; }
        }

        public string TipoVeiculo
        {
            get { return _tipoVeiculo; }
        }

        public string TipoEquipamento
        {
            get { return _tipoEquipamento; }
        }

        public string Contratante
        {
            get { return _contratante; }
        }

        public string CpfContratante
        {
            get { return _cpfContratante; }
        }

        public string Proprietario
        {
            get { return _proprietario; }
        }

        public string CpfProprietario
        {
            get { return _cpfProprietario; }
        }

        public string Condutor
        {
            get { return _condutor; }
        }

        public string CpfCondutor
        {
            get { return _cpfCondutor; }
        }


        /// <summary>
        /// Supplies the Id Guid as the identity value the CSLA base class uses for this object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader must already be on a row, with Read having returned true; this method reads
        /// that current record and does not advance the reader.
        /// </summary>
        internal static InspecoesRealizadasChildInfo Get(SafeDataReader dr)
        {
            return new InspecoesRealizadasChildInfo(dr);
        }

        private InspecoesRealizadasChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Columns are read by name, so the result set must contain every one of them;
                // SafeDataReader turns database nulls into defaults such as empty strings and
                // zero.
                _id = dr.GetGuid("Id");
                _ordemServicoId = dr.GetInt32("OrdemServicoId");
                _ordemServicoNumero = dr.GetString("OrdemServicoNumero");
                _tipoServicoId = dr.GetInt32("TipoServicoId");
                _servicoId = dr.GetInt32("ServicoId");
                _valor = dr.GetDecimal("Valor");
                _desconto = dr.GetDecimal("Desconto");
                _tipoServico = dr.GetString("TipoServico");
                _servico = dr.GetString("Servico");
                _situacao = dr.GetString("Situacao");
                _valorLiquido = dr.GetDecimal("ValorLiquido");
                _validadeDia = dr.GetInt32("ValidadeDia");
                _validadeMes = dr.GetInt32("ValidadeMes");
                // The date is tagged as local time; a null column gives an empty SmartDate.
                _dataAbertura = dr.GetSmartDate("DataAbertura", _dataAbertura.EmptyIsMin, DateTimeKind.Local);
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                _numeroCIPP = dr.GetString("NumeroCIPP");
                _numerioCIV = dr.GetString("NumerioCIV");
                _vencimentoCiv = dr.GetSmartDate("VencimentoCiv", _vencimentoCiv.EmptyIsMin, DateTimeKind.Local);
                _vencimentoCipp = dr.GetSmartDate("VencimentoCipp", _vencimentoCipp.EmptyIsMin, DateTimeKind.Local);
                // The column is named NF_Numero, unlike the NfNumero property it feeds.
                _nfNumero = dr.GetInt32("NF_Numero");
                _placa = dr.GetString("Placa");
                _chassi = dr.GetString("Chassi");
                _renavam = dr.GetString("Renavam");
                _marcaModeloVersao = dr.GetString("MarcaModeloVersao");
                _tipoVeiculo = dr.GetString("TipoVeiculo");
                _tipoEquipamento = dr.GetString("TipoEquipamento");
                _contratante = dr.GetString("Contratante");
                _cpfContratante = dr.GetString("CpfContratante");
                _proprietario = dr.GetString("Proprietario");
                _cpfProprietario = dr.GetString("CpfProprietario");
                _condutor = dr.GetString("Condutor");
                _cpfCondutor = dr.GetString("CpfCondutor");
            }
            catch (Exception ex)
            {
                // Any failure while reading, such as a missing column or a type mismatch, is
                // rethrown wrapped in DataReaderException, so callers see one exception type for a
                // bad row.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}
