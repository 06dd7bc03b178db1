namespace SIVPP.Library.RegistroMonitoramentoAreas
{
    /// <summary>
    /// Uma pasta de vídeos monitorada (item de PastasList).
    /// </summary>
    public class TamanhoPastaItem
    {
        public string NomePasta { get; set; }
    }
}
