/*
 * Builds the in-memory table of permission entries for one user, grouped under six numbered
 * headings, and marks each action active or inactive from that user's stored permissions. The
 * constructor runs three steps in a fixed order: it fills the list with hard-coded ModuloPermissao
 * entries, locks every action against change when the user being edited is the one logged in, and
 * then sets each action's Ativo flag by matching its Nome against the stored permission records.
 * MarcarTodos and DesmarcarTodos later flip Ativo in bulk, but only on actions whose
 * PermiteAlterar flag is still true, so the lock from the second step also blocks them.
 */
using System;
using System.Collections.Generic;

namespace SIVPP.Library.Usuario.Permissoes
{
    /// <summary>
    /// Being a List&lt;ModuloPermissao&gt;, the entries keep the order in which
    /// IncluirPermissoesDoSistema adds them, so the numbered groups and their entries come out in
    /// the order written below.
    /// </summary>
    public class ModuloPermissaoList : List<ModuloPermissao>
    {
        /// <summary>
        /// Stored permission records for the user, supplied by the caller; only
        /// AplicarPermissoesUsuarioSelecionado reads it, and it is not reassigned after the
        /// constructor.
        /// </summary>
        UsuarioPermissaoList _usuarioPermissaoList;

        /// <summary>
        /// usuarioId is used only to check whether the user being edited is the logged-in user; the
        /// stored permissions are taken from usuarioPermissaoList, not looked up by this id.
        /// </summary>
        public ModuloPermissaoList(UsuarioPermissaoList usuarioPermissaoList, Guid usuarioId)
        {
            // Must be set before the third step, which loops over this field; if the caller passes
            // null, that foreach throws a NullReferenceException once the first action is reached.
            _usuarioPermissaoList = usuarioPermissaoList;
            // Runs first because both following steps loop over this list; called on an empty list
            // they would change nothing and every entry would be missing.
            IncluirPermissoesDoSistema();
            // Changes only PermiteAlterar and returns at once for any other user, so it can run
            // before or after the matching step without touching Ativo.
            AplicarLimitacaoPermissoes(usuarioId);
            // Overwrites Ativo on every action, so whatever ModuloPermissao set as a default never
            // survives construction.
            AplicarPermissoesUsuarioSelecionado();
        }

        #region Métodos Privados
        /// <summary>
        /// Adds every entry by calling base.Add directly; each block creates a new ModuloPermissao
        /// with the current group text, sets its Modulo label and five permission names (view, add,
        /// edit, delete, execute), then appends it. An empty string is given for any of the five
        /// this entry has no name for. The permission-name strings must be spelled exactly as
        /// stored elsewhere, because the matching step compares action names for equality and a
        /// single changed letter leaves that action always inactive.
        /// </summary>
        private void IncluirPermissoesDoSistema()
        {

            #region Módulo: 1 - Arquivo

            // The group text is a local reused for every entry until the next region reassigns it,
            // so all entries in one region share identical group text, for example both entries
            // here get "1 - Arquivo".
            string strModuloPrincipal = "1 - Arquivo";
            // The same variable is reassigned to a fresh object for each entry; reusing the old
            // object instead would add one instance several times and later edits would overwrite
            // earlier ones.
            ModuloPermissao item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Ordem de Serviço";
            item.VisualizarPermissaoNome = "OrdemServicoViewGroup";
            item.IncluirPermissaoNome = "OrdemServicoAddGroup";
            item.EditarPermissaoNome = "OrdemServicoEditGroup";
            // No delete name here while view, add, edit and execute are set, so this entry offers
            // four of the five kinds of permission names.
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "OrdemServicoExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            // Only an edit name is given for this entry; the other four are empty, so it carries a
            // single permission name.
            item.Modulo = "Alterar Valor Serviços Após Concluir OS";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "AlterarValorServicoEditGroup";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            #endregion

            #region Módulo: 2 - Parâmetros Operacionais

            // Second group; it holds four entries, from "Parâmetros Operacionais" through the file
            // configuration entry.
            strModuloPrincipal = "2 - Parâmetros Operacionais";
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Parâmetros Operacionais";
            item.VisualizarPermissaoNome = "ParametroOperacionalViewGroup";
            item.IncluirPermissaoNome = "ParametroOperacionalAddGroup";
            item.EditarPermissaoNome = "ParametroOperacionalEditGroup";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            // The "Modelo de Nota Fiscal" names use a Child infix and, unlike the first entry of
            // this group, include a delete name as well.
            item.Modulo = "Modelo de Nota Fiscal";
            item.VisualizarPermissaoNome = "NotaFiscalModeloChildViewGroup";
            item.IncluirPermissaoNome = "NotaFiscalModeloChildAddGroup";
            item.EditarPermissaoNome = "NotaFiscalModeloChildEditGroup";
            item.ExcluirPermissaoNome = "NotaFiscalModeloChildDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Tributos da Nota Fiscal";
            item.VisualizarPermissaoNome = "NotaFiscalParametrosViewGroup";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "NotaFiscalParametrosEditGroup";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            // This entry sets only a view name, leaving add, edit, delete and execute empty.
            item.Modulo = "Configuração de Arquivo Notal Fiscal";
            item.VisualizarPermissaoNome = "ConfigurarArquivoNotaFiscalParametrosViewGroup";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            #endregion

            #region Módulo: 3 - Relatórios

            // Third group; its sixteen entries are mostly reports that carry only an execute name.
            strModuloPrincipal = "3 - Relatórios";
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de OS Emitidas";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            // Reports here set the execute slot alone; the view, add, edit and delete names are
            // all left empty.
            item.ExecutarPermissaoNome = "RelatorioOSEmitidasExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Inspeções Realizadas";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioInspecaoExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Inspeção à Vencer";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioInspecaoVencerExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Recebimentos";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioRecebimentoExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Ordens de Serviço por Indicação";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioOSIndicacaoExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Notas Fiscais Emitidas";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioNotasFiscaisEmitidasExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Notas Fiscais Eletrônicas";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioNotasFiscaisEletronicaExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Serviços Realizados";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioServicosRealizadosExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Notas Fiscais Emitidas - Exportar para AlterData";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioAlterDataExecutar";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatórios de Notas Fiscais Emitidas - Exporta para FatuMatic";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RelatorioFatuMaticExecutar";
            base.Add(item);

            // Unlike most entries in this group, "Alertas" has both a view name and an execute
            // name, and they follow a Get/Execute pattern rather than ViewGroup.
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Alertas";
            item.VisualizarPermissaoNome = "AlertaGet";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "AlertasExecute";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            // "Eventos" sets a view name only, so it has no execute name even though it sits among
            // the reports.
            item.Modulo = "Eventos";
            item.VisualizarPermissaoNome = "EventoGet";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            // The four video-record reports put names ending in ViewListInfoGet into the execute
            // slot, not the view slot; moving them would change which action carries the name.
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatório de Registros de Cópia de Vídeo";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RegistroCopiaArquivosDeVideoViewListInfoGet";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatório de Registros de Exclusão de Vídeo";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "RegistroExclusaoArquivosDeVideoViewListInfoGet";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatório De Arquivos De Vídeos Copiados";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "CopiaArquivosDeVideoHistoricoViewListInfoGet";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Relatório De Arquivos De Vídeos Excluídos";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "ExclusaoArquivosDeVideoHistoricoViewListInfoGet";
            base.Add(item);


            #endregion

            #region Módulo: 4 - Administrativo

            // Fourth group, the largest: thirty-nine entries, from "Aplicador de Revestimento"
            // through "Tipo da Descontaminação".
            strModuloPrincipal = "4 - Administrativo";
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Aplicador de Revestimento";
            item.VisualizarPermissaoNome = "AplicadorRevestimentoViewGroup";
            item.IncluirPermissaoNome = "AplicadorRevestimentoAddGroup";
            item.EditarPermissaoNome = "AplicadorRevestimentoEditGroup";
            item.ExcluirPermissaoNome = "AplicadorRevestimentoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Cargo";
            item.VisualizarPermissaoNome = "CargoViewGroup";
            item.IncluirPermissaoNome = "CargoAddGroup";
            item.EditarPermissaoNome = "CargoEditGroup";
            item.ExcluirPermissaoNome = "CargoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "CheckList";
            item.VisualizarPermissaoNome = "CheckListViewGroup";
            item.IncluirPermissaoNome = "CheckListAddGroup";
            item.EditarPermissaoNome = "CheckListEditGroup";
            item.ExcluirPermissaoNome = "CheckListDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            // The label "Contratante" and its Contato names differ, so neither the label nor the
            // permission names can be derived from the other; the same holds for "Câmeras" with
            // its Area names further down.
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Contratante";
            item.VisualizarPermissaoNome = "ContatoGet";
            item.IncluirPermissaoNome = "ContatoAdd";
            item.EditarPermissaoNome = "ContatoUpdate";
            item.ExcluirPermissaoNome = "ContatoDelete";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            // The numbering-control entries (CIPP, CIV, equipment, seal) are the ones in this
            // group that set all five names, including execute.
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Controle do Número de CIPP";
            item.VisualizarPermissaoNome = "ControleCIPPViewGroup";
            item.IncluirPermissaoNome = "ControleCIPPAddGroup";
            item.EditarPermissaoNome = "ControleCIPPEditGroup";
            item.ExcluirPermissaoNome = "ControleCIPPDeleteGroup";
            item.ExecutarPermissaoNome = "ControleCIPPExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Controle do Número de CIV";
            item.VisualizarPermissaoNome = "ControleCIVViewGroup";
            item.IncluirPermissaoNome = "ControleCIVAddGroup";
            item.EditarPermissaoNome = "ControleCIVEditGroup";
            item.ExcluirPermissaoNome = "ControleCIVDeleteGroup";
            item.ExecutarPermissaoNome = "ControleCIVExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Controle do Número do Equipamento";
            item.VisualizarPermissaoNome = "ControleNumeroEquipamentoViewGroup";
            item.IncluirPermissaoNome = "ControleNumeroEquipamentoAddGroup";
            item.EditarPermissaoNome = "ControleNumeroEquipamentoEditGroup";
            item.ExcluirPermissaoNome = "ControleNumeroEquipamentoDeleteGroup";
            item.ExecutarPermissaoNome = "ControleNumeroEquipamentoExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Controle do Número de Lacre";
            item.VisualizarPermissaoNome = "ControleLacreViewGroup";
            item.IncluirPermissaoNome = "ControleLacreAddGroup";
            item.EditarPermissaoNome = "ControleLacreEditGroup";
            item.ExcluirPermissaoNome = "ControleLacreDeleteGroup";
            item.ExecutarPermissaoNome = "ControleLacreExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Descontaminador";
            item.VisualizarPermissaoNome = "DescontaminadorViewGroup";
            item.IncluirPermissaoNome = "DescontaminadorAddGroup";
            item.EditarPermissaoNome = "DescontaminadorEditGroup";
            item.ExcluirPermissaoNome = "DescontaminadorDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Documento de Inspeção";
            item.VisualizarPermissaoNome = "DocumentoInspecaoViewGroup";
            item.IncluirPermissaoNome = "DocumentoInspecaoAddGroup";
            item.EditarPermissaoNome = "DocumentoInspecaoEditGroup";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Espécies/Tipos de Veículo";
            item.VisualizarPermissaoNome = "EspecieTipoVeiculoViewGroup";
            item.IncluirPermissaoNome = "EspecieTipoVeiculoAddGroup";
            item.EditarPermissaoNome = "EspecieTipoVeiculoEditGroup";
            item.ExcluirPermissaoNome = "EspecieTipoVeiculoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Fabricante";
            item.VisualizarPermissaoNome = "FabricanteViewGroup";
            item.IncluirPermissaoNome = "FabricanteAddGroup";
            item.EditarPermissaoNome = "FabricanteEditGroup";
            item.ExcluirPermissaoNome = "FabricanteDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Faturamento Contratante";
            item.VisualizarPermissaoNome = "ContatoServicosViewGroup";
            item.IncluirPermissaoNome = "ContatoServicosAddGroup";
            item.EditarPermissaoNome = "ContatoServicosEditGroup";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Filmes Fotográficos";
            item.VisualizarPermissaoNome = "ControleFilmeViewGroup";
            item.IncluirPermissaoNome = "ControleFilmeAddGroup";
            item.EditarPermissaoNome = "ControleFilmeEditGroup";
            item.ExcluirPermissaoNome = "ControleFilmeDeleteGroup";
            item.ExecutarPermissaoNome = "ControleFilmeExecuteGroup";
            base.Add(item);

            // "Forma de Pagamento" uses the Financeiro_ prefix with Get/Add/Update/Delete suffixes
            // instead of the ViewGroup style used by most other entries.
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Forma de Pagamento";
            item.VisualizarPermissaoNome = "Financeiro_TipoDocumentosGet";
            item.IncluirPermissaoNome = "Financeiro_TipoDocumentosAdd";
            item.EditarPermissaoNome = "Financeiro_TipoDocumentosUpdate";
            item.ExcluirPermissaoNome = "Financeiro_TipoDocumentosDelete";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Função";
            item.VisualizarPermissaoNome = "FuncaoViewGroup";
            item.IncluirPermissaoNome = "FuncaoAddGroup";
            item.EditarPermissaoNome = "FuncaoEditGroup";
            item.ExcluirPermissaoNome = "FuncaoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Gerenciar Relatórios";
            item.VisualizarPermissaoNome = "RelatorioViewGroup";
            item.IncluirPermissaoNome = "RelatorioAddGroup";
            item.EditarPermissaoNome = "RelatorioEditGroup";
            item.ExcluirPermissaoNome = "RelatorioDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Grupo Produtos";
            item.VisualizarPermissaoNome = "GrupoProdutoViewGroup";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Histórico de Registros";
            // The view name is kept exactly as written here because matching against stored
            // records is by equal names.
            item.VisualizarPermissaoNome = "HistoriocoViewGroup";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Indicação";
            item.VisualizarPermissaoNome = "IndicacaoViewGroup";
            item.IncluirPermissaoNome = "IndicacaoAddGroup";
            item.EditarPermissaoNome = "IndicacaoEditGroup";
            item.ExcluirPermissaoNome = "IndicacaoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Marca/Modelo";
            item.VisualizarPermissaoNome = "MarcaModeloViewGroup";
            item.IncluirPermissaoNome = "MarcaModeloAddGroup";
            item.EditarPermissaoNome = "MarcaModeloEditGroup";
            item.ExcluirPermissaoNome = "MarcaModeloDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Não Conformidade";
            item.VisualizarPermissaoNome = "NaoConformidadeViewGroup";
            item.IncluirPermissaoNome = "NaoConformidadeAddGroup";
            item.EditarPermissaoNome = "NaoConformidadeEditGroup";
            item.ExcluirPermissaoNome = "NaoConformidadeDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Nota Fiscal";
            item.VisualizarPermissaoNome = "NotaFiscalGet";
            item.IncluirPermissaoNome = "NotaFiscalAdd";
            item.EditarPermissaoNome = "NotaFiscalUpdate";
            item.ExcluirPermissaoNome = "NotaFiscalDelete";
            item.ExecutarPermissaoNome = "NotaFiscalExecute";
            base.Add(item);

            // This entry sets only a view name; add, edit, delete and execute are left empty.
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Permissão do Usuário";
            item.VisualizarPermissaoNome = "UsuarioPermissaoViewGroup";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Recebimento";
            item.VisualizarPermissaoNome = "Financeiro_RecebimentoGet";
            item.IncluirPermissaoNome = "Financeiro_RecebimentoAdd";
            item.EditarPermissaoNome = "Financeiro_RecebimentoUpdate";
            item.ExcluirPermissaoNome = "Financeiro_RecebimentoDelete";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Responsável pela Inspeção";
            item.VisualizarPermissaoNome = "ResponsavelInspecaoViewGroup";
            item.IncluirPermissaoNome = "ResponsavelInspecaoAddGroup";
            item.EditarPermissaoNome = "ResponsavelInspecaoEditGroup";
            item.ExcluirPermissaoNome = "ResponsavelInspecaoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Serviço";
            item.VisualizarPermissaoNome = "ServicoViewGroup";
            item.IncluirPermissaoNome = "ServicoAddGroup";
            item.EditarPermissaoNome = "ServicoEditGroup";
            item.ExcluirPermissaoNome = "ServicoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Tipo de Indicação";
            item.VisualizarPermissaoNome = "TipoIndicacaoViewGroup";
            item.IncluirPermissaoNome = "TipoIndicacaoAddGroup";
            item.EditarPermissaoNome = "TipoIndicacaoEditGroup";
            item.ExcluirPermissaoNome = "TipoIndicacaoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Tipo de Telefone";
            item.VisualizarPermissaoNome = "Financeiro_TipoTelefoneViewGroup";
            item.IncluirPermissaoNome = "Financeiro_TipoTelefoneAddGroup";
            item.EditarPermissaoNome = "Financeiro_TipoTelefoneEditGroup";
            item.ExcluirPermissaoNome = "Financeiro_TipoTelefoneDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Tipo de Equipamento";
            item.VisualizarPermissaoNome = "TipoEquipamentoViewGroup";
            item.IncluirPermissaoNome = "TipoEquipamentoAddGroup";
            item.EditarPermissaoNome = "TipoEquipamentoEditGroup";
            item.ExcluirPermissaoNome = "TipoEquipamentoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Usuários";
            item.VisualizarPermissaoNome = "UsuarioViewGroup";
            item.IncluirPermissaoNome = "UsuarioAddGroup";
            item.EditarPermissaoNome = "UsuarioEditGroup";
            item.ExcluirPermissaoNome = "UsuarioDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Veículos";
            item.VisualizarPermissaoNome = "VeiculoViewGroup";
            item.IncluirPermissaoNome = "VeiculoAddGroup";
            item.EditarPermissaoNome = "VeiculoEditGroup";
            item.ExcluirPermissaoNome = "VeiculoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Equipamentos";
            item.VisualizarPermissaoNome = "EquipamentoViewGroup";
            item.IncluirPermissaoNome = "EquipamentoAddGroup";
            item.EditarPermissaoNome = "EquipamentoEditGroup";
            item.ExcluirPermissaoNome = "EquipamentoDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            // The two validity-change entries, and "Alterar Vencimento" below, are execute-only,
            // with the other four names empty.
            item.Modulo = "Alterar validade da inspeção - CIPP";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "CIPPMudarValidadeExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Alterar validade da inspeção - CIV";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "CIVMudarValidadeExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            // Label and permission names differ here: "Câmeras" is backed by the Area names.
            item.Modulo = "Câmeras";
            item.VisualizarPermissaoNome = "AreaViewGroup";
            item.IncluirPermissaoNome = "AreaAddGroup";
            item.EditarPermissaoNome = "AreaEditGroup";
            item.ExcluirPermissaoNome = "AreaDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Alterar Vencimento";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "AlterarVencimentoExecute";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            // The two decontamination entries follow the Get/Add/Update/Delete naming pattern and
            // have no execute name.
            item.Modulo = "Finalidade da Descontaminação";
            item.VisualizarPermissaoNome = "FinalidadeDescontaminacaoGet";
            item.IncluirPermissaoNome = "FinalidadeDescontaminacaoAdd";
            item.EditarPermissaoNome = "FinalidadeDescontaminacaoUpdate";
            item.ExcluirPermissaoNome = "FinalidadeDescontaminacaoDelete";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Tipo da Descontaminação";
            item.VisualizarPermissaoNome = "TipoDescontaminacaoGet";
            item.IncluirPermissaoNome = "TipoDescontaminacaoAdd";
            item.EditarPermissaoNome = "TipoDescontaminacaoUpdate";
            item.ExcluirPermissaoNome = "TipoDescontaminacaoDelete";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            #endregion

            #region Módulo: 5 - Documentos

            // Fifth group. Its first entry repeats the Modulo text "Ordem de Serviço" already used
            // in group 1, so an entry is identified by group text plus Modulo, not by Modulo
            // alone.
            strModuloPrincipal = "5 - Documentos";
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Ordem de Serviço";
            item.VisualizarPermissaoNome = "DocumentoOsViewGroup";
            item.IncluirPermissaoNome = "DocumentoOsAddGroup";
            item.EditarPermissaoNome = "DocumentoOsEditGroup";
            item.ExcluirPermissaoNome = "DocumentoOsDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "CIPP";
            item.VisualizarPermissaoNome = "CIPPViewGroup";
            item.IncluirPermissaoNome = "CIPPAddGroup";
            item.EditarPermissaoNome = "CIPPEditGroup";
            item.ExcluirPermissaoNome = "CIPPDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "CIV";
            item.VisualizarPermissaoNome = "CIVViewGroup";
            item.IncluirPermissaoNome = "CIVAddGroup";
            item.EditarPermissaoNome = "CIVEditGroup";
            item.ExcluirPermissaoNome = "CIVDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Não Conformidades";
            item.VisualizarPermissaoNome = "DocumentoNaoConformidadeViewGroup";
            item.IncluirPermissaoNome = "DocumentoNaoConformidadeAddGroup";
            item.EditarPermissaoNome = "DocumentoNaoConformidadeEditGroup";
            item.ExcluirPermissaoNome = "DocumentoNaoConformidadeDeleteGroup";
            item.ExecutarPermissaoNome = "";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            // The second-copy entries for CIPP and CIV carry only an execute name, separate from
            // the full CIPP and CIV entries above.
            item.Modulo = "CIPP - Emitir Segunda Via";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "CIPPSegundaViaExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "CIV - Emitir Segunda Via";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "CIVSegundaViaExecuteGroup";
            base.Add(item);

            #endregion

            #region Módulo: 6 - Vídeos

            // Sixth and last group, two execute-only entries for copying and deleting videos.
            strModuloPrincipal = "6 - Vídeos";
            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Copiar Vídeos";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "CopiarVideosExecuteGroup";
            base.Add(item);

            item = new ModuloPermissao(strModuloPrincipal);
            item.Modulo = "Excluir Vídeos";
            item.VisualizarPermissaoNome = "";
            item.IncluirPermissaoNome = "";
            item.EditarPermissaoNome = "";
            item.ExcluirPermissaoNome = "";
            item.ExecutarPermissaoNome = "ExcluirVideosExecuteGroup";
            base.Add(item);

            #endregion
        }

        /// <summary>
        /// Locks the whole table when the user being edited is the one logged in. Every action then
        /// has PermiteAlterar false, and MarcarTodos and DesmarcarTodos skip all of them. For any
        /// other user the method returns without touching anything, so PermiteAlterar keeps the
        /// value ModuloPermissao gave it.
        /// </summary>
        private void AplicarLimitacaoPermissoes(Guid usuarioId)
        {
            // Compares against the current principal's identity id; a different id returns early,
            // so the loops below run only for the logged-in user's own permissions.
            if (usuarioId != Security.SivppPrincipal.UserIdentity.Id)
                return;

            // Walks every entry and every action in its ListaAcoes, with no exceptions by group or
            // action type.
            foreach (ModuloPermissao mp in this)
            {
                foreach (ModuloAcao ma in mp.ListaAcoes)
                {
                    // Only the edit lock changes; Ativo is left for the matching step, so a locked
                    // action still shows whether the user has it.
                    ma.PermiteAlterar = false;
                }
            }
        }

        /// <summary>
        /// Sets Ativo on each action from the stored records: true when some record's Permissao
        /// equals the action's Nome, false otherwise. The search is nested loops, so the number of
        /// comparisons is at most actions times records. Example: with records A, B, C and an
        /// action named B, the scan stops after two comparisons and sets Ativo true; an action
        /// named D checks all three, finds nothing and gets false.
        /// </summary>
        private void AplicarPermissoesUsuarioSelecionado()
        {
            // Declared outside the loops, so it must be reset for every action before the search
            // below.
            bool permissaoEncontrada = false;
            foreach (ModuloPermissao mp in this)
            {
                foreach (ModuloAcao ma in mp.ListaAcoes)
                {
                    // Reset per action; without it a match for an earlier action would stay true,
                    // and a later unmatched action would skip the false assignment and keep its
                    // previous Ativo.
                    permissaoEncontrada = false;
                    // An empty list finds no match, so every action ends inactive; a null list
                    // throws on the first action.
                    foreach (UsuarioPermissaoChild up in _usuarioPermissaoList)
                    {
                        // Equality of names is the only link between a stored record and an
                        // action; nothing else about the record is read.
                        if (up.Permissao == ma.Nome)
                        {
                            ma.Ativo = true;
                            permissaoEncontrada = true;
                            // Stops at the first match, so a name stored twice has the same effect
                            // as a name stored once.
                            break;
                        }
                    }
                    // Setting false explicitly means every action gets a definite value, whatever
                    // its state was before.
                    if (!permissaoEncontrada)
                        ma.Ativo = false;
                }
            }
        }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Activates every action that PermiteAlterar still allows, leaving locked ones as they
        /// are. For the logged-in user every action is locked by AplicarLimitacaoPermissoes, so
        /// this call changes nothing. It only sets Ativo on the objects in this list and does not
        /// write to the stored permission records.
        /// </summary>
        public void MarcarTodos()
        {
            foreach (ModuloPermissao mp in this)
            {
                foreach (ModuloAcao ma in mp.ListaAcoes)
                {
                    // Locked actions keep the Ativo value from the matching step, so a bulk select
                    // cannot grant what is locked.
                    if (ma.PermiteAlterar)
                        ma.Ativo = true;
                }
            }
        }

        /// <summary>
        /// Mirror of MarcarTodos: clears Ativo on changeable actions and leaves locked ones with
        /// their matched value, so it cannot remove a permission the user has locked against
        /// change.
        /// </summary>
        public void DesmarcarTodos()
        {
            foreach (ModuloPermissao mp in this)
            {
                foreach (ModuloAcao ma in mp.ListaAcoes)
                {
                    // The same PermiteAlterar check as MarcarTodos, so both bulk operations touch
                    // exactly the same set of actions.
                    if (ma.PermiteAlterar)
                        ma.Ativo = false;
                }
            }
        }
        #endregion
    }
}
