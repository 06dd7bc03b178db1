using System;
using Csla;

namespace SIVPP.Library.Listas
{
	[Serializable()]
	public class SituacaoListValue : NameValueListBase<String, String>
	{
		private SituacaoListValue(string valorInicial)
		{
			AddItems(valorInicial);
		}

		public static SituacaoListValue Get()
		{
			return new SituacaoListValue(String.Empty);
		}

		public static SituacaoListValue Get(string valorInicial)
		{
			return new SituacaoListValue(valorInicial);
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
			Add(new NameValuePair("1", "Ativo"));
			Add(new NameValuePair("0", "Inativo"));
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		#region Métodos Auxiliares

		public static String GetCodigo(SituacaoEnum tipo)
		{
			return Get()[(int)tipo].Key;
		}

		public static String GetValor(SituacaoEnum tipo)
		{
			return Get()[(int)tipo].Value;
		}

		/// <summary>
		/// For example, true becomes key "1", which is found at index 1. ND is returned only if no
		/// key matches.
		/// </summary>
		public static SituacaoEnum GetEnum(bool codigo)
		{
			string c = string.Empty;
			if (codigo)
                c = "1";
            else
                c = "0";

			SituacaoListValue lista = Get();
			for (int i = 0; i < lista.Count; i++)
				if (lista[i].Key == c)
					return (SituacaoEnum)i;
			return SituacaoEnum.ND;
		}
		#endregion

	}
}
