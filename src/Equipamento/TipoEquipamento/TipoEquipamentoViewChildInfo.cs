namespace SIVPP.Library.Equipamento.TipoEquipamento {
    using System;
    using System.ComponentModel;
    using System.Text;
    using Csla;
    using Csla.Data;

    /// <summary>
    /// TipoEquipamentoViewChildInfo (read only object).<br/>
    /// This is a generated <see cref="TipoEquipamentoViewChildInfo"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="TipoEquipamentoViewListInfo"/> collection.
    /// </remarks>
    [Serializable]
    public class TipoEquipamentoViewChildInfo : ReadOnlyBase<TipoEquipamentoViewChildInfo> {

        #region Business Properties and Methods

        private Guid _id = Guid.Empty;
        [DataObjectField(true, false)]
        public Guid Id {
            get { return _id; }

        }
        private string _nome = string.Empty;

        public string Nome {
            get { return _nome; }

        }


        /// <summary>
        /// Returns a Id value
        /// for use in parent form Id lists.
        /// This is a special value that should be
        /// used only only when a real
        /// value is not needed.
        /// </summary>
        protected override object GetIdValue() {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static TipoEquipamentoViewChildInfo Get(SafeDataReader dr) {
            return new TipoEquipamentoViewChildInfo(dr);
        }

        // called to convert SafeDataReader to TipoEquipamentoView info object
        private TipoEquipamentoViewChildInfo(SafeDataReader dr) {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr) {
            // Value properties
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr) {
            try {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");

            } catch (Exception ex) {
                throw new DataReaderException(ex);
            }
        }
        private void FetchChildren(SafeDataReader dr) {

        }
        #endregion
    }
}
