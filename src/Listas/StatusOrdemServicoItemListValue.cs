using System;
using Csla;

namespace SIVPP.Library.Listas
{
	[Serializable()]
	public class StatusOrdemServicoItemListValue : NameValueListBase<String, String>
	{
		public bool IgnoraTodos { get; set; }

		private StatusOrdemServicoItemListValue(string valorInicial)
		{
			AddItems(valorInicial);
		}

		private StatusOrdemServicoItemListValue(string valorInicial, bool ignoraTodos)
		{
			this.IgnoraTodos = ignoraTodos;
			AddItems(valorInicial);
		}


		public static StatusOrdemServicoItemListValue Get()
		{
			return new StatusOrdemServicoItemListValue(String.Empty);
		}

		public static StatusOrdemServicoItemListValue Get(bool ignoraTodos)
		{
			return new StatusOrdemServicoItemListValue(string.Empty, ignoraTodos);
		}

		public static StatusOrdemServicoItemListValue Get(string valorInicial)
		{
			return new StatusOrdemServicoItemListValue(valorInicial);
		}

		private void AddItems(string valorInicial)
		{
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;
			if (valorInicial != String.Empty)
			{
				Add(new NameValuePair(String.Empty, valorInicial));
			}
			else if (!IgnoraTodos)
			{
				Add(new NameValuePair(String.Empty, "Todos"));
			}
			Add(new NameValuePair("A", "Aberta"));
			Add(new NameValuePair("AP", "Aprovada"));
			Add(new NameValuePair("R", "Reprovada"));
			Add(new NameValuePair("CA", "Cancelada"));
			Add(new NameValuePair("V", "Vencida"));
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
		
		#region Métodos Auxiliares

		public static String GetCodigo(StatusOrdemServicoItemEnum tipo)
		{
			return Get()[(int)tipo].Key;
		}

		public static String GetValor(StatusOrdemServicoItemEnum tipo)
		{
			return Get()[(int)tipo].Value;
		}

		/// <summary>
		/// Returns the enum at the position where the code is found. For example, "R" sits at index
		/// 3. An unknown code yields ND, and an empty code matches the first entry at index 0.
		/// </summary>
		public static StatusOrdemServicoItemEnum GetEnum(string codigo)
		{
			StatusOrdemServicoItemListValue lista = Get();
			for (int i = 0; i < lista.Count; i++)
				if (lista[i].Key == codigo)
					return (StatusOrdemServicoItemEnum)i;
			return StatusOrdemServicoItemEnum.ND;
		}
		#endregion

	}
}
