/*
 * Adds a lookup by Guid that builds an Id filter string and hands it to the private string-filter
 * Get of the read-only list.
 */
using System;
using Csla;
using OtimizaCsla;
using OtimizaCoreSF;
using System.Data.SqlClient;
using Otimiza;

namespace SIVPP.Library.TipoIndicacao
{
    public partial class TipoIndicacaoViewListInfo
    {
        public static TipoIndicacaoViewListInfo GetById(Guid id)
        {
            string filtro = FilterParser.Format("Id = '{0}'", id.ToString());
            return Get(filtro);
        }
    }
}
