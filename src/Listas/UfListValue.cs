/*
 * Builds a read-only list of 27 two-letter state codes in alphabetical order, each used as both
 * key and text. There is no default "all" entry. An empty-key first entry appears only when a
 * non-empty initial text is passed, so an item's index depends on which factory was called.
 */
using System;

namespace SIVPP.Library.Listas
{
	[Serializable()]
	public class UfListValue : Csla.NameValueListBase<String, String>
	{
		#region Criacao do Objeto

		private UfListValue(string inicial)
		{
			this.AddItems(inicial);
		}

		public static UfListValue GetUfListValue()
		{
			return new UfListValue(String.Empty);
		}

		public static UfListValue GetUfListValue(string inicial)
		{
			return new UfListValue(inicial);
		}

		#endregion

		#region Metodos Privados

		private void AddItems(String inicial)
		{
			// Additions are made with change notifications off and the read-only lock lifted. Both
			// are restored at the end so bound controls see one finished, locked list.
			this.RaiseListChangedEvents = false;
			this.IsReadOnly = false;

			// With String.Empty, AC is at index 0. With any other text, it moves to index 1 behind
			// that entry.
			if (inicial != String.Empty)
				this.Add(new NameValuePair(String.Empty, inicial));
			this.Add(new NameValuePair("AC", "AC"));
			this.Add(new NameValuePair("AL", "AL"));
			this.Add(new NameValuePair("AM", "AM"));
			this.Add(new NameValuePair("AP", "AP"));
			this.Add(new NameValuePair("BA", "BA"));
			this.Add(new NameValuePair("CE", "CE"));
			this.Add(new NameValuePair("DF", "DF"));
			this.Add(new NameValuePair("ES", "ES"));
			this.Add(new NameValuePair("GO", "GO"));
			this.Add(new NameValuePair("MA", "MA"));
			this.Add(new NameValuePair("MG", "MG"));
			this.Add(new NameValuePair("MS", "MS"));
			this.Add(new NameValuePair("MT", "MT"));
			this.Add(new NameValuePair("PA", "PA"));
			this.Add(new NameValuePair("PB", "PB"));
			this.Add(new NameValuePair("PE", "PE"));
			this.Add(new NameValuePair("PI", "PI"));
			this.Add(new NameValuePair("PR", "PR"));
			this.Add(new NameValuePair("RJ", "RJ"));
			this.Add(new NameValuePair("RN", "RN"));
			this.Add(new NameValuePair("RO", "RO"));
			this.Add(new NameValuePair("RR", "RR"));
			this.Add(new NameValuePair("RS", "RS"));
			this.Add(new NameValuePair("SC", "SC"));
			this.Add(new NameValuePair("SE", "SE"));
			this.Add(new NameValuePair("SP", "SP"));
			this.Add(new NameValuePair("TO", "TO"));

			this.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		#endregion
		}
	}
}
