// Stands in for CSLA .NET 3.x Csla.Validation.CommonRules: the rule methods src uses and their
// argument classes (a description given as last argument replaces the standard text).
using System;
using System.Reflection;

namespace Csla.Validation
{
    public static class CommonRules
    {
        [Serializable]
        public class MaxLengthRuleArgs : RuleArgs
        {
            public MaxLengthRuleArgs(string propertyName, int maxLength) : base(propertyName) { MaxLength = maxLength; }
            public MaxLengthRuleArgs(string propertyName, int maxLength, string description) : this(propertyName, maxLength) { Texto = description; }
            public int MaxLength { get; private set; }
            internal string Texto;
        }

        [Serializable]
        public class IntegerMinValueRuleArgs : RuleArgs
        {
            public IntegerMinValueRuleArgs(string propertyName, int minValue) : base(propertyName) { MinValue = minValue; }
            public IntegerMinValueRuleArgs(string propertyName, int minValue, string description) : this(propertyName, minValue) { Texto = description; }
            public int MinValue { get; private set; }
            internal string Texto;
        }

        [Serializable]
        public class IntegerMaxValueRuleArgs : RuleArgs
        {
            public IntegerMaxValueRuleArgs(string propertyName, int maxValue) : base(propertyName) { MaxValue = maxValue; }
            public IntegerMaxValueRuleArgs(string propertyName, int maxValue, string description) : this(propertyName, maxValue) { Texto = description; }
            public int MaxValue { get; private set; }
            internal string Texto;
        }

        [Serializable]
        public class DecimalMinValueRuleArgs : RuleArgs
        {
            public DecimalMinValueRuleArgs(string propertyName, decimal minValue) : base(propertyName) { MinValue = minValue; }
            public decimal MinValue { get; private set; }
        }

        [Serializable]
        public class DecimalMaxValueRuleArgs : RuleArgs
        {
            public DecimalMaxValueRuleArgs(string propertyName, decimal maxValue) : base(propertyName) { MaxValue = maxValue; }
            public DecimalMaxValueRuleArgs(string propertyName, decimal maxValue, string description) : this(propertyName, maxValue) { Texto = description; }
            public decimal MaxValue { get; private set; }
            internal string Texto;
        }

        /// <summary>
        /// Every rule here keeps a description already set in e and fills only a blank one.
        /// StringMaxLength, IntegerMinValue, IntegerMaxValue and DecimalMaxValue then try the text
        /// given to their argument class before the standard text. CSLA's CommonRules always set
        /// e.Description to their own standard text when the rule is broken.
        /// </summary>
        public static bool StringRequired(object target, RuleArgs e)
        {
            if (!string.IsNullOrEmpty(Convert.ToString(Valor(target, e.PropertyName)))) return true;
            e.Description = e.Description ?? string.Format("O campo '{0}' é obrigatório", e.PropertyName);
            return false;
        }

        public static bool GuidRequired(object target, RuleArgs e)
        {
            object v = Valor(target, e.PropertyName);
            if (v != null && !Guid.Empty.Equals(v)) return true;
            e.Description = e.Description ?? string.Format("O campo '{0}' é obrigatório", e.PropertyName);
            return false;
        }

        public static bool StringMaxLength(object target, RuleArgs e)
        {
            var a = (MaxLengthRuleArgs)e;
            string v = Convert.ToString(Valor(target, e.PropertyName)) ?? string.Empty;
            if (v.Length <= a.MaxLength) return true;
            e.Description = e.Description ?? a.Texto ?? string.Format("O campo '{0}' não pode ter mais de {1} caracteres", e.PropertyName, a.MaxLength);
            return false;
        }

        public static bool IntegerMinValue(object target, RuleArgs e)
        {
            var a = (IntegerMinValueRuleArgs)e;
            if (Convert.ToInt32(Valor(target, e.PropertyName)) >= a.MinValue) return true;
            e.Description = e.Description ?? a.Texto ?? string.Format("O campo '{0}' não pode ser menor que {1}", e.PropertyName, a.MinValue);
            return false;
        }

        public static bool IntegerMaxValue(object target, RuleArgs e)
        {
            var a = (IntegerMaxValueRuleArgs)e;
            if (Convert.ToInt32(Valor(target, e.PropertyName)) <= a.MaxValue) return true;
            e.Description = e.Description ?? a.Texto ?? string.Format("O campo '{0}' não pode ser maior que {1}", e.PropertyName, a.MaxValue);
            return false;
        }

        public static bool DecimalMinValue(object target, RuleArgs e)
        {
            var a = (DecimalMinValueRuleArgs)e;
            if (Convert.ToDecimal(Valor(target, e.PropertyName)) >= a.MinValue) return true;
            e.Description = e.Description ?? string.Format("O campo '{0}' não pode ser menor que {1}", e.PropertyName, a.MinValue);
            return false;
        }

        public static bool DecimalMaxValue(object target, RuleArgs e)
        {
            var a = (DecimalMaxValueRuleArgs)e;
            if (Convert.ToDecimal(Valor(target, e.PropertyName)) <= a.MaxValue) return true;
            e.Description = e.Description ?? a.Texto ?? string.Format("O campo '{0}' não pode ser maior que {1}", e.PropertyName, a.MaxValue);
            return false;
        }

        // The value of the named property, taken from the most derived class that declares it.
        private static object Valor(object target, string propertyName)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (p != null) return p.GetValue(target, null);
            }
            throw new ArgumentException(string.Format("Propriedade '{0}' inexistente em {1}", propertyName, target.GetType().Name));
        }
    }
}
