/*
 * Read-only Csla object holding one row of the due-to-expire service order view, filled from a
 * SafeDataReader positioned on that row. Get is the only way to create one: it runs the private
 * constructor, which reads seven columns into fields. The object exposes only getters afterwards
 * and is identified by NumeroOs. Dates are kept as SmartDate and exposed both as DateTime and as
 * display text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIVPP.Library.OrdemServico.OrdensServicoAVencer
{
	#region Business Methods
	[Serializable]
	public class OrdemServicoAVencerViewChildInfo : ReadOnlyBase<OrdemServicoAVencerViewChildInfo>
	{
		#region Properties
		private string _numeroOs = string.Empty;
		[System.ComponentModel.DataObjectField(true, false)]
		public string NumeroOs
		{
			get
			{
				return _numeroOs;
			}
		}
		private string _tipoServico = string.Empty;
		public string TipoServico
		{
			get
			{
				return _tipoServico;
			}
		}

        private decimal _valor = 0;
        public decimal Valor
        {
            get
            {
                return _valor;
            }
        }
		/// <summary>
		/// Created with emptyIsMin true, so an empty date reads as DateTime.MinValue through
		/// DataAbertura.
		/// </summary>
		private SmartDate _dataAbertura = new SmartDate(true);
		public DateTime DataAbertura
		{
			get
			{
				return _dataAbertura.Date;
			}
		}
		public string DataAberturaString
		{
			get
			{
				return _dataAbertura.Text;
			}
		}
		private SmartDate _dataVencimento = new SmartDate(true);
		public DateTime DataVencimento
		{
			get
			{
				return _dataVencimento.Date;
			}
		}
		public string DataVencimentoString
		{
			get
			{
				return _dataVencimento.Text;
			}
		}
		private string _proprietarioNome = string.Empty;
		public string ProprietarioNome
		{
			get
			{
				return _proprietarioNome;
			}
		}
		private string _contratanteNome = string.Empty;
		public string ContratanteNome
		{
			get
			{
				return _contratanteNome;
			}
		}
		/// <summary>
		/// Csla's ReadOnlyBase uses this value for equality, so two rows with the same NumeroOs
		/// compare equal.
		/// </summary>
		protected override object GetIdValue()
		{
			return _numeroOs;
		}
		#endregion

		#region Factory Methods
		/// <summary>
		/// The reader must already be on a row; this reads it but does not advance it, which is
		/// left to the caller's Read loop.
		/// </summary>
		internal static OrdemServicoAVencerViewChildInfo Get(SafeDataReader dr)
		{
			return new OrdemServicoAVencerViewChildInfo(dr);
		}
		#endregion
		
		#region Constructors
		private OrdemServicoAVencerViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}
		#endregion

		#region Data Access
		private void Fetch(SafeDataReader dr)
		{
			this.FetchObject(dr);
			this.FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_numeroOs = dr.GetString("NumeroOs");
				_tipoServico = dr.GetString("TipoServico");
                _valor = dr.GetDecimal("Valor");
				// Passing the field's own EmptyIsMin keeps the empty-date handling of the initial
				// value; the date is read as DateTimeKind.Local.
				_dataAbertura = dr.GetSmartDate("DataAbertura", _dataAbertura.EmptyIsMin, DateTimeKind.Local);
				_dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
				_proprietarioNome = dr.GetString("ProprietarioNome");
				_contratanteNome = dr.GetString("ContratanteNome");
			}
			catch (Exception ex)
			{
				// Any read error, such as a missing column or a wrong type, is rethrown as
				// DataReaderException built from the original exception.
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion
	}
	#endregion
}
