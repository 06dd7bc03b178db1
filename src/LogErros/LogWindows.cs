/*
 * Writes messages either to the Windows event log under a source named by the caller or to a daily
 * text file under a Log folder in the current directory. Information, Warning and Error each pass
 * their text to LogEntry with the matching entry type. LogEntry registers the source in the
 * Application log when it is missing and then writes the entry. EscreverArquivo works on its own:
 * it appends a header line and one tab-indented line per item of conteudo to a file named by the
 * current date and tipo.
 */
using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;
using Otimiza;

namespace SIVPP.Library.LogErros
{
    /// <summary>
    /// Escreve arquivo de Log no visualizador de eventos do Windows
    /// </summary>
    public static class LogWindows
    {
        private static void LogEntry(string nomeAplicativo, string message, EventLogEntryType logType)
        {
            // Checking first means CreateEventSource runs only for a source that is not yet
            // registered, so later calls with the same nomeAplicativo go straight to writing.
            if (!EventLog.SourceExists(nomeAplicativo))
                EventLog.CreateEventSource(nomeAplicativo, "Application");

            EventLogPermission logPermission = new EventLogPermission(EventLogPermissionAccess.Administer, ".");
            // PermitOnly limits the code-access permissions for the rest of this call to event-log
            // administration on the local machine ("."), so WriteEntry below runs under that grant
            // only.
            logPermission.PermitOnly();

            EventLog eventLog = new EventLog();
            // WriteEntry needs Source set beforehand; this ties the entry to the source registered
            // above.
            eventLog.Source = nomeAplicativo;
            eventLog.WriteEntry(message, logType);
        }

        /// <summary>
        /// Log de Informação do Windows
        /// </summary>
        /// <param name="message"></param>
        public static void Information(string nomeAplicativo, string message)
        {
            LogEntry(nomeAplicativo, message, EventLogEntryType.Information);
        }

        /// <summary>
        /// Log de alerta do Windows
        /// </summary>
        /// <param name="message"></param>
        public static void Warning(string nomeAplicativo, string message)
        {
            LogEntry(nomeAplicativo, message, EventLogEntryType.Warning);
        }

        /// <summary>
        /// Log de erro do Windows
        /// </summary>
        /// <param name="message"></param>
        public static void Error(string nomeAplicativo, string message)
        {
            LogEntry(nomeAplicativo, message, EventLogEntryType.Error);
        }

        #region LogFile  -  Log em arquivos (DAT)

        public static void EscreverArquivo(string tipo, string classe, string metodo, ArrayList conteudo)
        {
            // The folder is relative to the process's current directory, not the executable's
            // folder; for a current directory of C:\App the path is C:\App\Log.
            string path = string.Format(@"{0}\{1}", Environment.CurrentDirectory, "Log");

            DirectoryInfo diretorio = new DirectoryInfo(path);
            if (!diretorio.Exists)
            {
                diretorio.Create();
            }

            // Slashes in the short date become dashes so the date can be part of a file name; with
            // tipo "Erro" the name is that date, a dash, then "Erro.log". The same day and tipo
            // always reuse one file.
            FileStream stream = new FileStream(path + @"\" + Otimiza.InternalDateTime.Now.ToShortDateString().Replace('/', '-') + "-" + tipo + ".log", FileMode.OpenOrCreate);
            StreamWriter streamWriter = new StreamWriter(stream);

            // OpenOrCreate leaves the position at 0, so without this seek new lines would
            // overwrite the start of an existing file instead of being appended.
            stream.Seek(0, SeekOrigin.End);

            streamWriter.WriteLine(Otimiza.InternalDateTime.Now.ToLongTimeString() +
                            " - Classe: " + classe +
                            " - Método: " + metodo);

            foreach (object objeto in conteudo)
            {
                streamWriter.WriteLine("\t" + objeto.ToString());
            }

            streamWriter.WriteLine();

            // Closing the writer flushes the buffered lines to the file.
            streamWriter.Close();
            stream.Close();
        }
        #endregion


    }
}
