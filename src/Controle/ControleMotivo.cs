using System;
using System.Collections.Generic;
using Csla;
using Csla.Validation;
using SIVPP.Library.Controle.ControleCIPP;

namespace SIVPP.Library.Controle
{
    [Serializable]
    public class ControleMotivo : BusinessBase<ControleMotivo>
    {
        #region Properties
        string _numero = "0";
        /// <summary>
        /// Defaults to the current time from Otimiza.InternalDateTime, so a new record is dated on
        /// creation.
        /// </summary>
        SmartDate _dataEntrada = new SmartDate(Otimiza.InternalDateTime.Now);
        Guid _inspetorId = Guid.Empty;
        string _motivo = string.Empty;
        StatusControleEnum _estado;
        string _prefixo = string.Empty;
        int _numeroInicial;
        int _numeroFinal;
        bool _ignorarNumero;

        /// <summary>
        /// Estado do número na cadeia de controle
        /// </summary>
        public StatusControleEnum Estado
        {
            get { return _estado; }
            set
            {
                if (!_estado.Equals(value))
                {
                    _estado = value;
                    PropertyHasChanged("Estado");
                }
            }
        }
        /// <summary>
        /// Motivo da atualização do número
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }

        /// <summary>
        /// Id do inspetor que atualizou o número de controle
        /// </summary>
        public Guid InspetorId
        {
            get { return _inspetorId; }
            set
            {
                if (!_inspetorId.Equals(value))
                {
                    _inspetorId = value;
                    PropertyHasChanged("InspetorId");
                }
            }
        }

        /// <summary>
        /// Data de atualização do número de controle
        /// </summary>
        public DateTime DataEntrada
        {
            get { return _dataEntrada.Date; }
            set
            {
                if (!_dataEntrada.Date.Equals(value))
                {
                    _dataEntrada = new SmartDate(value);
                    PropertyHasChanged("DataEntrada");
                }
            }
        }

        /// <summary>
        /// Data de atualização do número de controle
        /// </summary>
        public string DataEntradaString
        {
            get { return _dataEntrada.Text; }
            set
            {
                if (value == null) value = string.Empty;
                // This compares the SmartDate with the raw text, so assigning the same text still
                // counts as a change.
                if (!_dataEntrada.Equals(value))
                {
                    _dataEntrada.Text = value;
                    PropertyHasChanged("DataEntradaString");
                }
            }
        }

        /// <summary>
        /// Retorna o número completo para atualizar o número
        /// </summary>
        public string NumeroCompleto
        {
            get { return _numero; }
            set
            {
                // A null value throws here, because Equals is called on the stored string.
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("NumeroCompleto");
                }
            }
        }

        public string Numero
        {
            // Strips the first occurrence of the prefix from the full number. With prefix "AB" and
            // NumeroCompleto "AB123" the result is "123". With an empty prefix, IndexOf returns 0
            // and nothing is removed. A number without the prefix, as the initial "0", is returned
            // whole.
            get { int indice = _numero.IndexOf(_prefixo); return indice < 0 ? _numero : _numero.Remove(indice, _prefixo.Length); }
        }

        public string Prefixo
        {
            get { return _prefixo; }
        }

        public bool PermiteAlterarNumero
        {
            // A one-number range has nothing to choose from, because DataPortal_Create fills it
            // in. With ignorarNumero the number is not used at all.
            get { return (_numeroFinal != _numeroInicial) && !_ignorarNumero; }
        }

        /// <summary>
        /// Obter o identificador do objeto na aplicação cliente
        /// </summary>
        /// <returns></returns>
        protected override object GetIdValue()
        {
            return _idValue;
        }
        /// <summary>
        /// A fresh Guid per instance serves only as the CSLA identity. It is not persisted.
        /// </summary>
        Guid _idValue = Guid.NewGuid();

        #endregion //Properties

        #region Business & Validation Rules

        #region Regras de Negócio

        /// <summary>
        /// Regras de negócio customizadas
        /// </summary>
        void AddCustomRules()
        {
        }

        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();
            // Registered per instance because the rule reads this object's prefix and range
            // fields.
            ValidationRules.AddInstanceRule(NumeroRule, "NumeroCompleto");
        }

        /// <summary>
        /// Instance rule on NumeroCompleto. It is skipped entirely when the object was created with
        /// ignorarNumero. Otherwise the number must parse as Int32, be at least 1 and lie within
        /// the inclusive range given to New.
        /// </summary>
        private bool NumeroRule(object target, RuleArgs e)
        {
            if (_ignorarNumero) return true;
            int tmp;
            if (string.IsNullOrEmpty(_prefixo))
            {
                //Validação dos valores numéricos quando não houver prefixo
                if (!Int32.TryParse(NumeroCompleto, out tmp))
                {
                    e.Description = "Número informado é inválido. Utilize apenas números ou um prefixo sem caracteres especiais seguido de números.";
                    return false;
                }
            }
            else
            {
                //Validação de prefixo quando houver
                if (!ControleCIPPInclusaoSequencia.EncontrarPrefixoNumeroCipp(NumeroCompleto.ToCharArray()).Equals(_prefixo))
                {
                    e.Description = String.Format("O prefixo informado deve ser igual ao prefixo incial: {0}.", _prefixo);
                    return false;
                }
                // Parses the number left after the prefix is removed. With prefix "AB" and input
                // "AB12X", "12X" fails here.
                if (!Int32.TryParse(Numero, out tmp))
                {
                    e.Description = "Número informado é inválido. Utilize apenas números ou um prefixo sem caracteres especiais seguido de números.";
                    return false;
                }

            }

            // Zero and negatives are rejected, including the initial "0" value, so a new item
            // whose range differs starts out invalid until a number is entered.
            if (tmp < 1)
            {
                e.Description = "Favor informar o número.";
                return false;
            }

            // Both range ends are inclusive. With a range of 10 to 20, 10 and 20 pass and 21
            // fails.
            if (tmp < _numeroInicial || tmp > _numeroFinal)
            {
                e.Description = String.Format("O número não pode ser maior que '{0}' ou menor que '{1}'", _numeroFinal, _numeroInicial);
                return false;
            }
            return true;

        }

        #endregion


        /// <summary>
        /// Regras de validação que contém as regras de preenchimentos obrigatórios, tamanho máximo de colunas e uso comum a diversos objetos.
        /// </summary>
        void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Motivo", "O campo 'Motivo' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Motivo", 255));
            ValidationRules.AddRule(CommonRules.GuidRequired, "InspetorId", "O campo 'Inspetor' é obrigatório");
        }

        /// <summary>
        /// Chama o método AddCommonRules() e AddCustomRules()
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();

        }
        #endregion //Business & Validation Rules

        #region Factory Methods

        /// <summary>
        /// Construtor protegido
        /// </summary>
        protected ControleMotivo() { }

        /// <summary>
        /// Métodos de fabricação encarregado de criar a instância da classe.
        /// </summary>
        public static ControleMotivo New(int numeroInicial, int numeroFinal, string prefixo = "", bool ignorarNumero = false)
        {
            // Prefix defaults to empty, which switches NumeroRule to plain numeric parsing.
            return DataPortal.Create<ControleMotivo>(new CreateCriteria(numeroInicial, numeroFinal, prefixo, ignorarNumero));
        }

        [Serializable()]
        protected class CreateCriteria
        {
            public int NumeroInicial;
            public int NumeroFinal;
            public string Prefixo;
            public bool IgnorarNumero;
            public CreateCriteria(int numeroInicial, int numeroFinal, string prefixo, bool ignorarNumero)
            {
                NumeroFinal = numeroFinal;
                NumeroInicial = numeroInicial;
                Prefixo = prefixo;
                IgnorarNumero = ignorarNumero;
            }
        }

        /// <summary>
        /// RunLocal keeps creation on the client, since it only copies criteria values and sets
        /// defaults.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _numeroFinal = criteria.NumeroFinal;
            _numeroInicial = criteria.NumeroInicial;
            _prefixo = criteria.Prefixo;
            _ignorarNumero = criteria.IgnorarNumero;
            // When the range holds a single number it is fixed. For example, prefix "AB" with a
            // range of 5 to 5 gives NumeroCompleto "AB5".
            if (_numeroInicial == _numeroFinal && !_ignorarNumero)
                NumeroCompleto = string.IsNullOrEmpty(_prefixo) ? _numeroFinal.ToString() : _prefixo + _numeroFinal.ToString();
            // Runs all rules at once, so a new object reports missing Motivo, Inspetor and number
            // immediately.
            ValidationRules.CheckRules();
        }
        #endregion //Factory Methods
    }
}
