using System.Data.Common;

namespace Draberix.Arquivos.RMS.DADOS
{
  /// <summary>
  /// Contém informações para detalhamento dos cupons emitidos 
  /// para o retaguarda de loja ("detcupom").
  /// </summary>
  internal class bsDETALHECUPOM : Sql_Assistant.mdlCrud
  {
    public bsDETALHECUPOM(Database.DatabaseConnection adb, Sql_Assistant.SqlAssistant asa) : base(adb, asa)
    {
      Tab = new DETALHECUPOM();
    }

    private DETALHECUPOM _Tab;
    /// <summary>
    /// Tabela com os dados de detalhe dos cupons emitidos
    /// </summary>
    public DETALHECUPOM Tab
    {
      get { return _Tab; }
      set { _Tab = value; }
    }


    public override void Open(int id)
    {
    }

    public override bool Save(Draberix.Sql_Assistant.enmCrud tp)
    {
      base.sa.Clear();
      base.sa.Table = "DETCUPOM";
      base.sa.AddField("DET_FILIAL", Tab.DET_FILIAL);
      base.sa.AddField("DET_DATA", Tab.DET_DATA);
      base.sa.AddField("DET_NR_PDV", Tab.DET_NR_PDV);
      base.sa.AddField("DET_NR_CUPOM", Tab.DET_NR_CUPOM);
      base.sa.AddField("DET_SEQ", Tab.DET_SEQ);
      base.sa.AddField("DET_EAN", Tab.DET_EAN);
      base.sa.AddField("DET_QTDE", Tab.DET_QTDE);
      base.sa.AddField("DET_PRECO", Tab.DET_PRECO);
      base.sa.AddField("DET_DESCONTO", Tab.DET_DESCONTO);
      base.sa.AddField("DET_TOTAL", Tab.DET_TOTAL);
      base.sa.AddField("DET_DEVOLUCAO", Tab.DET_DEVOLUCAO);
      base.sa.AddField("DET_CANCELADO", Tab.DET_CANCELADO);
      base.sa.AddField("DET_CUPOM_CANC", Tab.DET_CUPOM_CANC);
      base.sa.AddField("DET_PROCESSADO", Tab.DET_PROCESSADO);
      base.sa.AddField("DET_PERC_ICMS", Tab.DET_PERC_ICMS);
      base.sa.AddField("DET_VLR_ICMS", Tab.DET_VLR_ICMS);
      base.sa.AddField("DET_COD_ITEM", Tab.DET_COD_ITEM);
      base.sa.AddField("DET_TIPO_DESC", Tab.DET_TIPO_DESC);
      base.sa.AddField("DET_T_PDV", Tab.DET_T_PDV);
      base.sa.AddField("DET_DATA", Tab.DET_DATA);
      
      bool isInsert = false;
      if (tp == Sql_Assistant.enmCrud.Insert)
      {
        isInsert = base.sa.Insert(); // insert into
      }
      else
      {
        isInsert = true;
      }
      return isInsert;
    }

    public void Assign(bsDETALHECUPOM bs)
    {
      this.Tab.Assign(bs.Tab);
    }
  }
}
