// Stands in for the maker's FinanceiroLibrary.ResponsaveisInspecao: an inspector / technical
// responsible as the reports print it, read by id from the SIVPP_ResponsaveisInspecao table
// (SIVPP2ConnectionString), whose key the SIVPP tables point to (SIVPP_ResponsaveisInspecaoInsId/RTId).
using System;
using System.Collections.Generic;
using PrincipalLibrary;

namespace FinanceiroLibrary.ResponsaveisInspecao
{
    [Serializable]
    public class ResponsavelInspecaoViewChildInfo
    {
        public string Nome { get; private set; }
        public string CPF { get; private set; }
        public string RG { get; private set; }
        public string Crea { get; private set; }
        public DateTime DataExpedicaoCrea { get; private set; }
        public string Funcao { get; private set; }
        public string Sexo { get; private set; }
        public string Carimbo { get; private set; }
        public string CEP { get; private set; }
        public string Logradouro { get; private set; }
        public string Numero { get; private set; }
        public string Complemento { get; private set; }
        public string Bairro { get; private set; }
        public string Municipio { get; private set; }
        public string UF { get; private set; }
        public string Email { get; private set; }
        public string TipoTelefone1 { get; private set; }
        public string Telefone1DDD { get; private set; }
        public string Telefone1 { get; private set; }
        public string TipoTelefone2 { get; private set; }
        public string Telefone2DDD { get; private set; }
        public string Telefone2 { get; private set; }
        public bool InspetorCipp { get; private set; }
        public bool InspetorCiv { get; private set; }
        public bool Situacao { get; private set; }

        public string CPFFormatado { get { return Dados.Mascara(CPF, "###.###.###-##"); } }
        public string CEPFormatado { get { return Dados.Mascara(CEP, "#####-###"); } }
        public string DataExpedicaoCreaString { get { return Dados.Data(DataExpedicaoCrea); } }
        public string InspetorCippString { get { return InspetorCipp ? "Sim" : "Não"; } }
        public string InspetorCivString { get { return InspetorCiv ? "Sim" : "Não"; } }
        public string SituacaoString { get { return Situacao ? "Ativo" : "Inativo"; } }
        public string TipoTelefone1Completo { get { return Completo(Telefone1DDD, Telefone1); } }
        public string TipoTelefone2Completo { get { return Completo(Telefone2DDD, Telefone2); } }

        private static string Completo(string ddd, string telefone)
        {
            return string.IsNullOrEmpty(ddd) || string.IsNullOrEmpty(telefone) ? string.Empty : string.Format("({0}) {1}", ddd, telefone);
        }
    }

    [Serializable]
    public class ResponsavelInspecaoViewListInfo : List<ResponsavelInspecaoViewChildInfo>
    {
        public static ResponsavelInspecaoViewListInfo GetById(Guid id)
        {
            var lista = new ResponsavelInspecaoViewListInfo();
            lista.AddRange(Dados.Ler<ResponsavelInspecaoViewChildInfo>(Dados.Sivpp, "SELECT * FROM SIVPP_ResponsaveisInspecao WHERE Id = @Id", "@Id", id));
            return lista;
        }
    }

    [Serializable]
    public class ResponsavelInspecao
    {
        public string Carimbo { get; private set; }

        // An id that is not stored gives an empty responsible.
        public static ResponsavelInspecao Get(Guid id)
        {
            var lista = ResponsavelInspecaoViewListInfo.GetById(id);
            return new ResponsavelInspecao { Carimbo = lista.Count > 0 ? lista[0].Carimbo : string.Empty };
        }
    }
}
