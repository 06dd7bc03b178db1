/*
 * Control status codes with fixed numbers, and the contract a savable control record exposes for
 * state, reason, inspector, entry date and number.
 */
using System;

namespace SIVPP.Library.Controle
{
  [Serializable]
  public enum StatusControleEnum
  {
    ND = 0,
    Utilizado = 1,
    Disponivel = 2,
    Cancelado = 3,
    Baixado = 4
  }
  
  public interface IControleMotivo : Csla.Core.ISavable
  {
    SIVPP.Library.Controle.StatusControleEnum Estado { get; set; }

    String Motivo { get; set; }

    Int32 InspetorId { get; set; }

    DateTime DataEntrada { get; set; }

    string NumeroString { get; set; }
  }
  
}
