/*
 * Invoice states numbered implicitly from 0, with ND as default.
 */
namespace SIVPP.Library.NotaFiscalE
{
  public enum StatusNotaFiscalEnum
  {
    ND,
    Cancelado,
    Vencido,
    Emitido
  }
}
