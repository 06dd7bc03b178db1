/*
 * Holds a start and end CIPP number typed as text, each an optional non-digit prefix followed by
 * digits, and checks them with per-instance rules. The prefix is found by scanning up to the first
 * numeric character, and the remainder is parsed as the number. Once valid, IncluirSequencia
 * parses both ends, looks up the company's last registered sequence, and hands the range to
 * ControleCIPP.IncluirSequencia, passing the start string's length as the total width for the
 * generated numbers.
 */
using System;
using System.Windows.Forms;
using Csla;
using System.Text;

namespace SIVPP.Library.Controle.ControleCIPP
{
    [Serializable()]
    public class ControleCIPPInclusaoSequencia : BusinessBase<ControleCIPPInclusaoSequencia>
    {
        #region Atributos

        /// <summary>
        /// Starts as "0", which parses but fails the greater-than-zero rule, so a new instance is
        /// invalid until a real start number is entered.
        /// </summary>
        private string _cippInicial = "0";
        private string _cippFinal = "0";
        /// <summary>
        /// Only an identity for CSLA; this object is never saved.
        /// </summary>
        private Guid _idValue = Guid.NewGuid();

        #endregion

        #region Propriedades

        #region CIPP Inicial

        public string CippInicial
        {
            get { return _cippInicial; }
            set
            {
                if (!_cippInicial.Equals(value))
                {
                    _cippInicial = value;
                    PropertyHasChanged("CippInicial");
                }
            }
        }

        /// <summary>
        /// Recomputed on every read from the current text; a value with no leading non-digit
        /// character gives an empty prefix.
        /// </summary>
        public string CippInicialPrefixo
        {
            get { return EncontrarPrefixoNumeroCipp(CippInicial.ToCharArray()); }
        }

        public string CippInicialNumero
        {
            // Example: "AB0123" gives prefix "AB" and number "0123"; with an empty prefix IndexOf
            // returns 0 and the whole text is kept.
            get { return CippInicial.Remove(CippInicial.IndexOf(CippInicialPrefixo), CippInicialPrefixo.Length); }
        }

        #endregion

        #region CIPP Final

        public string CippFinal
        {
            get { return _cippFinal; }
            set
            {
                if (!_cippFinal.Equals(value))
                {
                    _cippFinal = value;
                    PropertyHasChanged("CippFinal");
                }
            }
        }

        public string CippFinalPrefixo
        {
            get { return EncontrarPrefixoNumeroCipp(CippFinal.ToCharArray()); }
        }

        /// <summary>
        /// Same split as CippInicialNumero; an all-letter value leaves an empty string, which the
        /// rules reject as not a number.
        /// </summary>
        public string CippFinalNumero
        {
            get { return CippFinal.Remove(CippFinal.IndexOf(CippFinalPrefixo), CippFinalPrefixo.Length); }
        }
        #endregion

        #endregion

        #region Métodos auxiliares

        protected override object GetIdValue()
        {
            return _idValue;
        }

        #endregion

        #region Constructor
        private ControleCIPPInclusaoSequencia()
        { /* Force use of Factory Methods */
        }
        #endregion

        #region Create

        public static ControleCIPPInclusaoSequencia New(Guid empresaId)
        {
            // The company Guid is passed only as criteria; the create method ignores it and just
            // checks rules.
            return DataPortal.Create<ControleCIPPInclusaoSequencia>(empresaId);
        }

        [RunLocal()]
        protected void DataPortal_Create(Guid empresaId)
        {
            ValidationRules.CheckRules();
        }

        #region Métodos Auxiliares

        /// <summary>
        /// Proposes a block of 1000 numbers after the last registered one; example: last 41 gives
        /// 42 to 1041.
        /// </summary>
        private void ConsultarCippInicial(Guid empresaId)
        {
            int idProximo = ControleCIPPViewListInfo.ObterUltimoCadastrado(empresaId) + 1;
            _cippInicial = idProximo.ToString();
            _cippFinal = (idProximo + 1000 - 1).ToString();
        }

        #endregion
        #endregion
        #region Validação

        #region Métodos Auxiliares

        private void AddCustomRules()
        {

        }

        private void AddCommonRules()
        {
            // Two-way dependency, so editing either number re-runs the rules of both, keeping the
            // range check current.
            ValidationRules.AddDependantProperty("CippInicial", "CippFinal", true);
        }
        #endregion
        
    protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        
    /// <summary>
    /// Instance rules are used because the checks read this object's own derived properties rather
    /// than the target argument.
    /// </summary>
    protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(ValidarCippInicialRule, "CippInicial");
            ValidationRules.AddInstanceRule(ValidarSequenciaRule, "CippFinal");
        }

        #region Validação Regras Personalizadas
        /// <summary>
        /// Requires the part after the prefix to parse as an int and be at least 1; example: "AB0"
        /// fails the second check.
        /// </summary>
        private bool ValidarCippInicialRule(object target, Csla.Validation.RuleArgs e)
        {
            int result;
            if (!int.TryParse(CippInicialNumero, out result))
            {
                e.Description = "Número do CIPP inicial inválido. Utilize apenas números ou um prefixo sem caracteres especiais seguido de números.";
                return false;
            }
            if (result < 1)
            {
                e.Description = "O número deve ser maior que zero.";
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Checks run in order: both numbers parse, prefixes match, span at most 1000, end not
        /// below start; only the first failure is reported.
        /// </summary>
        private bool ValidarSequenciaRule(object target, Csla.Validation.RuleArgs e)
        {
            int iResult;
            if (!int.TryParse(CippInicialNumero, out iResult))
            {
                e.Description = "Informe um número de CIPP inicial válido";
                return false;
            }
            int fResult;
            if (!int.TryParse(CippFinalNumero, out fResult))
            {
                e.Description = "Número do CIPP final inválido. Utilize apenas números ou um prefixo sem caracteres especiais seguido de números.";
                return false;
            }

            if (!CippInicialPrefixo.Equals(CippFinalPrefixo))
            {
                e.Description = "O prefixo do CIPP final precisa ser igual ao prefixo do CIPP inicial.";
                return false;
            }

            // The limit is on the difference, so 1 to 1001 passes and yields 1001 numbers in the
            // inclusive insert loop.
            if ((fResult - iResult) > 1000)
            {
                e.Description = "Não é permitido incluir sequência maior que 1000 CIPP";
                return false;
            }

            if (fResult < iResult)
            {
                e.Description = "O número do CIPP final não pode ser menor que o inicial";
                return false;
            }
            return true;
        } 
        #endregion

        #endregion
        #region Métodos Auxiliares

        /// <summary>
        /// Public and static so other code can split a CIPP number the same way; char.IsNumber
        /// stops at the first Unicode numeric character.
        /// </summary>
        public static string EncontrarPrefixoNumeroCipp(char[] numeroCompleto)
        {
            string prefixo = string.Empty;
            foreach (char caractere in numeroCompleto)
            {
                if (char.IsNumber(caractere))
                {
                    break;
                }
                prefixo += caractere;
            }
            return prefixo;
        }
        #endregion

        #region Método para uso externo

        /// <summary>
        /// Throws InvalidOperationException listing each broken rule on its own line when invalid,
        /// so the int.Parse calls below only run on values the rules already accepted.
        /// </summary>
        public bool IncluirSequencia(Guid empresaId)
        {
            if (!this.IsValid)
            {
                StringBuilder mensagemInvalida = new StringBuilder();
                foreach (Csla.Validation.BrokenRule br in this.BrokenRulesCollection)
                {
                    mensagemInvalida.AppendLine(br.Description);
                }

                throw new InvalidOperationException
                    (string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.ObjetoInvalido, 
                    mensagemInvalida.ToString()));
            }

            int cippInicial = int.Parse(CippInicialNumero);
            int cippFinal = int.Parse(CippFinalNumero);
            // The last registered sequence is read at call time and passed as the starting point;
            // the command increments it before each row.
            int numero = ControleCIPPViewListInfo.ObterUltimoCadastrado(empresaId);
            // CippInicial.Length fixes the total width; example: "AB0000123" has length 9, so each
            // number is padded to seven digits after "AB".
            return ControleCIPP.IncluirSequencia(cippInicial,cippFinal,empresaId,this.CippInicialPrefixo,numero,CippInicial.Length);
        }
        #endregion
    }
}
