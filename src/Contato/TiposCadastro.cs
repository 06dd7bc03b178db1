namespace SIVPP.Library.Contato
{
  /// <summary>
  /// Tipos de Cadastro
  /// </summary>
  public enum TiposCadastro
  {
    CPF,
    CNPJ,
    Nenhum
  }
}
