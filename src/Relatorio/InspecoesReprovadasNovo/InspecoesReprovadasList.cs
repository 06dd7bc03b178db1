/*
 * An empty read-only list obtained through New. Children are collected in the separate Itens list,
 * whose contents are kept apart from the base collection's own items.
 */
using System.Collections.Generic;

namespace SIVPP.Library.Relatorio.InspecoesReprovadasNovo
{
	public partial class InspecoesReprovadasList
	{

		#region Contructors

		private InspecoesReprovadasList()
		{ 
			/* require use of factory methods */ 
		}

		#endregion

		#region Factory Methods

		public static InspecoesReprovadasList New()
		{
			return new InspecoesReprovadasList();
		}

		#endregion

		private List<InspecoesReprovadasChild> _itens = new List<InspecoesReprovadasChild>();
		public List<InspecoesReprovadasChild> Itens { get { return _itens; } }

	}
}
