// Stands in for the maker's FiscalLibrary.NotaFiscal (Nfse, NfseStatusRegistro): an NFS-e with its RPS,
// read by id from the Nfse_Nfse table (FinanceiroConnectionString); StatusRegistro holds the enum
// member's name.
using System;
using OtimizaCoreSF;
using PrincipalLibrary;

namespace FiscalLibrary.NotaFiscal
{
    public enum NfseStatusRegistro
    {
        Nota,
        Email,
        Cancelado,
        Deletado,
        NotaFiscalEmitida,
        NotaFiscalCancelamentoSolicitado,
        NotaFiscalCancelada,
        NFSeAutorizada,
        NFSeCancelada,
        CancelamentoConfirmado
    }

    [Serializable]
    public class Nfse
    {
        public NfseStatusRegistro StatusRegistro { get; private set; }
        public string NfseNumero { get; private set; }
        public DateTime NfseDataEmissao { get; private set; }
        public int RpsNumero { get; private set; }
        public string RpsSerie { get; private set; }
        public DateTime RpsDataEmissao { get; private set; }
        public DateTime DataVencimento { get; private set; }
        public string TomadorRazaoSocial { get; private set; }
        public string TomadorCpfCnpj { get; private set; }
        public bool IssRetido { get; private set; }
        public decimal ValorServicos { get; private set; }
        public decimal ValorPis { get; private set; }
        public decimal ValorCofins { get; private set; }
        public decimal ValorIr { get; private set; }
        public decimal ValorCsll { get; private set; }
        public decimal ValorIss { get; private set; }
        public decimal ValorLiquidoNfse { get; private set; }

        public string NfseDataEmissaoString { get { return Dados.Data(NfseDataEmissao); } }
        public string RpsDataEmissaoString { get { return Dados.Data(RpsDataEmissao); } }
        public string DataVencimentoString { get { return Dados.Data(DataVencimento); } }
        public string TomadorCpfCnpjFormatado { get { return Dados.Mascara(TomadorCpfCnpj, "###.###.###-##", "##.###.###/####-##"); } }

        public static Mensagem TryGet(Guid id, out Nfse nfse)
        {
            nfse = null;
            var mensagem = new Mensagem();
            try
            {
                var lista = Dados.Ler<Nfse>(Dados.Financeiro, "SELECT * FROM Nfse_Nfse WHERE Id = @Id", "@Id", id);
                if (lista.Count == 0) return new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, "NFS-e"));
                nfse = lista[0];
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }
}
