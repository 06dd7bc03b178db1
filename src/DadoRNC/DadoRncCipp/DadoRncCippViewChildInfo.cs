using System;
using Csla;
using Csla.Data;
using ClientDeployment.Library;


using System.Data;
using System.Data.SqlClient;
using PrincipalLibrary;  
using OtimizaCsla;  
using Otimiza;
using Library = PrincipalLibrary;  

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    /// <summary>
    /// Read-only summary of one report, with inspector and technical-manager data, loaded from a
    /// single reader row.
    /// </summary>
    [Serializable]
    public class DadoRncCippViewChildInfo : ReadOnlyBase<DadoRncCippViewChildInfo>
    {
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        /// <summary>
        /// The constructor argument true makes an empty date count as the minimum value.
        /// FetchObject passes this same setting on when it reads DataEmissao.
        /// </summary>
        private SmartDate _dataEmissao = new SmartDate(true);
        private string _numero = string.Empty;
        private string _cippNumero = string.Empty;
        private string _veiculoPlaca = string.Empty;
        private bool _veiculoPlacaAguardando = false;
        private string _espessuraMinimaLocalizacao = string.Empty;
        private bool _localMedidasNoRelatorio = false;
        private string _inspecaoRepresentanteNome = string.Empty;
        private string _inspecaoLocalidadeData = string.Empty;
        private string _reinspecaoRepresentanteNome = string.Empty;
        private string _reinspecaoLocalidadeData = string.Empty;
        private string _observacao = string.Empty;
        private string _inspetorNome = string.Empty;
        private string _inspetorCrea = string.Empty;
        private string _inspetorCarimbo = string.Empty;
        private string _inspetorEmail = string.Empty;
        private string _inspetorCpf = string.Empty;
        private string _responsavelTecnicoNome = string.Empty;
        private string _responsavelTecnicoCpf = string.Empty;
        private string _responsavelTecnicoCrea = string.Empty;
        private string _responsavelTecnicoEmail = string.Empty;
        private string _responsavelTecnicoCarimbo = string.Empty;
        private bool _documentoImpresso = false;

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="Id"/>.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="Principal_EmpresasId"/>.
        /// </summary>
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="SIVPP_OrdensServicoId"/>.
        /// </summary>
        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="SIVPP_OrdensServicoItensId"/>.
        /// </summary>
        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="DataEmissao"/>.
        /// </summary>
        public DateTime DataEmissao
        {
            // When the column is null this returns the minimum date rather than null, because of
            // the empty-is-min setting.
            get { return _dataEmissao.Date; }
        }

        public string DataEmissaoString
        {
            // The text of an empty date is an empty string.
            get { return _dataEmissao.Text; }
        }


        /// <summary>
        /// Obtém o valor para a propriedade <see cref="Numero"/>.
        /// </summary>
        public string Numero
        {
            get { return _numero; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="CippNumero"/>.
        /// </summary>
        public string CippNumero
        {
            get { return _cippNumero; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="VeiculoPlaca"/>.
        /// </summary>
        public string VeiculoPlaca
        {
            get { return _veiculoPlaca; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="VeiculoPlacaAguardando"/>.
        /// </summary>
        public bool VeiculoPlacaAguardando
        {
            get { return _veiculoPlacaAguardando; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="EspessuraMinimaLocalizacao"/>.
        /// </summary>
        public string EspessuraMinimaLocalizacao
        {
            get { return _espessuraMinimaLocalizacao; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="LocalMedidasNoRelatorio"/>.
        /// </summary>
        public bool LocalMedidasNoRelatorio
        {
            get { return _localMedidasNoRelatorio; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspecaoRepresentanteNome"/>.
        /// </summary>
        public string InspecaoRepresentanteNome
        {
            get { return _inspecaoRepresentanteNome; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspecaoLocalidadeData"/>.
        /// </summary>
        public string InspecaoLocalidadeData
        {
            get { return _inspecaoLocalidadeData; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="ReinspecaoRepresentanteNome"/>.
        /// </summary>
        public string ReinspecaoRepresentanteNome
        {
            get { return _reinspecaoRepresentanteNome; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="ReinspecaoLocalidadeData"/>.
        /// </summary>
        public string ReinspecaoLocalidadeData
        {
            get { return _reinspecaoLocalidadeData; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="Observacao"/>.
        /// </summary>
        public string Observacao
        {
            get { return _observacao; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspetorNome"/>.
        /// </summary>
        public string InspetorNome
        {
            get { return _inspetorNome; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspetorCrea"/>.
        /// </summary>
        public string InspetorCrea
        {
            get { return _inspetorCrea; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspetorCarimbo"/>.
        /// </summary>
        public string InspetorCarimbo
        {
            get { return _inspetorCarimbo; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspetorEmail"/>.
        /// </summary>
        public string InspetorEmail
        {
            get { return _inspetorEmail; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspetorCpf"/>.
        /// </summary>
        public string InspetorCpf
        {
            get { return _inspetorCpf; }
        }
        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspetorCpf"/>.
        /// </summary>
        public string InspetorCpfFormatado
        {
            get
            {
                // Two masks are given, one with 11 digit positions and one with 14, so RenderMask
                // can format either length of document number.
                return MaskedString.RenderMask(_inspetorCpf, new string[] { "###.###.###-##", "##.###.###/####-##" });
            }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="ResponsavelTecnicoNome"/>.
        /// </summary>
        public string ResponsavelTecnicoNome
        {
            get { return _responsavelTecnicoNome; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="ResponsavelTecnicoCpf"/>.
        /// </summary>
        public string ResponsavelTecnicoCpf
        {
            get { return _responsavelTecnicoCpf; }
        }
        /// <summary>
        /// Obtém o valor para a propriedade <see cref="ResponsavelTecnicoCpf"/>.
        /// </summary>
        public string ResponsavelTecnicoCpfFormatado
        {
            get
            {
                return MaskedString.RenderMask(_responsavelTecnicoCpf, new string[] { "###.###.###-##", "##.###.###/####-##" });
            }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="ResponsavelTecnicoCrea"/>.
        /// </summary>
        public string ResponsavelTecnicoCrea
        {
            get { return _responsavelTecnicoCrea; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="ResponsavelTecnicoEmail"/>.
        /// </summary>
        public string ResponsavelTecnicoEmail
        {
            get { return _responsavelTecnicoEmail; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="ResponsavelTecnicoCarimbo"/>.
        /// </summary>
        public string ResponsavelTecnicoCarimbo
        {
            get { return _responsavelTecnicoCarimbo; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="DocumentoImpresso"/>.
        /// </summary>
        public bool DocumentoImpresso
        {
            get { return _documentoImpresso; }
        }

        private Guid _inspecaoId = Guid.Empty;
        /// <summary>
        /// Obtém o valor para a propriedade <see cref="InspecaoId"/>.
        /// </summary>
        public Guid InspecaoId
        {
            get { return _inspecaoId; }
        }


        /// <summary>
        /// Retorna o valor da propriedade Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        internal static DadoRncCippViewChildInfo Get(SafeDataReader dr)
        {
            return new DadoRncCippViewChildInfo(dr);
        }

        /// <summary>
        /// Carregando um objeto existente via SafeDataReader.
        /// </summary>
        /// <param name="dr">O SafeDataReader para carregar valores.</param>
        private DadoRncCippViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Lê todos os valores do SafeDataReader para as propriedades.
        /// </summary>
        /// <param name="dr">O SafeDataReader para carregar valores.</param>
        private void Fetch(SafeDataReader dr)
        {
            // prova o dado
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Obtém as propriedades do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader para carregar valores.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                // Reading with _dataEmissao.EmptyIsMin, which is true from the initializer, keeps
                // a null column as an empty date. DateTimeKind.Local marks the value as local
                // time.
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _numero = dr.GetString("Numero");
                _cippNumero = dr.GetString("CippNumero");
                _veiculoPlaca = dr.GetString("VeiculoPlaca");
                _veiculoPlacaAguardando = dr.GetBoolean("VeiculoPlacaAguardando");
                _espessuraMinimaLocalizacao = dr.GetString("EspessuraMinimaLocalizacao");
                _localMedidasNoRelatorio = dr.GetBoolean("LocalMedidasNoRelatorio");
                _inspecaoRepresentanteNome = dr.GetString("InspecaoRepresentanteNome");
                _inspecaoLocalidadeData = dr.GetString("InspecaoLocalidadeData");
                _reinspecaoRepresentanteNome = dr.GetString("ReinspecaoRepresentanteNome");
                _reinspecaoLocalidadeData = dr.GetString("ReinspecaoLocalidadeData");
                _observacao = dr.GetString("Observacao");
                // The stamp fields come from the CarimboInspetor and CarimboResponsavelTecnico
                // columns, whose names differ from the property names.
                _inspetorCarimbo = dr.GetString("CarimboInspetor");
                _responsavelTecnicoCarimbo = dr.GetString("CarimboResponsavelTecnico");
                _inspetorNome = dr.GetString("InspetorNome");
                _inspetorCrea = dr.GetString("InspetorCrea");
                _inspetorCpf = dr.GetString("InspetorCpf");
                _inspetorEmail = dr.GetString("InspetorEmail");
                _responsavelTecnicoNome = dr.GetString("ResponsavelTecnicoNome");
                _responsavelTecnicoCrea = dr.GetString("ResponsavelTecnicoCrea");
                _responsavelTecnicoCpf = dr.GetString("ResponsavelTecnicoCpf");
                _responsavelTecnicoEmail = dr.GetString("ResponsavelTecnicoEmail");
                _documentoImpresso = dr.GetBoolean("DocumentoImpresso");
                _inspecaoId = dr.GetGuid("InspecaoId");
            }
            catch (Exception e)
            {
                // Any read failure is wrapped in a DataReaderException and the original exception
                // kept as the inner one.
                throw new Csla.DataReaderException(e);
            }
        }

        /// <summary>
        /// Método responsavel pelo preenchimento das propriedades filhas.
        /// </summary>
        /// <param name="dr">O SafeDataReader para carregar valores.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

    }
}
