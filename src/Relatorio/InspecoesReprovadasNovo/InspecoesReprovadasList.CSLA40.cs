using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Relatorio.InspecoesReprovadasNovo
{
	[Serializable()]
	public partial class InspecoesReprovadasList : ReadOnlyListBase<InspecoesReprovadasList, InspecoesReprovadasChild>
	{
	}
}
