/*
 * Builds a flat, read-only snapshot of one decontamination certificate for a service order, for a
 * report to read through properties. The constructor does all the work in one pass. It reads the
 * measuring-equipment data of the logged-in user's company, then follows a chain of lookups from
 * the order's decontamination items. The chain goes to the latest valid inspection, then its
 * decontamination record, then the equipment, type and responsible person tied to that record.
 * Each step only runs when the one before it found something, so a break anywhere leaves the later
 * fields at their empty, zero or DateTime.MinValue defaults. Up to nine compartments are copied
 * into fixed numbered fields instead of a collection.
 */
using System;
using FinanceiroLibrary.ResponsaveisInspecao;
using SIVPP.Library.Descontaminacoes;
using SIVPP.Library.Descontaminacoes.Compartimentos;
using SIVPP.Library.Empresas.DadosAdicionais;
using SIVPP.Library.Equipamento;
using SIVPP.Library.Fotos;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.Listas;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Security;
using SIVPP.Library.TiposDescontaminacao;

namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Marked serializable so the finished snapshot can be copied or stored as a whole. No member
    /// has a setter, so the values read by the report are only the ones the constructor assigned.
    /// Every field starts with a default, so a certificate with missing data still gives blank
    /// strings and zeros, not nulls, except where a looked-up value is itself null.
    /// </summary>
    [Serializable]
    public class DescontaminacaoRel
    {
        /// <summary>
        /// Photo list for the report. The constructor assigns it first from a query on Guid.Empty
        /// and replaces it only when an inspection is found for the order.
        /// </summary>
        private FotoViewListInfo _fotosDescontaminacao;

        /// <summary>
        /// Instrument names and last-calibration dates from the company's additional data. They
        /// keep string.Empty and DateTime.MinValue when that lookup does not succeed, so readers
        /// should treat DateTime.MinValue as "no date" and not print it.
        /// </summary>
        private string _empresaExplosimetro = string.Empty;
        private DateTime _empresaExplosimetroCalibracao = DateTime.MinValue;
        private string _empresaOximetro = string.Empty;
        private DateTime _empresaOximetroCalibracao = DateTime.MinValue;
        private string _empresaDetectorGases = string.Empty;
        private DateTime _empresaDetectorGasesCalibracao = DateTime.MinValue;
        /// <summary>
        /// Only the name is kept for this item; unlike the three instruments above, no calibration
        /// date is copied.
        /// </summary>
        private string _empresaCaldeira = string.Empty;

        /// <summary>
        /// Plain getters over the fields above; nothing is computed or loaded lazily here.
        /// </summary>
        public FotoViewListInfo FotosDescontaminacao { get { return _fotosDescontaminacao; } }
        public string EmpresaExplosimetro { get { return _empresaExplosimetro; } }
        /// <summary>
        /// The property name is spelled differently from its field and from the other calibration
        /// properties. Renaming it changes the public name that callers use.
        /// </summary>
        public DateTime EmpresaExplosimentroCalibracao { get { return _empresaExplosimetroCalibracao; } }
        public string EmpresaOximetro { get { return _empresaOximetro; } }
        public DateTime EmpresaOximetroCalibracao { get { return _empresaOximetroCalibracao; } }
        public string EmpresaDetectorGases { get { return _empresaDetectorGases; } }
        public DateTime EmpresaDetectorGasesCalibracao { get { return _empresaDetectorGasesCalibracao; } }
        public string EmpresaCaldeira { get { return _empresaCaldeira; } }

        /// <summary>
        /// Certificate header values. They are set only when the whole chain down to a
        /// decontamination record with HasData succeeds; otherwise they stay at DateTime.MinValue,
        /// 0 and empty.
        /// </summary>
        private DateTime _data = DateTime.MinValue;
        private int _numeroCertificado = 0;
        private string _finalidades = string.Empty;
        private string _tipo = string.Empty;
        /// <summary>
        /// Taken from the equipment record of the order, not from how many compartments the
        /// decontamination lists, so the two can differ. For example, equipment declaring 5
        /// compartments with only 3 listed shows 5 here while slots 4 and 5 stay blank.
        /// </summary>
        private int _numeroCompartimentos = 0;

        /// <summary>
        /// Details of the person responsible for the decontamination, found through the record's
        /// user id. All four stay empty when no match is found.
        /// </summary>
        private string _responsavelNome = string.Empty;
        private string _responsavelCpf = string.Empty;
        private string _responsavelCrea = string.Empty;
        /// <summary>
        /// The value is copied as returned by the lookup; this class does not interpret or load the
        /// stamp itself.
        /// </summary>
        private string _responsavelCarimbo = string.Empty;

        public DateTime Data { get { return _data; } }
        public int NumeroCertificado { get { return _numeroCertificado; } }
        public string Finalidades { get { return _finalidades; } }
        public string Tipo { get { return _tipo; } }
        public int NumeroCompartimentos { get { return _numeroCompartimentos; } }

        /// <summary>
        /// Read by the report exactly as copied; the CPF is already the formatted form from the
        /// lookup.
        /// </summary>
        public string ResponsavelNome { get { return _responsavelNome; } }
        public string ResponsavelCpf { get { return _responsavelCpf; } }
        public string ResponsavelCrea { get { return _responsavelCrea; } }
        public string ResponsavelCarimbo { get { return _responsavelCarimbo; } }

        /// <summary>
        /// Slot 1 of nine fixed compartment slots. Every slot has the same ten text fields, copied
        /// as strings with no parsing or unit conversion. A slot whose compartment does not exist
        /// keeps string.Empty in every field.
        /// </summary>
        private string _comp1Volume = string.Empty;
        private string _comp1UltimoProduto = string.Empty;
        private string _comp1NONU = string.Empty;
        private string _comp1ClasseRisco = string.Empty;
        private string _comp1PressaoVapor = string.Empty;
        private string _comp1Tempo = string.Empty;
        private string _comp1MassaVapor = string.Empty;
        private string _comp1VolumeAr = string.Empty;
        private string _comp1Neutralizante = string.Empty;
        private string _comp1NumeroLacre = string.Empty;

        private string _comp2Volume = string.Empty;
        private string _comp2UltimoProduto = string.Empty;
        private string _comp2NONU = string.Empty;
        private string _comp2ClasseRisco = string.Empty;
        private string _comp2PressaoVapor = string.Empty;
        private string _comp2Tempo = string.Empty;
        private string _comp2MassaVapor = string.Empty;
        private string _comp2VolumeAr = string.Empty;
        private string _comp2Neutralizante = string.Empty;
        private string _comp2NumeroLacre = string.Empty;

        private string _comp3Volume = string.Empty;
        private string _comp3UltimoProduto = string.Empty;
        private string _comp3NONU = string.Empty;
        private string _comp3ClasseRisco = string.Empty;
        private string _comp3PressaoVapor = string.Empty;
        private string _comp3Tempo = string.Empty;
        private string _comp3MassaVapor = string.Empty;
        private string _comp3VolumeAr = string.Empty;
        private string _comp3Neutralizante = string.Empty;
        private string _comp3NumeroLacre = string.Empty;

        private string _comp4Volume = string.Empty;
        private string _comp4UltimoProduto = string.Empty;
        private string _comp4NONU = string.Empty;
        private string _comp4ClasseRisco = string.Empty;
        private string _comp4PressaoVapor = string.Empty;
        private string _comp4Tempo = string.Empty;
        private string _comp4MassaVapor = string.Empty;
        private string _comp4VolumeAr = string.Empty;
        private string _comp4Neutralizante = string.Empty;
        private string _comp4NumeroLacre = string.Empty;

        private string _comp5Volume = string.Empty;
        private string _comp5UltimoProduto = string.Empty;
        private string _comp5NONU = string.Empty;
        private string _comp5ClasseRisco = string.Empty;
        private string _comp5PressaoVapor = string.Empty;
        private string _comp5Tempo = string.Empty;
        private string _comp5MassaVapor = string.Empty;
        private string _comp5VolumeAr = string.Empty;
        private string _comp5Neutralizante = string.Empty;
        private string _comp5NumeroLacre = string.Empty;

        private string _comp6Volume = string.Empty;
        private string _comp6UltimoProduto = string.Empty;
        private string _comp6NONU = string.Empty;
        private string _comp6ClasseRisco = string.Empty;
        private string _comp6PressaoVapor = string.Empty;
        private string _comp6Tempo = string.Empty;
        private string _comp6MassaVapor = string.Empty;
        private string _comp6VolumeAr = string.Empty;
        private string _comp6Neutralizante = string.Empty;
        private string _comp6NumeroLacre = string.Empty;

        private string _comp7Volume = string.Empty;
        private string _comp7UltimoProduto = string.Empty;
        private string _comp7NONU = string.Empty;
        private string _comp7ClasseRisco = string.Empty;
        private string _comp7PressaoVapor = string.Empty;
        private string _comp7Tempo = string.Empty;
        private string _comp7MassaVapor = string.Empty;
        private string _comp7VolumeAr = string.Empty;
        private string _comp7Neutralizante = string.Empty;
        private string _comp7NumeroLacre = string.Empty;

        private string _comp8Volume = string.Empty;
        private string _comp8UltimoProduto = string.Empty;
        private string _comp8NONU = string.Empty;
        private string _comp8ClasseRisco = string.Empty;
        private string _comp8PressaoVapor = string.Empty;
        private string _comp8Tempo = string.Empty;
        private string _comp8MassaVapor = string.Empty;
        private string _comp8VolumeAr = string.Empty;
        private string _comp8Neutralizante = string.Empty;
        private string _comp8NumeroLacre = string.Empty;

        /// <summary>
        /// Slot 9 is the last slot. Compartments past the ninth in the record have no field here
        /// and never reach the report.
        /// </summary>
        private string _comp9Volume = string.Empty;
        private string _comp9UltimoProduto = string.Empty;
        private string _comp9NONU = string.Empty;
        private string _comp9ClasseRisco = string.Empty;
        private string _comp9PressaoVapor = string.Empty;
        private string _comp9Tempo = string.Empty;
        private string _comp9MassaVapor = string.Empty;
        private string _comp9VolumeAr = string.Empty;
        private string _comp9Neutralizante = string.Empty;
        private string _comp9NumeroLacre = string.Empty;

        /// <summary>
        /// Numbered getters let a fixed report layout bind each compartment cell directly. Adding a
        /// tenth slot would need a new field block, a property block and a copy block in the
        /// constructor.
        /// </summary>
        public string Comp1Volume { get { return _comp1Volume; } }
        public string Comp1UltimoProduto { get { return _comp1UltimoProduto; } }
        public string Comp1NONU { get { return _comp1NONU; } }
        public string Comp1ClasseRisco { get { return _comp1ClasseRisco; } }
        public string Comp1PressaoVapor { get { return _comp1PressaoVapor; } }
        public string Comp1Tempo { get { return _comp1Tempo; } }
        public string Comp1MassaVapor { get { return _comp1MassaVapor; } }
        public string Comp1VolumeAr { get { return _comp1VolumeAr; } }
        public string Comp1Neutralizante { get { return _comp1Neutralizante; } }
        public string Comp1NumeroLacre { get { return _comp1NumeroLacre; } }
        public string Comp2Volume { get { return _comp2Volume; } }
        public string Comp2UltimoProduto { get { return _comp2UltimoProduto; } }
        public string Comp2NONU { get { return _comp2NONU; } }
        public string Comp2ClasseRisco { get { return _comp2ClasseRisco; } }
        public string Comp2PressaoVapor { get { return _comp2PressaoVapor; } }
        public string Comp2Tempo { get { return _comp2Tempo; } }
        public string Comp2MassaVapor { get { return _comp2MassaVapor; } }
        public string Comp2VolumeAr { get { return _comp2VolumeAr; } }
        public string Comp2Neutralizante { get { return _comp2Neutralizante; } }
        public string Comp2NumeroLacre { get { return _comp2NumeroLacre; } }
        public string Comp3Volume { get { return _comp3Volume; } }
        public string Comp3UltimoProduto { get { return _comp3UltimoProduto; } }
        public string Comp3NONU { get { return _comp3NONU; } }
        public string Comp3ClasseRisco { get { return _comp3ClasseRisco; } }
        public string Comp3PressaoVapor { get { return _comp3PressaoVapor; } }
        public string Comp3Tempo { get { return _comp3Tempo; } }
        public string Comp3MassaVapor { get { return _comp3MassaVapor; } }
        public string Comp3VolumeAr { get { return _comp3VolumeAr; } }
        public string Comp3Neutralizante { get { return _comp3Neutralizante; } }
        public string Comp3NumeroLacre { get { return _comp3NumeroLacre; } }
        public string Comp4Volume { get { return _comp4Volume; } }
        public string Comp4UltimoProduto { get { return _comp4UltimoProduto; } }
        public string Comp4NONU { get { return _comp4NONU; } }
        public string Comp4ClasseRisco { get { return _comp4ClasseRisco; } }
        public string Comp4PressaoVapor { get { return _comp4PressaoVapor; } }
        public string Comp4Tempo { get { return _comp4Tempo; } }
        public string Comp4MassaVapor { get { return _comp4MassaVapor; } }
        public string Comp4VolumeAr { get { return _comp4VolumeAr; } }
        public string Comp4Neutralizante { get { return _comp4Neutralizante; } }
        public string Comp4NumeroLacre { get { return _comp4NumeroLacre; } }
        public string Comp5Volume { get { return _comp5Volume; } }
        public string Comp5UltimoProduto { get { return _comp5UltimoProduto; } }
        public string Comp5NONU { get { return _comp5NONU; } }
        public string Comp5ClasseRisco { get { return _comp5ClasseRisco; } }
        public string Comp5PressaoVapor { get { return _comp5PressaoVapor; } }
        public string Comp5Tempo { get { return _comp5Tempo; } }
        public string Comp5MassaVapor { get { return _comp5MassaVapor; } }
        public string Comp5VolumeAr { get { return _comp5VolumeAr; } }
        public string Comp5Neutralizante { get { return _comp5Neutralizante; } }
        public string Comp5NumeroLacre { get { return _comp5NumeroLacre; } }
        public string Comp6Volume { get { return _comp6Volume; } }
        public string Comp6UltimoProduto { get { return _comp6UltimoProduto; } }
        public string Comp6NONU { get { return _comp6NONU; } }
        public string Comp6ClasseRisco { get { return _comp6ClasseRisco; } }
        public string Comp6PressaoVapor { get { return _comp6PressaoVapor; } }
        public string Comp6Tempo { get { return _comp6Tempo; } }
        public string Comp6MassaVapor { get { return _comp6MassaVapor; } }
        public string Comp6VolumeAr { get { return _comp6VolumeAr; } }
        public string Comp6Neutralizante { get { return _comp6Neutralizante; } }
        public string Comp6NumeroLacre { get { return _comp6NumeroLacre; } }
        public string Comp7Volume { get { return _comp7Volume; } }
        public string Comp7UltimoProduto { get { return _comp7UltimoProduto; } }
        public string Comp7NONU { get { return _comp7NONU; } }
        public string Comp7ClasseRisco { get { return _comp7ClasseRisco; } }
        public string Comp7PressaoVapor { get { return _comp7PressaoVapor; } }
        public string Comp7Tempo { get { return _comp7Tempo; } }
        public string Comp7MassaVapor { get { return _comp7MassaVapor; } }
        public string Comp7VolumeAr { get { return _comp7VolumeAr; } }
        public string Comp7Neutralizante { get { return _comp7Neutralizante; } }
        public string Comp7NumeroLacre { get { return _comp7NumeroLacre; } }
        public string Comp8Volume { get { return _comp8Volume; } }
        public string Comp8UltimoProduto { get { return _comp8UltimoProduto; } }
        public string Comp8NONU { get { return _comp8NONU; } }
        public string Comp8ClasseRisco { get { return _comp8ClasseRisco; } }
        public string Comp8PressaoVapor { get { return _comp8PressaoVapor; } }
        public string Comp8Tempo { get { return _comp8Tempo; } }
        public string Comp8MassaVapor { get { return _comp8MassaVapor; } }
        public string Comp8VolumeAr { get { return _comp8VolumeAr; } }
        public string Comp8Neutralizante { get { return _comp8Neutralizante; } }
        public string Comp8NumeroLacre { get { return _comp8NumeroLacre; } }
        public string Comp9Volume { get { return _comp9Volume; } }
        public string Comp9UltimoProduto { get { return _comp9UltimoProduto; } }
        public string Comp9NONU { get { return _comp9NONU; } }
        public string Comp9ClasseRisco { get { return _comp9ClasseRisco; } }
        public string Comp9PressaoVapor { get { return _comp9PressaoVapor; } }
        public string Comp9Tempo { get { return _comp9Tempo; } }
        public string Comp9MassaVapor { get { return _comp9MassaVapor; } }
        public string Comp9VolumeAr { get { return _comp9VolumeAr; } }
        public string Comp9Neutralizante { get { return _comp9Neutralizante; } }
        public string Comp9NumeroLacre { get { return _comp9NumeroLacre; } }

        /// <summary>
        /// Loads everything from the given service order id. Lookups run in a fixed order, and each
        /// nested block depends on the one before it. Most of the lookups shown report "not found"
        /// through empty lists or out parameters, not through exceptions, and each step checks for
        /// that before reading. Exceptions thrown by the data layer are not caught here.
        /// </summary>
        public DescontaminacaoRel(Guid osId)
        {
            // Gives the photo property a value before any lookup runs, so it is assigned even when
            // the order has no inspection.
            _fotosDescontaminacao = FotoViewListInfo.Get(string.Format("Id = '{0}'", Guid.Empty));

            EmpresaDadosAdicionais dados;
            // The company comes from the current logged-in principal, not from the service order.
            // The same order can therefore show different instrument data depending on who
            // generates the report.
            var resultado = EmpresaDadosAdicionais.TryGet(SivppPrincipal.UserIdentity.PrincipalEmpresaId, out dados);
            
            // Only a successful result is trusted; on failure the out value is not read and the
            // instrument fields keep their defaults.
            if (resultado.Sucesso)
            {
                _empresaCaldeira = dados.Caldeira;
                _empresaDetectorGases = dados.DetectorGases;
                _empresaDetectorGasesCalibracao = dados.DetectorGasesUltimaCalibracao;
                _empresaExplosimetro = dados.Explosimetro;
                _empresaExplosimetroCalibracao = dados.ExplosimetroUltimaCalibracao;
                _empresaOximetro = dados.Oximetro;
                _empresaOximetroCalibracao = dados.OximetroUltimaCalibracao;
            }

            // Only the order's items of the decontamination service type are fetched, so items of
            // other service types on the same order are ignored.
            OrdemServicoItemViewListInfo osItens = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osId, TipoServicoGarrariaEnum.Descontaminacao);
            
            // When the order has several decontamination items, only the first one returned drives
            // the certificate. With none, every later field keeps its default.
            if (osItens.Count > 0)
            {
                InspecoesViewListInfo inspecao;
                // The return value of the call is ignored. The code depends instead on the out
                // parameter being null or empty when no valid inspection exists, which the next
                // check handles.
                InspecoesViewListInfo.TryObterUltimaInspecaoValida(osItens[0].Id, osItens[0].TipoServico, out inspecao);
                if(inspecao != null && inspecao.Count > 0)
                {
                    // Photos are replaced by the ones linked to the first inspection row, even if
                    // later steps find no decontamination record.
                    _fotosDescontaminacao = FotoViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}'", inspecao[0].Id));

                    DescontaminacaoViewListInfo descontaminacoes;
                    // As with the inspection, success is judged from the out list, not from the
                    // call's result, and only its first entry is used.
                    DescontaminacaoViewListInfo.TryGetByInspecaoId(inspecao[0].Id, out descontaminacoes);
                    if (descontaminacoes != null && descontaminacoes.Count > 0)
                    {
                        Descontaminacao descontaminacao;
                        // Loads the full record by id, because the list row does not hold the
                        // compartment list or finalities. HasData guards against an object that
                        // exists but was not filled.
                        Descontaminacao.TryGet(descontaminacoes[0].Id, out descontaminacao);
                        if (descontaminacao != null && descontaminacao.HasData)
                        {
                            _data = descontaminacao.DataDescontaminacao;
                            _numeroCertificado = descontaminacao.NumeroDescontaminacao;
                            // The finalities list turns itself into the single string the report
                            // prints. How entries are joined is decided by that list type.
                            _finalidades = descontaminacao.ListaFinalidades.ObterFinalidades();

                            // Equipment is found again from the service order id, not from the
                            // decontamination. If the lookup returns no rows, the compartment
                            // count stays 0 while the compartment slots below can still be filled.
                            EquipamentoViewListInfo equipamento = EquipamentoViewListInfo.GetByOrdemServicoId(osId);
                            if (equipamento.Count > 0)
                            {
                                _numeroCompartimentos = equipamento[0].QuantidadeCompartimentos;
                            }

                            // Only the description text of the type is kept. An unknown type id
                            // leaves Tipo empty without stopping the rest of the copy.
                            TipoDescontaminacaoViewListInfo tipo = TipoDescontaminacaoViewListInfo.GetById(descontaminacao.TipoDescontaminacaoId);
                            if (tipo.Count > 0)
                            {
                                _tipo = tipo[0].Descricao;
                            }

                            // The responsible person is looked up by the user id stored on the
                            // record, so it is whoever is linked to that record, not the current
                            // user.
                            ResponsavelInspecaoViewListInfo resp = ResponsavelInspecaoViewListInfo.GetById(descontaminacao.UsuarioId);
                            if (resp.Count > 0)
                            {
                                _responsavelNome = resp[0].Nome;
                                _responsavelCpf = resp[0].CPFFormatado;
                                _responsavelCrea = resp[0].Crea;
                                _responsavelCarimbo = resp[0].Carimbo;
                            }

                            // Each slot test is a separate if, not an else-if chain, so every
                            // count test runs and each slot N is filled exactly when the list
                            // holds at least N items. For example, a Count of 3 fills slots 1 to 3
                            // from indexes 0 to 2, and slots 4 to 9 keep empty strings. Index N
                            // minus 1 is always in range because of the test before it.
                            if (descontaminacao.ListaCompartimentos.Count >= 1)
                            {
                                _comp1Volume = descontaminacao.ListaCompartimentos[0].Volume;
                                _comp1UltimoProduto = descontaminacao.ListaCompartimentos[0].UltimoProduto;
                                _comp1NONU = descontaminacao.ListaCompartimentos[0].NumeroONU;
                                _comp1ClasseRisco = descontaminacao.ListaCompartimentos[0].ClasseRisco;
                                _comp1PressaoVapor = descontaminacao.ListaCompartimentos[0].PressaoVapor;
                                _comp1Tempo = descontaminacao.ListaCompartimentos[0].Tempo;
                                _comp1MassaVapor = descontaminacao.ListaCompartimentos[0].MassaVapor;
                                _comp1VolumeAr = descontaminacao.ListaCompartimentos[0].VolumeAr;
                                _comp1Neutralizante = descontaminacao.ListaCompartimentos[0].Neutralizante;
                                _comp1NumeroLacre = descontaminacao.ListaCompartimentos[0].NumeroLacre;
                            }
                            // Slot 2 reads index 1; it is skipped when the record has a single
                            // compartment.
                            if (descontaminacao.ListaCompartimentos.Count >= 2)
                            {
                                _comp2Volume = descontaminacao.ListaCompartimentos[1].Volume;
                                _comp2UltimoProduto = descontaminacao.ListaCompartimentos[1].UltimoProduto;
                                _comp2NONU = descontaminacao.ListaCompartimentos[1].NumeroONU;
                                _comp2ClasseRisco = descontaminacao.ListaCompartimentos[1].ClasseRisco;
                                _comp2PressaoVapor = descontaminacao.ListaCompartimentos[1].PressaoVapor;
                                _comp2Tempo = descontaminacao.ListaCompartimentos[1].Tempo;
                                _comp2MassaVapor = descontaminacao.ListaCompartimentos[1].MassaVapor;
                                _comp2VolumeAr = descontaminacao.ListaCompartimentos[1].VolumeAr;
                                _comp2Neutralizante = descontaminacao.ListaCompartimentos[1].Neutralizante;
                                _comp2NumeroLacre = descontaminacao.ListaCompartimentos[1].NumeroLacre;
                            }
                            if (descontaminacao.ListaCompartimentos.Count >= 3)
                            {
                                _comp3Volume = descontaminacao.ListaCompartimentos[2].Volume;
                                _comp3UltimoProduto = descontaminacao.ListaCompartimentos[2].UltimoProduto;
                                _comp3NONU = descontaminacao.ListaCompartimentos[2].NumeroONU;
                                _comp3ClasseRisco = descontaminacao.ListaCompartimentos[2].ClasseRisco;
                                _comp3PressaoVapor = descontaminacao.ListaCompartimentos[2].PressaoVapor;
                                _comp3Tempo = descontaminacao.ListaCompartimentos[2].Tempo;
                                _comp3MassaVapor = descontaminacao.ListaCompartimentos[2].MassaVapor;
                                _comp3VolumeAr = descontaminacao.ListaCompartimentos[2].VolumeAr;
                                _comp3Neutralizante = descontaminacao.ListaCompartimentos[2].Neutralizante;
                                _comp3NumeroLacre = descontaminacao.ListaCompartimentos[2].NumeroLacre;
                            }
                            if (descontaminacao.ListaCompartimentos.Count >= 4)
                            {
                                _comp4Volume = descontaminacao.ListaCompartimentos[3].Volume;
                                _comp4UltimoProduto = descontaminacao.ListaCompartimentos[3].UltimoProduto;
                                _comp4NONU = descontaminacao.ListaCompartimentos[3].NumeroONU;
                                _comp4ClasseRisco = descontaminacao.ListaCompartimentos[3].ClasseRisco;
                                _comp4PressaoVapor = descontaminacao.ListaCompartimentos[3].PressaoVapor;
                                _comp4Tempo = descontaminacao.ListaCompartimentos[3].Tempo;
                                _comp4MassaVapor = descontaminacao.ListaCompartimentos[3].MassaVapor;
                                _comp4VolumeAr = descontaminacao.ListaCompartimentos[3].VolumeAr;
                                _comp4Neutralizante = descontaminacao.ListaCompartimentos[3].Neutralizante;
                                _comp4NumeroLacre = descontaminacao.ListaCompartimentos[3].NumeroLacre;
                            }
                            // Same pattern for slot 5 at index 4. If the record's compartment
                            // order changes, values move to other slots in the report, because
                            // slots follow list position and not any compartment number.
                            if (descontaminacao.ListaCompartimentos.Count >= 5)
                            {
                                _comp5Volume = descontaminacao.ListaCompartimentos[4].Volume;
                                _comp5UltimoProduto = descontaminacao.ListaCompartimentos[4].UltimoProduto;
                                _comp5NONU = descontaminacao.ListaCompartimentos[4].NumeroONU;
                                _comp5ClasseRisco = descontaminacao.ListaCompartimentos[4].ClasseRisco;
                                _comp5PressaoVapor = descontaminacao.ListaCompartimentos[4].PressaoVapor;
                                _comp5Tempo = descontaminacao.ListaCompartimentos[4].Tempo;
                                _comp5MassaVapor = descontaminacao.ListaCompartimentos[4].MassaVapor;
                                _comp5VolumeAr = descontaminacao.ListaCompartimentos[4].VolumeAr;
                                _comp5Neutralizante = descontaminacao.ListaCompartimentos[4].Neutralizante;
                                _comp5NumeroLacre = descontaminacao.ListaCompartimentos[4].NumeroLacre;
                            }
                            if (descontaminacao.ListaCompartimentos.Count >= 6)
                            {
                                _comp6Volume = descontaminacao.ListaCompartimentos[5].Volume;
                                _comp6UltimoProduto = descontaminacao.ListaCompartimentos[5].UltimoProduto;
                                _comp6NONU = descontaminacao.ListaCompartimentos[5].NumeroONU;
                                _comp6ClasseRisco = descontaminacao.ListaCompartimentos[5].ClasseRisco;
                                _comp6PressaoVapor = descontaminacao.ListaCompartimentos[5].PressaoVapor;
                                _comp6Tempo = descontaminacao.ListaCompartimentos[5].Tempo;
                                _comp6MassaVapor = descontaminacao.ListaCompartimentos[5].MassaVapor;
                                _comp6VolumeAr = descontaminacao.ListaCompartimentos[5].VolumeAr;
                                _comp6Neutralizante = descontaminacao.ListaCompartimentos[5].Neutralizante;
                                _comp6NumeroLacre = descontaminacao.ListaCompartimentos[5].NumeroLacre;
                            }
                            if (descontaminacao.ListaCompartimentos.Count >= 7)
                            {
                                _comp7Volume = descontaminacao.ListaCompartimentos[6].Volume;
                                _comp7UltimoProduto = descontaminacao.ListaCompartimentos[6].UltimoProduto;
                                _comp7NONU = descontaminacao.ListaCompartimentos[6].NumeroONU;
                                _comp7ClasseRisco = descontaminacao.ListaCompartimentos[6].ClasseRisco;
                                _comp7PressaoVapor = descontaminacao.ListaCompartimentos[6].PressaoVapor;
                                _comp7Tempo = descontaminacao.ListaCompartimentos[6].Tempo;
                                _comp7MassaVapor = descontaminacao.ListaCompartimentos[6].MassaVapor;
                                _comp7VolumeAr = descontaminacao.ListaCompartimentos[6].VolumeAr;
                                _comp7Neutralizante = descontaminacao.ListaCompartimentos[6].Neutralizante;
                                _comp7NumeroLacre = descontaminacao.ListaCompartimentos[6].NumeroLacre;
                            }
                            if (descontaminacao.ListaCompartimentos.Count >= 8)
                            {
                                _comp8Volume = descontaminacao.ListaCompartimentos[7].Volume;
                                _comp8UltimoProduto = descontaminacao.ListaCompartimentos[7].UltimoProduto;
                                _comp8NONU = descontaminacao.ListaCompartimentos[7].NumeroONU;
                                _comp8ClasseRisco = descontaminacao.ListaCompartimentos[7].ClasseRisco;
                                _comp8PressaoVapor = descontaminacao.ListaCompartimentos[7].PressaoVapor;
                                _comp8Tempo = descontaminacao.ListaCompartimentos[7].Tempo;
                                _comp8MassaVapor = descontaminacao.ListaCompartimentos[7].MassaVapor;
                                _comp8VolumeAr = descontaminacao.ListaCompartimentos[7].VolumeAr;
                                _comp8Neutralizante = descontaminacao.ListaCompartimentos[7].Neutralizante;
                                _comp8NumeroLacre = descontaminacao.ListaCompartimentos[7].NumeroLacre;
                            }
                            // The last copy block; with, say, 12 compartments, indexes 9 to 11 are
                            // read by nothing in this class.
                            if (descontaminacao.ListaCompartimentos.Count >= 9)
                            {
                                _comp9Volume = descontaminacao.ListaCompartimentos[8].Volume;
                                _comp9UltimoProduto = descontaminacao.ListaCompartimentos[8].UltimoProduto;
                                _comp9NONU = descontaminacao.ListaCompartimentos[8].NumeroONU;
                                _comp9ClasseRisco = descontaminacao.ListaCompartimentos[8].ClasseRisco;
                                _comp9PressaoVapor = descontaminacao.ListaCompartimentos[8].PressaoVapor;
                                _comp9Tempo = descontaminacao.ListaCompartimentos[8].Tempo;
                                _comp9MassaVapor = descontaminacao.ListaCompartimentos[8].MassaVapor;
                                _comp9VolumeAr = descontaminacao.ListaCompartimentos[8].VolumeAr;
                                _comp9Neutralizante = descontaminacao.ListaCompartimentos[8].Neutralizante;
                                _comp9NumeroLacre = descontaminacao.ListaCompartimentos[8].NumeroLacre;
                            }
                        }
                    }
                }
            }
        }
    }
}
