using System;
using Csla;

namespace SIVPP.Library.Listas
{
	[Serializable()]
	public class StatusOrdemServicoListValue : NameValueListBase<String, String>
	{
		private StatusOrdemServicoListValue(string valorInicial)
		{
			AddItems(valorInicial);
		}

		public static StatusOrdemServicoListValue Get()
		{
			return new StatusOrdemServicoListValue(String.Empty);
		}

		public static StatusOrdemServicoListValue Get(string valorInicial)
		{
			return new StatusOrdemServicoListValue(valorInicial);
		}

		private void AddItems(string valorInicial)
		{
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;
			if (valorInicial != String.Empty)
			{
				Add(new NameValuePair(String.Empty, valorInicial));
			}
			else
			{
				Add(new NameValuePair(String.Empty, "(TODOS)"));
			}
			Add(new NameValuePair("A", "Ativa"));
			Add(new NameValuePair("C", "Concluída"));
			Add(new NameValuePair("CA", "Cancelada"));
			Add(new NameValuePair("V", "Vencida"));
			Add(new NameValuePair("CO", "Em Correção"));
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		#region Métodos Auxiliares

		public static String GetCodigo(StatusOrdemServicoEnum tipo)
		{
			return Get()[(int)tipo].Key;
		}

		public static String GetValor(StatusOrdemServicoEnum tipo)
		{
			return Get()[(int)tipo].Value;
		}

		public static string GetValorStatus(string codigo)
		{
			StatusOrdemServicoListValue lista = Get();
			for (int i = 0; i < lista.Count; i++)
				if (lista[i].Key == codigo)
					return lista[i].Value;
			return string.Empty;
		}

		/// <summary>
		/// A linear search turns the index of the matching key into the enum value. ND is returned
		/// when nothing matches.
		/// </summary>
		public static StatusOrdemServicoEnum GetEnum(string codigo)
		{
			StatusOrdemServicoListValue lista = Get();
			for (int i = 0; i < lista.Count; i++)
				if (lista[i].Key == codigo)
					return (StatusOrdemServicoEnum)i;
			return StatusOrdemServicoEnum.ND;
		}
		#endregion

	}
}
