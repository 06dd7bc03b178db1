/*
 * Loads a read-only list of per-company pending counts from one stored procedure, with one
 * DocumentoPendenteEnvioContadorChildInfo per result row in the order the procedure returns them.
 * QuantidadeTotal adds up the quantities of the rows loaded.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using OtimizaCsla;
using OtimizaCoreSF;

using SIVPP_Mensagens;

namespace SIVPP.Library.DocumentosPendenteEnvio
{
	[Serializable()]
	public class DocumentoPendenteEnvioContadorListInfo : ReadOnlyListBase<DocumentoPendenteEnvioContadorListInfo, DocumentoPendenteEnvioContadorChildInfo>
	{
		#region Factory Methods

		private DocumentoPendenteEnvioContadorListInfo()
		{ /* Require use of factory methods */ }

		public static DocumentoPendenteEnvioContadorListInfo Get()
		{
			return DataPortal.Fetch<DocumentoPendenteEnvioContadorListInfo>();
		}

		#endregion
		#region Data Access



		/// <summary>
		/// ReadOnlyListBase rejects Add while IsReadOnly is true, so it is lifted during the load.
		/// List-changed events are suppressed so binding sees one refresh, not one per row.
		/// </summary>
		private void DataPortal_Fetch()
		{
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;
			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				cn.Open();
				ExecuteFetch(cn);
			}
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DocumentosPendenteEnvioContador_GetList";
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(DocumentoPendenteEnvioContadorChildInfo.Get(dr));
					}
				}
			}
		}

		#endregion
		#region TryMethods
		#region TryGet
		public static OtimizaCoreSF.Mensagem TryGet(
			out DocumentoPendenteEnvioContadorListInfo businessObject
			)
		{
			businessObject = null;
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			try
			{
				businessObject = DocumentoPendenteEnvioContadorListInfo.Get(
				);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion

		#endregion

		/// <summary>
		/// Computed on each read and not cached. An empty list gives 0; rows with 3 and 5 give 8.
		/// </summary>
		public int QuantidadeTotal
		{
			get
			{
				int quantidadeTotal = 0;
				foreach (DocumentoPendenteEnvioContadorChildInfo item in this)
				{
					quantidadeTotal += item.Quantidade;
				}
				return quantidadeTotal;
			}
		}
	}
}
