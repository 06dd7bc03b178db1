using System;
using CoreLibrary;
using System.Data.SqlClient;
using CoreLibrary.Business;
using CoreLibrary.Connector.Core;
using TalberiaCoreSF;
using SIVPP_Mensagens;
using CoreLibrary.Connector;
using Csla.Data;
using System.Collections.Generic;
using Mensagens;

namespace SIVPP.Library.Inspecoes
{
    /// <summary>
    /// Últimas inspeções de um veículo
    /// </summary>
    public class InspecoesUltimasListInfo : OtmReadOnlyBase<InspecoesUltimasListInfo>
    {
        /// <summary>
        /// Retorna o conector do banco de dados utilizado pelo objeto
        /// </summary>
        public override OtmSqlConnector GetConnector()
        {
            return CoreLibrary.CoreDatabase.Principal;
        }

        #region Propriedades

        /// <summary>
        /// Propriedade Id
        /// </summary>
        public Guid Id { get; private set; } = Guid.Empty;

        /// <summary>
        /// Propriedade Placa 
        /// </summary>
        public string Placa { get; private set; } = string.Empty;
        
        /// <summary>
        /// Propriedade Chassi 
        /// </summary>
        public string Chassi { get; private set; } = string.Empty;

        /// <summary>
        /// Propriedade TipoServico 
        /// </summary>
        public string TipoServico { get; private set; } = string.Empty;

        /// <summary>
        /// Propriedade NumeroEquipamento 
        /// </summary>
        public string NumeroEquipamento { get; private set; } = string.Empty;

        /// <summary>
        /// Propriedade NumeroSequencialOs 
        /// </summary>
        public int NumeroSequencialOs { get; private set; }
        
        /// <summary>
        /// Propriedade AberturaDataHora 
        /// </summary>
        public DateTime AberturaDataHora { get; private set; } = DateTime.MinValue;

        #endregion
        
        #region Construtores

        /// <summary>
        /// Construtor sem parametro
        /// </summary>
        protected InspecoesUltimasListInfo() { }

        #endregion


        #region Metodos

        /// <summary>
        /// Recupera a Identificação do Objeto
        /// </summary>
        /// <returns>Uma String com a Identificação do Objeto</returns>
        protected override object GetIdValue()
        {
            return this.Id;
        }
        #endregion

        #region UserInterface

        /// <summary>
        /// Método que retorna a coleção de inspeções para a placa do veicúlo informado
        /// </summary>
        /// <param name="Placa">Placa do veiculo </param>
        /// <param name="Quantidade">Quantidade de inspeções a serem retornadas </param>
        /// <param name="ultimasInpecoes">Lista de inspeções do veículo</param> 
        /// <returns>Mensagem com o resultado da consulta</returns>
        public static Mensagem TryObterUltimaInspecosPorServico(string Placa, int Quantidade, out List<InspecoesUltimasListInfo> ultimasInpecoes)
        {
            Mensagem mensagem = new Mensagem();
            ultimasInpecoes = new List<InspecoesUltimasListInfo>();

            try
            {
                OtmSqlSchemaParameterCollection parametros = new CoreLibrary.Connector.Core.OtmSqlSchemaParameterCollection();

                if (!string.IsNullOrEmpty(Placa))
                    parametros.Add("Placa", Placa);
                parametros.Add("Quantidade", Quantidade);
                
                ultimasInpecoes = CoreLibrary.CoreDatabase.Principal.ProcedureQuery<InspecoesUltimasListInfo>("SIVPP_Inspecoes_UltimasInspecoesGet",
                                                                                       parametros, null);

            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemErro.FalhaAoConsultar, ex.Message));
            }

            return mensagem;
        }

    #endregion
    }
}
