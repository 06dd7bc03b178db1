using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Listas.Cores
{

	/// <summary>
	/// CorViewChildInfo (read only object).<br/>
	/// Este é um objeto somente leitura.
	/// </summary>
	[Serializable()]
	public class CorViewChildInfo : ReadOnlyBase<CorViewChildInfo>
	{
		#region Business Methods
		
		int _id;

		[System.ComponentModel.DataObjectField(true, false)]
		public int Id
		{
			get { return _id; }
		}

		string _descricao = string.Empty;

		public string Descricao
		{
			get { return _descricao; }
		}

		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion
        
		#region Access Data

		internal static CorViewChildInfo Get(SafeDataReader dr)
		{
			return new CorViewChildInfo(dr);
		}
        #endregion

		#region Factory Methods

		private CorViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region Data Access

		private void Fetch(SafeDataReader dr)
		{
			// Valores dos campos da classe            
			FetchObject(dr);
			FetchChildren(dr);
		}

		/// <summary>
		/// Retorna o objeto preenchido com dados.
		/// </summary>
		/// <param name="dr">Dados para serem atribuídos ao objeto.</param>
		private void FetchObject(SafeDataReader dr)
		{            
            try
			{
				_id = dr.GetInt32("Id");
				_descricao = dr.GetString("Descricao");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

        /// <summary>
        /// Retorna objetos filhos preenchidos com dados.
        /// </summary>       
        /// <param name="dr">Dados para serem atribuídos aos objetos.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }        
		#endregion
	}
}
