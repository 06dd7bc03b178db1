/*
 * Builds test rows for the report tests by inserting straight into database tables, with no
 * business objects involved. `RelatorioDados.Ins` turns column/value pairs into one parameterised
 * INSERT, and every other helper is built on it. Each helper returns the new row's Id so later
 * helpers can link to it. The order of calls follows the foreign keys: company, contact and
 * inspector first, then order, vehicle, equipment and items, then inspections, then certificates.
 * `RelatorioOsCompleta` runs that whole chain in its constructor against the logged-in
 * `TesteBase.Empresa` and keeps every Id for the tests to assert on. Unique names and numbers come
 * from `TesteUnico` and a shared `Random`, so repeated runs do not collide.
 */
using System;
using System.Linq;

namespace SIVPP.Library.Tests
{
    /// <summary>
    /// What the report tests read, made by direct inserts into the other modules' tables: a company of
    /// its own per test (so the company-filtered reports see only its rows), contacts, services with
    /// norms, orders, items, inspections, certificates, referrers, invoices and non-conformity reports.
    /// </summary>
    public static class RelatorioDados
    {
        /// <summary>Inserts one row: column/value pairs. Returns the first value.</summary>
        public static object Ins(string tabela, params object[] pares)
        {
            // Column names sit at the even positions of the pairs. With an odd count the last name
            // is left out, because Length / 2 rounds down.
            var nomes = Enumerable.Range(0, pares.Length / 2).Select(i => (string)pares[2 * i]).ToArray();
            // The pairs are sent as parameters named "@" plus the column name. For example, ("Id",
            // g, "Nome", "x") gives "INSERT INTO T (Id, Nome) VALUES (@Id, @Nome)" with parameters
            // "@Id", g, "@Nome", "x".
            TesteBase.Sql(string.Format("INSERT INTO {0} ({1}) VALUES ({2})", tabela, string.Join(", ", nomes), string.Join(", ", nomes.Select(n => "@" + n))),
                pares.Select((v, i) => i % 2 == 0 ? "@" + v : v).ToArray());
            // The first value is usually the new Id, which lets callers cast and return it. There
            // must be at least one pair, or reading index 1 throws.
            return pares[1];
        }

        /// <summary>
        /// One generator is shared by all helpers, so numbers drawn in quick succession differ.
        /// </summary>
        private static readonly Random Sorteio = new Random();

        /// <summary>
        /// Makes a new company in the test group for each call, with a unique quick name. Its rows
        /// are then the only ones a company-filtered report sees.
        /// </summary>
        public static Guid Empresa()
        {
            return (Guid)Ins("Principal_Empresas", "Id", Guid.NewGuid(), "Principal_GruposGerenciaisId", TesteBase.Grupo,
                "NomeIdentificacaoRapida", TesteUnico("E"), "NomeRazaoSocial", "Empresa de relatório", "CpfCnpj", "99.888.777/0001-66");
        }

        /// <summary>The accreditation row (inspection body data) the reports read for a company.</summary>
        public static void Garraria(Guid empresa)
        {
            // A random seven-digit number is used for the OIAPP registration. The OIVA number is
            // the same digits with "V" in front.
            string numero = Sorteio.Next(1000000, 9999999).ToString();
            Ins("SIVPP_EmpresasDadosGarraria", "Id", Guid.NewGuid(), "Principal_EmpresasId", empresa, "Oiapp", true, "Oiva", true,
                "NumeroOiapp", numero, "NumeroOiva", "V" + numero, "CarimboCIV", "Carimbo CIV", "CarimboCIPP", "Carimbo CIPP");
        }

        /// <summary>
        /// The CPF is nine random digits, a hyphen and two more random digits. Address and phone
        /// fields get fixed values that the tests assert, such as "Rua A", "10" and "Centro".
        /// </summary>
        public static Guid Contato(string nome)
        {
            string cpf = Sorteio.Next(100000000, 999999999) + "-" + Sorteio.Next(10, 99);
            return (Guid)Ins("Principal_Contatos", "Id", Guid.NewGuid(), "Principal_GrupoGerencialId", TesteBase.Grupo, "CPF_CNPJ", cpf,
                "Nome_RazaoSocial", nome, "Telefone1DDD", "11", "Telefone1", "5555-0000", "Telefone2", "", "Email", "contato@teste",
                "Logradouro", "Rua A", "Numero", "10", "Complemento", "", "Bairro", "Centro", "Municipio", "Campinas", "UF", "SP",
                "RegistroVersao", new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 });
        }

        /// <summary>
        /// Creates the service with a 12-month validity, then adds one inspection-document row per
        /// norm. With no norms, only the service row is written.
        /// </summary>
        public static Guid Servico(Guid empresa, string tipo, string descricao, params string[] normas)
        {
            // The Id is kept so each norm row can point to the service.
            Guid id = (Guid)Ins("SIVPP_Servicos", "Id", Guid.NewGuid(), "Principal_EmpresasId", empresa, "TipoServico", tipo,
                "Descricao", descricao, "Procedimentos", "", "ValidadeMes", 12);
            foreach (string n in normas)
                Ins("SIVPP_ServicosDocumentosInspecoes", "Id", Guid.NewGuid(), "SIVPP_ServicosId", id, "Norma", n);
            return id;
        }

        /// <summary>An order number not used before.</summary>
        public static string Numero() { return TesteUnico("R"); }

        /// <summary>
        /// The contracting party is also stored as the owner. Referrer and invoice are null unless
        /// given, and the due date is one year after opening. For example, an opening of 2024-05-10
        /// gives a due date of 2025-05-10.
        /// </summary>
        public static Guid Os(Guid empresa, string numero, DateTime abertura, Guid contratante, string placa, Guid? indicacao = null, Guid? nota = null)
        {
            // The sequential number is drawn at random in [1, int.MaxValue), so the sequence
            // counter is not used.
            return (Guid)Ins("SIVPP_OrdensServico", "Id", Guid.NewGuid(), "Principal_EmpresasId", empresa, "SIVPP_UsuariosId", TesteBase.UsuarioId,
                "Principal_ContatosContratanteId", contratante, "Principal_ContatosProprietarioId", contratante,
                "SIVPP_IndicacoesId", indicacao, "SIVPP_NotasFiscaisId", nota, "Placa", placa, "Chassi", "9BW" + placa,
                "DataAbertura", abertura, "DataVencimento", abertura.AddYears(1), "Situacao", "A",
                "NumeroSequencialOs", Sorteio.Next(1, int.MaxValue), "NumeroOs", numero);
        }

        /// <summary>
        /// The vehicle row has no Id of its own and is keyed by the order, so nothing is returned.
        /// </summary>
        public static void Veiculo(Guid empresa, Guid os, Guid proprietario, string placa)
        {
            Ins("SIVPP_Veiculos", "SIVPP_OrdensServicoId", os, "Principal_EmpresasId", empresa, "Principal_ContatosProprietarioId", proprietario,
                "Placa", placa, "Chassi", "9BW" + placa, "Renavam", "12345678901", "MarcaModeloVersao", "VW/Constellation",
                "AnoFabricacao", 2020, "AnoModelo", 2021, "ChassiRemarcado", false, "VerificaCarro0", false);
        }

        /// <summary>
        /// The net value is computed here. For example, 300 with a 30 discount stores 270. The
        /// conclusion date is the same fixed day for every item.
        /// </summary>
        public static Guid Item(Guid os, string numero, Guid servico, string tipo, decimal valor, decimal desconto, string situacao)
        {
            return (Guid)Ins("SIVPP_OrdensServicoItens", "Id", Guid.NewGuid(), "SIVPP_OrdensServicoId", os,
                "SIVPP_OrdensServicoNumero", numero, "TipoServico", tipo, "SIVPP_ServicosId", servico, "Valor", valor,
                "Desconto", desconto, "ValorLiquido", valor - desconto, "Situacao", situacao, "DataConclusao", new DateTime(2024, 5, 20));
        }

        /// <summary>
        /// Situation is "FI" when a conclusion time is given and "A" (open) when it is null. The
        /// opening time is the same fixed value for every inspection.
        /// </summary>
        public static Guid Inspecao(Guid item, bool aprovado, DateTime? conclusao)
        {
            return (Guid)Ins("SIVPP_Inspecoes", "Id", Guid.NewGuid(), "SIVPP_OrdemServicoItemId", item, "SIVPP_UsuarioAberturaId", TesteBase.UsuarioId,
                "AberturaDataHora", new DateTime(2024, 5, 10, 8, 0, 0), "ConclusaoDataHora", conclusao,
                "Situacao", conclusao.HasValue ? "FI" : "A", "Aprovado", aprovado);
        }

        /// <summary>
        /// The stamp text is built from the name, so each inspector gets a distinct stamp.
        /// </summary>
        public static Guid Inspetor(string nome)
        {
            return (Guid)Ins("SIVPP_ResponsaveisInspecao", "Id", Guid.NewGuid(), "Nome", nome, "Carimbo", "Carimbo " + nome);
        }

        /// <summary>The order's road tank, of a new manufacturer and equipment type.</summary>
        public static void Equipamento(Guid empresa, Guid os, string numero)
        {
            // A fresh manufacturer and equipment type are made on every call, with unique names.
            Guid fabricante = (Guid)Ins("SIVPP_Fabricantes", "Id", Guid.NewGuid(), "Nome", TesteUnico("Fab"));
            // The equipment type gets a unique name in the same way.
            Guid tipo = (Guid)Ins("SIVPP_TiposEquipamento", "Id", Guid.NewGuid(), "Nome", TesteUnico("Tanque"));
            // The free-text Fabricante is always "Randon", separate from the name of the linked
            // manufacturer row. Reports that print this column show "Randon".
            Ins("SIVPP_Equipamentos", "SIVPP_OrdensServicoId", os, "Principal_EmpresasId", empresa, "NumeroEquipamento", numero,
                "SIVPP_FabricantesId", fabricante, "Fabricante", "Randon", "DataConstrucao", new DateTime(2019, 3, 1),
                "SIVPP_TiposEquipamentoId", tipo, "CriadoDataHora", DateTime.Now, "AtualizadoDataHora", DateTime.Now);
        }

        /// <summary>A CIPP (tipo "CP") or CIV of the item.</summary>
        public static Guid Certificado(string tipo, Guid empresa, Guid os, Guid item, Guid? inspecao, Guid inspetor, string numero, DateTime vencimento, Guid? proprietario = null)
        {
            // Only "CP" selects the CIPP table. Any other type code writes a CIV row.
            bool cipp = tipo == "CP";
            // The two tables differ in the company column (`Principal_EmpresasLlId` against
            // `Principal_EmpresasId`) and in the number column. The inspection date is one year
            // before the due date, so 2025-05-10 gives 2024-05-10. One inspector fills both
            // responsible columns, and the note is "Obs " plus the number.
            return (Guid)Ins(cipp ? "SIVPP_CIPP" : "SIVPP_CIV", "Id", Guid.NewGuid(), cipp ? "Principal_EmpresasLlId" : "Principal_EmpresasId", empresa,
                "SIVPP_InspecaoId", inspecao, "SIVPP_OrdensServicoId", os, "SIVPP_OrdensServicoItensId", item,
                cipp ? "NumeroCIPP" : "NumeroCIV", numero, "DataVencimento", vencimento, "DataInspecao", vencimento.AddYears(-1),
                "SIVPP_ResponsaveisInspecaoInsId", inspetor, "SIVPP_ResponsaveisInspecaoRTId", inspetor, "Observacao", "Obs " + numero,
                "Principal_ContatosProprietarioId", proprietario);
        }

        /// <summary>
        /// Returns the prefix followed by the first 10 hex digits of a new Guid with no hyphens.
        /// For example, "R" gives an 11-character number.
        /// </summary>
        public static string TesteUnico(string prefixo)
        {
            // "N" formatting leaves out hyphens, so the 10 characters are all hex digits.
            return prefixo + Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    
    }

    /// <summary>
    /// An order of the logged-in company (whose accreditation row the reports read) with a vehicle, a
    /// road tank, a CIPP and a CIV item, each with a concluded approved inspection and its certificate.
    /// </summary>
    public class RelatorioOsCompleta
    {
        /// <summary>
        /// Service descriptions are made unique per instance, so searches by description find only
        /// this order's services.
        /// </summary>
        public string[] Servicos = { RelatorioDados.TesteUnico("Tanque "), RelatorioDados.TesteUnico("Veículo ") };
        public Guid Contato, Inspetor, Os, ItemCipp, ItemCiv, InspecaoCipp, InspecaoCiv, Cipp, Civ;
        /// <summary>
        /// The plate is "RL" plus five upper-case hex digits, which is 7 characters.
        /// </summary>
        public string Numero = RelatorioDados.Numero(), Placa = "RL" + Guid.NewGuid().ToString("N").Substring(0, 5).ToUpper();
        public string NumeroCipp = RelatorioDados.TesteUnico("P"), NumeroCiv = RelatorioDados.TesteUnico("V");
        /// <summary>
        /// The opening time is set once in the constructor and reused for inspection times, photos
        /// and decontamination.
        /// </summary>
        public readonly DateTime Abertura;

        /// <summary>
        /// The default opening is 2024-05-10 09:00.
        /// </summary>
        public RelatorioOsCompleta() : this(new DateTime(2024, 5, 10, 9, 0, 0)) { }

        /// <summary>
        /// Builds the whole order in the logged-in company. Each step needs the Ids made by the
        /// step before it.
        /// </summary>
        public RelatorioOsCompleta(DateTime abertura)
        {
            Abertura = abertura;
            Guid e = TesteBase.Empresa;
            // The accreditation row is inserted only when the company has none yet. Several
            // instances in the same company therefore share one row instead of duplicating it.
            TesteBase.Sql("INSERT INTO SIVPP_EmpresasDadosGarraria (Id, Principal_EmpresasId, NumeroLi, CarimboCIV, CarimboCIPP) " +
                "SELECT @Id, @E, '12', 'Carimbo CIV', 'Carimbo CIPP' FROM DUAL WHERE NOT EXISTS " +
                "(SELECT 1 FROM SIVPP_EmpresasDadosGarraria WHERE Principal_EmpresasId = @E)", "@Id", Guid.NewGuid(), "@E", e);
            // Contact and inspector come first because the order and the certificates reference
            // them.
            Contato = RelatorioDados.Contato("Transportadora Relatório");
            Inspetor = RelatorioDados.Inspetor("Inspetor Relatório");
            // The contact is passed as contracting party, and `Os` also stores it as owner.
            Os = RelatorioDados.Os(e, Numero, Abertura, Contato, Placa);
            RelatorioDados.Veiculo(e, Os, Contato, Placa);
            RelatorioDados.Equipamento(e, Os, "EQ-" + Placa);
            // This CIPP item is 300 less 30, giving a net of 270, and is approved ("AP").
            ItemCipp = RelatorioDados.Item(Os, Numero, RelatorioDados.Servico(e, "CIPP", Servicos[0], "RTQ 5"), "CIPP", 300, 30, "AP");
            // This CIV item is 150 with no discount, so its net is also 150.
            ItemCiv = RelatorioDados.Item(Os, Numero, RelatorioDados.Servico(e, "CIV", Servicos[1], "RTQ 7c"), "CIV", 150, 0, "AP");
            // Both inspections are concluded, 2 and 3 hours after opening, so their situation is
            // "FI".
            InspecaoCipp = RelatorioDados.Inspecao(ItemCipp, true, Abertura.AddHours(2));
            InspecaoCiv = RelatorioDados.Inspecao(ItemCiv, true, Abertura.AddHours(3));
            // The due dates are 2025-05-10 and 2025-05-11, which give inspection dates of
            // 2024-05-10 and 2024-05-11.
            Cipp = RelatorioDados.Certificado("CP", e, Os, ItemCipp, InspecaoCipp, Inspetor, NumeroCipp, new DateTime(2025, 5, 10), Contato);
            Civ = RelatorioDados.Certificado("CV", e, Os, ItemCiv, InspecaoCiv, Inspetor, NumeroCiv, new DateTime(2025, 5, 11), Contato);
            // Runs after both certificates exist. It copies the CIV number into the CIPP row and
            // sets norms, groups and seal, which `Certificado` leaves empty.
            TesteBase.Sql("UPDATE SIVPP_CIPP SET NumeroCIV = @Civ, Normas = 'RTQ 5', Grupos = '1, 2', NumeroLacre = 'L-9' WHERE Id = @Id",
                "@Civ", NumeroCiv, "@Id", Cipp);
        }
    
        /// <summary>A photo of the inspection.</summary>
        public Guid Foto(Guid inspecao, string localizacao)
        {
            // Inclusion time and report-display time are both the order's opening. The image
            // content is three fixed bytes.
            return (Guid)RelatorioDados.Ins("SIVPP_Fotos", "Id", Guid.NewGuid(), "SIVPP_InspecaoId", inspecao, "SIVPP_IncluidoUsuarioId",
                TesteBase.UsuarioId, "LocalizacaoCodigo", localizacao, "ImagemNome", localizacao + ".jpg", "IncluidoDataHora", Abertura,
                "Imagem", new byte[] { 1, 2, 3 }, "AlteracaoExibicaoRelatorioDataHora", Abertura);
        }

        /// <summary>A decontamination item with its inspection, certificate, two compartments and one purpose.</summary>
        public int Descontaminacao()
        {
            // The decontamination item costs 80 with no discount. Its service has a unique
            // description and no norms.
            Guid item = RelatorioDados.Item(Os, Numero, RelatorioDados.Servico(TesteBase.Empresa, "Descontaminacao", RelatorioDados.TesteUnico("Descont ")),
                "Descontaminacao", 80, 0, "AP");
            // The inspection is concluded an hour after opening, so its situation is "FI".
            Guid inspecao = RelatorioDados.Inspecao(item, true, Abertura.AddHours(1));
            // Type and purpose rows get unique descriptions, so each call makes new ones.
            Guid tipo = (Guid)RelatorioDados.Ins("SIVPP_TipoDescontaminacao", "Id", Guid.NewGuid(), "Descricao", RelatorioDados.TesteUnico("Vapor "));
            Guid finalidade = (Guid)RelatorioDados.Ins("SIVPP_FinalidadeDescontaminacao", "Id", Guid.NewGuid(), "Descricao", RelatorioDados.TesteUnico("Reparo "));
            // A six-digit number from its own `Random`. It is returned so a test can look the
            // record up.
            int numero = new Random().Next(100000, 999999);
            // The user column receives the responsible inspector's Id, and the date is the order's
            // opening.
            Guid d = (Guid)RelatorioDados.Ins("SIVPP_Descontaminacao", "Id", Guid.NewGuid(), "InspecaoId", inspecao, "TipoDescontaminacaoId", tipo,
                "UsuarioId", Inspetor, "NumeroDescontaminacao", numero, "DataDescontaminacao", Abertura);
            // Compartments 1 and 2 get volumes "5000" and "10000", stored as text.
            for (int c = 1; c <= 2; c++)
                RelatorioDados.Ins("SIVPP_DescontaminacaoCompartimentos", "Id", Guid.NewGuid(), "DescontaminacaoId", d, "NumeroCompartimento", c,
                    "Volume", (5000 * c).ToString(), "UltimoProduto", "Diesel", "NumeroONU", "1202");
            // A single purpose row links the decontamination to the new purpose.
            RelatorioDados.Ins("SIVPP_DescontaminacaoFinalidades", "Id", Guid.NewGuid(), "DescontaminacaoId", d, "FinalidadeDescontaminacaoId", finalidade);
            // The returned number identifies this decontamination in report queries.
            return numero;
        }
    }
}
