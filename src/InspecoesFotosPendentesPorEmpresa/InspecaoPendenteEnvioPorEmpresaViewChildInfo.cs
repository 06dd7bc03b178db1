/*
 * Holds one row with EmpresaId, CodigoFalha, DataFalha and DescricaoFalha, read-only. The private
 * constructor, reached only through the internal Get, reads those columns from a SafeDataReader
 * positioned on the row, and nothing changes them afterwards. Its identity for CSLA is the
 * EmpresaId.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using TalberiaCsla;

namespace SIVPP.Library.InspecoesFotosPendentesPorEmpresa
{
	[Serializable()]
	public class InspecaoPendenteEnvioPorEmpresaViewChildInfo : ReadOnlyBase<InspecaoPendenteEnvioPorEmpresaViewChildInfo>
	{
		#region Propriedades       
		
		private Guid _empresaId = Guid.Empty;
		
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid EmpresaId 
		{
		  get { return _empresaId; }
		} 
		
		private int _codigoFalha;
		
		public int CodigoFalha
		{
		  get { return _codigoFalha; }
		} 
		
		private SmartDate _dataFalha = new SmartDate(true);
		
		public DateTime DataFalha
		{
		  get { return _dataFalha.Date; }
		} 
		
		public string DataFalhaString
		{
		  get { return _dataFalha.Text; }
		} 
		
		private string _descricaoFalha = string.Empty;
		
		public string DescricaoFalha
		{
		  get { return _descricaoFalha; }
		}
		#endregion
		#region Overrides

		protected override object GetIdValue()
		{
			return _empresaId;
		}

		#endregion

		#region Factory Methods

		internal static InspecaoPendenteEnvioPorEmpresaViewChildInfo Get(SafeDataReader dr)
		{
			return new InspecaoPendenteEnvioPorEmpresaViewChildInfo(dr);
		}

		private InspecaoPendenteEnvioPorEmpresaViewChildInfo(SafeDataReader dr)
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

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_empresaId = dr.GetGuid("EmpresaId");
				_codigoFalha = dr.GetInt32("CodigoFalha");
				// The empty date is treated as the minimum value, both in the initial SmartDate
				// and in this read. Any exception raised by these reads is rethrown as
				// DataReaderException.
				_dataFalha = dr.GetSmartDate("DataFalha", _dataFalha.EmptyIsMin, DateTimeKind.Local);
				_descricaoFalha = dr.GetString("DescricaoFalha");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		#endregion

		private void FetchChildren(SafeDataReader dr)
		{
		}
	}
}
