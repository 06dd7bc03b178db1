/*
 * Holds a read-only snapshot of one vehicle row, including identifiers, registration and technical
 * data plus owner name and CPF/CNPJ, read from the current row of a CSLA SafeDataReader. Callers
 * go through the internal Get factory, which runs the private constructor, then Fetch, then
 * FetchObject, which copies each column into its matching field. The properties have getters only,
 * so the values cannot change after construction. Two composite properties join pairs of fields
 * into slash-separated text for display.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using SIVPP.Library;

namespace SIVPP.Library.Veiculo
{
    /// <summary>
    /// Serializable lets CSLA binary serialization copy the object, for example across the data
    /// portal. Deriving from ReadOnlyBase gives read-only business-object behaviour with an
    /// identity taken from GetIdValue.
    /// </summary>
    [Serializable]
    public class VeiculoViewChildInfo : ReadOnlyBase<VeiculoViewChildInfo>
    {

        #region Atributos

        /// <summary>
        /// The only constructor runs FetchObject, which assigns every one of these fields. So these
        /// initial values, including the "0" strings for power and displacement, never survive a
        /// successful construction.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        private Guid _sIVPP_EspeciesTiposVeiculoId = Guid.Empty;
        private string _carrocariaDescricao = string.Empty;
        private string _renavam = string.Empty;
        private string _marcaModeloVersao = string.Empty;
        /// <summary>
        /// Potencia and Cilindradas are kept as strings even though they start as "0", so any
        /// formatting in the column comes through unchanged.
        /// </summary>
        private string _potencia = "0";
        private string _cilindradas = "0";
        private string _corDescricao = string.Empty;
        private string _combustivelDescricao = string.Empty;
        private string _placa = string.Empty;
        private string _notaFiscalVeiculoNumero = string.Empty;
        private string _chassi = string.Empty;
        private string _municipio = string.Empty;
        private string _uF = string.Empty;
        private int _anoFabricacao = 0;
        private int _anoModelo = 0;
        private double _capacidadePassageiro = 0;
        private double _capacidadeCarga = 0;
        private double _tara = 0;
        private double _pbt = 0;
        private double _cmt = 0;
        private int _chassiTipoRemarcacao = 0;
        private string _tipoMontagem = string.Empty;
        private int _numeroEixos = 0;
        private string _numeroEixosAuxiliar = string.Empty;
        private bool _chassiRemarcado = false;
        private bool _verificaCarro0 = false;
        private string _cronotacografo = string.Empty;
        private string _nomeRazaoSocial = string.Empty;
        private string _cpfCnpj = string.Empty;
        private string _especieTipoVeiculo = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// DataObjectField(true, false) marks this property as the primary key but not an identity
        /// column for data-bound designers. This is separate from GetIdValue, which uses the
        /// service order id instead.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }
        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
        }
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
        }
        public Guid SIVPP_EspeciesTiposVeiculoId
        {
            get { return _sIVPP_EspeciesTiposVeiculoId; }
        }
        public string CarrocariaDescricao
        {
            get { return _carrocariaDescricao; }
        }
        public string Renavam
        {
            get { return _renavam; }
        }
        public string MarcaModeloVersao
        {
            get { return _marcaModeloVersao; }
        }
        public string Potencia
        {
            get { return _potencia; }
        }
        public string Cilindradas
        {
            get { return _cilindradas; }
        }
        public string CorDescricao
        {
            get { return _corDescricao; }
        }
        public string CombustivelDescricao
        {
            get { return _combustivelDescricao; }
        }
        public string Placa
        {
            get { return _placa; }
        }
        public string NotaFiscalVeiculoNumero
        {
            get { return _notaFiscalVeiculoNumero; }
        }
        public string Chassi
        {
            get { return _chassi; }
        }
        public string Municipio
        {
            get { return _municipio; }
        }
        public string UF
        {
            get { return _uF; }
        }
        public int AnoFabricacao
        {
            get { return _anoFabricacao; }
        }
        public int AnoModelo
        {
            get { return _anoModelo; }
        }
        public double CapacidadePassageiro
        {
            get { return _capacidadePassageiro; }
        }
        public double CapacidadeCarga
        {
            get { return _capacidadeCarga; }
        }
        public double Tara
        {
            get { return _tara; }
        }
        public double Pbt
        {
            get { return _pbt; }
        }
        public double Cmt
        {
            get { return _cmt; }
        }
        public int ChassiTipoRemarcacao
        {
            get { return _chassiTipoRemarcacao; }
        }
        public string TipoMontagem
        {
            get { return _tipoMontagem; }
        }
        public int NumeroEixos
        {
            get { return _numeroEixos; }
        }
        public string NumeroEixosAuxiliar
        {
            get { return _numeroEixosAuxiliar; }
        }
        public bool ChassiRemarcado
        {
            get { return _chassiRemarcado; }
        }
        public bool VerificaCarro0
        {
            get { return _verificaCarro0; }
        }
        public string Cronotacografo
        {
            get { return _cronotacografo; }
        }
        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
        }
        public string CpfCnpj
        {
            get { return _cpfCnpj; }
        }
        public string EspecieTipoVeiculo
        {
            get { return _especieTipoVeiculo; }
        }
        public string AnoFabAnoMod
        {
            get 
            { 
                // Joins the manufacture and model years, for example 2010 and 2011 give
                // "2010/2011". A row where SafeDataReader turned both years into 0 gives "0/0".
                return string.Format("{0}/{1}",this._anoFabricacao,this._anoModelo); 
            }
        }
        public string EspecieTipoCarricaria
        {
            get
            {
                // Joins species/type with the body description, for example "Carga" and "Aberta"
                // give "Carga/Aberta". If both are empty the result is just "/".
                return string.Format("{0}/{1}", this._especieTipoVeiculo, this._carrocariaDescricao);
            }
        }

        #endregion

        #region ChaveObjeto

        /// <summary>
        /// CSLA uses this value as the object's identity, so two instances with the same service
        /// order id count as the same object even if other columns differ.
        /// </summary>
        protected override object GetIdValue()
        {
            return this._sIVPP_OrdensServicoId;
        }

        #endregion

        #region Construtor

        /// <summary>
        /// The factory is internal, so only code in this assembly can build instances. The reader
        /// must already be positioned on a row, because nothing here calls Read to advance it.
        /// </summary>
        internal static VeiculoViewChildInfo Get(SafeDataReader dr)
        {
            return new VeiculoViewChildInfo(dr);
        }

        private VeiculoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Loads the object's own columns first, then any children, so children could rely on the
        /// fields being filled.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }

        /// <summary>
        /// Reads columns by name from the current row. SafeDataReader returns type defaults instead
        /// of DBNull: empty string, 0, Guid.Empty or false. A missing column or a type that does
        /// not match still throws.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Each column name must match the query's result set exactly. A renamed column
                // fails here and is reported through the catch below.
                this._principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                this._sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                this._principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                this._sIVPP_EspeciesTiposVeiculoId = dr.GetGuid("SIVPP_EspeciesTiposVeiculoId");
                this._carrocariaDescricao = dr.GetString("CarrocariaDescricao");
                this._renavam = dr.GetString("Renavam");
                this._marcaModeloVersao = dr.GetString("MarcaModeloVersao");
                this._potencia = dr.GetString("Potencia");
                this._cilindradas = dr.GetString("Cilindradas");
                this._corDescricao = dr.GetString("CorDescricao");
                this._combustivelDescricao = dr.GetString("CombustivelDescricao");
                this._placa = dr.GetString("Placa");
                this._notaFiscalVeiculoNumero = dr.GetString("NotaFiscalVeiculoNumero");
                this._chassi = dr.GetString("Chassi");
                this._municipio = dr.GetString("Municipio");
                this._uF = dr.GetString("UF");
                // GetInt32 and GetDouble need columns whose database types convert to these .NET
                // types. For example, a decimal or bigint column can raise an invalid cast.
                this._anoFabricacao = dr.GetInt32("AnoFabricacao");
                this._anoModelo = dr.GetInt32("AnoModelo");
                this._capacidadePassageiro = dr.GetDouble("CapacidadePassageiro");
                this._capacidadeCarga = dr.GetDouble("CapacidadeCarga");
                this._tara = dr.GetDouble("Tara");
                this._pbt = dr.GetDouble("Pbt");
                this._cmt = dr.GetDouble("Cmt");
                this._chassiTipoRemarcacao = dr.GetInt32("ChassiTipoRemarcacao");
                this._tipoMontagem = dr.GetString("TipoMontagem");
                this._numeroEixos = dr.GetInt32("NumeroEixos");
                this._numeroEixosAuxiliar = dr.GetString("NumeroEixosAuxiliar");
                // ChassiRemarcado and VerificaCarro0 become false when the column is NULL. A NULL
                // therefore cannot be told apart from an explicit false.
                this._chassiRemarcado = dr.GetBoolean("ChassiRemarcado");
                this._verificaCarro0 = dr.GetBoolean("VerificaCarro0");
                this._cronotacografo = dr.GetString("Cronotacografo");
                this._nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                this._cpfCnpj = dr.GetString("CpfCnpj");
                this._especieTipoVeiculo = dr.GetString("EspecieTipoVeiculo");
            }
            catch (Exception ex)
            {
                // Wraps any read error in DataReaderException, with the original exception passed
                // in. The partly filled object is discarded because the constructor does not
                // finish.
                throw new DataReaderException(ex);
            }
        }
        private void FetchChildren(SafeDataReader dr)
        {
         
        }

        #endregion

     
    }



}
