/*
 * Represents one inspection-document record as an editable CSLA business object with validation
 * rules and role-based permission checks. Callers create it through New, Get or Delete, which run
 * through the DataPortal into private hooks that call stored procedures over one SQL connection
 * per operation. A fetch fills the fields from the first row and then checks the rules; Save
 * dispatches to the insert, update or delete hook. SQL errors numbered 50000 become validation
 * exceptions. A static export writes each stored document's bytes to a .pdf file.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using Otimiza;
using OtimizaCsla;
using Csla;
using Csla.Validation;
using Csla.Data;
using SIVPP.Library.DocumentoInspecao;
using PrincipalLibrary.Historicos;


namespace SIVPP.Library.DocumentoInspecao
{
	[Serializable()]
	public class DocumentoInspecao : HistoricoBusinessBase<DocumentoInspecao>
	{
		#region Attributes

		/// <summary>
		/// A key is generated at construction, so a new object already has its Id before insert;
		/// FetchObject overwrites it with the stored one.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		private string _norma = string.Empty;
		private string _nome = string.Empty;
		private string _descricao = string.Empty;
		/// <summary>
		/// Starts as a one-element array rather than null, so Documento on a new object is non-null
		/// until it is set or fetched.
		/// </summary>
		private byte[] _documento = new byte[1];
		/// <summary>
		/// New objects are stamped at construction; FetchObject replaces this with the stored date.
		/// </summary>
		private SmartDate _dataAtualizacao = new SmartDate(InternalDateTime.Now);
		private string _tipoServico = string.Empty;

        private int _ordenacao = 0;
		private string _normasCompativeis = string.Empty;
        private bool _normasDeContrucao = false;
		#endregion
		
		#region Business Methods
		
		[NotNotifyPropertyChange()]
		[DataObjectField(true, false)]
		public Guid Id
		{
			get
			{
				return _id;
			}
		}
		
		public string Norma
		{
			get
			{
				return _norma;
			}
			set
			{
				// Null becomes empty and the value is trimmed before comparing, so "  X " and "X"
				// count as the same value and raise no change; the StringRequired rule therefore
				// sees whitespace-only input as empty.
				if(value == null){ value = string.Empty; }
				value = value.Trim();
				if(!_norma.Equals(value))
				{
					_norma = value;
					PropertyHasChanged("Norma");
				}
			}
		}
		
		public string Nome
		{
			get
			{
				return _nome;
			}
			set
			{
				if(value == null){ value = string.Empty; }
				value = value.Trim();
				if(!_nome.Equals(value))
				{
					_nome = value;
					PropertyHasChanged("Nome");
				}
			}
		}
		
		public string Descricao
		{
			get
			{
				return _descricao;
			}
			set
			{
				if(value == null){ value = string.Empty; }
				value = value.Trim();
				if(!_descricao.Equals(value))
				{
					_descricao = value;
					PropertyHasChanged("Descricao");
				}
			}
		}
		
		[NotNotifyPropertyChange()]
		public byte[] Documento
		{
			get
			{
				return _documento;
			}
			set
			{
				// Equals on arrays compares references, so assigning a different array with
				// identical bytes still marks the object changed.
				if(!_documento.Equals(value))
				{
					_documento = value;
					PropertyHasChanged("Documento");
				}
			}
		}
		
        public int Ordenacao
		{
			get
			{
                return _ordenacao;
			}
			set
			{
                if (!_ordenacao.Equals(value))
				{
                    _ordenacao = value;
                    PropertyHasChanged("Ordenacao");
				}
			}
		}
		
		public DateTime DataAtualizacao
		{
			get
			{
				return _dataAtualizacao.Date;
			}
			set
			{
				if(!_dataAtualizacao.Date.Equals(value))
				{
					_dataAtualizacao =  new SmartDate (value);
					PropertyHasChanged("DataAtualizacao");
				}
			}
		}
		
		public string DataAtualizacaoString
		{
			get
			{
				// DataAtualizacao and DataAtualizacaoString share the same SmartDate field;
				// setting either one changes what both return.
				return _dataAtualizacao.Text;
			}
			set
			{
				if(value == null){ value = string.Empty; }
				if(!_dataAtualizacao.Equals(value))
				{
					_dataAtualizacao.Text = value;
					PropertyHasChanged("DataAtualizacaoString");
				}
			}
		}
		
		public string TipoServico
		{
			get
			{
				return _tipoServico;
			}
			set
			{
				if(value == null){ value = string.Empty; }
				value = value.Trim();
				if(!_tipoServico.Equals(value))
				{
					_tipoServico = value;
					PropertyHasChanged("TipoServico");
				}
			}
		}
		
		public string NormasCompativeis
		{
			get
			{
				return _normasCompativeis;
			}
			set
			{
				if(value == null){ value = string.Empty; }
				value = value.Trim();
				if(!_normasCompativeis.Equals(value))
				{
					_normasCompativeis = value;
					PropertyHasChanged("NormasCompativeis");
				}
			}
		}

        public bool NormasDeContrucao
        {
            get
            {
                return _normasDeContrucao;
            }
            set
            {
                if (!_normasDeContrucao.Equals(value))
                {
                    _normasDeContrucao = value;
                    PropertyHasChanged("NormasDeContrucao");
                }
            }
        }
		/// <summary>
		/// CSLA uses this value as the object's identity.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}
		
		#endregion
		
		#region Validation Rules
		
		private void AddCustomRules()
		{
		}
		
		private void AddCommonRules()
		{
			ValidationRules.AddRule(CommonRules.StringRequired , "Norma","O campo 'Norma' é obrigatório");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Norma", 72));
			ValidationRules.AddRule(CommonRules.StringRequired , "Nome","O campo 'Nome' é obrigatório");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 10));
			ValidationRules.AddRule(CommonRules.StringRequired , "Descricao","O campo 'Descrição' é obrigatório");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
			// Links the two date properties, so changing either re-runs the rules of the other;
			// both edit the same field.
			ValidationRules.AddDependantProperty("DataAtualizacao", "DataAtualizacaoString", true);
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoServico", 10));
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NormasCompativeis", 72));
		}
		
		/// <summary>
		/// Called by CSLA when the object's rules are set up; common rules are registered before
		/// custom ones.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}
		
		#endregion
		
		/// <summary>
		/// Check if the current user can get this object
		/// </summary>
		public static bool CanGetObject()
		{
			// Each permission is a role check on the current principal held by ApplicationContext.
			return ApplicationContext.User.IsInRole("DocumentoInspecaoViewGroup");
		}
		
		public static bool CanAddObject()
		{
			return ApplicationContext.User.IsInRole("DocumentoInspecaoAddGroup");
		}
		
		public static bool CanEditObject()
		{
			return ApplicationContext.User.IsInRole("DocumentoInspecaoEditGroup");
		}
		
		public static bool CanDeleteObject()
		{
			return ApplicationContext.User.IsInRole("DocumentoInspecaoDeleteGroup");
		}
		
		#region Factory Methods
		
		/// <summary>
		/// Callers go through New/Get; the DataPortal can still instantiate it.
		/// </summary>
		protected DocumentoInspecao()
		{ 
			/* require use of factory methods */
		}
		
		public static DocumentoInspecao New()
		{
			// DataPortal_Create only checks rules, so a new object starts invalid: Norma, Nome and
			// Descricao are empty and required.
			return DataPortal.Create<DocumentoInspecao>();
		}
		public static DocumentoInspecao Get(Guid id)
		{
			// Throws RowNotFoundException (wrapped by the portal) when no row has this id.
			return DataPortal.Fetch<DocumentoInspecao>(new Criteria(id));
		}
		
		public static void Delete(Guid id)
		{
			// Loads the row first, marks it deleted and saves it, so Save reaches
			// DataPortal_DeleteSelf rather than an insert or update.
			DocumentoInspecao obj = DocumentoInspecao.Get(id);
			obj.Delete();
			obj.ApplyEdit();
			obj.Save();
		}
		#endregion
		
		#region DataPortal Hooks
		
		/// <summary>
		/// RunLocal keeps creation on the client side of the data portal.
		/// </summary>
		[RunLocal]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}
		
		private void DataPortal_Fetch(Criteria criteria)
		{
			using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
                try
                {
                    cn.Open();
                }
                catch(Exception ex)
				{
					throw new DatabaseConnectionException(cn,ex);
				}
				ExecuteFetch(cn, criteria);
			}
		}
		
		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DocumentosInspecoes_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// Order matters: the fields are filled first so the rules check the loaded
					// values, then children are read, which currently does nothing.
					FetchObject(dr);
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}
		
		private void FetchObject(SafeDataReader dr)
		{
			// Only the first row is read. Extra rows are ignored, and no row throws
			// RowNotFoundException.
			if (dr.Read())
			{
				try
				{
					_id = dr.GetGuid("Id");
					_norma = dr.GetString("Norma");
					_nome = dr.GetString("Nome");
					_descricao = dr.GetString("Descricao");
					// Any missing column or type mismatch in this block is rethrown as a
					// DataReaderException wrapping the original error.
					_documento = (byte[])(dr["Documento"]);
					_ordenacao = dr.GetInt32("Ordenacao");
					// Passes the current EmptyIsMin setting, so an empty stored date is
					// interpreted the same way as the default field.
					_dataAtualizacao = dr.GetSmartDate("DataAtualizacao", _dataAtualizacao.EmptyIsMin, DateTimeKind.Local);
					_tipoServico = dr.GetString("TipoServico");
					_normasCompativeis = dr.GetString("NormasCompativeis");
                    _normasDeContrucao = dr.GetBoolean("NormasDeContrucao");
				}
				catch (Exception ex)
				{
					throw new DataReaderException(ex);
				}
			}
			else
			{
				throw new RowNotFoundException();
			}
		}
		
		private void FetchChildren(SafeDataReader dr)
		{
		}
		
		/// <summary>
		/// Reached through Save when the object is new. The insert and the children step share one
		/// open connection.
		/// </summary>
		protected override void DataPortal_Insert()
		{
			using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
                try
                {
                    cn.Open();
                }
                catch(Exception ex)
				{
					throw new DatabaseConnectionException(cn,ex);
				}
				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}
		private void ExecuteInsert(SqlConnection cn)
		{
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DocumentosInspecoes_Add";
				AddInsertParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
        		catch (SqlException ex)
				{
					// CheckDataBaseRules always throws, so a failed insert never returns normally.
					CheckDataBaseRules(ex);
				}
			}
		}
		private void AddInsertParameters(SqlCommand cm)
		{
			// Parameter names must match the stored procedure's. The insert and update send the
			// same ten values.
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Norma", _norma);
			cm.Parameters.AddWithValue("@Nome", _nome);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			cm.Parameters.AddWithValue("@Documento", _documento);
			cm.Parameters.AddWithValue("@Ordenacao", _ordenacao);
			cm.Parameters.AddWithValue("@DataAtualizacao", _dataAtualizacao.DBValue);
			cm.Parameters.AddWithValue("@TipoServico", _tipoServico);
			cm.Parameters.AddWithValue("@NormasCompativeis", _normasCompativeis);
			cm.Parameters.AddWithValue("@NormasDeContrucao", _normasDeContrucao);
		}
		
		protected override void DataPortal_Update()
		{
			using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
                try
                {
                    cn.Open();
                }
                catch(Exception ex)
				{
					throw new DatabaseConnectionException(cn,ex);
				}
				// An unchanged object skips the update procedure, but UpdateChildren still runs.
				if(IsDirty){ExecuteUpdate(cn);}
				UpdateChildren(cn);
			}
		}
		private void ExecuteUpdate(SqlConnection cn)
		{
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DocumentosInspecoes_Update";
				AddUpdateParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
        		catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
			}
		}
		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Norma", _norma);
			cm.Parameters.AddWithValue("@Nome", _nome);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			cm.Parameters.AddWithValue("@Documento", _documento);
			cm.Parameters.AddWithValue("@Ordenacao", _ordenacao);
			cm.Parameters.AddWithValue("@DataAtualizacao", _dataAtualizacao.DBValue);
			cm.Parameters.AddWithValue("@TipoServico", _tipoServico);
			cm.Parameters.AddWithValue("@NormasCompativeis", _normasCompativeis);
			cm.Parameters.AddWithValue("@NormasDeContrucao", _normasDeContrucao);
		}
		private void UpdateChildren(SqlConnection cn)
		{
		}
		
		protected override void DataPortal_DeleteSelf()
		{
			// Reuses the criteria-based delete with the object's own Id.
			DataPortal_Delete(new Criteria(_id));
		}
		
		private void DataPortal_Delete(Criteria criteria)
		{
			using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
                try
                {
                    cn.Open();
                }
                catch(Exception ex)
				{
					throw new DatabaseConnectionException(cn,ex);
				}
				ExecuteDelete(cn, criteria);
			}
		}
		
		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DocumentosInspecoes_Delete";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
			}
		}
		#endregion
		public override DocumentoInspecao Save()
		{
			return base.Save();
		}
		private void CheckDataBaseRules(SqlException ex)
		{
			// um trigger do sql gera o erro 50000 ('raiserror') para algum constraint de banco
			if(ex.Number == 50000)
			{
				// The message raised by the trigger is carried into the validation exception; any
				// other error number is rethrown unchanged.
				throw new DatabaseValidationException(ex.Message);
			}
			else
			{
				throw ex;
			}

		}

        /// <summary>
        /// Exporta os documentos de inspeção para arquivos PDF na pasta de relatórios.
        /// </summary>
        public static void ExportarDocumentosTemp()
        {
            try
            {
                // Lists documents through the view list using a fresh search object. Each non-null
                // Documento goes to CaminhoRelatorio\{Id}.pdf, and FileMode.Create overwrites an
                // existing file.
                DocumentoInspecaoViewListInfo documentos = DocumentoInspecaoViewListInfo.Get(DocumentoInspecaoPesquisa.New());
                foreach (DocumentoInspecaoViewChildInfo item in documentos)
                {
                    if (item.Documento != null)
                    {
                        FileStream fs = new FileStream(SIVPPParametros.CaminhoRelatorio + @"\" + item.Id.ToString() + ".pdf", FileMode.Create, FileAccess.Write);
                        MemoryStream ms = new MemoryStream(item.Documento);
                        // ms.Length equals the array length, so the whole byte array is written.
                        fs.Write(item.Documento, 0, (int)ms.Length);
                        fs.Close();
                        ms.Close();
                        fs.Dispose();
                        ms.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a file error, surfaces as a plain Exception whose text
                // ends with the original message.
                throw new Exception("Ocorreu um erro ao exportar os documentos de inspeção.\r\n\r\n" + ex.Message);
            }
        }

		#region Criteria
		
		/// <summary>
		/// Serializable so it can be passed through the data portal to DataPortal_Fetch or
		/// DataPortal_Delete.
		/// </summary>
		[Serializable()]
		protected class Criteria
		{
			public Guid Id;
			public Criteria(Guid id)
			{
				Id = id;
			}
		}
		#endregion
	}
}
