/*
 * Builds the data source for a photo-list report of one inspection. The constructor loads the
 * inspection's photos first and throws if that fails. For a non-empty id it then reads the
 * inspection's situation and the service type, service name and order number of its service order
 * item. GetDataSetRepresentation puts the photos and this object into two tables of one DataSet,
 * and SaveXmlSchema writes that DataSet's schema to a file.
 */
using System;
using Csla;
using SIVPP.Library.Fotos;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.Listas;
using System.Data;
using OtimizaCoreSF;
using OtimizaCsla.Data;
using Otimiza;
using PrincipalLibrary;
using System.Windows.Forms;
using SIVPP.Library.OrdemServico.OrdemServicoItem;

namespace SIVPP.Library.Reports
{
    [Serializable()]
    public class ListaFotograficaCivCipp : IDataReport
    {
        Guid _inspecaoId = Guid.Empty;

        private FotoViewListInfo _fotoList;
        private SituacaoInspecaoEnum _situacaoInspecao;
        string _tipoServico = string.Empty;
        string _nomeServico = string.Empty;
        string _numeroOs = string.Empty;

        public string SituacaoInspecao
        {
            get { return _situacaoInspecao.ToString(); }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string NomeServico
        {
            get { return _nomeServico; }
        }

        public string NumeroOs
        {
            get { return _numeroOs; }
        }

        private ListaFotograficaCivCipp(Guid inspecaoId)
        {
            // Photos are fetched even for Guid.Empty. On failure, the stored exception is rethrown
            // if there is one; otherwise the description is wrapped in a plain Exception.
            var msg = FotoViewListInfo.TryGetByInspecaoId(inspecaoId, out _fotoList);
            if (!msg.Sucesso)
            {
                if (msg.Exception != null)
                    throw msg.Exception;
                else
                    throw new Exception(msg.Descricao);
            }

            // With an empty id, the three strings stay empty and the situation keeps the enum's
            // default value.
            if (inspecaoId != Guid.Empty)
            {
                var insp = Inspecao.Get(inspecaoId);
                _situacaoInspecao = insp.Situacao;

                var items = OrdemServicoItemViewListInfo.GetById(insp.SIVPP_OrdemServicoItemId);
                // Only the first item is read. With no items, the service fields stay empty
                // instead of failing.
                if (items.Count > 0)
                {
                    _tipoServico = items[0].TipoServico;
                    _nomeServico = items[0].NomeServico;
                    _numeroOs = items[0].SIVPP_OrdensServicoNumero;
                }
            }
        }

        /// <summary>
        /// The constructor is private, so instances are created only here, with all loading done up
        /// front.
        /// </summary>
        public static ListaFotograficaCivCipp GetListaFotograficaCivCipp(Guid inspecaoId)
        {
            return new ListaFotograficaCivCipp(inspecaoId);
        }

        #region IDataReport Members

        /// <summary>
        /// Retorna um dataset representado o objeto instanciado
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            DataSet dsReport = new DataSet("ListaFotosInspecaoDataSet");

            ObjectAdapter dataAdapter = new ObjectAdapter();
            dataAdapter.Fill(dsReport, "Fotos", _fotoList);
            // The second table is filled from this instance, so the service and situation
            // properties sit beside the photo rows.
            dataAdapter.Fill(dsReport, "DadosServico", this);

            return dsReport;
        }

        /// <summary>
        /// Cria um arquivo XmlSchema para o DataSet com o nome indicado (.xsd)
        /// </summary>
        /// <param name="fileName">Nome do arquivo a ser criado</param>
        /// <returns>DataSet representando o objeto</returns>
        public DataSet SaveXmlSchema(string fileName)
        {
            // The schema is written from a fully built DataSet, and that same DataSet is returned
            // to the caller.
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        #endregion
    }
}
