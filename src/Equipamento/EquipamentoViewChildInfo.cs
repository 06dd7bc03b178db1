/*
 * Holds one read-only row of the equipment view, filled from a CSLA SafeDataReader positioned on a
 * row of that view. Loading runs Get, then the private constructor, then Fetch, which calls
 * FetchObject to copy every column into private fields and then FetchChildren. FetchChildren runs
 * a separate select for the product groups, and only when PossuiCTPP is set. Most properties
 * return a field as read. Some build display text, such as the inspection label, the
 * minimum-thickness summary and the CTPP fields. The CTPP text properties return "NA" when the row
 * has no CTPP. CSLA identity comes from SIVPP_OrdensServicoId through GetIdValue.
 */
using System;
using System.ComponentModel;
using CoreLibrary.Business;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using System.Collections.Generic;
using System.Linq;

namespace SIVPP.Library.Equipamento
{
    [Serializable]
    public class EquipamentoViewChildInfo : ReadOnlyBase<EquipamentoViewChildInfo>
    {
        /// <summary>
        /// Text returned by the CTPP text getters when _possuiCTPP is false, whatever the database
        /// columns held.
        /// </summary>
        private const string NA = "NA";

        #region Propriedades

        /// <summary>
        /// Marks this property as the key field for data-bound controls. CSLA identity still comes
        /// from SIVPP_OrdensServicoId in GetIdValue.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
        }

        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
        }

        public Guid SIVPP_FabricantesId
        {
            get { return _sIVPP_FabricantesId; }
        }

        public string Fabricante
        {
            get { return _fabricante; }
        }

        public DateTime DataConstrucao
        {
            // The field is a SmartDate created with EmptyIsMin true, so an empty or NULL
            // construction date comes back as DateTime.MinValue.
            get { return _dataConstrucao.Date; }
        }

        public string DataConstrucaoString
        {
            // Text of the same SmartDate; an empty date gives an empty string instead of a minimum
            // date.
            get { return _dataConstrucao.Text; }
        }

        public Guid SIVPP_TiposEquipamentoId
        {
            get { return _sIVPP_TiposEquipamentoId; }
        }

        public Guid SIVPP_AplicadorRevestimentosId
        {
            get { return _sIVPP_AplicadorRevestimentosId; }
        }

        public Guid SIVPP_RevestimentosId
        {
            get { return _sIVPP_RevestimentosId; }
        }

        public int QtdInspecao
        {
            get { return _qtdInspecao; }
        }

        public bool LocalizarMedidasEspessura
        {
            get { return _localizarMedidasEspessura; }
        }

        public double Calotas
        {
            get { return _calotas; }
        }

        public double Costados
        {
            get { return _costados; }
        }

        public double QuebraOndas
        {
            get { return _quebraOndas; }
        }

        public string NumeroOs
        {
            get { return _numeroOs; }
        }

        public int NumeroSequencialOs
        {
            get { return _numeroSequencialOs; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        public int ChassiTipoRemarcacao
        {
            get { return _chassiTipoRemarcacao; }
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

        public string TipoEquipamento
        {
            get { return _tipoEquipamento; }
        }

        public string AplicadorRevestimento
        {
            get { return _aplicadorRevestimento; }
        }

        public string Renavam
        {
            get { return _renavam; }
        }

        public string Mes
        {
            get { return _mes; }
        }

        public int Ano
        {
            get { return _ano; }
        }

        public bool EspessuraMinimaNaoAplicavel
        {
            get { return _espessuraMinimaNaoAplicavel; }
        }

        public string EquipamentoInspecao
        {
            get
            {
                // Joins the equipment number with the inspection count padded to at least two
                // digits. For example, number "AB12" with count 3 gives "AB12-03", and count 123
                // gives "AB12-123" because PadLeft never truncates. An empty number gives an empty
                // string whatever the count.
                return string.IsNullOrEmpty(_numeroEquipamento) ? string.Empty : string.Format("{0}-{1}", _numeroEquipamento, _qtdInspecao.ToString().PadLeft(2, '0'));
            }
        }

        /// <summary>
        /// Compartimentos/Tanques
        /// </summary>
        public int QuantidadeCompartimentos
        {
            get
            {
                return _quantidadeCompartimentos;
            }
        }

        public string AplicadorRevestimentoCpfCnpj
        {
            get
            {
                return _aplicadorRevestimentoCpfCnpj;
            }
        }

        public string AplicadorRevestimentoCnpjRazaoSocial
        {
            get
            {
                // Built as "document - name". When the CPF/CNPJ is empty the result starts with "
                // - ".
                return _aplicadorRevestimentoCpfCnpj + " - " + _aplicadorRevestimento;
            }
        }

        public string EspessuraMinimaString
        {
            get
            {
                // Each part is added only when its value is greater than zero, and the later parts
                // are appended with two leading spaces. Calotas 5, Costados 0 and QuebraOndas 3
                // give "Calotas 5 mm  QuebraOndas 3 mm". Calotas 0 with Costados 4 gives "
                // Costados 4 mm", with the leading spaces kept. The numbers use the current
                // culture's ToString.
                var s = string.Empty;
                if (_calotas > 0)
                {
                    s = "Calotas " + Calotas.ToString() + " mm";
                }
                if (_costados > 0)
                {
                    s = s + "  Costados " + Costados.ToString() + " mm";
                }
                if (_quebraOndas > 0)
                {
                    s = s + "  QuebraOndas " + QuebraOndas.ToString() + " mm";
                }

                // With measurements and the location flag, the location sentence is appended after
                // "/ ".
                if (!string.IsNullOrEmpty(s) && _localizarMedidasEspessura)
                {
                    s += "/ As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                }
                else if (_localizarMedidasEspessura)
                {
                    s = "As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                }
                // Checked last so the "not applicable" text replaces anything built above.
                if (_espessuraMinimaNaoAplicavel)
                {
                    s = "N.A (Não aplicável)";
                }

                return s;
            }
        }

        public string CodigoNiev
        {
            get
            {
                return _codigoNiev;
            }
        }

        public bool PossuiCTPP
        {
            get { return _possuiCTPP; }
        }

        public string CTPPNumero
        {
            get
            {
                // The CTPP getters below return NA when the row has no CTPP, even if the column
                // held a value.
                return !_possuiCTPP ? NA : _cTPPNumero;
            }
        }

        public string CTPPOrganismoCertificadorProduto
        {
            get
            {
                return !_possuiCTPP ? NA : _cTPPOrganismoCertificadorProduto;
            }
        }

        public DateTime CTPPDataVencimento
        {
            get
            {
                // Created with EmptyIsMin false, so an empty expiry date comes back as
                // DateTime.MaxValue. Unlike the string getters, this one ignores _possuiCTPP.
                return _cTPPDataVencimento.Date;
            }
        }

        public string CTPPDataVencimentoString
        {
            get
            {
                // Gives NA for a row without CTPP or with an empty expiry date; otherwise the date
                // formatted as dd/MM/yyyy.
                return !_possuiCTPP ? NA : (_cTPPDataVencimento.IsEmpty ? NA : _cTPPDataVencimento.Date.ToString("dd/MM/yyyy"));
            }
        }

        public string CTPPFamilia
        {
            get
            {
                return !_possuiCTPP ? NA : _cTPPFamilia;
            }
        }

        public string CTPPEquipamentoUf
        {
            get
            {
                return !_possuiCTPP ? NA : _cTPPEquipamentoUf;
            }
        }

        public string CTPPEquipamentoMunicipio
        {
            get
            {
                return !_possuiCTPP ? NA : _cTPPEquipamentoMunicipio;
            }
        }

        /// <summary>
        /// Set only by FetchObject from the "Anteparas" column.
        /// </summary>
        public double Anteparas { get; private set; }
        
        /// <summary>
        /// Grupos de produtos aprovados para o CTPP.
        /// Importante: Sempre que necessario deve-se carregar com o metodo ObterGruposDeProduto()
        /// </summary>
        public List<EquipamentoGrupoProdutoPerigoso> CTPPGruposList
        {
            get
            {
                // Without CTPP each call returns a new empty list, so adding to it never changes
                // this object. With CTPP the stored list is returned by reference.
                return !_possuiCTPP ? new List<EquipamentoGrupoProdutoPerigoso>() : _cTPPGruposList;
            }
        }

        public string CTPPGruposListString
        {
            get
            {
                // Joins the Grupo values with ";", so groups "A", "B" and "C" give "A;B;C", and a
                // single group gives just that group. The null and Any checks let a missing or
                // empty list give an empty string instead of making Aggregate throw.
                return !_possuiCTPP || _cTPPGruposList == null || !_cTPPGruposList.Any() ? string.Empty : _cTPPGruposList.Select(x => x.Grupo).Aggregate((s1, s2) => s1 + ";" + s2);
            }
        }

        #endregion

        /// <summary>
        /// Supplies the identity CSLA uses for this object, so two rows from the same service order
        /// share one identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _sIVPP_OrdensServicoId;
        }

        #region Atributos

        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private string _numeroEquipamento = string.Empty;
        private Guid _sIVPP_FabricantesId = Guid.Empty;
        private string _fabricante = string.Empty;
        /// <summary>
        /// EmptyIsMin true: an empty construction date is treated as the minimum date. This flag is
        /// passed back into GetSmartDate so a NULL column keeps the same convention.
        /// </summary>
        private SmartDate _dataConstrucao = new SmartDate(true);
        private Guid _sIVPP_TiposEquipamentoId = Guid.Empty;
        private Guid _sIVPP_AplicadorRevestimentosId = Guid.Empty;
        private Guid _sIVPP_RevestimentosId = Guid.Empty;
        private int _qtdInspecao;
        private bool _localizarMedidasEspessura;
        private double _calotas;
        private double _costados;
        private double _quebraOndas;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _cronotacografo = string.Empty;
        private string _tipoEquipamento = string.Empty;
        private string _aplicadorRevestimento = string.Empty;
        private string _renavam = string.Empty;
        private string _mes = string.Empty;
        private string _numeroOs = string.Empty;
        private int _numeroSequencialOs;
        private int _chassiTipoRemarcacao;
        private bool _chassiRemarcado;
        private bool _verificaCarro0;
        private int _ano;
        private bool _espessuraMinimaNaoAplicavel;
        private string _codigoNiev = string.Empty;
        private int _quantidadeCompartimentos;
        private string _aplicadorRevestimentoCpfCnpj = string.Empty;
        private bool _possuiCTPP;
        private string _cTPPNumero = string.Empty;
        private string _cTPPOrganismoCertificadorProduto = string.Empty;
        /// <summary>
        /// EmptyIsMin false: an empty expiry date is treated as the maximum date. The flag is
        /// reused by GetSmartDate in FetchObject.
        /// </summary>
        private SmartDate _cTPPDataVencimento = new SmartDate(false);
        private string _cTPPFamilia = string.Empty;
        private string _cTPPEquipamentoUf = string.Empty;
        private string _cTPPEquipamentoMunicipio = string.Empty;
        /// <summary>
        /// Starts empty and stays empty unless PossuiCTPP is set, in which case TrySelect replaces
        /// it through its out parameter.
        /// </summary>
        private List<EquipamentoGrupoProdutoPerigoso> _cTPPGruposList = new List<EquipamentoGrupoProdutoPerigoso>();

        #endregion

        #region Carregamento dos dados - BEGIN [Construtor, Factory Method, FETCH, OBJECT e CHILDREN]

        /// <summary>
        /// Factory called by EquipamentoViewListInfo for each row. The reader must already be
        /// positioned on a row by Read.
        /// </summary>
        internal static EquipamentoViewChildInfo Get(SafeDataReader dr)
        {
            return new EquipamentoViewChildInfo(dr);
        }
        
        private EquipamentoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Order matters: ObterGruposDeProduto reads _possuiCTPP and _sIVPP_OrdensServicoId, so
        /// FetchObject must fill them first.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns database NULLs into type defaults such as empty strings, zero,
            // false and Guid.Empty. Any other read failure, such as a missing column or a wrong
            // type, is wrapped in DataReaderException.
            try
            {
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _numeroEquipamento = dr.GetString("NumeroEquipamento");
                _sIVPP_FabricantesId = dr.GetGuid("SIVPP_FabricantesId");
                _fabricante = dr.GetString("Fabricante");
                // The construction date is read as local time, keeping the EmptyIsMin convention
                // of the field initializer.
                _dataConstrucao = dr.GetSmartDate("DataConstrucao",
                                                  _dataConstrucao.EmptyIsMin,
                                                  DateTimeKind.Local);
                _sIVPP_TiposEquipamentoId = dr.GetGuid("SIVPP_TiposEquipamentoId");
                _sIVPP_AplicadorRevestimentosId = dr.GetGuid("SIVPP_AplicadorRevestimentosId");
                _sIVPP_RevestimentosId = dr.GetGuid("SIVPP_RevestimentosId");
                _qtdInspecao = dr.GetInt32("QtdInspecao");
                _localizarMedidasEspessura = dr.GetBoolean("LocalizarMedidasEspessura");
                _calotas = dr.GetDouble("Calotas");
                _costados = dr.GetDouble("Costados");
                _quebraOndas = dr.GetDouble("QuebraOndas");
                _placa = dr.GetString("Placa");
                _chassi = dr.GetString("Chassi");
                _chassiTipoRemarcacao = dr.GetInt32("ChassiTipoRemarcacao");
                _chassiRemarcado = dr.GetBoolean("ChassiRemarcado");
                _verificaCarro0 = dr.GetBoolean("VerificaCarro0");
                _cronotacografo = dr.GetString("Cronotacografo");
                _tipoEquipamento = dr.GetString("TipoEquipamento");
                _aplicadorRevestimento = dr.GetString("AplicadorRevestimento");
                _renavam = dr.GetString("Renavam");
                _mes = dr.GetString("Mes");
                _ano = dr.GetInt32("Ano");
                _numeroSequencialOs = dr.GetInt32("NumeroSequencialOs");
                _espessuraMinimaNaoAplicavel = dr.GetBoolean("EspessuraMinimaNaoAplicavel");
                _numeroOs = dr.GetString("NumeroOs");
                _codigoNiev = dr.GetString("CodigoNiev");
                _quantidadeCompartimentos = dr.GetInt32("QuantidadeCompartimentos");
                _aplicadorRevestimentoCpfCnpj = dr.GetString("AplicadorRevestimentoCpfCnpj");
                _possuiCTPP = dr.GetBoolean("PossuiCTPP");
                _cTPPNumero = dr.GetString("CTPPNumero");
                _cTPPOrganismoCertificadorProduto = dr.GetString("CTPPOrganismoCertificadorProduto");
                _cTPPDataVencimento = dr.GetSmartDate("CTPPDataVencimento", _cTPPDataVencimento.EmptyIsMin, DateTimeKind.Local);
                _cTPPFamilia = dr.GetString("CTPPFamilia");
                _cTPPEquipamentoUf = dr.GetString("CTPPEquipamentoUf");
                _cTPPEquipamentoMunicipio = dr.GetString("CTPPEquipamentoMunicipio");
                Anteparas = dr.GetDouble("Anteparas");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // The product groups come from their own query keyed by the service order, not from
            // this reader.
            ObterGruposDeProduto();
        }

        #endregion Carregamento dos dados - END [Construtor, Factory Method, FETCH, OBJECT e CHILDREN]

        /// <summary>
        /// Public so callers can reload the groups later. With CTPP it selects
        /// EquipamentoGrupoProdutoPerigoso rows whose SIVPP_OrdemServicoId equals this row's
        /// service order id, stores them in _cTPPGruposList and returns TrySelect's Mensagem.
        /// </summary>
        public Mensagem ObterGruposDeProduto()
        {
            if (_possuiCTPP)
            {
                return OtmBusinessBase<EquipamentoGrupoProdutoPerigoso>.TrySelect(out _cTPPGruposList, "SIVPP_OrdemServicoId = ?", _sIVPP_OrdensServicoId);
            }
            // Without CTPP nothing is queried, the list is left as it is and an empty Mensagem is
            // returned.
            return new Mensagem();
        }
    }
}
