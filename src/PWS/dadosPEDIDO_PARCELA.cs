/*
 * Holds one installment of a PWS order and saves it to pedidos_parcelas through
 * bsDadosPEDIDO_PARCELA, tied to its order by id_pedido. Rows for an order can be cleared with
 * FNC.ApagaPedidoParcelasByIdPedido, and each Save inserts or updates a single installment.
 */
using System;
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos.PWS
{
  public class dadosPEDIDO_PARCELA
  {
    #region Declarações
    public int id;
    public int id_pedido;
    /// <summary>
    /// Day count from emission to due date as FNC.getQtdeDias computes it: whole calendar days, and
    /// 0 when the due date falls before emission.
    /// </summary>
    public int dias;
    public System.DateTime data;
    public decimal valor_parcela;
    #endregion

    public dadosPEDIDO_PARCELA()
    {
      id = -1;
      id_pedido = -1;
      // dias starts at -1 rather than 0, since 0 is a count that getQtdeDias can return.
      dias = -1;
      data = new System.DateTime();
      valor_parcela = 0;
    }

    public void Assign(dadosPEDIDO_PARCELA tb)
    {
      id = tb.id;
      id_pedido = tb.id_pedido;
      dias = tb.dias;
      data = tb.data;
      valor_parcela = tb.valor_parcela;
    }
  }

  public class bsDadosPEDIDO_PARCELA : mdlCrud
  {
    string formatoDataDBPWS;
    PWS bsPWS = new PWS();

    public dadosPEDIDO_PARCELA Tab { get; set; }

    #region Construtor e Destrutor
    public bsDadosPEDIDO_PARCELA(DatabaseConnection adb, SqlAssistant asa, string formatoDataDB) :
      base(adb, asa)
    {
      Tab = new dadosPEDIDO_PARCELA();
      formatoDataDBPWS = formatoDataDB;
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
      sa.Table = "`" + db.Conn.Database + "`.`pedidos_parcelas`";

      sa.AddField("id_pedido", Tab.id_pedido);
      sa.AddField("dias", Tab.dias);
      // The date is written as text in the format passed to the constructor, not as a DateTime
      // value.
      sa.AddField("data", Tab.data.ToString(formatoDataDBPWS));
      sa.AddField("valor_parcela", bsPWS.setCasasDecimais(Tab.valor_parcela, 2));

      bool ret = false;

      if (tp == enmCrud.INSERT)
      {
        ret = sa.Insert();
      }
      else
      {
        if (Tab.id != -1)
        {
          ret = sa.Update("WHERE id = " + Tab.id);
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
    public void Assign(bsDadosPEDIDO_PARCELA bs)
    {
      Tab.Assign(bs.Tab);
    }
    #endregion
  }
}
