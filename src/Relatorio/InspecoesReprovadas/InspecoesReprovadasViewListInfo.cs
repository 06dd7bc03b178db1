/*
 * Adds the total row count set by the last fetch, a first-match lookup by NumeroOs among the
 * loaded rows, and a fetch filtered on a single NumeroOs.
 */
using System;
using Csla.Validation;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.InspecoesReprovadas
{
	public partial class InspecoesReprovadasViewListInfo : Csla.Core.IReportTotalRowCount
	{
		private int _totalRowCount = 0;
		#region IReportTotalRowCount Members

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Scans the list in order using exact, case-sensitive string equality, and throws
		/// ArgumentException instead of returning null when nothing matches.
		/// </summary>
		public InspecoesReprovadasViewChildInfo FindBy(string numeroOs)
		{
			foreach (InspecoesReprovadasViewChildInfo item in this)
			{
				if (item.NumeroOs.Equals(numeroOs))
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		public static InspecoesReprovadasViewListInfo GetByNumeroOs(string numeroOs)
		{
			return Get(OtimizaCsla.FilterParser.Format("NumeroOs = '{0}'", numeroOs));
		}

		#endregion
	}
}
