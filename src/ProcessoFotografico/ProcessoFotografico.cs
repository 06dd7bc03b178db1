/*
 * Keeps one photographic-process record as an editable CSLA business object and moves it between
 * memory and SQL Server through stored procedures. Factory methods hand a Criteria, or the object
 * itself, to the DataPortal, which calls the matching DataPortal_ method. Each of those methods
 * opens its own connection, wraps an open failure in DatabaseConnectionException and delegates to
 * an Execute method. Property setters raise PropertyHasChanged only when the value differs, which
 * marks the object dirty and reruns the rules registered in AddCommonRules. Insert and update read
 * back the generated Id and row version from output parameters, and write errors pass through
 * CheckDataBaseRules.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SIVPP_Mensagens;
using Otimiza;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVPP.Library;
using PrincipalLibrary;

namespace SIVPP.Library.ProcessoFotografico
{
	/// <summary>
	/// ProcessoFotografico (editable root object).<br/>
	/// This is a generated <see cref="ProcessoFotografico"/> business object.
	/// </summary>
	[Serializable]
	public class ProcessoFotografico : BusinessBase<ProcessoFotografico>
	{


		#region Properties and Methods

		#region Properties

		private int _id;
		/// <summary>
		/// Marks Id as the primary key and as database-generated for data binding tools.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, true)]
		public int Id
		{
			get { return _id; }
		}

		private int _ordemServicoId;
		public int OrdemServicoId
		{
			get { return _ordemServicoId; }
			set
			{
				// Comparing first means that assigning the same value does not call
				// PropertyHasChanged. The object is then not marked dirty, so a later Save can
				// skip the UPDATE.
				if (!_ordemServicoId.Equals(value))
				{
					_ordemServicoId = value;
					PropertyHasChanged("OrdemServicoId");
				}
			}
		}

		private string _numeroCIV = string.Empty;
		public string NumeroCIV
		{
			get { return _numeroCIV; }
			set
			{
				// Null is stored as an empty string, so the Equals call below never runs on null
				// and the StringRequired rule sees an empty value instead.
				if (value == null) value = string.Empty;
				if (!_numeroCIV.Equals(value))
				{
					_numeroCIV = value;
					PropertyHasChanged("NumeroCIV");
				}
			}
		}

		private int _veiculoId;
		public int VeiculoId
		{
			get { return _veiculoId; }
			set
			{
				if (!_veiculoId.Equals(value))
				{
					_veiculoId = value;
					PropertyHasChanged("VeiculoId");
				}
			}
		}

		private string _descricaoFoto = string.Empty;
		public string DescricaoFoto
		{
			get { return _descricaoFoto; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_descricaoFoto.Equals(value))
				{
					_descricaoFoto = value;
					PropertyHasChanged("DescricaoFoto");
				}
			}
		}

		private string _posicaoImagem = string.Empty;
		public string PosicaoImagem
		{
			get { return _posicaoImagem; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_posicaoImagem.Equals(value))
				{
					_posicaoImagem = value;
					PropertyHasChanged("PosicaoImagem");
				}
			}
		}

		private string _imagemFormato = string.Empty;
		public string ImagemFormato
		{
			get { return _imagemFormato; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_imagemFormato.Equals(value))
				{
					_imagemFormato = value;
					PropertyHasChanged("ImagemFormato");
				}
			}
		}

		private string _subPasta = string.Empty;
		public string SubPasta
		{
			get { return _subPasta; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_subPasta.Equals(value))
				{
					_subPasta = value;
					PropertyHasChanged("SubPasta");
				}
			}
		}

		private int _largura;
		public int Largura
		{
			get { return _largura; }
			set
			{
				if (!_largura.Equals(value))
				{
					_largura = value;
					PropertyHasChanged("Largura");
				}
			}
		}

		private int _altura;
		public int Altura
		{
			get { return _altura; }
			set
			{
				if (!_altura.Equals(value))
				{
					_altura = value;
					PropertyHasChanged("Altura");
				}
			}
		}

		/// <summary>
		/// A new object starts with the current time from InternalDateTime, so DataEntradaString is
		/// not empty before the user sets it. FetchObject replaces this with the stored value.
		/// </summary>
		private SmartDate _dataEntrada = new SmartDate(InternalDateTime.Now);
		public System.DateTime DataEntrada
		{
			get { return _dataEntrada.Date; }
			set
			{
				if (!_dataEntrada.Date.Equals(value))
				{
					// A fresh SmartDate is built from the DateTime. DataEntradaString reads the
					// same field, so both properties show one value.
					_dataEntrada = new SmartDate(value);
					PropertyHasChanged("DataEntrada");
				}
			}
		}

		public string DataEntradaString
		{
			get { return _dataEntrada.Text; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataEntrada.Equals(value))
				{
					// Assigns the text to the shared SmartDate that DataEntrada also reads, so a
					// change made here shows up through DataEntrada too.
					_dataEntrada.Text = value;
					PropertyHasChanged("DataEntradaString");
				}
			}
		}

		/// <summary>
		/// New records start with Situacao true; loaded records take the stored value.
		/// </summary>
		private bool _situacao = true;
		public bool Situacao
		{
			get { return _situacao; }
			set
			{
				if (!_situacao.Equals(value))
				{
					_situacao = value;
					PropertyHasChanged("Situacao");
				}
			}
		}

		private byte[] _registroVersao;
		public byte[] RegistroVersao
		{
			get { return _registroVersao; }
		}

		/// <summary>
		/// Returns the identity value CSLA uses for this object; every unsaved instance returns 0.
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
			// NumeroCIV must be non-empty and at most 15 characters; for example, a 16-character
			// value breaks the max-length rule and leaves IsValid false.
			ValidationRules.AddRule(CommonRules.StringRequired, "NumeroCIV");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroCIV", 15));

			ValidationRules.AddRule(CommonRules.StringRequired, "DescricaoFoto");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoFoto", 100));

			ValidationRules.AddRule(CommonRules.StringRequired, "PosicaoImagem");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PosicaoImagem", 10));

			// ImagemFormato is the one string here without a required rule. An empty value is
			// written as NULL by AddInsertParameters and AddUpdateParameters.
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ImagemFormato", 5));

			ValidationRules.AddRule(CommonRules.StringRequired, "SubPasta");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SubPasta", 100));

			ValidationRules.AddRule(CommonRules.StringRequired, "DataEntradaString");
			// Links the two date properties in both directions, so a change reported for
			// DataEntrada also rechecks the required rule on DataEntradaString.
			ValidationRules.AddDependantProperty("DataEntrada", "DataEntradaString", true);
		}

		/// <summary>
		/// Common rules are registered before custom ones.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		#endregion

		#endregion

		#region Factory Methods

		public static bool CanGetObject()
		{
			// Returns whether the current CSLA user is in the view role; the add, edit and delete
			// checks below do the same for their own roles.
			if (Csla.ApplicationContext.User.IsInRole("ProcessoFotograficoViewGroup"))
				return true;
			else
				return false;
		}

		public static bool CanAddObject()
		{
			if (Csla.ApplicationContext.User.IsInRole("ProcessoFotograficoAddGroup"))
				return true;
			else
				return false;
		}

		public static bool CanEditObject()
		{
			if (Csla.ApplicationContext.User.IsInRole("ProcessoFotograficoEditGroup"))
				return true;
			else
				return false;
		}

		public static bool CanDeleteObject()
		{
			if (Csla.ApplicationContext.User.IsInRole("ProcessoFotograficoDeleteGroup"))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Cria um novo objeto <see cref="ProcessoFotografico"/>.
		/// </summary>
		/// <returns>Uma referência ao objeto criado.</returns>
		public static ProcessoFotografico New()
		{
			// Goes through the DataPortal, which runs DataPortal_Create below on the client
			// because it is marked RunLocal.
			return DataPortal.Create<ProcessoFotografico>();
		}

		/// <summary>
		/// Objeto que representa os valores para critério de pesquisa.
		/// </summary>
		[Serializable()]
		protected class Criteria
		{
			/// <summary>
			/// The only key used for fetch and delete. Get and Delete build a Criteria from the
			/// caller's id, and DeleteSelf builds one from _id.
			/// </summary>
			public int Id;

			/// <summary>
			/// Inicializa com os valores de pesquisa do objeto ProcessoFotografico.
			/// </summary>
			public Criteria(int id)
			{
				Id = id;
			}
		}

		/// <summary>
		/// Construtor protegido para uso dos factory methods.
		/// </summary>
		/// <remarks>
		/// Como a classe usa a abordagem de factory methods
		/// para criação de objetos este construtor é
		/// marcado como protegido para que ninguém mais o utilize.
		/// </remarks>
		protected ProcessoFotografico()
		{ /* Require use of factory methods */ }


		/// <summary>
		/// Retorna o <see cref="ProcessoFotografico"/> selecionado pelo Id.
		/// </summary>
		/// <returns>Uma referência ao objeto solicitado.</returns>
		public static ProcessoFotografico Get(int id)
		{
			// The DataPortal routes this Criteria to the private DataPortal_Fetch; a missing row
			// ends in RowNotFoundException from FetchObject.
			return DataPortal.Fetch<ProcessoFotografico>(new Criteria(id));
		}

		/// <summary>
		/// Exclui o <see cref="ProcessoFotografico"/> selecionado pelo Id.
		/// </summary>
		public static void Delete(int id)
		{
			// Deletes by id without loading the object first, running DataPortal_Delete with a new
			// Criteria.
			DataPortal.Delete(new Criteria(id));
		}

		[RunLocal()]
		protected override void DataPortal_Create()
		{
			// Running the rules at creation makes the empty required fields (NumeroCIV,
			// DescricaoFoto, PosicaoImagem, SubPasta) count as broken, so a fresh object is
			// invalid until they are filled.
			ValidationRules.CheckRules();
		}

		private void DataPortal_Fetch(Criteria criteria)
		{
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					// Any open failure is rethrown as DatabaseConnectionException with the
					// connection attached; insert, update and delete repeat the same pattern.
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn, criteria);
			}
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "ProcessosFotograficos_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// Order matters here: fields are loaded first, then the rules are checked
					// against the loaded values, and only then are children read from the same
					// reader.
					FetchObject(dr);
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}

		private void FetchObject(SafeDataReader dr)
		{
			// Verifica se houve retorno
			if (!dr.Read()) throw new RowNotFoundException();

			// Only the first row returned by the procedure is read, and any failure while reading
			// or casting a column is wrapped in DataReaderException.
			try
			{
				_id = dr.GetInt32("Id");
				_ordemServicoId = dr.GetInt32("OrdemServicoId");
				_numeroCIV = dr.GetString("NumeroCIV");
				_veiculoId = dr.GetInt32("VeiculoId");
				_descricaoFoto = dr.GetString("DescricaoFoto");
				_posicaoImagem = dr.GetString("PosicaoImagem");
				_imagemFormato = dr.GetString("ImagemFormato");
				_subPasta = dr.GetString("SubPasta");
				_largura = dr.GetInt32("Largura");
				_altura = dr.GetInt32("Altura");
				// Passes the field's current EmptyIsMin setting, so an empty database value is
				// treated the way the default SmartDate would treat it.
				_dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin);
				_situacao = dr.GetBoolean("Situacao");
				// Read through the indexer because the column is binary; the bytes are kept for
				// the next update.
				_registroVersao = (byte[])dr["RegistroVersao"];
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

		/// <summary>
		/// Insere um novo objeto.
		/// </summary>
		protected override void DataPortal_Insert()
		{
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				// The insert runs before children are saved, so _id already holds the new key when
				// UpdateChildren runs.
				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "ProcessosFotograficos_Add";

				AddInsertParameters(cm);

				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// CheckDataBaseRules throws on every path, so the output parameters below are
					// read only after ExecuteNonQuery succeeds.
					CheckDataBaseRules(ex);
				}

				// The procedure returns the generated key and row version through output
				// parameters. These two lines give a new object its real Id.
				_id = (int)cm.Parameters["@NewId"].Value;
				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@OrdemServicoId", _ordemServicoId);
			cm.Parameters.AddWithValue("@NumeroCIV", _numeroCIV);
			cm.Parameters.AddWithValue("@VeiculoId", _veiculoId);
			cm.Parameters.AddWithValue("@DescricaoFoto", _descricaoFoto);
			cm.Parameters.AddWithValue("@PosicaoImagem", _posicaoImagem);
			// An empty ImagemFormato is sent as DBNull so the column gets NULL rather than an
			// empty string; for example, "" becomes NULL while "jpg" is sent as text.
			if (_imagemFormato.Length > 0)
				cm.Parameters.AddWithValue("@ImagemFormato", _imagemFormato);
			else
				cm.Parameters.AddWithValue("@ImagemFormato", DBNull.Value);
			cm.Parameters.AddWithValue("@SubPasta", _subPasta);
			cm.Parameters.AddWithValue("@Largura", _largura);
			cm.Parameters.AddWithValue("@Altura", _altura);
			// DBValue gives the SmartDate's database form, which is DBNull for an empty date.
			cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
			cm.Parameters.AddWithValue("@Situacao", _situacao);
			// Output parameters are declared without a value. @NewRegistroVersao uses the
			// Timestamp type so SQL Server can return the row version into it.
			cm.Parameters.Add("@NewId", SqlDbType.Int);
			cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
			cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
		}

		/// <summary>
		/// Atualiza um objeto.
		/// </summary>
		protected override void DataPortal_Update()
		{
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				// Skips the UPDATE when no property changed, while UpdateChildren still runs.
				if (this.IsDirty)
					ExecuteUpdate(cn);
				UpdateChildren(cn);
			}
		}

		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "ProcessosFotograficos_Update";

				AddUpdateParameters(cm);

				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}

				// The new version replaces the old one, so a second save from this same instance
				// sends the current value.
				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@OrdemServicoId", _ordemServicoId);
			cm.Parameters.AddWithValue("@NumeroCIV", _numeroCIV);
			cm.Parameters.AddWithValue("@VeiculoId", _veiculoId);
			cm.Parameters.AddWithValue("@DescricaoFoto", _descricaoFoto);
			cm.Parameters.AddWithValue("@PosicaoImagem", _posicaoImagem);
			if (_imagemFormato.Length > 0)
				cm.Parameters.AddWithValue("@ImagemFormato", _imagemFormato);
			else
				cm.Parameters.AddWithValue("@ImagemFormato", DBNull.Value);
			cm.Parameters.AddWithValue("@SubPasta", _subPasta);
			cm.Parameters.AddWithValue("@Largura", _largura);
			cm.Parameters.AddWithValue("@Altura", _altura);
			cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
			cm.Parameters.AddWithValue("@Situacao", _situacao);
			// Sends the version read at fetch or last save, alongside an output for the version
			// the database produces.
			cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
			cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
		}

		private void UpdateChildren(SqlConnection cn)
		{
		}

		protected override void DataPortal_DeleteSelf()
		{
			// Deletes the row this instance was loaded or saved with, using the same path as the
			// static Delete.
			DataPortal_Delete(new Criteria(_id));
		}

		private void DataPortal_Delete(Criteria criteria)
		{
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteDelete(cn, criteria);
			}
		}

		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "ProcessosFotograficos_Delete";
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

		#region Save Data

		/// <summary>
		/// Salva este objeto no banco e retorna uma nova instância atualizada
		/// do objeto <see cref="ProcessoFotografico"/> que pode receber outras
		/// atualizações.
		/// </summary>
		public override ProcessoFotografico Save()
		{
			return base.Save();
		}

		#endregion

		/// <summary>
		/// Maps a SqlException to a user message. The two foreign key names are matched in the
		/// message text first. Error number 50000, which SQL Server gives to errors raised with a
		/// custom message, passes that message through to the user. Everything else is rethrown, so
		/// this method never returns normally.
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Message.Contains("FK_OrdemServico_ProcessoFotografico"))
				throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_FotosManual_SIVPP_OrdensServico_Cadastro));
			else if (ex.Message.Contains("FK_Veiculo_ProcessoFotografico"))
				throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_Veiculo_ProcessoFotografico_Cadastro));
			else if (ex.Number == 50000)
				// Foi levantada uma exception no banco de dados, será exibida a mensagem para o usuario.
				throw new DatabaseValidationException(ex.Message);
			else
				throw ex;
		}
	}
}
