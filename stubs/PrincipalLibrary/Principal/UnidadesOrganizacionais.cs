// Stands in for the maker's PrincipalLibrary.UnidadesOrganizacionais: a company (organisational
// unit) read by its id from the Principal_UnidadesOrganizacionais table (SIVPP2ConnectionString).
using System;

namespace PrincipalLibrary.UnidadesOrganizacionais
{
    [Serializable]
    public class UnidadeOrganizacional
    {
        public string CpfCnpj { get; private set; }
        public string NomeRazaoSocial { get; private set; }
        public string NomeFantasia { get; private set; }

        public string NomeFantasiaOuRazaoSocial { get { return string.IsNullOrEmpty(NomeFantasia) ? NomeRazaoSocial : NomeFantasia; } }

        public static UnidadeOrganizacional Get(Guid id)
        {
            var lista = Dados.Ler<UnidadeOrganizacional>(Dados.Sivpp, "SELECT * FROM Principal_UnidadesOrganizacionais WHERE Id = @Id", "@Id", id);
            if (lista.Count == 0)
                throw new InvalidOperationException("Unidade organizacional não encontrada: " + id);
            return lista[0];
        }
    }
}
