using System;
using Csla;

namespace SIVPP.Library.Controle
{
    [Serializable]
    public class StatusControleListValue : NameValueListBase<string, string>
    {
        private StatusControleListValue(string valorInicial)
        {
            AddItems(valorInicial);
        }

        public static StatusControleListValue Get()
        {
            return new StatusControleListValue(string.Empty);
        }

        public static StatusControleListValue Get(string valorInicial)
        {
            return new StatusControleListValue(valorInicial);
        }

        void AddItems(string valorInicial)
        {
            // Change events stay off and the list is writable only while it is being filled; it is
            // locked again before events resume.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            if (valorInicial != string.Empty)
            {
                this.Add(new NameValuePair(string.Empty, valorInicial));
            }
            else
            {
                this.Add(new NameValuePair(string.Empty, "Todos"));
            }
            this.Add(new NameValuePair("U", "Utilizado"));
            this.Add(new NameValuePair("D", "Disponível"));
            this.Add(new NameValuePair("C", "Cancelado"));
            this.Add(new NameValuePair("B", "Baixado"));
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        public static string GetCodigo(StatusControleEnum tipo)
        {
            // The enum value is used as the index, so value 1 gives "U"; an index past the last
            // entry throws.
            return (Get()[(int)tipo]).Key;
        }

        public static string GetValor(StatusControleEnum tipo)
        {
            return (Get()[(int)tipo]).Value;
        }

        public static StatusControleEnum GetEnum(string codigo)
        {
            StatusControleListValue enumControle = Get();
            for (int i = 0; i < enumControle.Count; i++)
            {
                // An empty code matches position 0 first, and an unknown code ends the loop and
                // returns ND.
                if (enumControle[i].Key == codigo) return (StatusControleEnum)i;
            }
            return StatusControleEnum.ND;
        }
    }
}
