/*
 * Editable record that links a FotoCodigo to a SIVPP_ServicoId, with a FotoObrigatoria flag and
 * insert and last-change timestamps, built on HistoricoOtmBusinessBase. The class attributes name
 * the stored procedures and view for single rows, and GetConnector supplies the SIVPP connector.
 * AtualizarServicoFotoLocalizacaoMerge writes many rows at once with a SQL MERGE.
 * TryGetByServicoIdTipo selects a service's rows, optionally filtered by a type name used as a
 * column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CoreLibrary;
using PrincipalLibrary.Historicos;
using Csla;
using Csla.Data;
using CoreLibrary.Connector;
using SIVPP_Mensagens;
using SIVPP_Mensagens.ResourcesFile;
using CoreLibrary.Business;
using System.Data;
using SIVPP.Library.Core;
using TalberiaCoreSF;
using TalberiaCsla;

namespace SIVPP.Library.FotosLocalizacao
{
    [Serializable]
    [Procedures(
 Add = "SIVPP_ServicosFotosLocalizacoes_Add",
 Get = "SIVPP_ServicosFotosLocalizacoes_Get",
 Update = "SIVPP_ServicosFotosLocalizacoes_Update",
 Delete = "SIVPP_ServicosFotosLocalizacoes_Delete")]
    [View("SIVPP_ServicosFotosLocalizacoes_View")]
    public class ServicoFotoLocalizacao : HistoricoOtmBusinessBase<ServicoFotoLocalizacao>
    {
        #region Atributos

        /// <summary>
        /// Id is generated at construction, and both timestamps default to the moment the object is
        /// created, not the moment it is saved.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _sIVPP_ServicoId = Guid.Empty;
        private string _fotoCodigo = string.Empty;
        private bool _fotoObrigatoria = false;        
        private SmartDate _incluidoDataHora = new SmartDate(DateTime.Now);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(DateTime.Now);

        private string _fotoNome = string.Empty;
        private bool _cipp = false;
        private bool _civ = false;

        #endregion

        #region Construtores

        protected ServicoFotoLocalizacao() { }

        #endregion

        #region OtmConnector

        /// <summary>
        /// Returns the SIVPP connector used for this type's database calls.
        /// </summary>
        public override OtmSqlConnector GetConnector()
        {
            return SIVPP.Library.Database.SIVPP;
        }

        #endregion

        #region Propriedades

        [PrimaryKey]
        [NotNotifyPropertyChange]
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            protected set { SetValue(value, ref _id, "Id"); }
        }

        [NotNotifyPropertyChange]
        [IgnoreUpdate]
        public Guid SIVPP_ServicoId
        {
            get { return _sIVPP_ServicoId; }
            set { SetValue(value, ref _sIVPP_ServicoId, "SIVPP_ServicoId"); }
        }

        [StringMaxLength(3)]
        [NotNotifyPropertyChange]
        [IgnoreUpdate]
        public string FotoCodigo
        {
            get { return _fotoCodigo; }
            set { SetValue(value, ref _fotoCodigo, true, "FotoCodigo"); }
        }

        /// <summary>
        /// FotoObrigatoria is the only public property with no attributes. The MERGE below also
        /// updates it on matched rows.
        /// </summary>
        public bool FotoObrigatoria
        {
            get { return _fotoObrigatoria; }
            set { SetValue(value, ref _fotoObrigatoria, "FotoObrigatoria"); }
        }
        
        [NotNotifyPropertyChange]
        [IgnoreUpdate]
        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
            set { SetValue(value, ref _incluidoDataHora, "IncluidoDataHora"); }
        }

        /// <summary>
        /// Text view of the same SmartDate as IncluidoDataHora, so setting either one changes both.
        /// </summary>
        [Ignore]
        public string IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
            set { SetValue(value, ref _incluidoDataHora, "IncluidoDataHoraString"); }
        }

        [NotNotifyPropertyChange]
        [IgnoreUpdate]
        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora.Date; }
            set { SetValue(value, ref _ultimaAlteracaoDataHora, "UltimaAlteracaoDataHora"); }
        }

        [Ignore]
        public string UltimaAlteracaoDataHoraString
        {
            get { return _ultimaAlteracaoDataHora.Text; }
            set { SetValue(value, ref _ultimaAlteracaoDataHora, "UltimaAlteracaoDataHoraString"); }
        }

        [NotNotifyPropertyChange]
        [IgnoreUpdate]
        public string FotoNome
        {
            get { return _fotoNome; }
            set { SetValue(value, ref _fotoNome, true, "FotoNome"); }
        }

        [NotNotifyPropertyChange]
        [IgnoreUpdate]
        public bool CIPP
        {
            get { return _cipp; }
            set { SetValue(value, ref _cipp, "CIPP"); }
        }

        [NotNotifyPropertyChange]
        [IgnoreUpdate]
        public bool CIV
        {
            get { return _civ; }
            set { SetValue(value, ref _civ, "CIV"); }
        }

        #endregion

        #region Métodos

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// A SqlException numbered 50000 is rethrown as a validation exception with the server's
        /// message text; any other is rethrown as is.
        /// </summary>
        protected override void CheckDataBaseRules(CheckDatabaseRulesEventArgs e)
        {
            if (e.Exception.Number == 50000)
            {
                throw new DatabaseValidationException(e.Exception.Message);
            }

            throw e.Exception;
        }

        #region Merge

        public static Mensagem AtualizarServicoFotoLocalizacaoMerge(List<FotoLocalizacaoDTO> fotosLocalizacoesList)
        {
            Mensagem msg = new Mensagem();
            int insertQty = 0;
            int updateQty = 0;
            int deleteQty = 0;
            try
            {
                MergeTableConfig mergeTbl = new MergeTableConfig();
                mergeTbl.TableName = "SIVPP_ServicosFotosLocalizacoes";

                Csla.Data.ObjectAdapter adapter = new Csla.Data.ObjectAdapter();
                mergeTbl.Table = new DataTable();
                // ObjectAdapter copies the DTO list into a DataTable, one row per DTO, to serve as
                // the MERGE source.
                adapter.Fill(mergeTbl.Table, fotosLocalizacoesList, true, true);

                // Rows match on SIVPP_ServicoId plus FotoCodigo. Unmatched source rows are
                // inserted with NEWID() and both timestamps set to GETDATE(); matched rows get
                // FotoObrigatoria and UltimaAlteracaoDataHora updated. There is no WHEN NOT
                // MATCHED BY SOURCE clause, so rows missing from the list are kept. The final
                // SELECT counts rows per action: 3 new pairs and 2 existing ones give (INSERT, 3)
                // and (UPDATE, 2).
                mergeTbl.MergeSql =
                @"DECLARE @Result TABLE (
                                Action varchar(50)
                                );
                            MERGE SIVPP_ServicosFotosLocalizacoes as T
                                USING [TEMPTABLE] as S
                                ON (
                                        (S.SIVPP_ServicoId = T.SIVPP_ServicoId) AND
                                        (S.FotoCodigo = T.FotoCodigo)
                                )
                                WHEN NOT MATCHED BY TARGET THEN
                                    INSERT
                                        (   
                                            Id,
                                            FotoCodigo,
                                            SIVPP_ServicoId,
	                                        FotoObrigatoria,
                                            IncluidoDataHora,
	                                        UltimaAlteracaoDataHora 
                                        )
                                    VALUES
                                        (                                            
                                            NEWID(),
                                            S.FotoCodigo,
                                            S.SIVPP_ServicoId,
                                            S.FotoObrigatoria,
                                            GETDATE(),
                                            GETDATE()
                                        )
                                WHEN MATCHED THEN
                                    UPDATE SET
                                        FotoCodigo=S.FotoCodigo,
                                        SIVPP_ServicoId=S.SIVPP_ServicoId,                                        
                                        FotoObrigatoria=S.FotoObrigatoria,
                                        UltimaAlteracaoDataHora=GETDATE()
                                
                            OUTPUT $action INTO @Result;
                            SELECT Action, COUNT(Action) AS Qty FROM @Result GROUP BY Action
                            ";

                // The insert, update and delete counts come back through out parameters but stay
                // local; callers receive only the Mensagem.
                msg = ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(mergeTbl, out insertQty, out updateQty, out deleteQty);
            }
            catch (Exception e)
            {
                // Any exception is reported as a general-failure message carrying the exception
                // text instead of being thrown.
                msg = new Mensagem(string.Format(MensagemErro.Geral_FalhaNaoEsperada, "atualizar fotos localização", e.Message));
            }

            return msg;
        }

        #endregion

        internal static void Update(List<ServicoFotoLocalizacao> fotosLocalizacao)
        {
            // Saves each item in list order; an exception from one item stops the remaining ones.
            fotosLocalizacao.ForEach(item => item.Save());
        }

        /// <summary>
        /// Função que retorna a lista de Fotos Localização de um determinado Serviço filtradas pelo Tipo de Serviço.
        /// </summary>
        /// <param name="servicoId">Id do Serviço</param>
        /// <param name="tipoServico">Nome do Campo</param>
        /// <param name="businnesObject">Lista de fotoLocalizacao</param>
        /// <returns>Mensagem de retorno de sucesso ou falha</returns>
        public static Mensagem TryGetByServicoIdTipo(Guid servicoId, string tipoServico, out List<ServicoFotoLocalizacao> businnesObject)
        {
            // The ? placeholder is paired with servicoId, which is the last argument passed to
            // TrySelect.
            string criteria = "SIVPP_ServicoId = ?";

            if(!string.IsNullOrEmpty(tipoServico))
            {
                // The comparison ignores case. OUTROS and Descontaminacao, like a null or empty
                // type, leave only the service filter.
                if (tipoServico.ToUpper() != Listas.TipoServicoGarrariaEnum.OUTROS.ToString().ToUpper()
                    && tipoServico.ToUpper() != Listas.TipoServicoGarrariaEnum.Descontaminacao.ToString().ToUpper())
                {
                    // Any other type name becomes a bracketed column name with ] doubled. For
                    // example, "CIPP" gives "SIVPP_ServicoId = ? AND [CIPP] = 'true'".
                    criteria += " AND [" + tipoServico.Replace("]", "]]") + "] = 'true'";
                }
            }

            return TrySelect(out businnesObject, criteria, servicoId);
        }

        #endregion
    }
}
