/*
 * Read-only row of SIVPP_MargensRelatorios_View holding one report margin set.
 * MargemRelatorioViewListInfo builds one per row, passing a reader already positioned on that row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Relatorio.MargemRelatorio
{
    [Serializable]
    public class MargemRelatorioViewChildInfo : ReadOnlyBase<MargemRelatorioViewChildInfo>
    {
		#region Business Properties
	
		/// <summary>
		/// Keys default to Guid.Empty and margins to 0 until FetchObject fills them.
		/// </summary>
		private Guid _id = Guid.Empty;
		private Guid _sIVPP_RelatoriosId = Guid.Empty;
		private decimal _superior;
		private decimal _inferior;
		private decimal _esquerda;
		private decimal _direita;
	
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}
	
		public Guid SIVPP_RelatoriosId
		{
			get { return _sIVPP_RelatoriosId; }
		}
	
		public decimal Superior
		{
			get { return _superior; }
		}
	
		public decimal Inferior
		{
			get { return _inferior; }
		}
	
		public decimal Esquerda
		{
			get { return _esquerda; }
		}
	
		public decimal Direita
		{
			get { return _direita; }
		}
	
		#endregion

		#region Factory Methods

		/// <summary>
		/// The view's Id is the identity used for CSLA equality.
		/// </summary>
		protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Internal so that only the list type builds rows. The caller must have called Read on dr
        /// first.
        /// </summary>
        internal static MargemRelatorioViewChildInfo Get(SafeDataReader dr)
        {
            return new MargemRelatorioViewChildInfo(dr);
        }
						
		private MargemRelatorioViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        
        #region Data Access

		private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }
	
		/// <summary>
		/// Does not advance the reader. Any column or cast failure is rethrown as
		/// DataReaderException.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
        {
            try
            {
            	_id = dr.GetGuid("Id");
            	_sIVPP_RelatoriosId = dr.GetGuid("SIVPP_RelatoriosId");
            	_superior = dr.GetDecimal("Superior");
            	_inferior = dr.GetDecimal("Inferior");
            	_esquerda = dr.GetDecimal("Esquerda");
            	_direita = dr.GetDecimal("Direita");
           }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
	}
}
