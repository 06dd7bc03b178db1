using System;
using System.Text;
using Csla;
using Csla.Validation;
using Talberia;
using SIVPP_Mensagens;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Controle.ControleFilme
{
	/// <summary>
    /// ControleFilmeInclusaoSequencia<br />
	/// This is a generated <see cref="ControleFilme"/> business object. This class is 
    /// implemented as a transitional object.
	/// </summary>
	/// <remarks>
	/// You can use the links below to quickly access other pieces of
	/// the generated code for this business object.<br/>
	/// <list type="bullet">
	/// <item>
	/// <term>Code structure</term>
	/// <description>Describes the organization and structure of the code.</description>
	/// </item>
	/// <item>
	/// <term>Properties and methods</term>
	/// <description>Lists the properties and methods defined by this class.</description>
	/// </item>
	/// <item>
	/// <term>Factory methods</term>
	/// <description>Lists the factory methods used to create and retrieve objects.</description>
	/// </item>
	/// <item>
	/// <term>Data access</term>
	/// <description>Methods called by the CSLA .NET data portal in order to retrieve, update or delete the objects - used to interact with the database.</description>
	/// </item>
	/// </list>
	/// </remarks>
	[Serializable]    
	public class ControleFilmeInclusaoSequencia : BusinessBase<ControleFilmeInclusaoSequencia>
	{
		#region Attributes

        private string _numeroFilme = string.Empty;
        private int _numeroPoses;


	    private Guid _idValue = Guid.NewGuid();
		#endregion
		#region Properties

		/// <summary>
		/// Aliases the type's 'default' property as a CSLA "read property".
		/// </summary>
		protected override object GetIdValue()
		{
			return _idValue;
		}

        public string NumeroFilme
		{
            get { return _numeroFilme; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_numeroFilme.Equals(value))
                {
                    _numeroFilme = value;
                    PropertyHasChanged("NumeroFilme");
                }
            }
		}

        public int NumeroPoses
		{
            get { return _numeroPoses; }
            set
            {
                if (!_numeroPoses.Equals(value))
                {
                    _numeroPoses = value;
                    PropertyHasChanged("NumeroPoses");
                }
            }
		}

		#endregion
		#region Constructor

		/// <summary>
		/// Creates a new <see cref="ControleFilmeInclusaoSequencia"/> object.
		/// </summary>
		/// <remarks>
		/// This constructor is private, therefore forcing to instantiate this class with Factory Methods
		/// </remarks>
		private ControleFilmeInclusaoSequencia()
		{
		}
		#endregion
		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="ControleFilmeInclusaoSequencia"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="ControleFilmeInclusaoSequencia"/> object.</returns>
        public static ControleFilmeInclusaoSequencia New()
		{
            return DataPortal.Create<ControleFilmeInclusaoSequencia>();
		}
		#endregion
		#region Data Access

		#region Create a New Object

		/// <summary>
		/// Called when creating a new business object, initializes any instance variables and
		/// defaults.
		/// </summary>
		[RunLocal]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}
		#endregion


		#endregion
		#region Métodos Especiais

        /// <summary>
        /// Métodos e regras de validação de negócio customizadas
        /// </summary>
        private void AddCustomRules()
        {
          
        }

        /// <summary>
        /// Métodos e regras de validação de negócio comuns
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "NumeroFilme", "O campo 'Número Filme' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroFilme", 20, "O número do filme não pode exceder 20 caracteres"));
            // Both messages say "less than 36", but the maximum rule accepts exactly 36.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("NumeroPoses", 1, "O número de poses deve ser maior que 0 e menor que 36"));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("NumeroPoses", 36, "O número de poses deve ser maior que 0 e menor que 36"));
		}

        /// <summary>
        /// Método que preenche os grupos de validação de negócio
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        /// <summary>
        /// Método para incluir controles de filmes 
        /// </summary>
        /// <returns></returns>
        public bool IncluirSequencia(Guid empresaId)
        {
            // Rule failures are joined, one per line, into the exception message instead of being
            // returned.
            if(!IsValid){
                StringBuilder  mensagem = new StringBuilder();
                foreach (var item in BrokenRulesCollection)
                {
                    mensagem.AppendLine(item.Description);
                }

                throw new InvalidOperationException(string.Format(MensagemErro.ObjetoInvalido, mensagem.ToString()));
            }
            int totalSequencia = 0;
            int ultimaPose = 0;
            // Counts existing rows for this film; only when some exist is the highest pose number
            // read, otherwise the run starts after zero.
            totalSequencia = ControleFilmeViewListInfo.GetByNumeroFilmeCount(_numeroFilme);
            if (totalSequencia > 0) 
                ultimaPose = ControleFilmeViewListInfo.GetUltimoNumeroFilme(_numeroFilme);
            

            // The film holds at most 36 poses; e.g. last pose 30 plus 7 new gives 37 and is
            // refused before anything is inserted.
            if ((ultimaPose + _numeroPoses) > 36)
                throw new DatabaseValidationException(string.Format(MensagemErro.ExcessoNumeroFilme, _numeroFilme, totalSequencia, (ultimaPose + _numeroPoses - 36)));
            // The check and the inserts are separate calls, so another caller adding poses in
            // between is not seen here.
            return ControleFilme.IncluirSequencia(NumeroFilme, NumeroPoses, empresaId, ultimaPose);
        }
        #endregion
	}
}
