// Stands in for the maker's FiscalLibrary.ContatosDadosFiscais: a contact with its fiscal data, read
// from the Fiscal_ContatosDadosFiscais_View view (FinanceiroConnectionString).
using System;
using System.Collections.Generic;
using PrincipalLibrary;
using PrincipalLibrary.Contatos;

namespace FiscalLibrary.ContatosDadosFiscais
{
    [Serializable]
    public class ContatoDadoFiscalViewChildInfo : Contato
    {
        public string CPF_CNPJ { get { return CpfCnpj; } }
        public string Nome_RazaoSocial { get { return NomeRazaoSocial; } }
        public string CEP { get { return Cep; } }
        public int MunicipioCodigoIBGE { get; private set; }
        public bool RetemIR { get; private set; }
        public bool RetemISS { get; private set; }
        public bool RetemPCC { get; private set; }
    }

    [Serializable]
    public class ContatoDadoFiscalViewListInfo : List<ContatoDadoFiscalViewChildInfo>
    {
        public static ContatoDadoFiscalViewListInfo GetById(Guid id)
        {
            var lista = new ContatoDadoFiscalViewListInfo();
            lista.AddRange(Dados.Ler<ContatoDadoFiscalViewChildInfo>(Dados.Financeiro, "SELECT * FROM Fiscal_ContatosDadosFiscais_View WHERE Id = @Id", "@Id", id));
            return lista;
        }
    }
}
