/*
 * Holds a first and a last CIV number as typed, each an optional non-digit prefix followed by
 * digits, and validates them before ControleCIV inserts the whole range. The prefix and the
 * numeric part are split from each string on every read by EncontrarPrefixoNumeroCiv. Instance
 * rules check that both numbers parse, that the start is at least one, that the prefixes match,
 * and that the range is ordered and no wider than the limit. IncluirSequencia refuses to run while
 * any rule is broken, then passes the bounds, prefix, last registered sequence and typed start
 * length to ControleCIV.IncluirSequencia.
 */
using System;
using System.Data.SqlClient;
using System.Text;

namespace SIVPP.Library.Controle.ControleCIV
{
    /// <summary>
    /// Esse objeto representa a inclusão de uma sequência de CIV. <br/>
    /// </summary>
    [Serializable()]
    public class ControleCivInclusaoSequencia : Csla.BusinessBase<ControleCivInclusaoSequencia>
    {
        #region Atributos

        /// <summary>
        /// The default "0" parses but fails the start rule (at least 1), so a new object is invalid
        /// until the user fills it in.
        /// </summary>
        private string _civInicial = "0";
        private string _civFinal = "0";
        private Guid _idValue = System.Guid.NewGuid();

        #endregion //Fim de Atributos

        #region Propriedades


        public string CivInicial
        {
            get
            {
                return _civInicial;
            }
            set
            {
                if (!_civInicial.Equals(value))
                {
                    _civInicial = value;
                    PropertyHasChanged("CivInicial");
                }
            }
        }

        public string CivInicialPrefixo
        {
            // The prefix is every character before the first digit, e.g. "AB0042" gives "AB".
            get { return EncontrarPrefixoNumeroCiv(this.CivInicial.ToCharArray()); }            
        }

        public string CivInicialNumero
        {
            // The prefix is leading, so IndexOf finds it at position 0 and removes it: "AB0042"
            // gives "0042". A string with no digits leaves an empty number.
            get { return this.CivInicial.Remove(this.CivInicial.IndexOf(this.CivInicialPrefixo), this.CivInicialPrefixo.Length); }            
        }

        public string CivFinal
        {
            get
            {
                return _civFinal;
            }
            set
            {
                if (!_civFinal.Equals(value))
                {
                    _civFinal = value;
                    PropertyHasChanged("CivFinal");
                }
            }
        }

        public string CivFinalPrefixo
        {
            get { return EncontrarPrefixoNumeroCiv(this.CivFinal.ToCharArray()); }
        }

        public string CivFinalNumero
        {
            get { return this.CivFinal.Remove(this.CivFinal.IndexOf(this.CivFinalPrefixo), this.CivFinalPrefixo.Length); }
        }

        #endregion //Fim de Propriedades

        #region Métodos

        protected override object GetIdValue()
        {

            return _idValue;

        }

        private ControleCivInclusaoSequencia()
        {
            /* Construtor privado para garantir o uso dos métodos FactoryMethods. */
        }

        /// <summary>
        /// Cria um novo objeto ControleCivInclusaoSequencia.
        /// </summary>
        /// <returns>Uma referência ao objeto criado.</returns>
        public static ControleCivInclusaoSequencia New(System.Guid empresaId)
        {
            // The company id is the create criteria; DataPortal_Create, which runs locally, only
            // checks the rules.
            return Csla.DataPortal.Create<ControleCivInclusaoSequencia>(empresaId);
        }

        [Csla.RunLocal()]
        protected void DataPortal_Create(System.Guid empresaId)
        {
                // Running the rules at once makes the default "0" show as broken before any input.
                ValidationRules.CheckRules();
        }

        private void ConsultarCivInicial(System.Guid empresaId)
        {
            int civInicial = ControleCIVViewListInfo.ObterUltimoCadastrado(empresaId) + 1;
            _civInicial = civInicial.ToString();
            _civFinal = (civInicial + 1000 - 1).ToString();
        }

        private void AddCustomRules()
        {

        }
        
        private void AddCommonRules()
        {
            // Bidirectional, so editing CivInicial also re-runs the range rule attached to
            // CivFinal.
            ValidationRules.AddDependantProperty("CivInicial", "CivFinal", true);
        }

        protected override void AddInstanceBusinessRules()
        {
            // Instance rules are used because both rules read this object's properties rather than
            // the rule arguments.
            ValidationRules.AddInstanceRule(ValidarCivInicialRule, "CivInicial");
            ValidationRules.AddInstanceRule(ValidarSequenciaRule, "CivFinal");
        }

        private bool ValidarCivInicialRule(object target, Csla.Validation.RuleArgs e)
        {
            int civInicial = 0;
            // transformado o valor em número inteiro
            if (!int.TryParse(CivInicialNumero, out civInicial))
            {
                e.Description = "Número do CIV inicial inválido. Utilize apenas números ou um prefixo sem caracteres especiais seguido de números.";
                return false;
            }

            if (civInicial < 1)
            {
                e.Description = "O número deve ser maior que zero.";
                return false;
            }

            return true;
        }

        private bool ValidarSequenciaRule(object target, Csla.Validation.RuleArgs e)
        {
            #region Validando o campo CIV Inicial
            int civInicial = 0;
            // transformado o valor em número inteiro
            if (!int.TryParse(CivInicialNumero, out civInicial))
            {
                e.Description = "Informe um número de CIV inicial válido";
                return false;
            }
            #endregion

            #region Validando o campo CIV Final
            int civFinal = 0;
            // transformado o valor em número inteiro
            if (!int.TryParse(CivFinalNumero, out civFinal))
            {
                e.Description = "Número do CIV final inválido. Utilize apenas números ou um prefixo sem caracteres especiais seguido de números.";
                return false;
            }

            if(!this.CivInicialPrefixo.Equals(this.CivFinalPrefixo))
            {
                e.Description = "O prefixo do CIV final precisa ser igual ao prefixo do CIV inicial.";
                return false;
            }
            #endregion
            #region Comparando os 2 campos
            // A difference of exactly 1000 still passes, so 1 to 1001, which is 1001 numbers, is
            // the widest accepted range.
            if (civFinal - civInicial > 1000)
            {
                e.Description = "Não é permitido incluir sequência maior que 1000 CIV";
                return false;
            }

            if (civFinal < civInicial)
            {
                e.Description = "O número do CIV final não pode ser menor que o inicial";
                return false;
            }

            return true;
            #endregion            
        }

        public static string EncontrarPrefixoNumeroCiv(char[] numeroCompleto)
        {
            string prefixo = string.Empty;

            foreach (char item in numeroCompleto)
            {
                // Char.IsNumber ends the prefix; "XY12Z" gives "XY", and a string starting with a
                // digit gives an empty prefix.
                if(Char.IsNumber(item))
                {
                    break;
                }

                prefixo = prefixo + item.ToString();
            }

            return prefixo;
        }

        protected override void AddBusinessRules()
        {

            AddCommonRules();
            AddCustomRules();

        }

        /// <summary>
        /// Método para incluir a sequência de CIV a partir do CIV inicial
        /// </summary>
        /// <returns>Indica se a sequência foi incluída.</returns>
        public bool IncluirSequencia(System.Guid empresaId)
        {   
            // All broken-rule descriptions are joined one per line into the exception message, so
            // nothing is inserted while the input is invalid.
            if(!this.IsValid)
            {
                StringBuilder builder = new StringBuilder();

                foreach (Csla.Validation.BrokenRule item in this.BrokenRulesCollection)
                {
                    builder.AppendLine(item.Description);
                }
                throw new InvalidOperationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.ObjetoInvalido, builder.ToString()));
            }

            // Parsing cannot fail here, because the rules that just passed already parsed both
            // numbers.
            int civInicial = int.Parse(this.CivInicialNumero);
            int civFinal = int.Parse(this.CivFinalNumero);

            // The last registered sequence number; the command increments it before each insert.
            int sequencia = ControleCIVViewListInfo.ObterUltimoCadastrado(empresaId);
                
            // The full length of the typed start string, prefix included, decides the padding
            // width used for each inserted Numero.
            return ControleCIV.IncluirSequencia(civInicial, civFinal, empresaId, this.CivInicialPrefixo, sequencia, this._civInicial.Length);
        }
        #endregion //Fim de Métodos
    }
}
