/*
 * Fills itself on construction with one AcessosChild per active access from
 * AcessoViewListInfo.GetAcessosAtivos, probing each access's address in turn. Get calls the
 * constructor directly rather than going through a data portal.
 */
using System;
using Csla;
using Csla.Validation;
using SIVPP.Library.Parametros;
using SIVPP.Library.Alertas;
using Otimiza;

namespace SIVPP.Library.Acessos
{
    [Serializable()]
    public class AcessosList : ReadOnlyListBase<AcessosList, AcessosChild>
    {
        public static AcessosList Get()
        {
            return new AcessosList();
        }

        private AcessosList() 
        {
            PovoarListaAcessos();
        }

        private void PovoarListaAcessos()
        {
            AcessoViewListInfo acessos = AcessoViewListInfo.GetAcessosAtivos();
            double tempoResposta = 0;
            // List events are suspended and the read-only lock is lifted so Add can run; both are
            // restored once the loop ends.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            foreach (AcessoViewChildInfo acesso in acessos)
            {
                // A failed probe records a response time of zero, shown as no response.
                // Selecionado is true only for the access whose id matches the configured
                // SIVPP_AcessoId.
                if (DisponibilidadeAcesso.VerificarDisponibilidade(acesso.EnderecoFormatado, out tempoResposta))
                {
                    Add(AcessosChild.New(acesso.AcessoId, acesso.Nome, tempoResposta, Parametro.Parametros.SIVPP_AcessoId == acesso.AcessoId));
                }
                else
                    Add(AcessosChild.New(acesso.AcessoId, acesso.Nome, 0, Parametro.Parametros.SIVPP_AcessoId == acesso.AcessoId));
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
    }
}
