using System;
using System.ComponentModel;
using System.Data;
using Csla.Data;
using OtimizaCsla;
using PrincipalLibrary;
using Mensagens;

namespace SIVPP.Library.ParametrosAlterData
{
	/// <summary>
	/// Implementation of ParametroAlterDataViewChildInfo (Read Only Custom Business Object).<br />
	/// This is a generated <see cref="ParametroAlterDataViewChildInfo"/> business object.
	/// </summary>
	[Serializable()]
	public class ParametroAlterDataViewChildInfo : Csla.ReadOnlyBase<ParametroAlterDataViewChildInfo>
	{

		#region Business Properties
		/// <summary>
        /// Obtém o identificador deste(a) ParametroAlterDataViewChildInfo.
        /// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public System.Guid Id
		{
			// This is the value GetIdValue returns, so CSLA identity comparisons between these
			// objects go by Id.
			get { return _id; }
		}

		private System.Guid _id = System.Guid.Empty;

		/// <summary>
        /// Obtém Principal_EmpresasId.
        /// </summary>
		public System.Guid Principal_EmpresasId
		{
			get { return _principal_EmpresasId; }
		}

		private System.Guid _principal_EmpresasId = System.Guid.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoEmpresa.
        /// </summary>
		public System.String CodigoEmpresa
		{
			get { return _codigoEmpresa; }
		}

		private System.String _codigoEmpresa = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoOperacao.
        /// </summary>
		public System.String CodigoOperacao
		{
			get { return _codigoOperacao; }
		}

		private System.String _codigoOperacao = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoValorNota.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoValorNota
		{
			get { return _codigoLancamentoAutomaticoValorNota; }
		}

		private System.String _codigoLancamentoAutomaticoValorNota = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoValorISS.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoValorISS
		{
			get { return _codigoLancamentoAutomaticoValorISS; }
		}

		private System.String _codigoLancamentoAutomaticoValorISS = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoValorMaterial.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoValorMaterial
		{
			get { return _codigoLancamentoAutomaticoValorMaterial; }
		}

		private System.String _codigoLancamentoAutomaticoValorMaterial = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoValorIRRF.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoValorIRRF
		{
			get { return _codigoLancamentoAutomaticoValorIRRF; }
		}

		private System.String _codigoLancamentoAutomaticoValorIRRF = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoINSSRetido.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoINSSRetido
		{
			get { return _codigoLancamentoAutomaticoINSSRetido; }
		}

		private System.String _codigoLancamentoAutomaticoINSSRetido = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoISSRetido.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoISSRetido
		{
			get { return _codigoLancamentoAutomaticoISSRetido; }
		}

		private System.String _codigoLancamentoAutomaticoISSRetido = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoSubempreitada.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoSubempreitada
		{
			get { return _codigoLancamentoAutomaticoSubempreitada; }
		}

		private System.String _codigoLancamentoAutomaticoSubempreitada = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancAutomaticoValorCSLL.
        /// </summary>
		public System.String CodigoLancAutomaticoValorCSLL
		{
			get { return _codigoLancAutomaticoValorCSLL; }
		}

		private System.String _codigoLancAutomaticoValorCSLL = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoValorCOFINS.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoValorCOFINS
		{
			get { return _codigoLancamentoAutomaticoValorCOFINS; }
		}

		private System.String _codigoLancamentoAutomaticoValorCOFINS = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CodigoLancamentoAutomaticoValorPIS.
        /// </summary>
		public System.String CodigoLancamentoAutomaticoValorPIS
		{
			get { return _codigoLancamentoAutomaticoValorPIS; }
		}

		private System.String _codigoLancamentoAutomaticoValorPIS = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade UtilizarIntegracao.
        /// </summary>
		public System.Boolean UtilizarIntegracao
		{
			get { return _utilizarIntegracao; }
		}

		private bool _utilizarIntegracao;

		/// <summary>
        /// Obtém o valor da propriedade UrlAcessoWebservice.
        /// </summary>
		public System.String UrlAcessoWebservice
		{
			get { return _urlAcessoWebservice; }
		}

		private System.String _urlAcessoWebservice = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade AplicacaoNome.
        /// </summary>
		public System.String AplicacaoNome
		{
			get { return _aplicacaoNome; }
		}

		private System.String _aplicacaoNome = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade AplicacaoIdentificador.
        /// </summary>
		public System.String AplicacaoIdentificador
		{
			get { return _aplicacaoIdentificador; }
		}

		private System.String _aplicacaoIdentificador = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade AplicacaoUsuario.
        /// </summary>
		public System.String AplicacaoUsuario
		{
			get { return _aplicacaoUsuario; }
		}

		private System.String _aplicacaoUsuario = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade AplicacaoSenha.
        /// </summary>
		public System.String AplicacaoSenha
		{
			get { return _aplicacaoSenha; }
		}

		private System.String _aplicacaoSenha = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade CadastrarBairro.
        /// </summary>
		public System.Boolean CadastrarBairro
		{
			get { return _cadastrarBairro; }
		}

        private bool _cadastrarBairro;

		/// <summary>
        /// Obtém o valor da propriedade CadastrarCidade.
        /// </summary>
		public System.Boolean CadastrarCidade
		{
			get { return _cadastrarCidade; }
		}

		private bool _cadastrarCidade;

		/// <summary>
        /// Obtém o valor da propriedade NotificacaoEmail.
        /// </summary>
		public System.String NotificacaoEmail
		{
			get { return _notificacaoEmail; }
		}

		private System.String _notificacaoEmail = string.Empty;

        /// <summary>
        /// Obtém o valor da propriedade NotificacaoTentativasNumero.
        /// </summary>
        public System.Int32 NotificacaoTentativasNumero
        {
            get { return _notificacaoTentativasNumero; }
        }

        private int _notificacaoTentativasNumero;

		/// <summary>
        /// Obtém o valor da propriedade NotificacaoDias.
        /// </summary>
		public System.String NotificacaoDias
		{
			get { return _notificacaoDias; }
		}

		private System.String _notificacaoDias = string.Empty;

        /// <summary>
        /// Obtém o valor da propriedade UltimaNotificacao (data).
        /// </summary>
        public DateTime UltimaNotificacao
        {
            // For an empty date this returns DateTime.MinValue, because the SmartDate was built
            // with emptyIsMin true.
            get { return _ultimaNotificacao.Date; }
        }

        /// <summary>
        /// Obtém o valor da propriedade UltimaNotificacao (texto).
        /// </summary>
        public System.String UltimaNotificacaoString
        {
            // For an empty date this returns an empty string, not a formatted minimum date.
            // Display code should use this text rather than format UltimaNotificacao itself.
            get { return _ultimaNotificacao.Text; }
        }

		/// <summary>
		/// SmartDate(true) treats an empty date as the minimum date. That flag is passed to the
		/// reader in FetchObject, so an empty column keeps the same meaning after loading.
		/// </summary>
		private Csla.SmartDate _ultimaNotificacao = new Csla.SmartDate(true);

		/// <summary>
        /// Obtém o valor da propriedade PermitirIntegrarSemNotaFiscal.
        /// </summary>
		public System.Boolean PermitirIntegrarSemNotaFiscal
		{
			get { return _permitirIntegrarSemNotaFiscal; }
		}

        private bool _permitirIntegrarSemNotaFiscal;

		/// <summary>
        /// Obtém o valor da propriedade IntegrarDadosIntervaloMinutos.
        /// </summary>
		public System.Int32 IntegrarDadosIntervaloMinutos
		{
			get { return _integrarDadosIntervaloMinutos; }
		}

		/// <summary>
		/// This default applies only before FetchObject runs. The only constructor always fetches,
		/// so the column value replaces it.
		/// </summary>
		private int _integrarDadosIntervaloMinutos = 1;

		/// <summary>
        /// Obtém o valor da propriedade AtualizarContato.
        /// </summary>
		public System.Boolean AtualizarContato
		{
			get { return _atualizarContato; }
		}

		/// <summary>
		/// Like the interval default above, this is overwritten by FetchObject with the stored
		/// value.
		/// </summary>
		private bool _atualizarContato = true;

		/// <summary>
        /// Obtém o valor da propriedade ConexaoTimeout.
        /// </summary>
		public System.Int32 ConexaoTimeout
		{
			get { return _conexaoTimeout; }
		}

        private int _conexaoTimeout;

		/// <summary>
        /// Obtém o valor da propriedade RotinaAutomaticaEmExecucaoSivWin.
        /// </summary>
		public System.Boolean RotinaAutomaticaEmExecucaoSivWin
		{
			get { return _rotinaAutomaticaEmExecucaoSivWin; }
		}

        private bool _rotinaAutomaticaEmExecucaoSivWin;

		/// <summary>
        /// Obtém o valor da propriedade RotinaAutomaticaEmExecucaoSivpp.
        /// </summary>
		public System.Boolean RotinaAutomaticaEmExecucaoSivpp
		{
			get { return _rotinaAutomaticaEmExecucaoSivpp; }
		}

		private bool _rotinaAutomaticaEmExecucaoSivpp;

		/// <summary>
        /// Obtém o valor da propriedade StatusNotaFiscalEletronica.
        /// </summary>
		public System.String StatusNotaFiscalEletronica
		{
			get { return _statusNotaFiscalEletronica; }
		}

		private System.String _statusNotaFiscalEletronica = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade TipoLogradouroIdentificador.
        /// </summary>
		public System.String TipoLogradouroIdentificador
		{
			get { return _tipoLogradouroIdentificador; }
		}

		private System.String _tipoLogradouroIdentificador = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade HabilitarLogConsulta.
        /// </summary>
		public System.Boolean HabilitarLogConsulta
		{
			get { return _habilitarLogConsulta; }
		}

		private bool _habilitarLogConsulta;

		/// <summary>
        /// Obtém o valor da propriedade HabilitarLogCadastro.
        /// </summary>
		public System.Boolean HabilitarLogCadastro
		{
			get { return _habilitarLogCadastro; }
		}

		private bool _habilitarLogCadastro;

		/// <summary>
        /// Obtém o valor da propriedade NaturezaLancamentoIdentificadorSivWin.
        /// </summary>
		public System.String NaturezaLancamentoIdentificadorSivWin
		{
			get { return _naturezaLancamentoIdentificadorSivWin; }
		}

		private System.String _naturezaLancamentoIdentificadorSivWin = string.Empty;

		/// <summary>
        /// Obtém o valor da propriedade NaturezaLancamentoIdentificadorSivpp.
        /// </summary>
		public System.String NaturezaLancamentoIdentificadorSivpp
		{
			get { return _naturezaLancamentoIdentificadorSivpp; }
		}

		private System.String _naturezaLancamentoIdentificadorSivpp = string.Empty;

		#endregion

		#region Factory Methods

		/// <summary>
		/// CSLA uses this value for Equals, GetHashCode and ToString on the object.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		/// <summary>
		/// This is the only way to build an instance, and it is internal. The caller owns the
		/// reader, must have it positioned on a row, and keeps it open and advancing; this object
		/// only reads the current row.
		/// </summary>
		internal static ParametroAlterDataViewChildInfo Get(SafeDataReader dr)
		{
			return new ParametroAlterDataViewChildInfo(dr);
		}

		/// <summary>
		/// The constructor is private so instances come only from a data row through Get. There is
		/// no empty or editable form.
		/// </summary>
		private ParametroAlterDataViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}
		#endregion

		#region Data Access Portal

		/// <summary>
		/// Scalar values are read before children, so any child loading can rely on the fields
		/// already set.
		/// </summary>
		private void Fetch(SafeDataReader dr)
		{
			// Value properties
			FetchObject(dr);
			// load child objects
			FetchChildren(dr);
		}

		/// <summary>
		/// Every column named here must exist in the query result. SafeDataReader maps database
		/// nulls to empty strings, false or zero, but a missing column throws.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				// Column order does not matter, because every value is read by name.
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_codigoEmpresa = dr.GetString("CodigoEmpresa");
				_codigoOperacao = dr.GetString("CodigoOperacao");
				_codigoLancamentoAutomaticoValorNota = dr.GetString("CodigoLancamentoAutomaticoValorNota");
				_codigoLancamentoAutomaticoValorISS = dr.GetString("CodigoLancamentoAutomaticoValorISS");
				// Subempreitada is read earlier here than its position among the properties. That
				// order has no effect because each read is independent.
				_codigoLancamentoAutomaticoSubempreitada = dr.GetString("CodigoLancamentoAutomaticoSubempreitada");
				_codigoLancamentoAutomaticoValorMaterial = dr.GetString("CodigoLancamentoAutomaticoValorMaterial");
				_codigoLancamentoAutomaticoValorIRRF = dr.GetString("CodigoLancamentoAutomaticoValorIRRF");
				_codigoLancamentoAutomaticoINSSRetido = dr.GetString("CodigoLancamentoAutomaticoINSSRetido");
				_codigoLancamentoAutomaticoISSRetido = dr.GetString("CodigoLancamentoAutomaticoISSRetido");
				_codigoLancAutomaticoValorCSLL = dr.GetString("CodigoLancAutomaticoValorCSLL");
				_codigoLancamentoAutomaticoValorCOFINS = dr.GetString("CodigoLancamentoAutomaticoValorCOFINS");
				_codigoLancamentoAutomaticoValorPIS = dr.GetString("CodigoLancamentoAutomaticoValorPIS");
				_utilizarIntegracao = dr.GetBoolean("UtilizarIntegracao");
				_urlAcessoWebservice = dr.GetString("UrlAcessoWebservice");
				_aplicacaoNome = dr.GetString("AplicacaoNome");
				_aplicacaoIdentificador = dr.GetString("AplicacaoIdentificador");
				_aplicacaoUsuario = dr.GetString("AplicacaoUsuario");
				_aplicacaoSenha = dr.GetString("AplicacaoSenha");
				_cadastrarBairro = dr.GetBoolean("CadastrarBairro");
				_cadastrarCidade = dr.GetBoolean("CadastrarCidade");
				_notificacaoEmail = dr.GetString("NotificacaoEmail");
                // A null count becomes 0 here, so zero cannot be told apart from "not set".
                _notificacaoTentativasNumero = dr.GetInt32("NotificacaoTentativasNumero");
                _notificacaoDias = dr.GetString("NotificacaoDias");
				// The stored date is tagged as local time. Passing EmptyIsMin keeps empty-date
				// handling consistent with the field's initial value.
				_ultimaNotificacao = dr.GetSmartDate("UltimaNotificacao", _ultimaNotificacao.EmptyIsMin, System.DateTimeKind.Local);
				// A null column loads as 0 and replaces the default of 1, so consumers should not
				// assume a positive interval.
				_integrarDadosIntervaloMinutos = dr.GetInt32("IntegrarDadosIntervaloMinutos");
				_permitirIntegrarSemNotaFiscal = dr.GetBoolean("PermitirIntegrarSemNotaFiscal");
				_atualizarContato = dr.GetBoolean("AtualizarContato");
				// A null column loads as 0. What zero means is left to the code that uses this
				// timeout.
				_conexaoTimeout = dr.GetInt32("ConexaoTimeout");
				_rotinaAutomaticaEmExecucaoSivWin = dr.GetBoolean("RotinaAutomaticaEmExecucaoSivWin");
				_rotinaAutomaticaEmExecucaoSivpp = dr.GetBoolean("RotinaAutomaticaEmExecucaoSivpp");
				_habilitarLogConsulta = dr.GetBoolean("HabilitarLogConsulta");
				_habilitarLogCadastro = dr.GetBoolean("HabilitarLogCadastro");
				_statusNotaFiscalEletronica = dr.GetString("StatusNotaFiscalEletronica");
				_tipoLogradouroIdentificador = dr.GetString("TipoLogradouroIdentificador");
				_naturezaLancamentoIdentificadorSivWin = dr.GetString("NaturezaLancamentoIdentificadorSivWin");
				_naturezaLancamentoIdentificadorSivpp = dr.GetString("NaturezaLancamentoIdentificadorSivpp");
			}
			catch (Exception ex)
			{
				// Any read failure, such as a missing column or a type mismatch, is rethrown as a
				// CSLA DataReaderException with the original as the inner exception. The object is
				// then never returned, because construction fails.
				throw new Csla.DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion
	}
}
