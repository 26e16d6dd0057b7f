/*
 * Holds one product line of a PWS order and saves it to pedidos_produtos through
 * bsDadosPEDIDO_PRODUTO. The line has no id of its own: the pair id_pedido and id_produto
 * identifies it, and id_produto is the value that FNC.getIdProduto finds by product code.
 */
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos.PWS
{
  public class dadosPEDIDO_PRODUTO
  {
    #region Declarações
    public int id_pedido;
    public int id_produto;
    public decimal quantidade;
    public decimal valor_unitario;
    public decimal valor_ipi;
    public decimal desconto;
    #endregion

    public dadosPEDIDO_PRODUTO()
    {
      // Both keys start at -1, the same value FNC.getIdProduto returns when a code is not found.
      id_pedido = -1;
      id_produto = -1;
      quantidade = 0;
      valor_unitario = 0;
      valor_ipi = 0;
      desconto = 0;
    }

    public void Assign(dadosPEDIDO_PRODUTO tb)
    {
      id_pedido = tb.id_pedido;
      id_produto = tb.id_produto;
      quantidade = tb.quantidade;
      valor_unitario = tb.valor_unitario;
      valor_ipi = tb.valor_ipi;
      desconto = tb.desconto;
    }
  }

  public class bsDadosPEDIDO_PRODUTO : mdlCrud
  {
    PWS bsPWS = new PWS();

    public dadosPEDIDO_PRODUTO Tab { get; set; }

    #region Construtor e Destrutor
    public bsDadosPEDIDO_PRODUTO(DatabaseConnection adb, SqlAssistant asa) :
      base(adb, asa)
    {
      Tab = new dadosPEDIDO_PRODUTO();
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
      sa.Table = "`" + db.Conn.Database + "`.`pedidos_produtos`";

      sa.AddField("id_produto", Tab.id_produto);
      sa.AddField("id_pedido", Tab.id_pedido);
      // Quantity and unit price go through setCasasDecimais with 3 places, while IPI and discount
      // use 2.
      sa.AddField("quantidade", bsPWS.setCasasDecimais(Tab.quantidade, 3));
      sa.AddField("valor_unitario", bsPWS.setCasasDecimais(Tab.valor_unitario, 3));
      sa.AddField("valor_ipi", bsPWS.setCasasDecimais(Tab.valor_ipi, 2));
      sa.AddField("desconto", bsPWS.setCasasDecimais(Tab.desconto, 2));

      bool ret = false;

      if (tp == enmCrud.INSERT)
      {
        ret = sa.Insert();
      }
      else
      {
        // Updates match on both keys; if either key is still -1, Save returns false without
        // querying. The insert path does not check the keys.
        if (Tab.id_pedido != -1 && Tab.id_produto != -1)
        {
          ret = sa.Update("WHERE id_pedido = " + Tab.id_pedido + " AND id_produto = " + Tab.id_produto);
        }
        else
        {
          ret = false;
        }
      }
      return ret;
    }
    #endregion

    #region Re-Assign
    /// <summary>
    /// Copies into the existing Tab, so references to it stay current.
    /// </summary>
    public void Assign(bsDadosPEDIDO_PRODUTO bs)
    {
      Tab.Assign(bs.Tab);
    }
    #endregion
  }
}
