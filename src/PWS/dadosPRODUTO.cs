namespace Draberix.Arquivos.PWS
{
  /// <summary>
  /// Classe que armazena os dados de um produto do PWS (forma de classe do stcPRODUTO)
  /// </summary>
  public class dadosPRODUTO
  {
    #region Declarações
    public int id;
    public int id_categoria;
    public string codigo;
    public string descricao;
    public char tipo;
    public decimal valor_custo;
    public decimal valor;
    public string unidade;
    public int ncm;
    public string observacoes;
    public decimal estoque_atual;
    #endregion

    public dadosPRODUTO()
    {
      id = -1;
      id_categoria = -1;
      codigo = null;
      descricao = null;
      tipo = '\u0000';
      valor_custo = 0;
      valor = 0;
      unidade = null;
      ncm = -1;
      observacoes = null;
      estoque_atual = 0;
    }
  }
}
