using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.IO;
using Otimiza;
using ClientDeployment.Library;
using SIVPP_Mensagens;
using System.Windows.Forms;

namespace SIVPP.Library
{
    /// <summary>
    /// Classe responsável por atualizar a versão dos Bancos de Dados.
    /// </summary>
    [Serializable]
    public class AtualizarBancos
    {
        private static bool _atualizacaoEmAndamento = false;

        /// <summary>
        /// Atualiza os Bancos de Dados.
        /// </summary>
        /// <param name="owner">Janela pai.</param>
        public static void Atualizar(IWin32Window owner, string produto, bool atualizarAplicacao)
        {
            // Reentry guard: a second call while the update window is open returns without doing
            // anything. The flag is not synchronized, so it only protects calls from the same UI
            // thread.
            if (_atualizacaoEmAndamento)
            {
                return;
            }

            //Verifica parametro owner
            if (owner == null)
            {
                // Without an owner, a topmost centered form is used so the dialogs and update
                // window do not open behind other windows.
                owner = new Form { TopMost = true, StartPosition=FormStartPosition.CenterScreen };
            }
			
            _atualizacaoEmAndamento = true;
            try
            {

            string versaoBancoSIVPP = string.Empty;
            string versaoBancoHistorico = string.Empty;
            string versaoBancoFinanceiro = string.Empty;
            string versaoBancoLogin = string.Empty;
            string versaoBancoSsl = string.Empty;

            //Caminho da pasta com Script.
            string pastaComuns = Otimiza.Windows.UI.DatabaseControl.Core.DatabaseConnection.CaminhoComum;

            string versaoServidor = string.Empty;
            string versaoCliente = string.Empty;

            string urlDatabaseSIVPP = ConfigurationManager.AppSettings["DatabaseSivPPDeploymentPortal"];
            string urlDatabaseFinanceiro = ConfigurationManager.AppSettings["DatabaseFinanceiroDeploymentPortal"];
            string urlDatabaseHistorico = ConfigurationManager.AppSettings["DatabaseHistoricoDeploymentPortal"];

            //Obtem TimeOut da execução do Script.
            int segundosTimeout = 0;
            // A missing or invalid setting leaves the timeout at zero, which is passed on to the
            // deployment window as is.
            int.TryParse(ConfigurationManager.AppSettings["TimeOutExecucaoScript"], out segundosTimeout);

            //Obtem TimeOut da execução do Backup.
            int segundosTimeoutBackup = 0;
            int.TryParse(ConfigurationManager.AppSettings["TimeOutExecucaoBackup"], out segundosTimeoutBackup);


            //Recupera Database.
            System.Data.SqlClient.SqlConnectionStringBuilder infoHistorico = new System.Data.SqlClient.SqlConnectionStringBuilder(SIVPP.Library.Database.HistoricoConnection);
            string databaseHistorico = infoHistorico.InitialCatalog;

            //Recupera Database.
            System.Data.SqlClient.SqlConnectionStringBuilder infoSivpp = new System.Data.SqlClient.SqlConnectionStringBuilder(SIVPP.Library.Database.SivppConnection);
            string databaseSivpp = infoSivpp.InitialCatalog;
            

            //Versao do banco principal (SIVPP). Como está na tabela de versão do próprio banco, pode retornar vazio.
            versaoBancoSIVPP = Otimiza.Windows.DatabaseVersion.GetDatabaseVersion("SIVPP", SIVPP.Library.Database.SivppConnection).Version; 

            //Versao do banco Financeiro. Como está na tabela de versão do próprio banco, pode retornar vazio.
            versaoBancoFinanceiro = Otimiza.Windows.DatabaseVersion.GetDatabaseVersion("Financeiro", SIVPP.Library.Database.SivppConnection).Version;
			
			//Configura o banco para efetuar a atualização.
            CoreLibrary.CoreDatabase.PrincipalConnections = new string[] { SIVPP.Library.Database.SivppConnection };

            //Versao do banco de Historico. Como está na tabela de versão do próprio banco, pode retornar vazio.
            versaoBancoHistorico = Otimiza.Windows.DatabaseVersion.GetDatabaseVersion("Historico", SIVPP.Library.Database.HistoricoConnection).Version;

            // Order matters: Historico is updated first, then Financeiro, then SIVPP, and the
            // deployment window receives them in this order.
            List<DatabaseInfo> listaBancos = new List<DatabaseInfo>();

            //Adiciona na lista de atualização o banco Historico primeiro.
            listaBancos.Add(new DatabaseInfo(SIVPP.Library.Database.HistoricoConnection, databaseHistorico, versaoBancoHistorico, urlDatabaseHistorico, "Historico"));

            //Em seguida o banco Financeiro.
            listaBancos.Add(new DatabaseInfo(SIVPP.Library.Database.SivppConnection, databaseSivpp, versaoBancoFinanceiro, urlDatabaseFinanceiro, "Financeiro"));

            //Depois o SIVPP
            listaBancos.Add(new DatabaseInfo(SIVPP.Library.Database.SivppConnection, databaseSivpp, versaoBancoSIVPP, urlDatabaseSIVPP, "SIVPP"));

			//Configura o banco para efetuar a atualização.
            CoreLibrary.CoreDatabase.PrincipalConnections = new string[] { SIVPP.Library.Database.SivppConnection };
            CoreLibrary.CoreDatabase.HistoricoConnections = new string[] { SIVPP.Library.Database.HistoricoConnection };

            //Se o diretório não existir.
            try
            {
                // The scripts folder must exist before the update window runs; any failure here
                // shows a message, clears the guard and aborts.
                if (!Directory.Exists(pastaComuns))
                {
                    Directory.CreateDirectory(pastaComuns);
                }
            }
            catch (UnauthorizedAccessException uaex)
            {
                MessageBox.Show(owner, string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.Gereal_FalhaCriarDiretorioPermissao, pastaComuns, uaex.Message), SIVPP_Mensagens.ResourcesFile.MensagemTitulo.Geral_DiretorioFalhaAoCriar, MessageBoxButtons.OK, MessageBoxIcon.Error);

                _atualizacaoEmAndamento = false;
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, string.Format(SIVPP_Mensagens.ResourcesFile.MensagemDefeito.Geral_FalhaAoCriarDiretorio, pastaComuns, ex.Message), SIVPP_Mensagens.ResourcesFile.MensagemTitulo.Geral_DiretorioFalhaAoCriar, MessageBoxButtons.OK, MessageBoxIcon.Error);

                _atualizacaoEmAndamento = false;
                return;
            }

            // Login and SSL versions are passed as empty strings because they are never read here.
            Form form = new DeploymentForm(SIVPPParametros.NomeAplicacaoSIVPP, versaoBancoLogin, versaoBancoSsl, pastaComuns, listaBancos.ToArray(), atualizarAplicacao, segundosTimeout, segundosTimeoutBackup);

            form.ShowDialog(owner);

            DialogResult retorno = form.DialogResult;

            //Verifica se a atualização foi interrompida.
            if (form.DialogResult == DialogResult.Cancel)
            {
                _atualizacaoEmAndamento = false;
                throw new Exception(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.Geral_FalhaNaoEsperada, "Atualizar banco de dados", "A atualização do banco de dados foi interrompida"));
            }

            }
            finally
            {
                _atualizacaoEmAndamento = false;
            }
        }
    }
}
