/*
 * Immutable display item that pairs an access's id and name with a measured response time and a
 * flag for whether it is the currently selected access. Instances come only from the static New
 * factory, which AcessosList calls after probing each access.
 */
using System;
using Csla;
using Otimiza.Utils;
using Csla.Validation;
using SIVPP.Library.Parametros;
using SIVPP.Library.Acessos;

namespace SIVPP.Library.Acessos
{
    [Serializable()]
    public class AcessosChild
    {
        private Guid _id = Guid.Empty;
        public Guid Id
        {
            get { return _id; }
        }

        private string _nomeAcesso = string.Empty;
        public string NomeAcesso
        {
            get { return _nomeAcesso; }
        }

        /// <summary>
        /// Zero marks "no response"; AcessosList stores zero when the availability check fails.
        /// </summary>
        private double _tempoResposta = 0;
        public double TempoResposta
        {
            get { return _tempoResposta; }
        }

        public string TempoRespostaString
        {
            get 
            {
                // Zero shows as "Sem resposta". Any other value is divided by 1000, so 2500
                // displays as 2.5, using the current culture's decimal separator.
                if (_tempoResposta == 0)
                    return "Sem resposta";
                else
                    return (_tempoResposta / 1000).ToString();
            }
        }

        private bool _selecionado = false;
        public bool Selecionado
        {
            get { return _selecionado; }
        }

        public static AcessosChild New(Guid id, string nomeAcesso, double tempoAcesso, bool selecionado)
        {
            return new AcessosChild(id, nomeAcesso, tempoAcesso, selecionado);
        }

        private AcessosChild(Guid id, string nomeAcesso, double tempoAcesso, bool selecionado) 
        {
            _id = id;
            _nomeAcesso = nomeAcesso;
            _tempoResposta = tempoAcesso;
            _selecionado = selecionado;
        }
    }
}
