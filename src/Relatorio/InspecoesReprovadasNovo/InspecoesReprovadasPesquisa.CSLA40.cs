using System;

using Csla.Data;

namespace SIVPP.Library.Relatorio.InspecoesReprovadasNovo
{
	[Serializable()]
	public partial class InspecoesReprovadasPesquisa : Csla.Core.BusinessBase
	{
	}
}
