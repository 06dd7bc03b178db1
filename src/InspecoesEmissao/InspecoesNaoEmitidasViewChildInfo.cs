/*
 * Holds one row of the inspecoes-nao-emitidas view as a read-only item, filled once from a
 * SafeDataReader by Get through the private constructor and FetchObject.
 * InspecoesNaoEmitidasViewListInfo calls Get once for each row it reads. Besides the raw columns,
 * the item derives a display string for the conclusion time. It also derives a zero-padded number
 * whose source column depends on TipoServico.
 */
using System;
using Csla;
using Csla.Validation;
using Csla.Data;
using System.Data.SqlClient;
using System.ComponentModel;

namespace SIVPP.Library.InspecoesEmissao
{
	[global::System.Serializable()]
	public class InspecoesNaoEmitidasViewChildInfo : ReadOnlyBase<InspecoesNaoEmitidasViewChildInfo>
	{
		#region Business Methods

        private Guid _inspecaoId = Guid.Empty;
		private Guid _empresaId = Guid.Empty;
        private string _empresaCnpj = string.Empty;
        private string _empresaLogin = string.Empty;
        private string _empresaSenha = string.Empty;
        private string _resourceValue = string.Empty;
        private string _numeroCIPP = string.Empty;
        private string _numeroCIV = string.Empty;
        private string _tipoServico = string.Empty;
        /// <summary>
        /// Created with emptyIsMin true, so an empty date reads as DateTime.MinValue rather than
        /// MaxValue.
        /// </summary>
        private SmartDate _conclusaoDataHora = new SmartDate(true);
        private string _numeroOs = string.Empty;

        [DataObjectField(true, false)]
        public Guid InspecaoId { get { return this._inspecaoId; } }
        public Guid EmpresaId { get { return this._empresaId; } }
        public string EmpresaCnpj { get { return this._empresaCnpj; } }
        public string EmpresaLogin { get { return this._empresaLogin; } }
        public string EmpresaSenha { get { return this._empresaSenha; } }
        public string ResourceValue { get { return this._resourceValue; } }
        public string NumeroCIPP { get { return this._numeroCIPP; } }
        public string NumeroCIV { get { return this._numeroCIV; } }
        public string TipoServico { get { return this._tipoServico; } }
        public DateTime ConclusaoDataHora { get { return this._conclusaoDataHora.Date; } }
        /// <summary>
        /// Sets the format on the stored SmartDate before reading Text, so every call yields
        /// day/month/year hour:minute. An empty date gives an empty string.
        /// </summary>
        public string ConclusaoDataHoraString { get { this._conclusaoDataHora.FormatString = "dd/MM/yyyy HH:mm"; return this._conclusaoDataHora.Text; } }
        /// <summary>
        /// Only the exact text "CIV" selects NumeroCIV; any other value, empty included, uses
        /// NumeroCIPP. Padding to six places turns "42" into "000042" and leaves numbers of six or
        /// more characters unchanged.
        /// </summary>
        public string NumeroFormatado { get { return TipoServico == "CIV" ? _numeroCIV.PadLeft(6, '0') : _numeroCIPP.PadLeft(6, '0'); } }
        public string NumeroOs { get { return _numeroOs; } }

		protected override object GetIdValue()
		{
			// CSLA treats InspecaoId as the identity of the item.
			return _inspecaoId;
		}

		#endregion

		#region Factory Methods

		internal static InspecoesNaoEmitidasViewChildInfo Get(SafeDataReader dr)
		{
			return new InspecoesNaoEmitidasViewChildInfo(dr);
		}

		private InspecoesNaoEmitidasViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
		{
			// Value properties
			try
			{
				this._inspecaoId = dr.GetGuid("InspecaoId");
				this._empresaId = dr.GetGuid("EmpresaId");
                _empresaCnpj = dr.GetString("EmpresaCnpj");
                _empresaLogin = dr.GetString("EmpresaLogin");
                _empresaSenha = dr.GetString("EmpresaSenha");
                _resourceValue = dr.GetString("ResourceValue");
                _numeroCIPP = dr.GetString("NumeroCIPP");
                _numeroCIV = dr.GetString("NumeroCIV");
                _tipoServico = dr.GetString("TipoServico");
                // Passes the field's own EmptyIsMin so that a null column becomes an empty date
                // with the same MinValue convention, marked as local time.
                _conclusaoDataHora = dr.GetSmartDate("ConclusaoDataHora", this._conclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
                _numeroOs = dr.GetString("NumeroOs");
			}
			catch (Exception ex)
			{
				// A missing column or one of the wrong type ends the whole row load with this
				// wrapped exception.
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion
	}
}
