/*
 * Read-only record of the SIVPP_TabelaFamilias_View view, exposing its Id, IncluidoDataHora,
 * Familia and GruposProdutosCompativeis values.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using CoreLibrary.Business;
using CoreLibrary;
using CoreLibrary.Connector;

namespace SIVPP.Library.TabelaFamilias {
	[Serializable()]
	[ViewAttribute("SIVPP_TabelaFamilias_View")]
	public class TabelaFamiliaInfo : OtmReadOnlyBase<TabelaFamiliaInfo> {
		/// <summary>
		/// Tells the base class to read this view through the CoreDatabase.Principal connector.
		/// </summary>
		public override CoreLibrary.Connector.OtmSqlConnector GetConnector() { return CoreDatabase.Principal; }

		#region Properties
		public Guid Id { get; private set; }
		public DateTime IncluidoDataHora { get; private set; }
		public string Familia { get; private set; } = string.Empty;
		public string GruposProdutosCompativeis { get; private set; } = string.Empty;
		#endregion

		#region Constructor
		protected TabelaFamiliaInfo() { 
    
		}
		#endregion

		#region Business Methods
		/// <summary>
		/// The Guid Id is the identity value given to CSLA for this record.
		/// </summary>
		protected override object GetIdValue() { 
			return Id; 
		}
		#endregion
	}
}
