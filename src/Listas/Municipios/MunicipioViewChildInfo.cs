/*
 * Builds a read-only municipality item from a SafeDataReader that is already positioned on a row.
 * The internal Get factory calls the private constructor, which runs Fetch; Fetch reads the
 * columns in FetchObject and then calls FetchChildren, whose body is empty. With the uf flag true,
 * only UF is read, so Codigo stays 0 and every such item reports 0 as its id. Any read error is
 * rethrown wrapped in a DataReaderException.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Listas.Municipios
{
	[Serializable()]
	public class MunicipioViewChildInfo : ReadOnlyBase<MunicipioViewChildInfo>
	{
		#region Atributos de Negócio

		private Int32 _codigo = 0;
		private String _uF = String.Empty;
		private String _municipioNome = String.Empty;
		#endregion
		#region Atributos de Controle

		#region Propriedade da Interface

		[System.ComponentModel.DataObjectField(true, false)]
		public Int32 Codigo
		{
			get
			{
				return _codigo;
			}
		}

		public String UF
		{
			get
			{
				return _uF;
			}
		}

		public String MunicipioNome
		{
			get
			{
				return _municipioNome;
			}
		}
		#endregion

		#endregion
		#region Métodos Auxiliares

		/// <summary>
		///  Retorna o valor do campo que representa o id do Objeto
		/// </summary>
		/// <returns>Código</returns>
		protected override object GetIdValue()
		{
			return _codigo;
		}

		internal static MunicipioViewChildInfo Get(SafeDataReader dr, bool uf)
		{
			return new MunicipioViewChildInfo(dr, uf);
		}
		#endregion
		#region Construtor

		private MunicipioViewChildInfo(SafeDataReader dr, bool uf)
		{
			Fetch(dr, uf);
		}

		#endregion
		#region DataPortal

		private void Fetch(SafeDataReader dr, bool uf)
		{
			FetchObject(dr, uf);
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr, bool uf)
		{
			try
			{
				// In this branch the reader only needs a UF column, and MunicipioNome stays an
				// empty string.
				if (uf)
				{
					this._uF = dr.GetString("UF");
				}
				else
				{
					_codigo = dr.GetInt32("Codigo");
					_uF = dr.GetString("UF");
					_municipioNome = dr.GetString("MunicipioNome");
				}
			}
			catch (Exception ex)
			{
				// The original exception is passed into the wrapper, so the failing column's error
				// is not lost.
				throw new DataReaderException(ex);
			}
		}


		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion
	}
}
