using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Text;

namespace SIVPP.Library.Fabricante {
    [Serializable()]
    public class FabricanteViewChildInfo : ReadOnlyBase<FabricanteViewChildInfo> {

        #region Business Properties

        #region Attributes

        private System.Guid _id = default(System.Guid);
        [global::System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id {
            get {
                return _id;
            }
        }

        private string _nome = string.Empty;
        public string Nome {
            get {
                return _nome;
            }
        }

        #endregion

        #region SortProperty

        /// <summary>
        /// Retorna a propriedade de valor único do objeto
        /// </summary>
        protected override object GetIdValue() {
            return _id;
        }

        #endregion

        #endregion

        #region Data Access

        /// <summary>
        /// Retorna objeto com dados obtidos a partir do registro de banco de dados atual
        /// </summary>
        /// <param name="dr">Registro atual do banco de dados</param>
        internal static FabricanteViewChildInfo Get(SafeDataReader dr) {
            return new FabricanteViewChildInfo(dr);
        }

        /// <summary>
        /// Executa carregamento dos dados ao objeto
        /// </summary>
        private FabricanteViewChildInfo(SafeDataReader dr) {
            Fetch(dr);
        }

        #region LoadData

        /// <summary>
        /// Executa carregamento dos dados ao objeto
        /// </summary>
        private void Fetch(SafeDataReader dr) {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr) {
            try {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
            } catch (Exception ex) {
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr) { 

        }
        #endregion

        #endregion
    }
}
