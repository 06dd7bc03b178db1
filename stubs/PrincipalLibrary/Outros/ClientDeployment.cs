// Stands in for the maker's ClientDeployment.Library: DatabaseInfo and DeploymentForm, the window
// that updates the databases. This stand-in runs no scripts or backups: it lists the databases and
// versions it was given and closes with OK, so the caller goes on.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClientDeployment.Library
{
    [Serializable]
    public class DatabaseInfo
    {
        public DatabaseInfo(string connectionString, string database, string version, string deploymentUrl, string name)
        {
            ConnectionString = connectionString;
            Database = database;
            Version = version;
            DeploymentUrl = deploymentUrl;
            Name = name;
        }

        public string ConnectionString { get; private set; }
        public string Database { get; private set; }
        public string Version { get; private set; }
        public string DeploymentUrl { get; private set; }
        public string Name { get; private set; }
    }

    public class DeploymentForm : Form
    {
        public DeploymentForm(string produto, string versaoBancoLogin, string versaoBancoSsl, string pastaScripts,
            DatabaseInfo[] bancos, bool atualizarAplicacao, int segundosTimeout, int segundosTimeoutBackup)
        {
            Text = produto;
            PastaScripts = pastaScripts; Bancos = bancos; SegundosTimeout = segundosTimeout; SegundosTimeoutBackup = segundosTimeoutBackup;
            Size = new Size(480, 260);
            StartPosition = FormStartPosition.CenterParent;
            var lista = new ListBox { Dock = DockStyle.Fill };
            foreach (DatabaseInfo banco in bancos)
                lista.Items.Add(string.Format("{0}: {1} versão {2}", banco.Name, banco.Database, string.IsNullOrEmpty(banco.Version) ? "-" : banco.Version));
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(lista);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        // What the window was given, for the caller to read.
        public string PastaScripts { get; private set; }
        public DatabaseInfo[] Bancos { get; private set; }
        public int SegundosTimeout { get; private set; }
        public int SegundosTimeoutBackup { get; private set; }
    }
}
