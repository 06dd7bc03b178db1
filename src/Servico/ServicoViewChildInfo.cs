/*
 * Holds one read-only row of the services view, filled from the current row of a SafeDataReader
 * that ServicoViewListInfo is iterating. Get is the entry point: the private constructor calls
 * Fetch, which copies every column into its field in FetchObject and then calls FetchChildren. All
 * properties are getters over those fields. TipoServicoString and SituacaoString turn the stored
 * service type and status into display text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Servico
{
	#region ReadOnlyChild

	/// <summary>
	/// Exposes no setters, so values change only when a new instance is built from another reader
	/// row.
	/// </summary>
	[Serializable()]
	public class ServicoViewChildInfo : ReadOnlyBase<ServicoViewChildInfo>
	{
				
		#region Properties and Methods
		
		#region Primary Key

		private Guid _id = Guid.Empty;
		/// <summary>
		/// Marks Id as the primary key for data-binding designers. It is also the value GetIdValue
		/// hands to CSLA as the object's identity.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get
			{
				return _id;
			}
		}
		#endregion
		

			
		#region Principal_EmpresasId

		private Guid _principal_EmpresasId = Guid.Empty;
		public Guid Principal_EmpresasId
		{
			get
			{
				return _principal_EmpresasId;
			}
		}
		#endregion
			
		#region SIVPP_RelatoriosId

		private Guid _sIVPP_RelatoriosId = Guid.Empty;
		public Guid SIVPP_RelatoriosId
		{
			get
			{
				return _sIVPP_RelatoriosId;
			}
		}
		#endregion
			
		#region SIVPP_CheckListId

		private Guid _sIVPP_CheckListId = Guid.Empty;
		public Guid SIVPP_CheckListId
		{
			get
			{
				return _sIVPP_CheckListId;
			}
		}
		#endregion
			
		#region TipoServico

		private string _tipoServico = string.Empty;
		public string TipoServico
		{
			get
			{
				return _tipoServico;
			}
		}

        public string TipoServicoString
        {
            get
            {
                // Converts the stored code to its enumeration value and then to display text
                // through TipoServicoGarrariaListValue, so the result depends on how that class
                // maps the code.
                return TipoServicoGarrariaListValue.GetValor(TipoServicoGarrariaListValue.GetEnum(_tipoServico));
            }
        }
		#endregion
			
		#region Descricao

		private string _descricao = string.Empty;
		public string Descricao
		{
			get
			{
				return _descricao;
			}
		}
		#endregion
			
		#region Procedimentos

		private string _procedimentos = string.Empty;
		public string Procedimentos
		{
			get
			{
				return _procedimentos;
			}
		}
		#endregion

        #region InstrucoesTrabalho

        private string _instrucoesTrabalho = string.Empty;
        public string InstrucoesTrabalho
        {
            get
            {
                return _instrucoesTrabalho;
            }
        }
        #endregion

			
		#region ValidadeMes

		/// <summary>
		/// Numeric here, whereas ServicoPesquisa holds the same column as text for LIKE searches.
		/// It is zero when the column is null, because SafeDataReader yields 0.
		/// </summary>
		private int _validadeMes = 0;
		public int ValidadeMes
		{
			get
			{
				return _validadeMes;
			}
		}
		#endregion
					
		#region ValidadeDia

		private int _validadeDia = 0;
		public int ValidadeDia
		{
			get
			{
				return _validadeDia;
			}
		}
		#endregion
					
		#region Valor

		/// <summary>
		/// Decimal amounts as read from the view. SafeDataReader yields 0 for a null column.
		/// </summary>
		private decimal _valor = 0;
		public decimal Valor
		{
			get
			{
				return _valor;
			}
		}
		#endregion
					
		#region DescontoMaximo

		private decimal _descontoMaximo = 0;
		public decimal DescontoMaximo
		{
			get
			{
				return _descontoMaximo;
			}
		}
		#endregion
					
		#region DescontoReais

		private decimal _descontoReais = 0;
		public decimal DescontoReais
		{
			get
			{
				return _descontoReais;
			}
		}
		#endregion
					
		#region Situacao

		private bool _situacao = false;
		public bool Situacao
		{
			get
			{
				return _situacao;
			}
		}

        /// <summary>
        /// Display text for Situacao: "Ativo" when true, otherwise "Inativo".
        /// </summary>
        public string SituacaoString
        {
            get
            {
                if (_situacao)
                {
                    return "Ativo";
                }
                return "Inativo";
            }
        }
		#endregion

        #region RelatorioNome

        private string _relatorioNome = string.Empty;
        public string RelatorioNome
        {
            get
            {
                return _relatorioNome;
            }
        }
        #endregion
			
        #region CheckListNome

        private string _checkListNome = string.Empty;
        public string CheckListNome
        {
            get
            {
                return _checkListNome;
            }
        }
        #endregion

        #region PermiteReinspecao

        private bool _permiteReinspecao = false;
        public bool PermiteReinspecao
        {
            get
            {
                return _permiteReinspecao;
            }
        }
        #endregion

        #region OrdemServicoId

        /// <summary>
        /// These Id and name values come from the same view row. They are Guid.Empty or empty text
        /// when the column is null.
        /// </summary>
        private Guid _ordemServicoId = Guid.Empty;
        public Guid OrdemServicoId
        {
            get
            {
                return _ordemServicoId;
            }
        }
        #endregion
			
        #region ReciboId

        private Guid _reciboId = Guid.Empty;
        public Guid ReciboId
        {
            get
            {
                return _reciboId;
            }
        }
        #endregion
			
        #region RNCId

        private Guid _rNCId = Guid.Empty;
        public Guid RNCId
        {
            get
            {
                return _rNCId;
            }
        }
        #endregion
			
        #region OrdemServicoNome

        private string _ordemServicoNome = string.Empty;
        public string OrdemServicoNome
        {
            get
            {
                return _ordemServicoNome;
            }
        }
        #endregion
			
        #region ReciboNome

        private string _reciboNome = string.Empty;
        public string ReciboNome
        {
            get
            {
                return _reciboNome;
            }
        }
        #endregion
			
        #region RNCNome

        private string _rNCNome = string.Empty;
        public string RNCNome
        {
            get
            {
                return _rNCNome;
            }
        }
        #endregion
				#region ExigeFotos

		private bool _exigeFotos = false;
		public bool ExigeFotos
		{
			get
			{
				return _exigeFotos;
			}
		}
		#endregion
					
		#region ExigeVideos

		private bool _exigeVideos = false;
		public bool ExigeVideos
		{
			get
			{
				return _exigeVideos;
			}
		}
		#endregion
					
		#region NumeroEquipamentoObrigatorio

		private bool _numeroEquipamentoObrigatorio = false;
		public bool NumeroEquipamentoObrigatorio
		{
			get
			{
				return _numeroEquipamentoObrigatorio;
			}
		}
		#endregion
					
		#region PermitePrimeiraInspecao

		private bool _permitePrimeiraInspecao = false;
		public bool PermitePrimeiraInspecao
		{
			get
			{
				return _permitePrimeiraInspecao;
			}
		}
		#endregion

		#endregion
		
		#region Factory Methods

		/// <summary>
		/// Gives CSLA the value that identifies this object, which is the Id column.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		/// <summary>
		/// Internal, so code in this library such as ServicoViewListInfo builds instances. The
		/// reader must already be positioned on a row.
		/// </summary>
		internal static ServicoViewChildInfo Get(SafeDataReader dr)
		{
			return new ServicoViewChildInfo(dr);
		}

		private ServicoViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		/// <summary>
		/// Field values are loaded before FetchChildren runs.
		/// </summary>
		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		/// <summary>
		/// Every column name below must exist in the reader's result set. A missing column or a
		/// type mismatch fails the whole row.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				// SafeDataReader returns Guid.Empty, empty strings, zero or false for null
				// columns, so nullable view columns do not throw here.
				this._id = dr.GetGuid("Id");
				this._principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				this._sIVPP_RelatoriosId = dr.GetGuid("SIVPP_RelatoriosId");
				this._sIVPP_CheckListId = dr.GetGuid("SIVPP_CheckListId");
				this._tipoServico = dr.GetString("TipoServico");
				this._descricao = dr.GetString("Descricao");
				this._procedimentos = dr.GetString("Procedimentos");
				this._validadeMes = dr.GetInt32("ValidadeMes");
				this._validadeDia = dr.GetInt32("ValidadeDia");
				this._valor = dr.GetDecimal("Valor");
				this._descontoMaximo = dr.GetDecimal("DescontoMaximo");
				this._descontoReais = dr.GetDecimal("DescontoReais");
				this._situacao = dr.GetBoolean("Situacao");
				this._relatorioNome = dr.GetString("RelatorioNome");
                this._checkListNome = dr.GetString("CheckListNome");
                this._instrucoesTrabalho = dr.GetString("InstrucoesTrabalho");
                this._permiteReinspecao = dr.GetBoolean("PermiteReinspecao");
                this._ordemServicoId = dr.GetGuid("OrdemServicoId");
                this._reciboId = dr.GetGuid("ReciboId");
                this._rNCId = dr.GetGuid("RNCId");
                this._ordemServicoNome = dr.GetString("OrdemServicoNome");
                this._reciboNome = dr.GetString("ReciboNome");
                this._rNCNome = dr.GetString("RNCNome");
				this._exigeFotos = dr.GetBoolean("ExigeFotos");
                this._exigeVideos = dr.GetBoolean("ExigeVideos");
                this._numeroEquipamentoObrigatorio = dr.GetBoolean("NumeroEquipamentoObrigatorio");
                this._permitePrimeiraInspecao = dr.GetBoolean("PermitePrimeiraInspecao");
			}
			catch (Exception ex)
			{
				// Any read failure is rethrown as DataReaderException, with the original exception
				// passed in, so callers catch a single exception type.
				throw new DataReaderException(ex);
			}
		}
		
		/// load all child object
		/// this version is used when fetching from a read operation
		/// which provides all the necessary child data
		private void FetchChildren(SafeDataReader dr)
		{
		}
		
		#endregion
	}
	#endregion
}
