/*
 * Editable CSLA business object for a record holding a registration number, company name, CNPJ,
 * risk class, validity dates, address and active flag, stored through SQL Server stored
 * procedures. Property setters normalise input and call PropertyHasChanged, which marks the object
 * dirty and reruns the validation rules registered in AddBusinessRules. The static New, Get and
 * Delete methods go through DataPortal, which calls the matching DataPortal_ methods, and Save
 * delegates to the base class. Each data-access method opens its own connection, wraps open
 * failures in DatabaseConnectionException, and sends SQL write errors through CheckDataBaseRules.
 * ConsultarCep fills the address fields from a postal-code lookup.
 */
using System;
using System.ComponentModel;

using Csla;
using Csla.Validation;
using Csla.Data;

using PrincipalLibrary.Historicos;
using OtimizaCsla;
using OtimizaCsla.Validation;
using Otimiza;

using System.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.Descontaminadores
{
  [Serializable()]
  public class Descontaminador : HistoricoBusinessBase<Descontaminador>
  {
    #region Variables
    private Guid _id = Guid.NewGuid();
    private string _numeroRegistro = String.Empty;
    private string _razaoSocial = String.Empty;
    private string _cNPJ = String.Empty;
    private string _classeRisco = String.Empty;
    /// <summary>
    /// With false, an empty SmartDate does not count as the minimum date; FetchObject passes this
    /// flag back in, so loaded empty dates behave the same way.
    /// </summary>
    private SmartDate _inicioValidade = new SmartDate(false);
    private SmartDate _fimValidade = new SmartDate(false);
    private string _endereco = String.Empty;
    private string _bairro = String.Empty;
    private string _cidade = String.Empty;
    private string _estado = String.Empty;
    private string _cEP = String.Empty;
    private bool _ativo;
    #endregion

    #region Propriedades

    /// <summary>
    /// Read-only key, flagged as primary key but not identity through DataObjectField; it is set
    /// only by the initialiser and FetchObject.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "id", Justification = "Property name matches column name")]
    [NotNotifyPropertyChange()]
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }


    /// <summary>
    /// Same setter pattern as most string properties: null becomes empty, the value is trimmed, and
    /// the change is raised only when it differs, so assigning " 12 " over "12" does not mark the
    /// object dirty.
    /// </summary>
    public string NumeroRegistro
    {
      get
      {
        return _numeroRegistro;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        if (!_numeroRegistro.Equals(value))
        {
          _numeroRegistro = value;
          PropertyHasChanged("NumeroRegistro");
        }
      }
    }

    public string RazaoSocial
    {
      get
      {
        return _razaoSocial;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        if (!_razaoSocial.Equals(value))
        {
          _razaoSocial = value;
          PropertyHasChanged("RazaoSocial");
        }
      }
    }

    public string CNPJ
    {
      get
      {
        return _cNPJ;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        // An empty CNPJ stays empty instead of being masked, so the required rule still sees it as
        // missing.
        if (!String.IsNullOrEmpty(value))
        {
          // Any existing punctuation is stripped and the fixed mask reapplied, so "12345678000195"
          // is stored as "12.345.678/0001-95", 18 characters, matching the max-length rule on
          // CNPJ.
          value = MaskedString.RenderMask(MaskedString.RemoveMask(value), "##.###.###/####-##");
        }

        if (!_cNPJ.Equals(value))
        {
          _cNPJ = value;
          PropertyHasChanged("CNPJ");
        }
      }
    }

    public string ClasseRisco
    {
      get
      {
        return _classeRisco;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        if (!_classeRisco.Equals(value))
        {
          _classeRisco = value;
          PropertyHasChanged("ClasseRisco");
        }
      }
    }

    public DateTime InicioValidade
    {
      get
      {
        return _inicioValidade.Date;
      }
      set
      {
        // The DateTime setter replaces the whole SmartDate, while the string setter below edits
        // Text on the existing one.
        if (!(_inicioValidade.Date.Equals(value)))
        {
          _inicioValidade = new SmartDate(value);
          PropertyHasChanged("InicioValidade");
        }
      }
    }

    /// <summary>
    /// Text view of the start date used for the required rule; setting it updates the same
    /// SmartDate the DateTime property reads.
    /// </summary>
    public string InicioValidadeString
    {
      get
      {
        return _inicioValidade.Text;
      }
      set
      {
        // Input made only of slashes and spaces, such as "  /  /    ", counts as empty, so a blank
        // masked date field clears the date instead of failing to parse.
        if (value == null)
          value = String.Empty;
        else 
          if (String.IsNullOrEmpty(value.Replace("/", "").Trim()))
            value = String.Empty;

        if (!_inicioValidade.Equals(value))
        {
          _inicioValidade.Text = value;
          PropertyHasChanged("InicioValidadeString");
        }
      }
    }

    public DateTime FimValidade
    {
      get
      {
        return _fimValidade.Date;
      }
      set
      {
        if (!_fimValidade.Date.Equals(value))
        {
          _fimValidade = new SmartDate(value);
          PropertyHasChanged("FimValidade");
        }
      }
    }

    /// <summary>
    /// Mirror of InicioValidadeString for the end date, with the same blank-mask handling.
    /// </summary>
    public string FimValidadeString
    {
      get
      {
        return _fimValidade.Text;
      }
      set
      {
        if (value == null)
          value = String.Empty;
        else
          if (String.IsNullOrEmpty(value.Replace("/", "").Trim()))
          value = String.Empty;

        if (!_fimValidade.Equals(value))
        {
          _fimValidade.Text = value;
          PropertyHasChanged("FimValidadeString");
        }
      }
    }

    public string Endereco
    {
      get
      {
        return _endereco;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        if (!_endereco.Equals(value))
        {
          _endereco = value;
          PropertyHasChanged("Endereco");
        }
      }
    }

    public string Bairro
    {
      get
      {
        return _bairro;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        if (!_bairro.Equals(value))
        {
          _bairro = value;
          PropertyHasChanged("Bairro");
        }
      }
    }

    public string Cidade
    {
      get
      {
        return _cidade;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        if (!_cidade.Equals(value))
        {
          _cidade = value;
          PropertyHasChanged("Cidade");
        }
      }
    }

    public string Estado
    {
      get
      {
        return _estado;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        if (!_estado.Equals(value))
        {
          _estado = value;
          PropertyHasChanged("Estado");
        }
      }
    }

    public string CEP
    {
      get
      {
        return _cEP;
      }
      set
      {
        if (value == null)
          value = String.Empty;

        value = value.Trim();

        if (!_cEP.Equals(value))
        {
          _cEP = value;
          PropertyHasChanged("CEP");
        }
      }
    }

    public bool Ativo
    {
      get
      {
        return _ativo;
      }
      set
      {
        if (!_ativo.Equals(value))
        {
          _ativo = value;
          PropertyHasChanged("Ativo");
        }
      }
    }

    /// <summary>
    /// Display text that is not padded, e.g. "7" and "Alfa" give "7 - Alfa"; the zero padding is
    /// applied only when saving.
    /// </summary>
    public string RegistroRazaoSocial
    {
      get
      {
        return string.Format("{0} - {1}", _numeroRegistro, _razaoSocial);
      }
    }
    #endregion

    #region Business Methods

    /// <summary>
    /// CSLA uses this value to identify the object, so two instances with the same _id are treated
    /// as the same record.
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }

    /// <summary>
    /// Adds the CPF/CNPJ check on CNPJ, which runs after the required and length rules registered
    /// in AddCommonRules.
    /// </summary>
    private void AddCustomRules()
    {
      //Adiciona validações personalizadas (Funções)
      ValidationRules.AddRule(Rules.CpfCnpjValidate, new RuleArgs("CNPJ"));
    }

    private void AddCommonRules()
    {

      //NumeroRegistro
      ValidationRules.AddRule(CommonRules.StringRequired, "NumeroRegistro", "O campo 'Nº Registro' é obrigatório");
      // Saving pads the number to at least three digits, so "7" is stored as "007"; values of four
      // or five characters are sent unchanged.
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroRegistro", 5));
      
      //RazaoSocial
      ValidationRules.AddRule(CommonRules.StringRequired, "RazaoSocial", "O campo 'Razão Social' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RazaoSocial", 255));
      
      //CNPJ
      ValidationRules.AddRule(CommonRules.StringRequired, "CNPJ", "O campo 'CNPJ' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CNPJ", 18));
      
      //ClasseRisco
      ValidationRules.AddRule(CommonRules.StringRequired, "ClasseRisco", "O campo 'Classe de Risco' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ClasseRisco", 50));
      
      //InicioValidade
      ValidationRules.AddRule(CommonRules.StringRequired, "InicioValidadeString", "O campo 'Início Validade' é obrigatório");
      // The dependency lets a change raised for InicioValidade also recheck the required rule on
      // InicioValidadeString, so either property clears or sets the same broken rule.
      ValidationRules.AddDependantProperty("InicioValidade", "InicioValidadeString", true);


      //FimValidade
      ValidationRules.AddRule(CommonRules.StringRequired, "FimValidadeString", "O campo 'Fim Validade' é obrigatório");
      // Same link for the end date, so setting FimValidade rechecks the required rule on
      // FimValidadeString.
      ValidationRules.AddDependantProperty("FimValidade", "FimValidadeString", true);


      //Endereco
      ValidationRules.AddRule(CommonRules.StringRequired, "Endereco", "O campo 'Endereço' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Endereco", 255));
      
      //Bairro
      ValidationRules.AddRule(CommonRules.StringRequired, "Bairro", "O campo 'Bairro' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Bairro", 255));
      
      //Cidade
      ValidationRules.AddRule(CommonRules.StringRequired, "Cidade", "O campo 'Cidade' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Cidade", 255));
      
      //Estado
      ValidationRules.AddRule(CommonRules.StringRequired, "Estado", "O campo 'UF' é obrigatório");
      // Two characters, the length of the Uf code that ConsultarCep copies into Estado.
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Estado", 2));
      
      //CEP
      ValidationRules.AddRule(CommonRules.StringRequired, "CEP", "O campo 'CEP' é obrigatório");
      // Nine characters leaves room for a masked postal code; the mask is removed only in the
      // insert and update parameters.
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CEP", 9));
      
    }

    /// <summary>
    /// Called by CSLA when the rules are set up; the common rules are registered before the CNPJ
    /// custom rule.
    /// </summary>
    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }

    /// 
    /// Determines whether the caller can retrieve the object's property values.
    /// 
    public static bool CanGetObject()
    {
      // The permission checks only test role membership of the current CSLA principal; nothing in
      // this class calls them.
      return ApplicationContext.User.IsInRole("DescontaminadorViewGroup");
    }

    /// 
    /// Determines whether the caller can add new instances of the object.
    /// 
    public static bool CanAddObject()
    {
      return ApplicationContext.User.IsInRole("DescontaminadorAddGroup");
    }

    /// 
    /// Determines whether the caller can change the object's property values.
    /// 
    public static bool CanEditObject()
    {
      return ApplicationContext.User.IsInRole("DescontaminadorEditGroup");
    }

    /// 
    /// Determines whether the caller can delete instances of the object.
    /// 
    public static bool CanDeleteObject()
    {
      return ApplicationContext.User.IsInRole("DescontaminadorDeleteGroup");
    }
    #endregion

    #region Construtores

    #region Foi removido das regras de negócio o membro padrão, pois é o construtor do CSLA

    /// 
    /// Construtor do objeto de Descontaminador
    /// 
    protected Descontaminador()
    {

    }
    #endregion

    #region Campos, Propriedades e Operadores da Classe

    /// 
    /// Cria um novo objeto do tipo Descontaminador
    /// 
    public static Descontaminador New()
    {
      // DataPortal.Create runs DataPortal_Create, which has no database access.
      return DataPortal.Create<Descontaminador>();
    }

    /// 
    /// Consulta a lista de objetos com base nas regras de negócios e retorna um objeto criado a partir do objeto de lista 
    /// 
    public static Descontaminador Get(Guid id)
    {
      // The id travels inside Criteria; DataPortal picks DataPortal_Fetch(Criteria) by its
      // parameter type, and a missing row surfaces as RowNotFoundException.
      return DataPortal.Fetch<Descontaminador>(new Criteria(id));
    }

    /// 
    /// Carrega o objeto através do id.
    /// com base nas regras de negócios e retorna um objeto criado a partir do objeto de lista 
    /// 
    /// id
    public static void Delete(Guid id)
    {
      // The record is loaded first, so an unknown id fails before any delete runs; Save then
      // routes the deleted object to DataPortal_DeleteSelf, and its returned object is discarded.
      var tmp = Get(id);
      tmp.Delete();
      tmp.ApplyEdit();
      tmp.Save();
    }
    #endregion
    #endregion

    #region DataAccess

    #region Criação
    /// <summary>
    /// RunLocal keeps creation on the client; checking rules at once makes every empty required
    /// field a broken rule on a new object.
    /// </summary>
    [RunLocal()]
    protected override void DataPortal_Create()
    {
      ValidationRules.CheckRules();
    }
    #endregion


    #region Consulta
    ///
    /// Consulta de dados
    ///
    /// The criteria.
    private void DataPortal_Fetch(Criteria criteria)
    {
      using (var cn = new SqlConnection(Database.SivppConnection))
      {
        
        // Opening in its own try means only connection failures are wrapped in
        // DatabaseConnectionException; query errors pass through unchanged.
        try
        {
          cn.Open();
        }
        catch (Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        ExecuteFetch(cn, criteria);
      }
    }

    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {
      using (var cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Descontaminadores_Get";
        cm.Parameters.AddWithValue("@Id", criteria.Id);

        // SafeDataReader returns defaults such as an empty string for database nulls, so the
        // string fields never become null.
        using (var dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // Order matters: the fields must be loaded before CheckRules so the rules judge stored
          // values, not the initial empty ones.
          FetchObject(dr);
          //Valida as regras depois dos dados preenchidos
          ValidationRules.CheckRules();
          FetchChildren(dr);
        }
      }
    }

    ///
    ///  Preenche os dados resultantes da busca
    /// 
    private void FetchObject(SafeDataReader dr)
    {
      // Only the first row is read; a result with no rows throws RowNotFoundException, and any
      // extra rows are ignored.
      if (!dr.Read())
        throw new RowNotFoundException();

      try
      {
        _id = dr.GetGuid("Id");
        _numeroRegistro = dr.GetString("NumeroRegistro");
        _razaoSocial = dr.GetString("RazaoSocial");
        // Fields are set directly, not through the setters, so loading neither re-masks the CNPJ
        // nor marks the object dirty.
        _cNPJ = dr.GetString("CNPJ");
        _classeRisco = dr.GetString("ClasseRisco");
        _inicioValidade = dr.GetSmartDate("InicioValidade", _inicioValidade.EmptyIsMin, DateTimeKind.Local);
        _fimValidade = dr.GetSmartDate("FimValidade", _fimValidade.EmptyIsMin, DateTimeKind.Local);
        _endereco = dr.GetString("Endereco");
        _bairro = dr.GetString("Bairro");
        _cidade = dr.GetString("Cidade");
        _estado = dr.GetString("Estado");
        _cEP = dr.GetString("CEP");
        _ativo = dr.GetBoolean("Ativo");
      }
      catch (Exception ex)
      {
        // Any failure reading a column, such as a missing column or wrong type, is wrapped in
        // DataReaderException.
        throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {

    }

    #endregion

    #region Insercao
    /// <summary>
    /// Runs when a new object is saved; the insert and the children step share one connection but
    /// no transaction.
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

        //Executar o insert
        ExecuteInsert(cn);

        UpdateChildren(cn);
      }
    }

    private void ExecuteInsert(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Descontaminadores_Add";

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

      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@NumeroRegistro", _numeroRegistro.PadLeft(3, '0'));
      cm.Parameters.AddWithValue("@RazaoSocial", _razaoSocial);

      // Unlike the update path, the insert rewrites _cNPJ itself from its digits using the two
      // mask patterns given, so building the parameters changes the in-memory value, and that
      // value is what CheckDataBaseRules later puts into its message.
      string cnpj = MaskedString.RemoveMask(_cNPJ);
      _cNPJ = MaskedString.RenderMask(cnpj, "###.###.###-##", "##.###.###/####-##");
      
      cm.Parameters.AddWithValue("@CNPJ", _cNPJ);
      cm.Parameters.AddWithValue("@ClasseRisco", _classeRisco);
      // An empty SmartDate yields DBNull here, so a missing validity date is stored as NULL.
      cm.Parameters.AddWithValue("@InicioValidade", _inicioValidade.DBValue);
      cm.Parameters.AddWithValue("@FimValidade", _fimValidade.DBValue);
      cm.Parameters.AddWithValue("@Endereco", _endereco);
      cm.Parameters.AddWithValue("@Bairro", _bairro);
      cm.Parameters.AddWithValue("@Cidade", _cidade);
      cm.Parameters.AddWithValue("@Estado", _estado);
      // The postal code is sent without its mask, while the in-memory field keeps whatever the
      // setter stored.
      cm.Parameters.AddWithValue("@CEP", MaskedString.RemoveMask(_cEP));
      cm.Parameters.AddWithValue("@Ativo", _ativo);
    }
    #endregion

    #region Atualizacao
    /// <summary>
    /// The update statement runs only when something changed, but UpdateChildren is called either
    /// way.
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

        if (IsDirty)
        {
          //Executar o update
          ExecuteUpdate(cn);
        }

        UpdateChildren(cn);
      }
    }

    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Descontaminadores_Update";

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
      cm.Parameters.AddWithValue("@NumeroRegistro", _numeroRegistro.PadLeft(3, '0'));
      cm.Parameters.AddWithValue("@RazaoSocial", _razaoSocial);
      // The CNPJ is sent as held, without the re-rendering the insert path does.
      cm.Parameters.AddWithValue("@CNPJ", _cNPJ);
      cm.Parameters.AddWithValue("@ClasseRisco", _classeRisco);
      cm.Parameters.AddWithValue("@InicioValidade", _inicioValidade.DBValue);
      cm.Parameters.AddWithValue("@FimValidade", _fimValidade.DBValue);
      cm.Parameters.AddWithValue("@Endereco", _endereco);
      cm.Parameters.AddWithValue("@Bairro", _bairro);
      cm.Parameters.AddWithValue("@Cidade", _cidade);
      cm.Parameters.AddWithValue("@Estado", _estado);
      cm.Parameters.AddWithValue("@CEP", MaskedString.RemoveMask(_cEP));
      cm.Parameters.AddWithValue("@Ativo", _ativo);
    }
    private void UpdateChildren(SqlConnection cn)
    {

    }
    #endregion

    #region Delete

    /// 
    /// Deleta o objeto no banco de dados.
    /// 
    protected override void DataPortal_DeleteSelf()
    {
      // Reuses the criteria-based delete with this object's own key, so both delete routes run the
      // same stored procedure.
      DataPortal_Delete(new Criteria(_id));
    }

    /// 
    /// Deleta objeto no banco de dados com base no critério
    /// 
    /// The criteria.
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
      using (var cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Descontaminadores_Delete";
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

    #region Save

    public override Descontaminador Save()
    {
      return base.Save();
    }
    #endregion

    /// 
    /// Verifica as Regras do Banco de dados e lança as respectivas exeções
    /// 
    private void CheckDataBaseRules(SqlException ex)
    {
      // A violation of the unique CNPJ index is recognised by the index name in the message and
      // turned into a localised message that includes the current CNPJ.
      if (ex.Message.Contains("IX_SIVPP_Descontaminadores_CNPJ"))
      {
        throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_Descontaminadores_CNPJ, _cNPJ));
      }
      // Number 50000 is what SQL Server assigns to errors raised with custom message text, so
      // those messages reach the caller as validation errors.
      if (ex.Number == 50000)
      {
        throw new DatabaseValidationException(ex.Message);
      }
      // Any other SQL error is rethrown.
      throw ex;
    }

    #endregion

    #region Consultar CEP
    /// 
    /// Consulta o CEP e preenche os campos no objeto de acordo com a consulta.
    /// 
    /// 
    /// True se o campo endereço não estiver vazio
    /// 
    public bool ConsultarCep()
    {
      // The lookup gets the unmasked postal code; results are assigned through the property
      // setters, so changes are tracked and validated.
      Enderecos.Endereco endereco = SIVPP.Library.Enderecos.Enderecos.Consultar(MaskedString.RemoveMask(_cEP));

      if (endereco != null)
      {
        Endereco = endereco.Logradouro;
        // When Bairro already equals BairroInicial and a BairroFinal exists, the other
        // neighbourhood is chosen, so repeated calls alternate: first BairroInicial, then
        // BairroFinal, then BairroInicial again.
        if (Bairro == endereco.BairroInicial && endereco.BairroFinal != String.Empty)
          Bairro = endereco.BairroFinal;
        else
          Bairro = endereco.BairroInicial;
        Cidade = endereco.Localidade;
        Estado = endereco.Uf;
      }

      // If the lookup returns null nothing changes, so the result is still true when an address
      // was already filled in.
      return (Endereco != String.Empty);
    }
    #endregion

    #region "Criteria"
    ///
    ///  Classe interna par fazer a consulta ao banco de dados
    ///
    [Serializable()]
    protected class Criteria
    {
      /// <summary>
      /// Carries only the key; the class is Serializable so it can cross the data portal.
      /// </summary>
      public Guid Id;

      public Criteria(Guid id)
      {
        Id = id;
      }
    }
    #endregion


  }
}
