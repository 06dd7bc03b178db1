// Stands in for the maker's PrincipalLibrary.Contatos (Contato, ContatoViewListInfo): a contact as
// the reports read it, from the Principal_Contatos table that SIVPP's own ContatoSivpp writes
// (Principal_Contatos_Add/_Update, FinanceiroConnectionString).
using System;
using System.Collections.Generic;

namespace PrincipalLibrary.Contatos
{
    [Serializable]
    public class Contato
    {
        public Guid Id { get; private set; }
        public string NomeRazaoSocial { get; private set; }
        public string CpfCnpj { get; private set; }
        public string NomeFantasia { get; private set; }
        public string NomeReferencia { get; private set; }
        public string Situacao { get; private set; }
        public string DocumentoTipo { get; private set; }
        public string DocumentoNumero { get; private set; }
        public string InscricaoEstadual { get; private set; }
        public string InscricaoMunicipal { get; private set; }
        public string Cep { get; private set; }
        public string Logradouro { get; private set; }
        public string Numero { get; private set; }
        public string Complemento { get; private set; }
        public string Bairro { get; private set; }
        public string Municipio { get; private set; }
        public string UF { get; private set; }
        public string ContatoNome { get; private set; }
        public string CargoContato { get; private set; }
        public string Telefone1DDD { get; private set; }
        public string Telefone1 { get; private set; }
        public string Telefone2DDD { get; private set; }
        public string Telefone2 { get; private set; }
        public string Telefone3DDD { get; private set; }
        public string Telefone3 { get; private set; }
        public string Radio { get; private set; }
        public string Email { get; private set; }
        public string Site { get; private set; }
        public string Observacoes { get; private set; }
        public string CEPCobranca { get; private set; }
        public string LogradouroCobranca { get; private set; }
        public string NumeroCobranca { get; private set; }
        public string ComplementoCobranca { get; private set; }
        public string BairroCobranca { get; private set; }
        public string MunicipioCobranca { get; private set; }
        public string UFCobranca { get; private set; }
        public string ContatoCobranca { get; private set; }
        public string CargoContatoCobranca { get; private set; }
        public string Telefone1CobrancaDDD { get; private set; }
        public string Telefone1Cobranca { get; private set; }
        public string Telefone2CobrancaDDD { get; private set; }
        public string Telefone2Cobranca { get; private set; }
        public string Telefone3CobrancaDDD { get; private set; }
        public string Telefone3Cobranca { get; private set; }
        public string RadioCobranca { get; private set; }
        public string EmailCobranca { get; private set; }
        public bool Ativo { get; private set; }
        public bool MatrizFilial { get; private set; }
        public bool Leasing { get; private set; }

        public string CpfCnpjNomeRazaoSocial { get { return string.Format("{0} - {1}", CpfCnpj, NomeRazaoSocial); } }
    }

    [Serializable]
    public class ContatoViewListInfo : List<Contato>
    {
        // Zero or one contact.
        public static ContatoViewListInfo GetById(Guid id)
        {
            var lista = new ContatoViewListInfo();
            lista.AddRange(Dados.Ler<Contato>(Dados.Financeiro, "SELECT * FROM Principal_Contatos WHERE Id = @Id", "@Id", id));
            return lista;
        }

        // filtro: SQL condition on Principal_Contatos written by the caller; Guid.Empty when none matches.
        public static Guid GetId(string filtro)
        {
            object id = Dados.Escalar(Dados.Financeiro, "SELECT Id FROM Principal_Contatos WHERE " + filtro);
            return id == null ? Guid.Empty : (Guid)Dados.Converter(id, typeof(Guid));
        }
    }
}
