// Stands in for the maker's FinanceiroLibrary (Lancamentos, LancamentosNfse, LancamentosBoleto,
// Contas, ContatosTipos): the financial entries of a service order and what the order screens check
// on them, read from the tables Financeiro_Lancamentos, Financeiro_LancamentosNfse_View,
// Financeiro_LancamentosBoletos, Financeiro_Contas and Financeiro_ContatosTipos
// (FinanceiroConnectionString). Enum columns hold the member's name.
using System;
using System.Collections.Generic;
using OtimizaCoreSF;
using PrincipalLibrary;

namespace FinanceiroLibrary.Lancamentos
{
    public enum LancamentoSistemasEnum { SIVPP, Os }

    [Serializable]
    public class Lancamento
    {
        public Guid Id { get; private set; }
        public int Sequencia { get; private set; }
        public DateTime Data { get; private set; }
        public DateTime EntradaDataHora { get; private set; }
        public decimal Valor { get; private set; }
        public string Banco { get; private set; } = string.Empty;
        public string Agencia { get; private set; } = string.Empty;
        public Guid ContaControleId { get; private set; }
        public Guid DocumentoTipo { get; private set; }

        public static Lancamento New() { return new Lancamento(); }

        public static Lancamento Get(Guid id)
        {
            var lista = Dados.Ler<Lancamento>(Dados.Financeiro, "SELECT * FROM Financeiro_Lancamentos WHERE Id = @Id", "@Id", id);
            if (lista.Count == 0)
                throw new InvalidOperationException("Lançamento não encontrado: " + id);
            return lista[0];
        }

        public static Mensagem TryGet(Guid id, out Lancamento lancamento)
        {
            lancamento = null;
            var mensagem = new Mensagem();
            try
            {
                lancamento = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        // The entries of an order number of a company made by the given system, in sequence order.
        // The fourth argument is not read by any caller here.
        public static Mensagem TryGetByOsEmpresaSistema(string osNumero, Guid empresaId, LancamentoSistemasEnum sistema, bool carregarItens, out List<Lancamento> lancamentos)
        {
            lancamentos = new List<Lancamento>();
            var mensagem = new Mensagem();
            try
            {
                lancamentos = Dados.Ler<Lancamento>(Dados.Financeiro,
                    "SELECT * FROM Financeiro_Lancamentos WHERE OsNumero = @OsNumero AND Principal_EmpresasId = @EmpresaId AND Sistema = @Sistema ORDER BY Sequencia",
                    "@OsNumero", osNumero, "@EmpresaId", empresaId, "@Sistema", sistema.ToString());
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }
}

namespace FinanceiroLibrary.LancamentosNfse
{
    [Serializable]
    public class LancamentoNfseViewChildInfo
    {
        public Guid NfseId { get; private set; }
    }

    [Serializable]
    public class LancamentoNfseViewListInfo : List<LancamentoNfseViewChildInfo>
    {
        // The NFS-e links of an entry whose note is active (NfAtiva). The second argument is not read
        // by any caller here.
        public static Mensagem GetByLancamentoIdComNfAtiva(Guid lancamentoId, bool carregarItens, out LancamentoNfseViewListInfo lista)
        {
            lista = new LancamentoNfseViewListInfo();
            var mensagem = new Mensagem();
            try
            {
                lista.AddRange(Dados.Ler<LancamentoNfseViewChildInfo>(Dados.Financeiro,
                    "SELECT * FROM Financeiro_LancamentosNfse_View WHERE LancamentoId = @LancamentoId AND NfAtiva = 1", "@LancamentoId", lancamentoId));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }
}

namespace FinanceiroLibrary.LancamentosBoleto
{
    public static class LancamentoBoletoViewListInfo
    {
        public static bool VerificaSeTemBoletoGeradoEAtivo(Guid lancamentoId)
        {
            object total = Dados.Escalar(Dados.Financeiro,
                "SELECT COUNT(*) FROM Financeiro_LancamentosBoletos WHERE LancamentoId = @LancamentoId AND Ativo = 1", "@LancamentoId", lancamentoId);
            return Convert.ToInt32(total) > 0;
        }
    }
}

namespace FinanceiroLibrary.Contas
{
    public enum ContaTipoEnum { ContaCorrente, ContaCapital }

    [Serializable]
    public class Conta
    {
        public ContaTipoEnum ContaTipo { get; private set; }

        public static Mensagem TryGet(Guid id, out Conta conta)
        {
            conta = null;
            var mensagem = new Mensagem();
            try
            {
                var lista = Dados.Ler<Conta>(Dados.Financeiro, "SELECT * FROM Financeiro_Contas WHERE Id = @Id", "@Id", id);
                if (lista.Count == 0) return new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, "Conta"));
                conta = lista[0];
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }
}

namespace FinanceiroLibrary.ContatosTipos
{
    public static class ContatoTipo
    {
        // Empty when the type is not stored.
        public static string ObterNome(Guid id)
        {
            return (string)Dados.Escalar(Dados.Financeiro, "SELECT Nome FROM Financeiro_ContatosTipos WHERE Id = @Id", "@Id", id) ?? string.Empty;
        }
    }
}
