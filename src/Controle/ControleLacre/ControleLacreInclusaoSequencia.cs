/*
 * Holds the first and last number of a range of seals to be created in bulk for a company; the
 * object itself has no insert or update code. New goes through a local data portal create that
 * only runs the validation rules, so with both numbers at 0 the object starts invalid. The rules
 * require a start of at least 1, an end not below the start, and at most 1000 numbers.
 * LacreInicial and LacreFinal are dependants of each other, so editing either rechecks both.
 * IncluirSequencia refuses an invalid object and otherwise hands the range to
 * ControleLacre.IncluirSequencia.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using Csla;
using Csla.Validation;

namespace SIVPP.Library.Controle.ControleLacre
{
    /// <summary>ControleLacreInclusaoSequencia para ControleLacreInclusaoSequencia neste caso s?o apenas informacoes n?o s?o gravadas.</summary>
    [Serializable()]
    public class ControleLacreInclusaoSequencia : BusinessBase<ControleLacreInclusaoSequencia>
    {
        #region Atributos
        #region _lacreInicial
        /// <summary>
        /// Starts at 0, which breaks the minimum-value rule, so a new object is invalid until a
        /// start of 1 or more is set.
        /// </summary>
        private int _lacreInicial = 0;
        /// <summary> Get e Set do campo LacreInicial </summary>
        public int LacreInicial
        {
            get { return _lacreInicial; }
            set
            {
                if (!_lacreInicial.Equals(value))
                {
                    _lacreInicial = value;
                    PropertyHasChanged("LacreInicial");
                }
            }
        }
        #endregion
        #region _lacreFinal
        private int _lacreFinal = 0;
        /// <summary> Get e Set do campo LacreFinal </summary>
        public int LacreFinal
        {
            get { return _lacreFinal; }
            set
            {
                if (!_lacreFinal.Equals(value))
                {
                    _lacreFinal = value;
                    PropertyHasChanged("LacreFinal");
                }
            }
        }
        #endregion

        #region IEdicaoBase

        /// <summary> Obtém o Identificador </summary>
        protected override object GetIdValue()
        {
            return _idValue;
        }
        #endregion
        #endregion

        #region Propriedades Virtuais
        #endregion

        #region Construtores e Métodos
        /// <summary>
        /// A fresh key per instance, returned by GetIdValue, since the range has no identity of its
        /// own.
        /// </summary>
        private Guid _idValue = Guid.NewGuid();

        #region Construtor
        private ControleLacreInclusaoSequencia()
        {
            /* Construtor padr?o */
        }
        #endregion

        #region New
        public static ControleLacreInclusaoSequencia New(Guid empresaId)
        {
            // The company id is passed to DataPortal_Create, which runs locally and only runs the
            // rules.
            return DataPortal.Create<ControleLacreInclusaoSequencia>(empresaId);
        }
        #endregion

        #region DataPortal_Create
        /// <summary> M?todo para fazer inser??o de novo objeto </summary>
        /// <param name='empresaId'> Parametros que v?o servir de base para popular o objeto </param>
        [RunLocal]
        protected void DataPortal_Create(Guid empresaId)
        {
            // Running the rules at creation records broken rules for the starting values at once,
            // so IsValid reflects them before any edit.
            ValidationRules.CheckRules();
        }

        private void ConsultarLacreInicial(Guid empresaId)
        {
            _lacreInicial = ControleLacreViewListInfo.ObterUltimoCadastrado(empresaId) + 1;
            _lacreFinal = _lacreInicial + 1000 - 1;
        }

        #endregion

        #region AddBusinessRules

        /// <summary> Adiciona Regras de Validacao espec?ficas </summary>
        private void AddCustomRules()
        {
        }

        /// <summary> Adiciona Regras de validacao comuns </summary>
        private void AddCommonRules()
        {
            // Listed as dependants of each other, so a change to either property reruns the rules
            // of both, including the range rule bound to LacreFinal.
            ValidationRules.AddDependantProperty("LacreInicial", "LacreFinal", true);
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("LacreInicial", 1, "O numero deve ser maior que zero."));
        }

        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(ValidarSequenciaRule, "LacreFinal");
        }

        private bool ValidarSequenciaRule(object target, RuleArgs e)
        {
            // Checks the size first: 1 to 1000 gives 1000 and passes, 1 to 1001 gives 1001 and
            // fails. A reversed range such as 10 to 5 gives -4, so it passes this check and is
            // caught by the next one.
            if (_lacreFinal - _lacreInicial + 1 > 1000)
            {
                e.Description = "Não é permitido incluir sequência maior que 1000 Lacres";
                return false;
            }

            if (_lacreFinal < _lacreInicial)
            {
                e.Description = "O número do Lacre final não pode ser menor que o inicial";
                return false;
            }

            return true;
        }

        /// <summary> Adiciona as regras de neg?cios comuns e espec?ficas para o objeto </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Inclui Sequencia

        public bool IncluirSequencia(Guid empresaId)
        {
            // Each broken rule description goes on its own line inside the error message, so the
            // caller sees every failed rule at once.
            if (!this.IsValid)
            {
                StringBuilder strBuilder = new StringBuilder();
                foreach (var item in this.BrokenRulesCollection)
                {
                    strBuilder.AppendLine(item.Description);
                }
                throw new InvalidOperationException(
                    string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.ObjetoInvalido, strBuilder.ToString()));
            }
            // ControleLacre.IncluirSequencia inserts one record per number from LacreInicial to
            // LacreFinal on one connection; the returned flag is set after each successful insert,
            // and database errors arrive as exceptions.
            return ControleLacre.IncluirSequencia(LacreInicial, LacreFinal, empresaId);
        }

        #endregion
        #endregion
    }
}
