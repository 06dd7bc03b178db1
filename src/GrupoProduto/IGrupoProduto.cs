/*
 * Contract exposing a product group's name and its incompatible groups as one string.
 */
using System;

namespace SIVPP.Library.GrupoProduto
{
  public interface IGrupoProduto
  {
    String Grupo { get; }

    string GruposProdutosIncompativeis
    {
      get;
    }
  }
}
