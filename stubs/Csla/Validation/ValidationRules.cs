// Stands in for the CSLA .NET 3.x rule engine (Csla.Validation: RuleHandler, RuleArgs,
// ValidationRules, BrokenRule, BrokenRulesCollection, ValidationException), customised fork where a
// rule may be given its own description.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Csla.Validation
{
    public delegate bool RuleHandler(object target, RuleArgs e);

    [Serializable]
    public class RuleArgs
    {
        public RuleArgs(string propertyName) { PropertyName = propertyName; }

        public string PropertyName { get; private set; }
        public string Description { get; set; }
    }

    [Serializable]
    public class BrokenRule
    {
        internal BrokenRule(string propertyName, string description)
        {
            Property = propertyName;
            Description = description;
        }

        public string Property { get; private set; }
        public string Description { get; private set; }
    }

    // The rules broken at the moment; ToString lists their descriptions one per line.
    [Serializable]
    public class BrokenRulesCollection : ReadOnlyCollection<BrokenRule>
    {
        internal BrokenRulesCollection() : base(new List<BrokenRule>()) { }

        internal void Set(List<BrokenRule> quebradas) { Items.Clear(); foreach (var r in quebradas) Items.Add(r); }

        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (BrokenRule r in this)
            {
                if (sb.Length > 0) sb.Append(Environment.NewLine);
                sb.Append(r.Description);
            }
            return sb.ToString();
        }
    }

    [Serializable]
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
    }

    public class ValidationRules
    {
        private class Regra
        {
            public RuleHandler Handler;
            public RuleArgs Args;
            public string Descricao;
            public bool Instancia;
            public bool Quebrada;
            public string Texto;
        }

        private readonly object _target;
        private readonly BrokenRulesCollection _broken;
        private readonly List<Regra> _regras = new List<Regra>();
        private readonly Dictionary<string, List<string>> _dependentes = new Dictionary<string, List<string>>();

        internal ValidationRules(object target, BrokenRulesCollection broken)
        {
            _target = target;
            _broken = broken;
        }

        /// <summary>
        /// Rules added this way stay on this object's own list next to the instance rules, and only
        /// the Instancia flag tells them apart. In CSLA, AddRule registers per-type rules that all
        /// instances of the class share.
        /// </summary>
        public void AddRule(RuleHandler handler, RuleArgs args) { Add(handler, args, null, false); }
        public void AddRule(RuleHandler handler, string propertyName) { Add(handler, new RuleArgs(propertyName), null, false); }
        public void AddRule(RuleHandler handler, string propertyName, string description) { Add(handler, new RuleArgs(propertyName), description, false); }

        public void AddInstanceRule(RuleHandler handler, string propertyName) { Add(handler, new RuleArgs(propertyName), null, true); }
        public void AddInstanceRule(RuleHandler handler, string propertyName, string description) { Add(handler, new RuleArgs(propertyName), description, true); }

        public void ClearInstanceRules() { _regras.RemoveAll(r => r.Instancia); Publicar(); }

        // Checking propertyName also checks dependantPropertyName (and the reverse when bidirectional).
        public void AddDependantProperty(string propertyName, string dependantPropertyName) { AddDependantProperty(propertyName, dependantPropertyName, false); }

        public void AddDependantProperty(string propertyName, string dependantPropertyName, bool isBidirectional)
        {
            Dependente(propertyName, dependantPropertyName);
            if (isBidirectional) Dependente(dependantPropertyName, propertyName);
        }

        public void CheckRules()
        {
            foreach (Regra r in _regras) Executar(r);
            Publicar();
        }

        public void CheckRules(string propertyName)
        {
            var props = new List<string> { propertyName };
            List<string> deps;
            if (_dependentes.TryGetValue(propertyName, out deps)) props.AddRange(deps);
            foreach (Regra r in _regras)
                if (props.Contains(r.Args.PropertyName)) Executar(r);
            Publicar();
        }

        private void Add(RuleHandler handler, RuleArgs args, string descricao, bool instancia)
        {
            _regras.Add(new Regra { Handler = handler, Args = args, Descricao = descricao, Instancia = instancia });
        }

        private void Dependente(string de, string para)
        {
            List<string> lista;
            if (!_dependentes.TryGetValue(de, out lista)) _dependentes[de] = lista = new List<string>();
            if (!lista.Contains(para)) lista.Add(para);
        }

        private void Executar(Regra r)
        {
            // The text given when the rule was added is the default; a rule that sets its own text wins.
            r.Args.Description = r.Descricao;
            r.Quebrada = !r.Handler(_target, r.Args);
            r.Texto = r.Args.Description ?? r.Args.PropertyName;
        }

        private void Publicar()
        {
            var quebradas = new List<BrokenRule>();
            // Broken rules are published in the order they were added, all alike. This stub's
            // BrokenRule has no severity, while CSLA 3.x broken rules carry Error, Warning or
            // Information severity.
            foreach (Regra r in _regras)
                if (r.Quebrada) quebradas.Add(new BrokenRule(r.Args.PropertyName, r.Texto));
            _broken.Set(quebradas);
        }
    }
}
