/*
 * Status and type codes for situations, service orders, reports, invoices and inspections. Most
 * carry explicit numbers with ND as 0; enums without explicit values number from 0 in declaration
 * order, so reordering them changes stored values.
 */
using System;

namespace SIVPP.Library.Listas
{
    [Serializable]
    public enum SituacaoEnum 
    {
        ND = 0,
        Ativo = 1,
        Inativo = 2
    }

    [Serializable]
    public enum StatusEnum
    {
        ND = 0,
        Ativo = 1,
        Bloqueado = 2
    }

    [Serializable]
    public enum TipoRelatorioEnum 
    {
        ND = 0,
        CIPP = 1,
        CIV = 2,
        OUTROS = 3,
        OrdemServico = 4,
        Recibo = 5,
        RNC = 6, 
        Descontaminacao = 7
    }

    [Serializable]
    public enum IdentificacaoNumeroRNCEnum
    {
        ND = 0,
        CippNumero = 1,
        OSNumero = 2,
        ClienteNumero = 3
    }

    [Serializable]
    public enum StatusOrdemServicoEnum
    {
        ND = 0,
        Ativa = 1,
        Concluida = 2,
        Cancelada = 3,
        Vencida = 4,
        Correcao = 5
    }

    [Serializable]
    public enum StatusOrdemServicoItemEnum
    {
        ND = 0,
        Aberta = 1,
        Aprovada = 2,
        Reprovada = 3,
        Cancelada = 4,
        Vencida = 5
    }

    /// <summary>
    /// Numbers start at 1 with no member for 0, so the default value has no name; CIV and CIPP are
    /// 1 and 2 here but 2 and 1 in TipoRelatorioEnum, so values cannot be cast between them by
    /// number.
    /// </summary>
    [Serializable]
    public enum TipoServicoGarrariaEnum
    {
        CIV = 1,
        CIPP = 2,
        OUTROS=3,
        Descontaminacao=4
    }


    [Serializable]
    public enum TipoEmissaoEnum
    {
        DataEmissão,
        DataVencimento
    }

    public enum SituacaoOrdemServicoItemEnum
    {
        ND,
        Aprovado,
        Reprovado,
        Cancelado
    }

    //Nota fiscal eletrônica
    [Serializable]
    public enum SituacaoNotaEnum
    {
        ND,
        Cancelada,
        Emitida
    }

    /// <summary>
    /// With no ND member, the default value here is Aberta.
    /// </summary>
    public enum SituacaoInspecaoEnum 
    {
        Aberta,
        Finalizada,
        EmCorrecao,
        Cancelada
    }
    public enum ExibicaoTelaEnum
    {
        PopUp,
        Fluxo
    }

    public enum LaudoTipoEnum 
    {
      ND,
      CIV,
      CIPP
    }
}
