/*
 * Read-only row of DadoRncCivViewListInfo, built only through the internal Get from a reader the
 * list has already moved onto a row. FetchObject copies the same columns that DadoRncCiv loads.
 * FetchChildren then queries NaoConformidadeViewListInfo for Item and Descricao, so every row
 * built costs one extra query. ItemDisposicao and DescricaoDescricaoAdicional join fields for
 * display.
 */
namespace SIVPP.Library.DadoRNC.DadoRncCiv
{
	using System;
	using Csla;
	using Csla.Data;
    using OtimizaCsla;

    using SIVPP.Library.NaoConformidade;

	[Serializable()]
    public class DadoRncCivViewChildInfo : ReadOnlyBase<DadoRncCivViewChildInfo>
	{
		#region Properties

		private Guid _id = Guid.Empty;
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id 
		{ 
			get
			{
				return _id;
			}
		}

		private Guid _principal_EmpresasId = Guid.Empty;
		public Guid Principal_EmpresasId
		{
			get
			{
				return _principal_EmpresasId;
			}
		}

		private Guid _sIVPP_OrdensServicoId = Guid.Empty;
		public Guid SIVPP_OrdensServicoId
		{
			get
			{
				return _sIVPP_OrdensServicoId;
			}
		}

		private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
		public Guid SIVPP_OrdensServicoItensId
		{
			get
			{
				return _sIVPP_OrdensServicoItensId;
			}
		}

		private Guid _sIVPP_NaoConformidadesId = Guid.Empty;
		public Guid SIVPP_NaoConformidadesId
		{
			get
			{
				return _sIVPP_NaoConformidadesId;
			}
        }

        private string _item = string.Empty;
        public string Item
        {
            get
            {
                return _item;
            }
        }

		private string _descricaoAdicional = string.Empty;
		public string DescricaoAdicional
		{
			get
			{
				return _descricaoAdicional;
			}
		}

		/// <summary>
		/// Created with the flag set to true, and FetchObject passes this field's EmptyIsMin on to
		/// GetSmartDate, so that setting governs how a null DataEmissao column is read.
		/// </summary>
		private SmartDate _dataEmissao = new SmartDate(true);
		public DateTime DataEmissao
		{
			get
			{
				return _dataEmissao.Date;
			}
		}

		public string DataEmissaoString
		{
			get
			{
				return _dataEmissao.Text;
			}
        }
		private string _civNumero = string.Empty;
		public string CivNumero
		{
			get
			{
				return _civNumero;
			}
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get
            {
                return _descricao;
            }
        }

		private string _disposicao = string.Empty;
		public string Disposicao
		{
			get
			{
				return _disposicao;
			}
        }

        public string ItemDisposicao
        {
            get
            {
                // For example, Item "A1" and Disposicao "Retrabalho" give "A1 - Retrabalho", and a
                // row whose lookup found nothing gives " - Retrabalho".
                return String.Format("{0} - {1}", _item, _disposicao);
            }
        }

        public string DescricaoDescricaoAdicional
        {
            get
            {
                return String.Format("{0} - {1}", _descricao, _descricaoAdicional);
            }
        }

		private Guid _inspecaoId = Guid.Empty;
		public Guid InspecaoId
		{
			get
			{
				return _inspecaoId;
			}
        }
		
		#endregion

		#region Id Value

		/// <summary>
		/// Retorna o Id a ser usado para setar a propriedade ID do ReportParameter na exibição do relatório.
		/// Em objetos filhos, retornar o ID do objeto pai.
		/// </summary>
		protected override object GetIdValue()
		{
			// Returns the row's own Id.
			return _id;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Does not call Read: the caller must already have advanced the reader, and the new object
		/// takes the values of the current row.
		/// </summary>
		internal static DadoRncCivViewChildInfo Get(SafeDataReader dr)
		{
			return new DadoRncCivViewChildInfo(dr);
		}

		private DadoRncCivViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region Data Access

		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);

			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
                // A missing or mistyped column surfaces as DataReaderException rather than as the
                // reader's own exception.
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _civNumero = dr.GetString("CivNumero");
                _sIVPP_NaoConformidadesId = dr.GetGuid("SIVPP_NaoConformidadesId");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _disposicao = dr.GetString("Disposicao");
                _inspecaoId = dr.GetGuid("InspecaoId");

			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
            // Ignores the reader and runs the lookup by SIVPP_NaoConformidadesId instead.
            ObterNaoConformidadeNome();
        }

		#endregion

        #region Outros Métodos

        private void ObterNaoConformidadeNome()
        {
            NaoConformidadeViewListInfo dados = NaoConformidadeViewListInfo.GetById(_sIVPP_NaoConformidadesId);
            // When nothing matches, Item and Descricao stay empty strings.
            if (dados.Count > 0)
            {
                _item = dados[0].Item;
                _descricao = dados[0].Descricao;
            }
        }

        #endregion

	}
}
