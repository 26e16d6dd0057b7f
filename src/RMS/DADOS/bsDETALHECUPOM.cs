/*
 * Maps a DETALHECUPOM record to the DETCUPOM table and loads the day's sale items for export. Save
 * rebuilds the assistant's field list from Tab and inserts one row. carregarDetalheCupom queries
 * item lines of sales on one movement date and then numbers DET_SEQ within each sale.
 */
using System.Data.Common;
using System;
using System.Data;
using Draberix.Sql_Assistant;
using Draberix.Database;
using Draberix.Class;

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
      // Tab is created here so Save and Assign can be used before any value is loaded.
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


    /// <summary>
    /// Left empty; this model is used only for inserts.
    /// </summary>
    public override void Open(int id)
    {
    }

    public override bool Save(Draberix.Sql_Assistant.enmCrud tp)
    {
      // Clearing first keeps fields from an earlier Save through the same shared assistant from
      // piling up.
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
      
      bool ok = false;
      // Only Insert writes to the database. Any other enmCrud value returns true without issuing a
      // statement.
      if (tp == Sql_Assistant.enmCrud.Insert)
      {
        ok = base.sa.Insert(); // insert into
      }
      else
      {
        ok = true;
      }
      return ok;
    }

    public void Assign(bsDETALHECUPOM bs)
    {
      // Copies the other model's Tab values into this one's existing Tab.
      this.Tab.Assign(bs.Tab);
    }

    public DataSet carregarDetalheCupom(DateTime dataRefExportacao, string codLoja,string dataYYYMMDD)
    {
      DataSet dsRtn = new DataSet();

      try
      {
        // The reference date is turned into the database's date literal and then quoted for the
        // WHERE clause.
        string dtValue = Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.Date,dataRefExportacao));

        // Single quotes in codLoja are doubled and null becomes an empty store code. dataYYYMMDD
        // is concatenated unchanged as the DET_DATA expression. Rows are ordered by IDVDAPDV so
        // the items of one sale come out next to each other.
        string sql = " SELECT '" + (codLoja ?? "").Replace("'", "''") + "' AS DET_FILIAL, " + dataYYYMMDD + " AS DET_DATA, V.COO AS CAP_NR_COO, V.IDVDAPDV, V.CODPDV AS DET_NR_PDV, V.COO AS DET_NR_CUPOM, 0 AS DET_SEQ, " +
              " I.CODBARRA AS DET_EAN, I.QTDE AS DET_QTDE, I.PRECOVENDA AS DET_PRECO, 0 AS DET_DESCONTO, I.TOTALITEM AS DET_TOTAL, " +
              " 'N' AS DET_DEVOLUCAO, V.CANCELADO AS CAP_CANCELADO, I.CANCELADO AS DET_CANCELADO, 0 AS DET_CUPOM_CANC, 'N' AS DET_PROCESSADO, I.PERCICMS AS DET_PERC_ICMS, " +
              " (I.PERCICMS / 100 * I.TOTALITEM) AS DET_VLR_ICMS, I.CODPROD AS DET_COD_ITEM, NULL AS DET_TIPO_DESC, P.AG1PDVPD_PDV_T_PDV AS DET_T_PDV " +
              " FROM VDAPDVITEM I " +
              " INNER JOIN VDAPDV V " +
              " ON I.IDVDAPDV = V.IDVDAPDV " +
              " LEFT OUTER JOIN CDPRODUTOS P " +
              " ON I.CODBARRA = P.CODBARRA " +
              " WHERE V.DTMOVTO = " + dtValue +
              " AND V.CODMOVIMENTO = 100 " +
              " ORDER BY V.IDVDAPDV ASC";

        // If this query throws, the catch returns the empty DataSet created above.
        dsRtn = Global.db.AsDataset(sql);

        if (dsRtn.Tables.Count > 0 && dsRtn.Tables[0].Rows.Count > 0)
        {
          int idVdaPdvOld = 0;
          // nseq holds the next sequence number within the current sale.
          int nseq = 1;
          for (int row = 0; row < dsRtn.Tables[0].Rows.Count; row++)
          {
            int idVdaPdv = Draberix.Class.ConvertValue.ToInt("IDVDAPDV", row, dsRtn);

            if (idVdaPdv > 0)
            {
              // The counter restarts at 1 whenever IDVDAPDV changes. For IDs 7, 7, 9 the rows get
              // DET_SEQ 1, 2, 1. Rows whose ID is 0 or less keep the query's 0 and do not reset
              // the counter.
              if (idVdaPdvOld != idVdaPdv)
              {
                idVdaPdvOld = idVdaPdv;
                nseq = 1;
              }

              int seq = nseq++;
              dsRtn.Tables[0].Rows[row]["DET_SEQ"] = seq;
            }
          }
        }
      }
      catch (Exception e)
      {
        string msg = "Erro ao carregar o dataset de detalhes de vendas!";
        // The error is only logged; the caller receives whatever dsRtn held at the time of
        // failure.
        Global.log.Save(msg, e);
      }
      return dsRtn;
    }
  }
}
