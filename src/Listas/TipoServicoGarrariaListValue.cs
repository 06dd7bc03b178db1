/*
 * Builds a read-only list of garage service types. A private FilterCriteria object carries the
 * factory options into AddItems: the text for the empty-key first entry and a SemCIV flag that
 * drops the CIV entry. The enum helpers always go through the parameterless Get(), so CIV is
 * present and each TipoServicoGarrariaEnum value is read as a position in that full list.
 */
using System;
using Csla;

namespace SIVPP.Library.Listas
{
	[Serializable()]
	public class TipoServicoGarrariaListValue : NameValueListBase<string, string>
	{
		TipoServicoGarrariaListValue(FilterCriteria filterCriteria)
		{
			AddItems(filterCriteria);
		}

		public static TipoServicoGarrariaListValue Get()
		{
			return new TipoServicoGarrariaListValue(new FilterCriteria());
		}
		public static TipoServicoGarrariaListValue Get(string valorInicial)
		{
			return new TipoServicoGarrariaListValue(new FilterCriteria(valorInicial));
		}
		public static TipoServicoGarrariaListValue Get(string valorInicial,bool semCIV)
		{
			return new TipoServicoGarrariaListValue(new FilterCriteria(valorInicial, semCIV));
		}

		void AddItems(FilterCriteria filterCriteria)
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;
			
			if (!string.IsNullOrEmpty(filterCriteria.InitialValue))
			{
				Add(new NameValuePair(String.Empty, filterCriteria.InitialValue));
			}
			else
			{
				Add(new NameValuePair(String.Empty, "(TODOS)"));
			}
			// With SemCIV set, every later entry moves up one place. For example, CIPP goes from
			// index 2 to 1, so enum positions no longer match this list.
			if (!filterCriteria.SemCIV)
			{
				Add(new NameValuePair("CIV", "CIV"));
			}
			Add(new NameValuePair("CIPP", "CIPP"));
			Add(new NameValuePair("OUTROS", "OUTROS"));
			Add(new NameValuePair("Descontaminacao", "Descontaminação"));
			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		#region Métodos Auxiliares

		public static String GetCodigo(TipoServicoGarrariaEnum tipo)
		{
			return Get()[(int)tipo].Key;
		}

		public static String GetValor(TipoServicoGarrariaEnum tipo)
		{
			return Get()[(int)tipo].Value;
		}

		/// <summary>
		/// Returns the position of the code as an enum. An unknown code falls back to CIV instead
		/// of an ND value.
		/// </summary>
		public static TipoServicoGarrariaEnum GetEnum(string codigo)
		{
			TipoServicoGarrariaListValue lista = TipoServicoGarrariaListValue.Get();
			for (int i = 0; i < lista.Count; i++)
				if (lista[i].Key == codigo)
					return (TipoServicoGarrariaEnum)i;
			return TipoServicoGarrariaEnum.CIV;
		}
		#endregion

		[Serializable()]
		private class FilterCriteria
		{
			public string InitialValue = String.Empty;
			public bool InitialValueEnabled = false;
			/// <summary>
			/// Left false by the parameterless and single-argument constructors, so only the
			/// two-argument Get can drop CIV.
			/// </summary>
			public bool SemCIV;

			public FilterCriteria(string initialValue)
			{
				InitialValue = initialValue;
				InitialValueEnabled = true;
			}

			public FilterCriteria(string initialValue,bool semCIV)
			{
				InitialValue = initialValue;
				InitialValueEnabled = true;
				this.SemCIV = semCIV;
			}


			public FilterCriteria()
			{
			}
		}
	}
}
