/*
 * Maps one record, read and written through the stored procedures and view named in the attributes
 * over the CoreDatabase.Principal connection. Its columns are exposed as properties whose setters
 * all go through the base SetValue. The key and the inclusion timestamp are filled when the object
 * is built, and database errors are sorted into validation errors or rethrown.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using Csla;
using Csla.Data;
using CoreLibrary;
using CoreLibrary.Connector;
using CoreLibrary.Business;

namespace SIVPP.Library.Equipamento
{
    [Serializable]
    [Procedures(
    Add = "SIVPP_EquipamentosGruposProdutosPerigosos_Add",
    Get = "SIVPP_EquipamentosGruposProdutosPerigosos_Get",
    Update = "SIVPP_EquipamentosGruposProdutosPerigosos_Update",
    Delete = "SIVPP_EquipamentosGruposProdutosPerigosos_Delete")]
    [View("SIVPP_EquipamentosGruposProdutosPerigosos_View")]
    public class EquipamentoGrupoProdutoPerigoso : OtmBusinessBase<EquipamentoGrupoProdutoPerigoso>
    {
        #region Fields

        /// <summary>
        /// A fresh Guid per instance, so a new object has a non-empty key before it is ever saved;
        /// GetIdValue returns this same field.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _sIVPP_OrdemServicoId = Guid.Empty;
        private string _grupo = string.Empty;
        private int _ordem = 0;
        /// <summary>
        /// Taken from the local clock when the object is built, not when it is saved.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(DateTime.Now);

        #endregion

        #region Connector

        public override OtmSqlConnector GetConnector()
        {
            return CoreDatabase.Principal;
        }

        #endregion

        #region Properties

        [DataObjectField(true, false)]
        [PrimaryKey]
        public Guid Id
        {
            get { return _id; }
            protected set { SetValue(value, ref _id, "Id"); }
        }

        public Guid SIVPP_OrdemServicoId
        {
            get { return _sIVPP_OrdemServicoId; }
            set { SetValue(value, ref _sIVPP_OrdemServicoId, "SIVPP_OrdemServicoId"); }
        }

        [StringMaxLength(50)]
        public string Grupo
        {
            get { return _grupo; }
            set { SetValue(value, ref _grupo, true, "Grupo"); }
        }

        public int Ordem
        {
            get { return _ordem; }
            set { SetValue(value, ref _ordem, "Ordem"); }
        }

        [GetOnly]
        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
            set { SetValue(value, ref _incluidoDataHora, "IncluidoDataHora"); }
        }

        /// <summary>
        /// A text view of the same SmartDate that IncluidoDataHora reads as a DateTime, so setting
        /// either property changes both.
        /// </summary>
        [Ignore]
        public string IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
            set { SetValue(value, ref _incluidoDataHora, "IncluidoDataHoraString"); }
        }

        #endregion

        #region Constructor

        protected EquipamentoGrupoProdutoPerigoso()
        { }

        #endregion

        #region Overrides

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Errors numbered 50000 are rethrown as DatabaseValidationException carrying the database
        /// message; every other error is thrown again unchanged.
        /// </summary>
        protected override void CheckDataBaseRules(CheckDatabaseRulesEventArgs e)
        {
            if (e.Exception.Number == 50000)
            {
                throw new DatabaseValidationException(e.Exception.Message);
            }

            throw e.Exception;
        }

        #endregion
    }
}
