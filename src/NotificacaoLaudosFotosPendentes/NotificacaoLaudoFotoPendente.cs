#region

using System;
using System.Collections.Generic;
using System.Linq;
using OtimizaCoreSF;
using OtimizaInternalDateTime = Otimiza.InternalDateTime;

#endregion

namespace SIVPP.Library.NotificacaoLaudosFotosPendentes
{
	/// <summary>
	/// Read-only snapshot, built once by TryGet, holding one company's pending inspection and photo
	/// counts and its alert text; the counts do not refresh after construction.
	/// </summary>
	public class NotificacaoLaudoFotoPendente
	{
		#region Propriedades

		private Guid _identificadorUltimoEnvio = Guid.Empty;
		public Guid IdentificadorUltimoEnvio { get { return _identificadorUltimoEnvio; } }

		private Guid _empresaId = Guid.Empty;
		public Guid EmpresaId { get { return _empresaId; } }

		private string _empresaCnpj = string.Empty;
		public string EmpresaCnpj { get { return _empresaCnpj; } }

		private string _empresaNomeRazaoSocial = string.Empty;
		public string EmpresaNomeRazaoSocial { get { return _empresaNomeRazaoSocial; } }

		public string EmpresaNomeFormatado
		{
			get
			{
				// Example: CNPJ "123" and name "Acme" give "123 - Acme"; with nothing loaded the
				// result is " - ".
				return string.Format("{0} - {1}", _empresaCnpj, _empresaNomeRazaoSocial);
			}
		}

		private DateTime _dataHoraUltimoEnvio = DateTime.MinValue;
		public DateTime DataHoraUltimoEnvio { get { return _dataHoraUltimoEnvio; } }

		private int _laudosPendentesEnvio;
		public int LaudosPendentesEnvio { get { return _laudosPendentesEnvio; } }

		private int _laudosPendentesErro;
		public int LaudosPendentesErro { get { return _laudosPendentesErro; } }

		private int _laudosCanceladosPendentesEnvio;
		public int LaudosCanceladosPendentesEnvio { get { return _laudosCanceladosPendentesEnvio; } }

		private int _laudosCanceladosPendentesErro;
		public int LaudosCanceladosPendentesErro { get { return _laudosCanceladosPendentesErro; } }

		private int _fotosPendentesEnvio;
		public int FotosPendentesEnvio { get { return _fotosPendentesEnvio; } }

		private int _fotosPendentesErro;
		public int FotosPendentesErro { get { return _fotosPendentesErro; } }

		private int _fotosPendentesEnvioSivppService;
		public int FotosPendentesEnvioSivppService { get { return _fotosPendentesEnvioSivppService; } }

		private int _fotosPendentesErroSivppService;
		public int FotosPendentesErroSivppService { get { return _fotosPendentesErroSivppService; } }

		private int _laudosPendentesErroDia;
		public int LaudosPendentesErroDia { get { return _laudosPendentesErroDia; } }

		private string _laudosPendentesErroDiaDescricao = string.Empty;
		public string LaudosPendentesErroDiaDescricao { get { return _laudosPendentesErroDiaDescricao; } }

		private int _laudosCanceladosPendentesErroDia;
		public int LaudosCanceladosPendentesErroDia { get { return _laudosCanceladosPendentesErroDia; } }

		private string _laudosCanceladosPendentesErroDiaDescricao = string.Empty;
		public string LaudosCanceladosPendentesErroDiaDescricao { get { return _laudosCanceladosPendentesErroDiaDescricao; } }

		private int _fotosPendentesErroDia;
		public int FotosPendentesErroDia { get { return _fotosPendentesErroDia; } }

		private string _fotosPendentesErroDiaDescricao = string.Empty;
		public string FotosPendentesErroDiaDescricao { get { return _fotosPendentesErroDiaDescricao; } }

		private string _alertaMonitoramento = string.Empty;
		public string AlertaMonitoramento { get { return _alertaMonitoramento; } }

		#endregion

		#region Métodos Construtores

		/// <summary>
		/// Monta a informação sobre pendências de laudos e fotos para um empresa (MÉTODO PRIVADO). 
		/// Use o método <see cref="TryGet"/> 
		/// </summary>
		/// <param name="empresaid">Id da empresa emitente do laudo de inspeção.</param>
		private NotificacaoLaudoFotoPendente(Guid empresaid)
		{
			_empresaId = empresaid;

			// The company data is built first. Each step fills only its own fields, and an
			// exception in any step aborts the whole construction, which TryGet turns into a
			// message.
			MontarDadosEmpresa();
			MontarLaudosPendentes();
			MontarLaudosPendenteCancelamento();
			MontarFotosPendentes();
			MontarAlertaMonitoramento();
		}

		#endregion

		#region Métodos Privados para Montagem dos Valores

		#region MontarDadosEmpresa

		private void MontarDadosEmpresa()
		{
			// Last communication time and id come from the company's additional data, while the
			// CNPJ and display name come from its organizational unit, both looked up by the same
			// id.
			var dadosAdicionais =
				Empresas.DadosAdicionais.EmpresaDadosAdicionais.Get(_empresaId);

			_dataHoraUltimoEnvio = dadosAdicionais.UltimaComunicacaoDataHora;

			_identificadorUltimoEnvio = dadosAdicionais.UltimaComunicacaoId;

			var unidadeOrganizacional =
				PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(_empresaId);
			_empresaCnpj = unidadeOrganizacional.CpfCnpj;
			_empresaNomeRazaoSocial = unidadeOrganizacional.NomeFantasiaOuRazaoSocial;
		}

		#endregion

		#region MontarLaudosPendentes

		private void MontarLaudosPendentes()
		{
			var laudos =
				InspecoesFotosPendentesPorEmpresa.InspecaoPendenteEnvioPorEmpresaViewListInfo.GetByEmpresaId(_empresaId);

			var lstLaudosErroHoje = new List<string>();
			// Each inspection is counted exactly once, either as pending or as failed. Failure
			// codes 0, 1000, 3005 and anything from 3900 up count as plain pending, not as
			// failures.
			foreach (var laudo in laudos)
			{
				// Laudos pendentes a serem enviados (FALHA NULA)
				if (laudo.CodigoFalha.Equals(0) ||
					laudo.CodigoFalha.Equals(1000) ||
					laudo.CodigoFalha.Equals(3005) ||
					laudo.CodigoFalha >= 3900)
				{
					// Pendente a ser emitido
					_laudosPendentesEnvio++;
				}
				// Laudos pendentes com falha no envio
				else
				{
					// Pendente a ser emitido c/ falha no envio
					_laudosPendentesErro++;

					// Conta os laudos cujas interrupções são do dia
					if (laudo.DataFalha.Date == OtimizaInternalDateTime.Now.Date)
					{
						// Incrementa o contador de pendentes com falha para o dia
						_laudosPendentesErroDia++;					
						// Duplicate messages are kept on purpose so the grouping below can pick
						// the most frequent one.
						lstLaudosErroHoje.Add(laudo.DescricaoFalha);
					}
				}
			}

			// Filtra apenas as mensagens de falha do dia
			if (lstLaudosErroHoje.Count > 0)
			{
				// Most frequent failure message of the day wins; with a tie, GroupBy keeps
				// first-seen order and the stable sort keeps it first, so the earliest message
				// among the tied ones is shown. Example: failures A, B, A gives A.
				_laudosPendentesErroDiaDescricao = lstLaudosErroHoje.GroupBy(i => i)
					.OrderByDescending(grp => grp.Count())
					.Select(grp => grp.Key).First().ToString();
			}
		}

		#endregion

		#region MontarLaudosPendenteCancelamento

		private void MontarLaudosPendenteCancelamento()
		{
            Inspecoes.InspecoesViewListInfo inspecoes;
            // When the call does not succeed the count stays at zero.
            if (Inspecoes.InspecoesViewListInfo.TryObterInspecoesPedenteCancelamentoPorEmpresa(_empresaId,out inspecoes).Sucesso)
            {
                // Every inspection returned goes to the error counter;
                // LaudosCanceladosPendentesEnvio and the daily cancelled counters are never filled
                // in this class and stay at zero.
                _laudosCanceladosPendentesErro = inspecoes.Count;
            }
		}

		#endregion

		#region MontarFotosPendentes

		private void MontarFotosPendentes()
		{
			// Filtro para as fotos pendentes
			var filtroFotosPendentes = InspecoesFotosPendentesPorEmpresa.FotoPendenteEnvioPesquisa.New();
			filtroFotosPendentes.EmpresaId = _empresaId;

			// Lista de fotos pendentes...
			var fotosPendentes = InspecoesFotosPendentesPorEmpresa.FotoPendenteEnvioViewListInfo.Get(filtroFotosPendentes.GetFilter());

            DateTime dataAtualizacaoVersao;
			// Fallback cutoff used when no update date is found for version "9.0.0"; otherwise
			// that version's update date replaces it.
			var dataAtualizacaoFotos = new DateTime(2018, 2, 5);
            if (Versoes.VersaoViewListInfo.VerificarDataAtualizacao("9.0.0", out dataAtualizacaoVersao))
            {
                dataAtualizacaoFotos = dataAtualizacaoVersao;
            }

            var lstFotosErroHoje = new List<string>();            

            foreach (var fotoPendente in fotosPendentes)
			{
                // Photos included before the cutoff date are counted apart, under the SivppService
                // totals, and never reach the daily error count or message below.
                if (fotoPendente.IncluidoDataHora.CompareTo(dataAtualizacaoFotos) < 0)
                {
                    if (string.IsNullOrEmpty(fotoPendente.MensagemEmissaoFotoWS))
                    {
                        _fotosPendentesEnvioSivppService++;
                    }
                    else
                    {
                        _fotosPendentesErroSivppService++;
                    }
                    continue;
                }
				
                // Fotos pendentes a serem enviadas (FALHA NULA)
				if (string.IsNullOrEmpty(fotoPendente.MensagemEmissaoFotoWS))
				{
					// Pendente a ser emitido
					_fotosPendentesEnvio++;
				}
					// Fotos pendentes com falha no envio
				else
				{
					// Pendente a ser emitido c/ falha no envio
					_fotosPendentesErro++;

					// Conta os laudos cujas interrupções são do dia
					if (fotoPendente.FalhaEnvioDataHora.Date == OtimizaInternalDateTime.Now.Date)
					{
						// Incrementa o contador de pendentes com falha para o dia
						_fotosPendentesErroDia++;
                        lstFotosErroHoje.Add(fotoPendente.MensagemEmissaoFotoWS);
					}
				}
			}

			// Filtra apenas as mensagens de falha do dia
			if (lstFotosErroHoje.Count > 0)
			{
				_fotosPendentesErroDiaDescricao = lstFotosErroHoje.GroupBy(i => i)
					.OrderByDescending(grp => grp.Count())
					.Select(grp => grp.Key).First().ToString();
			}
		}

		#endregion

		#region MontarAlertaMonitoramento

		private void MontarAlertaMonitoramento()
		{
            var alertasPendentes = Alertas.AlertaViewListInfo.GetAlertarPendentesByEmpresaId(_empresaId);

            foreach (var alertaPendente in alertasPendentes)
            {
                // Informa os alertas
                _alertaMonitoramento = _alertaMonitoramento + "\r\n" + alertaPendente.Descricao;
            }
			
			// Limpa o final da string
			_alertaMonitoramento = _alertaMonitoramento.Trim();
		}

		#endregion

		#endregion

		/// <summary>
		/// Método responsável por retornar uma instância de <see cref="NotificacaoLaudoFotoPendente"/>.
		/// </summary>
		/// <param name="empresaId">Id da empresa emitente do laudo de inspeção.</param>
		/// <param name="obj">Instância que conterá o laudo e fotos pendentes referente a empresa.</param>
		/// <returns>Retorna uma <see cref="Mensagem"/>: em caso de erro descreve a falha ocorrida, caso contrário retorna uma mensagem sem falha.</returns>
		public static Mensagem TryGet(Guid empresaId, out NotificacaoLaudoFotoPendente obj)
		{
            // Set before the try so the out parameter is always assigned, even when construction
            // throws.
            obj = null;
			var msgRetorno = new Mensagem();
			try
			{
				// When construction fails, obj stays null and the returned Mensagem carries the
				// exception, so callers must check the message before using obj.
				obj = new NotificacaoLaudoFotoPendente(empresaId);
			}
			catch (Exception ex)
			{
				msgRetorno =
					new Mensagem(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemDefeito.FalhaAoMontarObjetoNotificacaoFotosLaudosPendentes,
											   ex.Message),
								 ex);
			}

			return msgRetorno;
		}
	}
}
