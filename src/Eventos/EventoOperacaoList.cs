using System;
using System.Windows.Forms;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Eventos
{
	/// <summary>
	/// Classsificação das indicação da operacão do Evento.
	/// </summary>
	/// <remarks>Objeto: NameValueListBase</remarks>  
	public class EventoOperacaoList : NameValueListBase<string, string>
	{
		private EventoOperacaoList()
		{
		}

		/// <summary>
		/// Retorna uma instância Csla.NameValueListBase,
		/// que pode ser utilizada diretamente para atribuição ao DataSource 
		/// de um ComboBox (link Combo.DataSource = EventoOperacaoList.GetIndicacaoListValue())
		/// </summary>
		/// <returns></returns>
		public static EventoOperacaoList GetIndicacaoListValue()
		{
			return DataPortal.Fetch<EventoOperacaoList>(new FilterCriteria());
		}

		/// <summary>
		/// Retorna uma instância Csla.NameValueListBase,
		/// que pode ser utilizada diretamente para atribuição 
		/// ao DataSource  de um ComboBox.
		/// Permite a adição de um valor inicial (vazio) ao combo.
		/// </summary>
		/// <returns></returns>
		public static EventoOperacaoList GetIndicacaoListValue(string inicial)
		{
			return DataPortal.Fetch<EventoOperacaoList>(new FilterCriteria(inicial));
		}

        [Serializable()]
        private class FilterCriteria
        {
            public string Inicial = string.Empty;
            public FilterCriteria(string inicial)
            { Inicial = inicial; }
            public FilterCriteria()
            { }
        }

		/// <summary>
		/// Preenche esse NameValueListBase com os valores da propriedade .texto e .valor.
		/// </summary>
		/// <param name="criteria"></param>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-changed notifications are suspended and the list is opened for writing only
			// while it is filled; both are restored at the end.
			this.RaiseListChangedEvents = false;
			this.IsReadOnly = false;

			// An empty inicial adds no blank entry. inicial must not be null, because Trim is
			// called on it. The blank entry has an empty key, so selecting it yields an empty
			// operation value.
			if (criteria.Inicial != string.Empty)
			{ Add(new NameValuePair(string.Empty, criteria.Inicial.Trim())); }

			// Key and display text are both the enum name, matching how RegistrarEvento stores
			// Operacao. A new enum member appears here only if it is added to this list.
			Add(new NameValuePair(OperacaoEventoEnum.ND.ToString(), OperacaoEventoEnum.ND.ToString()));
			Add(new NameValuePair(OperacaoEventoEnum.CopiarVideos.ToString(), OperacaoEventoEnum.CopiarVideos.ToString()));
			Add(new NameValuePair(OperacaoEventoEnum.ExcluirVideos.ToString(), OperacaoEventoEnum.ExcluirVideos.ToString()));
			Add(new NameValuePair(OperacaoEventoEnum.ExecutarVideos.ToString(), OperacaoEventoEnum.ExecutarVideos.ToString()));
			Add(new NameValuePair(OperacaoEventoEnum.MonitorarEspacoCameras.ToString(), OperacaoEventoEnum.MonitorarEspacoCameras.ToString()));
			Add(new NameValuePair(OperacaoEventoEnum.MonitorarVideosSendoGravado.ToString(), OperacaoEventoEnum.MonitorarVideosSendoGravado.ToString()));
			Add(new NameValuePair(OperacaoEventoEnum.VerificarMaster.ToString(), OperacaoEventoEnum.VerificarMaster.ToString()));
            Add(new NameValuePair(OperacaoEventoEnum.CancelarLaudo.ToString(), OperacaoEventoEnum.CancelarLaudo.ToString()));
            Add(new NameValuePair(OperacaoEventoEnum.EmitirLaudo.ToString(), OperacaoEventoEnum.EmitirLaudo.ToString()));
            Add(new NameValuePair(OperacaoEventoEnum.EnviarFoto.ToString(), OperacaoEventoEnum.EnviarFoto.ToString()));
            Add(new NameValuePair(OperacaoEventoEnum.EnviarFotosLaudosPendentes.ToString(), OperacaoEventoEnum.EnviarFotosLaudosPendentes.ToString()));
            Add(new NameValuePair(OperacaoEventoEnum.EnviarEmail.ToString(), OperacaoEventoEnum.EnviarEmail.ToString()));

			// Restoring read-only after filling stops bound controls from changing the list.
			this.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
	}
}
