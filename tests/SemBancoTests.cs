/*
 * Groups fixtures that do not derive from TesteBase: the database update window, the
 * number-control status list and change reason, MD5 and property listing, connection settings,
 * printers, log files, date texts and App.config parameters. Tests that change shared state, such
 * as connection strings or the current directory, put it back in finally blocks. The update-window
 * test runs its modal dialogs through Fechando, which closes each window as it appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClientDeployment.Library;
using NUnit.Framework;
using SisPP.Library.Reports.Core;
using SIVPP.Library.Controle;
using SIVPP.Library.Core;
using SIVPP.Library.Listas;
using SIVPP.Library.LogErros;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Tests
{
    /// <summary>Database update window, under Xvfb: a timer closes each window once shown.</summary>
    public class AtualizarBancosTests
    {
        /// <summary>
        /// Runs the action while a 100 ms Windows Forms timer answers every newly visible form with
        /// the given result and records it; the forms come back in the order they were seen, so
        /// callers can inspect the dialog or window that was shown.
        /// </summary>
        private static List<Form> Fechando(DialogResult resposta, TestDelegate acao)
        {
            var vistas = new List<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                // The timer ticks through the message loop of the modal dialog that the action
                // opens, so it needs no thread of its own.
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms before the loop changes any of them, and the
                    // seen list stops a form that is still closing from being answered twice.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !vistas.Contains(f)).ToList())
                    {
                        vistas.Add(f);
                        // Setting DialogResult on a form shown modally closes it and returns that
                        // result to its caller.
                        f.DialogResult = resposta;
                    }
                };
                timer.Start();
                acao();
            }
            return vistas;
        }

        [Test]
        public void Atualizar_CriaPastaEAbreJanelaComBancosDasConfiguracoes()
        {
            string pasta = Otimiza.Windows.UI.DatabaseControl.Core.DatabaseConnection.CaminhoComum;
            // The parent folder is created and the folder itself removed, so each run starts
            // without it; Directory.Delete without recursion requires it to be empty.
            Directory.CreateDirectory(Path.GetDirectoryName(pasta));
            if (Directory.Exists(pasta)) Directory.Delete(pasta);

            // A file in the folder's place: the code shows its own message and opens no update window.
            File.WriteAllText(pasta, "");
            // Single() requires the call to show exactly one form, the error message, and no
            // update window.
            Form aviso = Fechando(DialogResult.OK, () => AtualizarBancos.Atualizar(null, "SIVPP", false)).Single();
            File.Delete(pasta);
            Assert.AreEqual(MensagemTitulo.Geral_DiretorioFalhaAoCriar, aviso.Text);
            // The message text is read from the dialog's private msgbox_text field; an empty
            // second format argument with StartsWith leaves whatever follows it unchecked.
            StringAssert.StartsWith(string.Format(MensagemDefeito.Geral_FalhaAoCriarDiretorio, pasta, ""),
                (string)aviso.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aviso));

            // With the blocking file gone, this call creates the folder and opens the update
            // window.
            var janela = (DeploymentForm)Fechando(DialogResult.OK, () => AtualizarBancos.Atualizar(null, "SIVPP", true)).Single();
            Assert.IsTrue(Directory.Exists(pasta));
            Assert.AreEqual("SIVPP", janela.Text);
            Assert.AreEqual(pasta, janela.PastaScripts);
            // Timeouts in seconds: 120 for the update and 600 for the backup.
            Assert.AreEqual(new[] { 120, 600 }, new[] { janela.SegundosTimeout, janela.SegundosTimeoutBackup });
            // Three databases in this order; the financial entry points at the SIVPP database, as
            // the next check shows.
            CollectionAssert.AreEqual(new[] { "Historico", "Financeiro", "SIVPP" }, janela.Bancos.Select(b => b.Name));
            CollectionAssert.AreEqual(new[] { "Historico", "SIVPP", "SIVPP" }, janela.Bancos.Select(b => b.Database));
            CollectionAssert.AreEqual(new[] { "1.0.3", "1.4.0", "2.1.0" }, janela.Bancos.Select(b => b.Version));
            CollectionAssert.AreEqual(new[] { "http://deploy.teste/historico", "http://deploy.teste/financeiro", "http://deploy.teste/sivpp" },
                janela.Bancos.Select(b => b.DeploymentUrl));
            Assert.AreEqual(Database.HistoricoConnection, janela.Bancos[0].ConnectionString);

            // Closing the window without finishing stops the update with the code's message.
            var ex = Assert.Throws<Exception>(() => Fechando(DialogResult.Cancel, () => AtualizarBancos.Atualizar(null, "SIVPP", false)));
            Assert.AreEqual(string.Format(MensagemErro.Geral_FalhaNaoEsperada, "Atualizar banco de dados", "A atualização do banco de dados foi interrompida"), ex.Message);

            // An update that fails before its window opens does not keep the next one from opening it.
            string historico = Database.HistoricoConnection;
            Database.HistoricoConnection = "sem servidor";
            // A connection string that cannot be parsed throws ArgumentException before any window
            // opens; finally puts the real one back.
            try { Assert.Throws<ArgumentException>(() => AtualizarBancos.Atualizar(null, "SIVPP", false)); }
            finally { Database.HistoricoConnection = historico; }
            // The next update still opens exactly one window.
            Assert.AreEqual(1, Fechando(DialogResult.OK, () => AtualizarBancos.Atualizar(null, "SIVPP", false)).Count);
        }
    }

    /// <summary>Number-control status list and change reason.</summary>
    public class StatusControleTests
    {
        [Test]
        public void StatusControle_CodigoEnumDescricao()
        {
            Assert.AreEqual("Todos", StatusControleListValue.Get()[0].Value);
            // The text passed in takes the first position, followed by the four statuses.
            CollectionAssert.AreEqual(new[] { "(status)", "Utilizado", "Disponível", "Cancelado", "Baixado" },
                StatusControleListValue.Get("(status)").Select(p => p.Value));
            Assert.AreEqual("C", StatusControleListValue.GetCodigo(StatusControleEnum.Cancelado));
            Assert.AreEqual("Disponível", StatusControleListValue.GetValor(StatusControleEnum.Disponivel));
            Assert.AreEqual(StatusControleEnum.Baixado, StatusControleListValue.GetEnum("B"));
            // An unknown code maps to ND rather than throwing.
            Assert.AreEqual(StatusControleEnum.ND, StatusControleListValue.GetEnum("X"));
        }

        [Test]
        public void ControleMotivo_NumeroDentroDaFaixaEPrefixo()
        {
            // A range from 10 to 20 lets the number be edited, and a new reason starts with three
            // broken rules: reason, inspector and number.
            ControleMotivo motivo = ControleMotivo.New(10, 20);
            Assert.IsTrue(motivo.PermiteAlterarNumero);
            CollectionAssert.AreEquivalent(new[] { "O campo 'Motivo' é obrigatório", "O campo 'Inspetor' é obrigatório", "Favor informar o número." },
                motivo.BrokenRulesCollection.Select(r => r.Description));
            motivo.Motivo = "Lacre danificado";
            motivo.InspetorId = Guid.NewGuid();
            motivo.NumeroCompleto = "21";
            // 21 is above the upper bound, so only the range rule remains broken.
            Assert.AreEqual("O número não pode ser maior que '20' ou menor que '10'", motivo.BrokenRulesCollection.ToString());
            motivo.NumeroCompleto = "20";
            // The bound itself is accepted: 20 is within 10..20.
            Assert.IsTrue(motivo.IsValid);

            // A range of a single number with a prefix fills the full number as prefix plus
            // number, "AB" + 5 = "AB5", and blocks editing.
            ControleMotivo unico = ControleMotivo.New(5, 5, "AB");
            Assert.AreEqual("AB5", unico.NumeroCompleto);
            Assert.AreEqual("5", unico.Numero);
            Assert.IsFalse(unico.PermiteAlterarNumero);
            unico.NumeroCompleto = "CD5";
            StringAssert.Contains("O prefixo informado deve ser igual ao prefixo incial: AB.", unico.BrokenRulesCollection.ToString());
            // With a different prefix, Numero keeps the whole text given rather than stripping any
            // prefix.
            Assert.AreEqual("CD5", unico.Numero);

            // With the fourth argument true, non-numeric text raises no rule on NumeroCompleto.
            ControleMotivo semNumero = ControleMotivo.New(1, 9, "", true);
            semNumero.NumeroCompleto = "abc";
            Assert.IsFalse(semNumero.BrokenRulesCollection.Any(r => r.Property == "NumeroCompleto"));
        }
    }

    /// <summary>MD5 digest and public property list.</summary>
    public class CoreUtilitariosTests
    {
        private class FichaBase { public string Herdada { get; set; } }

        /// <summary>
        /// Holds an inherited property, a read-only one and bool and DateTime properties, none of
        /// which the listing keeps, beside the four types it does keep.
        /// </summary>
        private class Ficha : FichaBase
        {
            public string Nome { get; set; }
            public int Idade { get; set; }
            public decimal Saldo { get; set; }
            public Guid Codigo { get; set; }
            public bool Ativo { get; set; }
            public DateTime Data { get; set; }
            public string SoLeitura { get { return Nome; } }
        }

        [Test]
        public void MD5Hash_HexadecimalDoTextoAscii()
        {
            // Lowercase hexadecimal digests of "abc" and of the empty string.
            Assert.AreEqual("900150983cd24fb0d6963f7d28e17f72", Cryptography.MD5Hash("abc"));
            Assert.AreEqual("d41d8cd98f00b204e9800998ecf8427e", Cryptography.MD5Hash(""));
            // ASCII encoding replaces each non-ASCII character with '?', so both texts hash the
            // same.
            Assert.AreEqual(Cryptography.MD5Hash("a??o"), Cryptography.MD5Hash("ação"), "non-ASCII characters are hashed as '?'");
        }

        [Test]
        public void ObterListaCampos_PropriedadesGravaveisDoProprioTipoOrdenadas()
        {
            PropriedadeInfo[] campos = ListaCampos.ObterListaCampos(new Ficha());
            // Only writable properties declared on the type itself, of the types kept, sorted by
            // name: Herdada, SoLeitura, Ativo and Data are left out.
            CollectionAssert.AreEqual(new[] { "Codigo", "Idade", "Nome", "Saldo" }, campos.Select(c => c.PropertyName));
            // Type names are the short CLR names, in the same order as the properties.
            CollectionAssert.AreEqual(new[] { "Guid", "Int32", "String", "Decimal" }, campos.Select(c => c.PropertyTypeString));
        }
    }

    /// <summary>Connection strings in the in-memory settings and the SIVPP connector.</summary>
    public class DatabaseTests
    {
        [Test]
        public void Database_LeEGravaConexoesNaMemoria()
        {
            string sivpp = ConfigurationManager.AppSettings["SIVPP2ConnectionString"], historico = Database.HistoricoConnection;
            Assert.AreEqual(ConfigurationManager.AppSettings["CepConnectionString"], Database.CepConnection);
            // The financial history connection reads the same setting as the history connection.
            Assert.AreEqual(ConfigurationManager.AppSettings["HistoricoConnectionString"], Database.FinanceiroHistoricoConnection);
            Assert.AreEqual(sivpp, Database.SIVPP.ConnectionString);
            try
            {
                // The setters change the in-memory values, which the getters below return.
                Database.SivppConnection = "Data Source=outro;Initial Catalog=SIVPP";
                Database.HistoricoConnection = "Data Source=outro;Initial Catalog=Historico";
                Database.RestWSLogConnection = "Data Source=log;Initial Catalog=RestWS";
                Database.SqlLogConnection = "Data Source=log;Initial Catalog=SqlLog";
                Assert.AreEqual("Data Source=outro;Initial Catalog=SIVPP", Database.SivppConnection);
                // Setting HistoricoConnection also changes FinanceiroHistoricoConnection.
                Assert.AreEqual("Data Source=outro;Initial Catalog=Historico", Database.FinanceiroHistoricoConnection);
                Assert.AreEqual("Data Source=log;Initial Catalog=RestWS", Database.RestWSLogConnections);
                Assert.AreEqual("Data Source=log;Initial Catalog=SqlLog", Database.SqlLogConnectionString);
                // The connector object was built on first use and keeps that connection string.
                Assert.AreEqual(sivpp, Database.SIVPP.ConnectionString, "the connector keeps the connection of its first use");
            }
            finally
            {
                // Only the SIVPP and history connections are put back; the two log connections
                // keep their test values.
                Database.SivppConnection = sivpp;
                Database.HistoricoConnection = historico;
            }
        }
    }

    /// <summary>Installed printers: Mono asks CUPS; none installed gives an empty list.</summary>
    public class ImpressoraListValueTests
    {
        [Test]
        public void Impressoras_InstaladasComTextoInicial()
        {
            // The list is compared against the platform's own list, so the test passes on a
            // machine with no printers as well.
            string[] instaladas = System.Drawing.Printing.PrinterSettings.InstalledPrinters.Cast<string>().ToArray();
            CollectionAssert.AreEqual(instaladas, ImpressoraListValue.Get().Select(p => p.Key));
            ImpressoraListValue lista = ImpressoraListValue.Get("(padrão)");
            CollectionAssert.AreEqual(new[] { "(padrão)" }.Concat(instaladas), lista.Select(p => p.Value));
            // The initial text's entry has an empty key, so it can stand for the default printer.
            Assert.AreEqual(string.Empty, lista[0].Key);
        }
    }

    /// <summary>Event log and daily log files; tests/run.sh sends Mono's event log to files in the run folder.</summary>
    public class LogWindowsTests
    {
        [Test]
        public void LogWindows_EventosEArquivoDoDia()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "sivpp-log-" + Guid.NewGuid().ToString("N"));
            // Entries already in the log are counted so that only those written by this test are
            // read.
            int antes = EventLog.Exists("Application") ? new EventLog("Application").Entries.Count : 0;
            LogWindows.Information("SIVPPTeste", "inicio");
            LogWindows.Warning("SIVPPTeste", "aviso");
            LogWindows.Error("SIVPPTeste", "falha");
            var entradas = new EventLog("Application").Entries.Cast<EventLogEntry>().Skip(antes).Where(e => e.Source == "SIVPPTeste");
            // Each helper writes its message with the matching entry type, in call order.
            CollectionAssert.AreEqual(new[] { "Information:inicio", "Warning:aviso", "Error:falha" }, entradas.Select(e => e.EntryType + ":" + e.Message));

            string anterior = Environment.CurrentDirectory;
            Directory.CreateDirectory(pasta);
            // The log file is written under a relative "Log" folder, so the current directory is
            // moved to the temp folder and restored in finally.
            Environment.CurrentDirectory = pasta;
            try
            {
                LogWindows.EscreverArquivo("Erro", "Classe1", "Metodo1", new ArrayList { "linha 1", 2 });
                LogWindows.EscreverArquivo("Erro", "Classe2", "Metodo2", new ArrayList());
            }
            finally
            {
                Environment.CurrentDirectory = anterior;
            }
            // The file name is the short date with '/' turned into '-', plus the log kind.
            string[] linhas = File.ReadAllLines(Path.Combine(pasta, "Log", DateTime.Now.ToShortDateString().Replace('/', '-') + "-Erro.log"));
            // Six lines: the first entry gives a header, two item lines and a blank line (4), and
            // the empty list gives a header and a blank line (2).
            Assert.AreEqual(6, linhas.Length);
            StringAssert.EndsWith(" - Classe: Classe1 - Método: Metodo1", linhas[0]);
            // Each item is written on its own tab-indented line through its text form, so the
            // integer 2 becomes "\t2".
            CollectionAssert.AreEqual(new[] { "\tlinha 1", "\t2", "" }, linhas.Skip(1).Take(3));
            StringAssert.EndsWith(" - Classe: Classe2 - Método: Metodo2", linhas[4]);
            Directory.Delete(pasta, true);
        }
    }

    /// <summary>Report date texts.</summary>
    public class FormatadorDataTests
    {
        [Test]
        public void FormatadorData_MesAnoEDiaMesAno()
        {
            // False keeps the four-digit year; the time part of the text is ignored.
            Assert.AreEqual("MAR/2015", FormatadorData.FormatarDataMesAno("07/03/2015 10:30", false));
            // True shortens the year to two digits, and a month/year text is accepted.
            Assert.AreEqual("DEZ/15", FormatadorData.FormatarDataMesAno("12/2015", true));
            Assert.AreEqual("07/MAR/15", FormatadorData.FormatarDataDiaMesAno("07/03/2015", true));
            Assert.AreEqual("31/JAN/2016", FormatadorData.FormatarDataDiaMesAno("31/01/2016", false));
            // The day/month/year form refuses a text without a day, with its own message.
            Assert.AreEqual("Data '03/2015' deve conter dia, mês e ano.",
                Assert.Throws<Exception>(() => FormatadorData.FormatarDataDiaMesAno("03/2015", false)).Message);
            // A month of 13 throws IndexOutOfRangeException rather than a message.
            Assert.Throws<IndexOutOfRangeException>(() => FormatadorData.FormatarDataMesAno("13/2015", false));
        }
    }

    /// <summary>Application settings from App.config.</summary>
    public class SIVPPParametrosTests
    {
        [Test]
        public void Parametros_LidosDoAppConfig()
        {
            Assert.AreEqual("SIVPP", SIVPPParametros.NomeAplicacaoSIVPP);
            Assert.AreEqual(new[] { "/srv/fotos/civ", "http://fotos.teste/cipp", "http://news.teste/sivpp" },
                new[] { SIVPPParametros.PastaFotos, SIVPPParametros.Http, SIVPPParametros.SIVPPNews });
            Assert.AreEqual(15, SIVPPParametros.TamanhoBuscaAutoComplete);
            Assert.AreEqual("http://atendimento.teste/cliente", SIVPPParametros.CaminhoUrlAtendimentoOnlineCliente);
            Assert.AreEqual("http://atendimento.teste/empresa", SIVPPParametros.CaminhoUrlAtendimentoOnlineEmpresa);
            Assert.IsTrue(SIVPPParametros.PastaFotosRequerAutenticacao);
            // Domain, user and password are joined with '/' so one assertion checks all three
            // settings.
            Assert.AreEqual("OTIMIZA/fotos/segredo", SIVPPParametros.PastaFotosDominio + "/" + SIVPPParametros.PastaFotosUsuario + "/" + SIVPPParametros.PastaFotosSenha);
            Assert.IsTrue(SIVPPParametros.TarjarFotoManual);
            // The report path ends in a backslash even where the platform separator differs.
            Assert.AreEqual(Path.GetTempPath() + "SIVPP\\", SIVPPParametros.CaminhoRelatorio);
        }
    }
}
