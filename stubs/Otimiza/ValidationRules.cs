// Stands in for the maker's OtimizaCsla.Validation.Rules and TalberiaCsla.Validation.Rules:
// CSLA rule methods (Csla.Validation.RuleHandler) that check a CPF/CNPJ or an e-mail property.
// Written from the callers in src (ValidationRules.AddRule(Rules.X, new RuleArgs("Prop"))).
using System;
using System.Text.RegularExpressions;
using Csla.Validation;

namespace OtimizaCsla.Validation
{
    public static class Rules
    {
        // An empty value passes (StringRequired rules ask for one); otherwise a valid CPF or CNPJ.
        public static bool CpfCnpjValidate(object target, RuleArgs e)
        {
            string valor = Valor(target, e);
            if (Otimiza.MaskedString.RemoveMask(valor).Length == 0 || Otimiza.Validations.CpfValid(valor) || Otimiza.Validations.CnpjValid(valor))
                return true;
            e.Description = e.Description ?? string.Format("O campo '{0}' não é um CPF ou CNPJ válido", e.PropertyName);
            return false;
        }

        // An empty value passes; otherwise name@domain.tld.
        public static bool EmailValidate(object target, RuleArgs e)
        {
            string valor = Valor(target, e).Trim();
            if (valor.Length == 0 || Regex.IsMatch(valor, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return true;
            e.Description = e.Description ?? string.Format("O campo '{0}' não é um e-mail válido", e.PropertyName);
            return false;
        }

        private static string Valor(object target, RuleArgs e)
        {
            return Convert.ToString(target.GetType().GetProperty(e.PropertyName).GetValue(target, null)) ?? string.Empty;
        }
    }
}

namespace TalberiaCsla.Validation
{
    public static class Rules
    {
        public static bool CpfCnpjValidate(object target, RuleArgs e) { return OtimizaCsla.Validation.Rules.CpfCnpjValidate(target, e); }

        public static bool EmailValidate(object target, RuleArgs e) { return OtimizaCsla.Validation.Rules.EmailValidate(target, e); }
    }
}
