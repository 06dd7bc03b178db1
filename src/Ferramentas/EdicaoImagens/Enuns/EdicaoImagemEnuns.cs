/*
 * Image edit kinds plus flip and rotation directions; TipoRotacao has no ND, so its default is
 * Direita.
 */
namespace SIVPP.Library.Ferramentas.EdicaoImagens.Enuns
{
  public enum TipoEdicao
  {
    ND,
    Brilho,
    Contraste,
    IHorizontal,
    IVertical,
    RDireita,
    REsquerda,
    Recortar,
    Zoom
  }

  public enum TipoInversao
  {
    ND,
    Horizontal,
    Vertical
  }

  public enum TipoRotacao
  {
    Direita,
    Esquerda
  }
}
