/*
 * Two parameter kinds: NO is 0 and NP is 1.
 */
namespace SIVPP.Library.Parametros
{
  public enum ParametrosTipos
  {
    NO,
    NP
  }
}
