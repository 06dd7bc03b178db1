/*
 * Holds every decontamination purpose type for one decontamination record, one FinalidadeChild per
 * type, with Selecionado marking the chosen ones. New and Get both end in
 * CompletarListaFinalidades, which adds an unselected child for each type from
 * FinalidadeDescontaminacaoTipoListValue that the list lacks. On save, DataPortal_Update deletes
 * stored rows that were unselected and saves selected items under the list's DescontaminacaoId.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using PrincipalLibrary;
using SIVPP.Library.FinalidadesDescontaminacao;
using OtimizaCsla;

namespace SIVPP.Library.Descontaminacoes.Finalidades
{
	[Serializable()]

	public class FinalidadeList : BusinessListBase<FinalidadeList, FinalidadeChild>
	{
		#region Propriedade

		private Guid _descontaminacaoId = Guid.Empty;
		public Guid DescontaminacaoId
		{
			get { return _descontaminacaoId; }
			set { _descontaminacaoId = value; }
		}

		#endregion

		#region Autorizacoes

		private FinalidadeList() { }

		/// <summary>
		/// Built directly rather than through the DataPortal, so a new list is filled at once with
		/// every type, none of them selected.
		/// </summary>
		private FinalidadeList(Guid descontaminacaoId)
		{
			_descontaminacaoId = descontaminacaoId;
			CompletarListaFinalidades();
		}

		#endregion

		#region Factory Methods

		public static FinalidadeList New(Guid descontaminacaoId)
		{
			return new FinalidadeList(descontaminacaoId);
		}

		public static FinalidadeList Get(SafeDataReader dr)
		{
			return DataPortal.Fetch<FinalidadeList>(dr);
		}

		#endregion

		#region DataPortal

		private void DataPortal_Fetch(SafeDataReader dr)
		{
			this.RaiseListChangedEvents = false;
			ExecuteFetch(dr);
			// Stored rows are read first so that Contains skips their types and only missing types
			// are added.
			CompletarListaFinalidades();
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SafeDataReader dr)
		{
			while (dr.Read())
			{
				this.Add(FinalidadeChild.Get(dr));
			}
		}

		private void CompletarListaFinalidades()
		{
			var list = FinalidadeDescontaminacaoTipoListValue.Get();

			foreach (NameValueListBase<Guid, string>.NameValuePair item in list)
			{
				if (!this.Contains(item.Key))
				{
					// The parent Id is Guid.Empty here; DataPortal_Update assigns the real one
					// before saving.
					FinalidadeChild childInfo = FinalidadeChild.New(System.Guid.Empty, item.Key, item.Value);
					this.Add(childInfo);
				}
			}
		}

		protected override void DataPortal_Update()
		{
			this.RaiseListChangedEvents = false;

			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				cn.Open();

				//Apaga os Deletados
				foreach (FinalidadeChild obj in base.DeletedList)
				{
					obj.DeleteChild(cn);
				}

				base.DeletedList.Clear();


				for (int i = 0; i < this.Count; i++)
				{
					FinalidadeChild item = this[i];
					// A stored item that was unselected has its row deleted; DeleteChild marks it
					// new, so it stays in the list as an unsaved option.
					if (!item.Selecionado && !item.IsNew)
					{
						item.DeleteChild(cn);
					}

					// Each savable selected item gets the list's DescontaminacaoId and is saved;
					// Save returns a new instance, which replaces the old one at index i.
					if (item.IsSavable && item.Selecionado)
					{
						item.DescontaminacaoId = _descontaminacaoId;
						item.ApplyEdit();
						this[i] = item.Save();
					}
				}

				base.DeletedList.Clear();
			}

			this.RaiseListChangedEvents = true;
		}

		#endregion

		#region SaveOverride

		public override FinalidadeList Save()
		{
			return base.Save();
		}

		#endregion

		public SortedBindingList<FinalidadeChild> GetSortedList()
		{
			return new SortedBindingList<FinalidadeChild>(this);
		}

		public FinalidadeChild FindBy(Guid finalidadeDescontaminacaoId)
		{
			foreach (FinalidadeChild item in this)
			{
				if (item.FinalidadeDescontaminacaoId.Equals(finalidadeDescontaminacaoId))
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		public bool Contains(Guid finalidadeDescontaminacaoId)
		{
			foreach (FinalidadeChild item in this)
			{
				if (item.FinalidadeDescontaminacaoId.Equals(finalidadeDescontaminacaoId))
				{
					return true;
				}
			}

			return false;
		}


		public void DesmarcarTodos()
		{
			foreach (FinalidadeChild item in this)
			{
				item.Selecionado = false;
			}
		}

		public void MarcarItem(String descricao)
		{
			foreach (FinalidadeChild item in this)
			{
				// Compared case-insensitively through ToUpper; only the first match is selected,
				// and no match changes nothing.
				if (item.FinalidadeDescricao.ToUpper().Equals(descricao.ToUpper()))
				{
					item.Selecionado = true;
					return;
				}
			}
		}

		public string ObterFinalidades()
		{
			string descricoes = string.Empty;

			foreach (FinalidadeChild item in this)
			{
				if (item.Selecionado)
				{
					// Selected descriptions are joined with " ;" and the trailing separator is
					// trimmed: A and B give "A ;B", and no selection gives an empty string.
					descricoes = descricoes + item.FinalidadeDescricao + " ;";
				}
			}

			if (descricoes.EndsWith(" ;"))
			{
				descricoes = descricoes.Remove(descricoes.Length - 2, 2);
			}

			return descricoes;
		}
	}
}
