using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;

namespace SIVPP.Library.NaoConformidade
{
	/// <summary>
	/// SIVPP_NaoConformidades_View (read only object).<br/>
	/// This is a generated base class of <see cref="NaoConformidadeViewChildInfo"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="NaoConformidadeViewListInfo"/> collection.
	/// </remarks>
	[Serializable]
	public class NaoConformidadeViewChildInfo : ReadOnlyBase<NaoConformidadeViewChildInfo>
	{
		#region Business Properties
		
		private Guid _id = System.Guid.Empty;
        private string _norma = string.Empty;
        private string _item = string.Empty;
        private int _ordenacao;
        private string _descricao = string.Empty;
        private bool _itemDeAgrupamento;
        private bool _grupoInspecao;

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

        public string Norma
        {
            get { return _norma; }
        }

        public string Item
        {
            get { return _item; }
        }

        public int Ordenacao
        {
            get { return _ordenacao; }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        public bool ItemDeAgrupamento
        {
            get { return _itemDeAgrupamento; }
        }

        public bool GrupoInspecao
        {
            get { return _grupoInspecao; }
        }

        public string ItemDescricao 
        { 
            get
            {
                return String.Format("{0} - {1}", _item, _descricao);
            }
        }

        /// <summary>
        /// Gets the unique business object identifier.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

		#endregion

		#region Factory Methods

		internal static NaoConformidadeViewChildInfo Get(SafeDataReader dr)
		{
			return new NaoConformidadeViewChildInfo(dr);
		}
		
		#endregion

		#region Constructor

		private NaoConformidadeViewChildInfo(SafeDataReader dr)
		{ 
			Fetch(dr);
		}
		#endregion

		#region Data Access

		private void Fetch(SafeDataReader dr)
		{
			// Value properties
			FetchObject(dr);
            FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			// use try..catch since we are loading to read-only fields
			// using private variables
			try
			{
				_id = dr.GetGuid("Id");
                _norma = dr.GetString("Norma");
                _item = dr.GetString("Item");
                _ordenacao = dr.GetInt32("Ordenacao");
                _descricao = dr.GetString("Descricao");
                _itemDeAgrupamento = dr.GetBoolean("ItemDeAgrupamento");
                _grupoInspecao = dr.GetBoolean("GrupoInspecao");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

        /// <summary>
        /// Load child objects.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

		#endregion
	}
}
