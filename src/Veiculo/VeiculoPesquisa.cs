/*
 * Holds vehicle search criteria as a CSLA business object and turns them into one filter
 * expression string. Each setter stores a value only when it differs from the current one and then
 * reports the change through PropertyHasChanged; string setters first turn null into an empty
 * string. GetFilter walks the criteria in a fixed order and emits one condition for each criterion
 * that is set, joining them with AND. It then adds a single OR group that tests the generic text
 * against every string column, trims the trailing connector, and caches the result in Filter.
 * Callers must set the criteria before calling GetFilter, because Filter is not recomputed when a
 * property changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using OtimizaCsla;
using Csla;

namespace SIVPP.Library.Veiculo
{
    /// <summary>
    /// Search criteria object: a criterion counts as unset when it is Guid.Empty for identifiers,
    /// zero or below for integer ids, and an empty string for text. Unset criteria add nothing to
    /// the expression built by GetFilter.
    /// </summary>
    [Serializable()]
    public class VeiculoPesquisa : Csla.Core.BusinessBase,
        ISearchBase
    {
        #region parameters

        /// <summary>
        /// The three integer ids default to 0, so GetFilter leaves them out until a value above
        /// zero is assigned. Negative values are ignored in the same way.
        /// </summary>
        int _sIVPP_CarrocariasId = 0;
        int _sIVPP_CoresId = 0;
        int _sIVPP_CombustiveisId = 0;
        /// <summary>
        /// Cache of the last string built by GetFilter. It stays empty until GetFilter runs, and
        /// later property changes do not update it.
        /// </summary>
        private string _filter = String.Empty;
        /// <summary>
        /// Read-only view of the cached expression, so it reflects criteria only as they were at
        /// the last GetFilter call. Reading it after changing a property without calling GetFilter
        /// again returns the old expression.
        /// </summary>
        public string Filter { get { return _filter; } }
        /// <summary>
        /// Empresas
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        /// <summary>
        /// The attribute marks this property as a primary-key, non-identity field for data-bound
        /// designers. In GetFilter the id becomes an equality test against its quoted Guid text,
        /// for example Principal_EmpresasId = '…' AND.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
            // Same pattern in every setter below: compare first and assign only on a real change.
            // PropertyHasChanged therefore runs only when the stored value differs, so repeated
            // assignments of the same value do not mark the object changed.
            set
            {
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }
        /// <summary>
        /// OrdensServico
        /// </summary>
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        /// <summary>
        /// Guid criteria are skipped by GetFilter while they equal Guid.Empty, so assigning
        /// Guid.Empty clears this condition.
        /// </summary>
        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
            set
            {
                if (!_sIVPP_OrdensServicoId.Equals(value))
                {
                    _sIVPP_OrdensServicoId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoId");
                }
            }
        }
        /// <summary>
        /// ContatosProprietario
        /// </summary>
        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
            set
            {
                if (!_principal_ContatosProprietarioId.Equals(value))
                {
                    _principal_ContatosProprietarioId = value;
                    PropertyHasChanged("Principal_ContatosProprietarioId");
                }
            }
        }
        /// <summary>
        /// EspeciesTiposVeiculo
        /// </summary>
        private Guid _sIVPP_EspeciesTiposVeiculoId = Guid.Empty;
        public Guid SIVPP_EspeciesTiposVeiculoId
        {
            get { return _sIVPP_EspeciesTiposVeiculoId; }
            set
            {
                if (!_sIVPP_EspeciesTiposVeiculoId.Equals(value))
                {
                    _sIVPP_EspeciesTiposVeiculoId = value;
                    PropertyHasChanged("SIVPP_EspeciesTiposVeiculoId");
                }
            }
        }
        /// <summary>
        /// Carrocarias
        /// </summary>
        public int SIVPP_CarrocariasId
        {
            // Integer criterion that GetFilter writes with LIKE and no wildcards. For example, 7
            // yields SIVPP_CarrocariasId LIKE '7' AND.
            get { return _sIVPP_CarrocariasId; }
            set
            {
                if (!_sIVPP_CarrocariasId.Equals(value))
                {
                    _sIVPP_CarrocariasId = value;
                    PropertyHasChanged("SIVPP_CarrocariasId");
                }
            }
        }
        /// <summary>
        /// Renavam
        /// </summary>
        private string _renavam = String.Empty;
        public string Renavam
        {
            get { return _renavam; }
            set
            {
                // Null is turned into an empty string before the comparison. This keeps the field
                // non-null, so the Equals call on the next line and the emptiness checks in
                // GetFilter cannot hit a null.
                if (value == null)
                    value = String.Empty;
                // Equals here is an ordinal, case-sensitive comparison. Changing only letter case,
                // such as "abc" to "ABC", counts as a change and raises the notification.
                if (!_renavam.Equals(value))
                {
                    _renavam = value;
                    PropertyHasChanged("Renavam");
                }
            }
        }
        /// <summary>
        /// MarcaModeloVersao
        /// </summary>
        private string _marcaModeloVersao = String.Empty;
        public string MarcaModeloVersao
        {
            get { return _marcaModeloVersao; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_marcaModeloVersao.Equals(value))
                {
                    _marcaModeloVersao = value;
                    PropertyHasChanged("MarcaModeloVersao");
                }
            }
        }
        /// <summary>
        /// Potencia
        /// </summary>
        private string _potencia = String.Empty;
        /// <summary>
        /// Unlike Renavam, this criterion is written without % wildcards in GetFilter. It therefore
        /// matches only when the parsed text matches the whole column value, unless the entered
        /// text carries its own wildcards.
        /// </summary>
        public string Potencia
        {
            get { return _potencia; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_potencia.Equals(value))
                {
                    _potencia = value;
                    PropertyHasChanged("Potencia");
                }
            }
        }
        /// <summary>
        /// Cilindradas
        /// </summary>
        private string _cilindradas = String.Empty;
        public string Cilindradas
        {
            get { return _cilindradas; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_cilindradas.Equals(value))
                {
                    _cilindradas = value;
                    PropertyHasChanged("Cilindradas");
                }
            }
        }
        /// <summary>
        /// Cores
        /// </summary>
        public int SIVPP_CoresId
        {
            get { return _sIVPP_CoresId; }
            set
            {
                if (!_sIVPP_CoresId.Equals(value))
                {
                    _sIVPP_CoresId = value;
                    PropertyHasChanged("SIVPP_CoresId");
                }
            }
        }
        /// <summary>
        /// Combustiveis
        /// </summary>
        public int SIVPP_CombustiveisId
        {
            get { return _sIVPP_CombustiveisId; }
            set
            {
                if (!_sIVPP_CombustiveisId.Equals(value))
                {
                    _sIVPP_CombustiveisId = value;
                    PropertyHasChanged("SIVPP_CombustiveisId");
                }
            }
        }
        /// <summary>
        /// Placa
        /// </summary>
        private string _placa = String.Empty;
        /// <summary>
        /// Placa is matched as a substring: GetFilter wraps the parsed text in % on both sides, so
        /// a partial plate matches any plate containing it.
        /// </summary>
        public string Placa
        {
            get { return _placa; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }
        /// <summary>
        /// NotaFiscalVeiculoNumero
        /// </summary>
        private string _notaFiscalVeiculoNumero = String.Empty;
        public string NotaFiscalVeiculoNumero
        {
            get { return _notaFiscalVeiculoNumero; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_notaFiscalVeiculoNumero.Equals(value))
                {
                    _notaFiscalVeiculoNumero = value;
                    PropertyHasChanged("NotaFiscalVeiculoNumero");
                }
            }
        }
        /// <summary>
        /// Chassi
        /// </summary>
        private string _chassi = String.Empty;
        public string Chassi
        {
            get { return _chassi; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_chassi.Equals(value))
                {
                    _chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }
        /// <summary>
        /// Municipio
        /// </summary>
        private string _municipio = String.Empty;
        public string Municipio
        {
            get { return _municipio; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_municipio.Equals(value))
                {
                    _municipio = value;
                    PropertyHasChanged("Municipio");
                }
            }
        }
        /// <summary>
        /// UF
        /// </summary>
        private string _uF = String.Empty;
        /// <summary>
        /// UF is also a substring match in GetFilter, so a single letter matches every state code
        /// containing that letter.
        /// </summary>
        public string UF
        {
            get { return _uF; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_uF.Equals(value))
                {
                    _uF = value;
                    PropertyHasChanged("UF");
                }
            }
        }
        /// <summary>
        /// AnoFabricacao
        /// </summary>
        private string _anoFabricacao = String.Empty;
        /// <summary>
        /// Year criteria (AnoFabricacao, AnoModelo) are written without wildcards in GetFilter, so
        /// the entered year must match the column value as a whole.
        /// </summary>
        public string AnoFabricacao
        {
            get { return _anoFabricacao; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_anoFabricacao.Equals(value))
                {
                    _anoFabricacao = value;
                    PropertyHasChanged("AnoFabricacao");
                }
            }
        }
        /// <summary>
        /// AnoModelo
        /// </summary>
        private string _anoModelo = String.Empty;
        public string AnoModelo
        {
            get { return _anoModelo; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_anoModelo.Equals(value))
                {
                    _anoModelo = value;
                    PropertyHasChanged("AnoModelo");
                }
            }
        }
        /// <summary>
        /// CapacidadePassageiro
        /// </summary>
        private string _capacidadePassageiro = String.Empty;
        public string CapacidadePassageiro
        {
            get { return _capacidadePassageiro; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_capacidadePassageiro.Equals(value))
                {
                    _capacidadePassageiro = value;
                    PropertyHasChanged("CapacidadePassageiro");
                }
            }
        }
        /// <summary>
        /// CapacidadeCarga
        /// </summary>
        private string _capacidadeCarga = String.Empty;
        public string CapacidadeCarga
        {
            get { return _capacidadeCarga; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_capacidadeCarga.Equals(value))
                {
                    _capacidadeCarga = value;
                    PropertyHasChanged("CapacidadeCarga");
                }
            }
        }
        /// <summary>
        /// Tara
        /// </summary>
        private string _tara = String.Empty;
        public string Tara
        {
            get { return _tara; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_tara.Equals(value))
                {
                    _tara = value;
                    PropertyHasChanged("Tara");
                }
            }
        }
        /// <summary>
        /// Pbt
        /// </summary>
        private string _pbt = String.Empty;
        public string Pbt
        {
            get { return _pbt; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_pbt.Equals(value))
                {
                    _pbt = value;
                    PropertyHasChanged("Pbt");
                }
            }
        }
        /// <summary>
        /// Cmt
        /// </summary>
        private string _cmt = String.Empty;
        public string Cmt
        {
            get { return _cmt; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_cmt.Equals(value))
                {
                    _cmt = value;
                    PropertyHasChanged("Cmt");
                }
            }
        }
        /// <summary>
        /// ChassiTipoRemarcacao
        /// </summary>
        private string _chassiTipoRemarcacao = String.Empty;
        public string ChassiTipoRemarcacao
        {
            get { return _chassiTipoRemarcacao; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_chassiTipoRemarcacao.Equals(value))
                {
                    _chassiTipoRemarcacao = value;
                    PropertyHasChanged("ChassiTipoRemarcacao");
                }
            }
        }
        /// <summary>
        /// TipoMontagem
        /// </summary>
        private string _tipoMontagem = String.Empty;
        public string TipoMontagem
        {
            get { return _tipoMontagem; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_tipoMontagem.Equals(value))
                {
                    _tipoMontagem = value;
                    PropertyHasChanged("TipoMontagem");
                }
            }
        }
        /// <summary>
        /// NumeroEixos
        /// </summary>
        private string _numeroEixos = String.Empty;
        /// <summary>
        /// NumeroEixos is matched without wildcards, while NumeroEixosAuxiliar below is wrapped in
        /// %. The same digit therefore matches exactly on one column and as a substring on the
        /// other.
        /// </summary>
        public string NumeroEixos
        {
            get { return _numeroEixos; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_numeroEixos.Equals(value))
                {
                    _numeroEixos = value;
                    PropertyHasChanged("NumeroEixos");
                }
            }
        }
        /// <summary>
        /// NumeroEixosAuxiliar
        /// </summary>
        private string _numeroEixosAuxiliar = String.Empty;
        public string NumeroEixosAuxiliar
        {
            get { return _numeroEixosAuxiliar; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_numeroEixosAuxiliar.Equals(value))
                {
                    _numeroEixosAuxiliar = value;
                    PropertyHasChanged("NumeroEixosAuxiliar");
                }
            }
        }
        /// <summary>
        /// ChassiRemarcado
        /// </summary>
        private string _chassiRemarcado = String.Empty;
        public string ChassiRemarcado
        {
            get { return _chassiRemarcado; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_chassiRemarcado.Equals(value))
                {
                    _chassiRemarcado = value;
                    PropertyHasChanged("ChassiRemarcado");
                }
            }
        }
        /// <summary>
        /// VerificaCarro0
        /// </summary>
        private string _verificaCarro0 = String.Empty;
        public string VerificaCarro0
        {
            get { return _verificaCarro0; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_verificaCarro0.Equals(value))
                {
                    _verificaCarro0 = value;
                    PropertyHasChanged("VerificaCarro0");
                }
            }
        }
        /// <summary>
        /// Cronotacografo
        /// </summary>
        private string _cronotacografo = String.Empty;
        public string Cronotacografo
        {
            get { return _cronotacografo; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_cronotacografo.Equals(value))
                {
                    _cronotacografo = value;
                    PropertyHasChanged("Cronotacografo");
                }
            }
        }
        /// <summary>
        /// NomeRazaoSocial
        /// </summary>
        private string _nomeRazaoSocial = String.Empty;
        /// <summary>
        /// Owner name criterion, matched as a substring in both the specific and the generic part
        /// of the expression.
        /// </summary>
        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_nomeRazaoSocial.Equals(value))
                {
                    _nomeRazaoSocial = value;
                    PropertyHasChanged("NomeRazaoSocial");
                }
            }
        }
        /// <summary>
        /// CpfCnpj
        /// </summary>
        private string _cpfCnpj = String.Empty;
        public string CpfCnpj
        {
            get { return _cpfCnpj; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_cpfCnpj.Equals(value))
                {
                    _cpfCnpj = value;
                    PropertyHasChanged("CpfCnpj");
                }
            }
        }
        /// <summary>
        /// EspecieTipoVeiculo
        /// </summary>
        private string _especieTipoVeiculo = String.Empty;
        /// <summary>
        /// EspecieTipoVeiculo, Carrocaria, Combustivel and Cor are text criteria that sit beside
        /// the id-based ones. GetFilter emits both kinds independently, so setting both adds two
        /// AND conditions.
        /// </summary>
        public string EspecieTipoVeiculo
        {
            get { return _especieTipoVeiculo; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_especieTipoVeiculo.Equals(value))
                {
                    _especieTipoVeiculo = value;
                    PropertyHasChanged("EspecieTipoVeiculo");
                }
            }
        }
        /// <summary>
        /// Carrocaria
        /// </summary>
        private string _carrocaria = String.Empty;
        public string Carrocaria
        {
            get { return _carrocaria; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_carrocaria.Equals(value))
                {
                    _carrocaria = value;
                    PropertyHasChanged("Carrocaria");
                }
            }
        }
        /// <summary>
        /// Combustivel
        /// </summary>
        private string _combustivel = String.Empty;
        public string Combustivel
        {
            get { return _combustivel; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_combustivel.Equals(value))
                {
                    _combustivel = value;
                    PropertyHasChanged("Combustivel");
                }
            }
        }
        /// <summary>
        /// Cor
        /// </summary>
        private string _cor = String.Empty;
        public string Cor
        {
            get { return _cor; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_cor.Equals(value))
                {
                    _cor = value;
                    PropertyHasChanged("Cor");
                }
            }
        }
        #endregion

        #region Generic filter
        /// <summary>
        /// Free text tested against every string column at once. It yields a parenthesised OR group
        /// and never touches the Guid or integer ids.
        /// </summary>
        private string _genericFilter = String.Empty;
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                // As with the other strings, null becomes empty. This lets GetFilter test the
                // field with a plain comparison against String.Empty.
                if (value == null)
                    value = String.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }
        #endregion

        #region Constructor
        
        /// <summary>
        /// Private, so instances come only from New inside this class. The parameterless form also
        /// suits serialization.
        /// </summary>
        private VeiculoPesquisa() { }

        /// <summary>
        /// Factory for a blank search object in which every criterion is unset, so GetFilter on the
        /// result returns an empty string.
        /// </summary>
        public static VeiculoPesquisa New()
        {
            return new VeiculoPesquisa();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the expression, stores it in _filter and returns it. Conditions appear in the
        /// order of the checks below, not in the order properties were set. For example, with
        /// SIVPP_CoresId = 3 and Placa = "ABC", the result is SIVPP_CoresId LIKE '3' AND Placa LIKE
        /// '%p%', where p is the parsed "ABC". With nothing set, the result is an empty string.
        /// </summary>
        public string GetFilter()
        {
            // A fixed en-US culture formats the integer ids below, so the digits do not depend on
            // the current thread culture.
            CultureInfo enUSInfo = new CultureInfo("en-US");

            // Each condition appended below ends with " AND ", so pieces can be concatenated
            // without tracking whether one came before. The final trailing connector is removed
            // after the loop.
            StringBuilder strBuilder = new StringBuilder(); ;
            // Guid ids are written with = and quotes, using Guid's default "D" text format.
            if (_principal_EmpresasId != Guid.Empty)
                strBuilder.Append(String.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            if (_sIVPP_OrdensServicoId != Guid.Empty)
                strBuilder.Append(String.Format("SIVPP_OrdensServicoId = '{0}' AND ", _sIVPP_OrdensServicoId));
            if (_principal_ContatosProprietarioId != Guid.Empty)
                strBuilder.Append(String.Format("Principal_ContatosProprietarioId = '{0}' AND ", _principal_ContatosProprietarioId));
            if (_sIVPP_EspeciesTiposVeiculoId != Guid.Empty)
                strBuilder.Append(String.Format("SIVPP_EspeciesTiposVeiculoId = '{0}' AND ", _sIVPP_EspeciesTiposVeiculoId));
            // Only positive ids are emitted. An id of 0, which is the default, means the combo or
            // lookup was left unset.
            if (_sIVPP_CarrocariasId > 0)
                strBuilder.Append(String.Format("SIVPP_CarrocariasId LIKE '{0}' AND ",
                 _sIVPP_CarrocariasId.ToString(enUSInfo)));
            // Every text value goes through OtimizaCsla.FilterParser.Parse before it is placed
            // between the quotes. Its output, not the raw property text, is what ends up in the
            // expression.
            if (!String.IsNullOrEmpty(_renavam))
                strBuilder.Append(String.Format("Renavam LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_renavam)));
            if (!String.IsNullOrEmpty(_marcaModeloVersao))
                strBuilder.Append(String.Format("MarcaModeloVersao LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_marcaModeloVersao)));
            // No % here: Potencia and Cilindradas, like the year, capacity, weight and axle
            // criteria below, are compared to the whole parsed value. The rest of the text
            // criteria use %…% substring matching.
            if (!String.IsNullOrEmpty(_potencia))
                strBuilder.Append(String.Format("Potencia LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_potencia)));
            if (!String.IsNullOrEmpty(_cilindradas))
                strBuilder.Append(String.Format("Cilindradas LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_cilindradas)));
            // Colour and fuel ids follow the same rule as SIVPP_CarrocariasId: positive only,
            // en-US digits, LIKE without wildcards.
            if (_sIVPP_CoresId > 0)
                strBuilder.Append(String.Format("SIVPP_CoresId LIKE '{0}' AND ",
                 _sIVPP_CoresId.ToString(enUSInfo)));
            if (_sIVPP_CombustiveisId > 0)
                strBuilder.Append(String.Format("SIVPP_CombustiveisId LIKE '{0}' AND ",
                 _sIVPP_CombustiveisId.ToString(enUSInfo)));
            if (!String.IsNullOrEmpty(_placa))
                strBuilder.Append(String.Format("Placa LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_placa)));
            if (!String.IsNullOrEmpty(_notaFiscalVeiculoNumero))
                strBuilder.Append(String.Format("NotaFiscalVeiculoNumero LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_notaFiscalVeiculoNumero)));
            if (!String.IsNullOrEmpty(_chassi))
                strBuilder.Append(String.Format("Chassi LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_chassi)));
            if (!String.IsNullOrEmpty(_municipio))
                strBuilder.Append(String.Format("Municipio LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_municipio)));
            if (!String.IsNullOrEmpty(_uF))
                strBuilder.Append(String.Format("UF LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_uF)));
            // Because years are compared without wildcards, entering "20" does not match 2020
            // unless Parse adds wildcards itself.
            if (!String.IsNullOrEmpty(_anoFabricacao))
                strBuilder.Append(String.Format("AnoFabricacao LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_anoFabricacao)));
            if (!String.IsNullOrEmpty(_anoModelo))
                strBuilder.Append(String.Format("AnoModelo LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_anoModelo)));
            if (!String.IsNullOrEmpty(_capacidadePassageiro))
                strBuilder.Append(String.Format("CapacidadePassageiro LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_capacidadePassageiro)));
            if (!String.IsNullOrEmpty(_capacidadeCarga))
                strBuilder.Append(String.Format("CapacidadeCarga LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_capacidadeCarga)));
            if (!String.IsNullOrEmpty(_tara))
                strBuilder.Append(String.Format("Tara LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_tara)));
            if (!String.IsNullOrEmpty(_pbt))
                strBuilder.Append(String.Format("Pbt LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_pbt)));
            if (!String.IsNullOrEmpty(_cmt))
                strBuilder.Append(String.Format("Cmt LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_cmt)));
            if (!String.IsNullOrEmpty(_chassiTipoRemarcacao))
                strBuilder.Append(String.Format("ChassiTipoRemarcacao LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_chassiTipoRemarcacao)));
            // TipoMontagem is a substring match, while the neighbouring ChassiTipoRemarcacao and
            // NumeroEixos checks are whole-value matches.
            if (!String.IsNullOrEmpty(_tipoMontagem))
                strBuilder.Append(String.Format("TipoMontagem LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_tipoMontagem)));
            if (!String.IsNullOrEmpty(_numeroEixos))
                strBuilder.Append(String.Format("NumeroEixos LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_numeroEixos)));
            if (!String.IsNullOrEmpty(_numeroEixosAuxiliar))
                strBuilder.Append(String.Format("NumeroEixosAuxiliar LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_numeroEixosAuxiliar)));
            if (!String.IsNullOrEmpty(_chassiRemarcado))
                strBuilder.Append(String.Format("ChassiRemarcado LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_chassiRemarcado)));
            if (!String.IsNullOrEmpty(_verificaCarro0))
                strBuilder.Append(String.Format("VerificaCarro0 LIKE '{0}' AND ",
                    OtimizaCsla.FilterParser.Parse(_verificaCarro0)));
            if (!String.IsNullOrEmpty(_cronotacografo))
                strBuilder.Append(String.Format("Cronotacografo LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_cronotacografo)));
            // Owner data (NomeRazaoSocial, CpfCnpj) uses substring matching. A partial document
            // number therefore finds every record whose CpfCnpj contains it.
            if (!String.IsNullOrEmpty(_nomeRazaoSocial))
                strBuilder.Append(String.Format("NomeRazaoSocial LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_nomeRazaoSocial)));
            if (!String.IsNullOrEmpty(_cpfCnpj))
                strBuilder.Append(String.Format("CpfCnpj LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_cpfCnpj)));
            if (!String.IsNullOrEmpty(_especieTipoVeiculo))
                strBuilder.Append(String.Format("EspecieTipoVeiculo LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_especieTipoVeiculo)));
            if (!String.IsNullOrEmpty(_carrocaria))
                strBuilder.Append(String.Format("Carrocaria LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_carrocaria)));
            if (!String.IsNullOrEmpty(_combustivel))
                strBuilder.Append(String.Format("Combustivel LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_combustivel)));
            if (!String.IsNullOrEmpty(_cor))
                strBuilder.Append(String.Format("Cor LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_cor)));
            // The check can use != String.Empty instead of IsNullOrEmpty because the setter never
            // stores null. Whitespace alone is not empty and still produces the group.
            if (_genericFilter != String.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);

                // The group is opened after any specific conditions. Their trailing " AND " joins
                // them to it, giving for example SIVPP_CoresId LIKE '3' AND (Renavam LIKE … OR …).
                // Without the parentheses the ORs would bind looser than the ANDs and widen the
                // search.
                strBuilder.Append("(");

                // Each string column gets the same wildcard style it uses in the specific
                // conditions above. The generic text therefore matches as a substring on %…%
                // columns and as a whole value on the others.
                strBuilder.Append(String.Format("Renavam LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("MarcaModeloVersao LIKE '%{0}%' OR ", genericFilter));
                // Whole-value match: generic text such as "150" finds a vehicle through Potencia
                // only when the parsed text equals the stored value.
                strBuilder.Append(String.Format("Potencia LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("Cilindradas LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("NotaFiscalVeiculoNumero LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("Chassi LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("Municipio LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("UF LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("AnoFabricacao LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("AnoModelo LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("CapacidadePassageiro LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("CapacidadeCarga LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("Tara LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("Pbt LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("Cmt LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("ChassiTipoRemarcacao LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("TipoMontagem LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("NumeroEixos LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("NumeroEixosAuxiliar LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("ChassiRemarcado LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("VerificaCarro0 LIKE '{0}' OR ", genericFilter));
                strBuilder.Append(String.Format("Cronotacografo LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("NomeRazaoSocial LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("CpfCnpj LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("EspecieTipoVeiculo LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("Carrocaria LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(String.Format("Combustivel LIKE '%{0}%' OR ", genericFilter));
                // The last term also ends with " OR ", which leaves " OR )" once the group is
                // closed. The clean-up after the group removes that connector.
                strBuilder.Append(String.Format("Cor LIKE '%{0}%' OR ", genericFilter));

                // Closing the group puts ")" last. This is what the second clean-up check looks
                // for when the generic filter was used.
                strBuilder.Append(")");
            }
            // At this point the text ends with " AND " when only specific criteria were set, with
            // " OR )" when the generic group was added, and is empty when nothing was set.
            string filter = strBuilder.ToString();
            // The empty-string guard runs first because Substring(Length - 5, 5) on a string
            // shorter than five characters throws. When the generic group is present, its last
            // five characters are " OR )", so this check does not apply.
            if ((filter != String.Empty) && (filter.Substring(filter.Length - 5, 5) == " AND "))
                filter = filter.Remove(filter.Length - 5, 5);
            // Removes four characters starting five from the end, deleting " OR " but keeping ")".
            // For example, "(… Cor LIKE '%x%' OR )" becomes "(… Cor LIKE '%x%')".
            if ((filter != String.Empty) && (filter.Substring(filter.Length - 5, 5) == " OR )"))
                filter = filter.Remove(filter.Length - 5, 4);
            // The result is cached so that Filter returns the same text until GetFilter is called
            // again.
            _filter = filter;

            return _filter;
        }

        #endregion
    }
}
