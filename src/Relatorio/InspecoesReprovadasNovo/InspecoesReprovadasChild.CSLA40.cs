/*
 * The identity joins ItemId's text with Norma, so one item under two Norma values yields two
 * distinct ids.
 */
using System;
using Csla.Data;

namespace SIVPP.Library.Relatorio.InspecoesReprovadasNovo
{
	[Serializable()]
	public partial class InspecoesReprovadasChild : Csla.ReadOnlyBase<InspecoesReprovadasChild>
	{
		#region Infrastructure
		protected override object GetIdValue()
		{
			return _itemId.ToString() + Norma;
		}
		#endregion
	}
}
