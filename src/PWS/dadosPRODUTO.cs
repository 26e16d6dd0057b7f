/*
 * dadosPRODUTO carries one product as public fields with sentinel defaults, and bsDadosPRODUTO
 * writes it to the produtos table of the connected database. A caller fills Tab and calls Save.
 * Save resets the SQL assistant and adds every column except id, passing texts through setTamanho
 * with the column length and amounts through setCasasDecimais with a number of places. It then
 * inserts, or updates the row by id.
 */
using Draberix.Database;
using Draberix.Sql_Assistant;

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
      // -1 marks a product without a stored row; Save will not run an update while id keeps this
      // value.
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

  public class bsDadosPRODUTO : mdlCrud
  {
    PWS bsPWS = new PWS();

    public dadosPRODUTO Tab { get; set; }

    #region Construtor e Destrutor
    public bsDadosPRODUTO(DatabaseConnection adb, SqlAssistant asa) :
      base(adb, asa)
    {
      Tab = new dadosPRODUTO();
    }
    #endregion

    #region Executa o Open
    public override void Open(int id)
    { }
    #endregion

    #region Executa o Save
    public override bool Save(enmCrud tp)
    {
      sa.Clear();
      sa.Table = "`" + db.Conn.Database + "`.`produtos`";

      // id is never added as a field: on update it only picks the row in the WHERE clause.
      sa.AddField("id_categoria", Tab.id_categoria);
      sa.AddField("codigo", bsPWS.setTamanho(Tab.codigo, 20));
      sa.AddField("descricao", bsPWS.setTamanho(Tab.descricao, 100));
      sa.AddField("tipo", Tab.tipo);
      sa.AddField("valor_custo", bsPWS.setCasasDecimais(Tab.valor_custo, 2));
      sa.AddField("valor", bsPWS.setCasasDecimais(Tab.valor, 2));
      sa.AddField("unidade", bsPWS.setTamanho(Tab.unidade, 6));
      sa.AddField("ncm", Tab.ncm);
      sa.AddField("observacoes", bsPWS.setTamanho(Tab.observacoes, 150));
      sa.AddField("estoque_atual", bsPWS.setCasasDecimais(Tab.estoque_atual, 3));

      if (tp == enmCrud.INSERT)
        return sa.Insert();
      // Any tp other than INSERT is taken as an update; with id -1 the && stops before sa.Update,
      // so nothing is sent and false comes back.
      return Tab.id != -1 && sa.Update("WHERE id = " + Tab.id);
    }
    #endregion
  }
}
