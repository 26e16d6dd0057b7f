/*
 * Maps a DETALHETROCOCUPOM record to the DETCUPOMT1 table and loads change (troco) data of the
 * day's sales for export. The load query reads VDAPDV rows for one movement date. Each row carries
 * payment code 1, a fixed description and the sale's change value, and DETT_SEQ is numbered per
 * IDVDAPDV afterwards. Save rebuilds the assistant's field list from Tab and inserts.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Draberix.Arquivos.RMS.DADOS
{
  /// <summary>
  /// Contém informações para o troco dos cupons emitidos 
  /// para o retaguarda de loja.
  /// </summary>
  internal class bsDETALHECUPOMT1 : Sql_Assistant.mdlCrud
  {
    public bsDETALHECUPOMT1(Database.DatabaseConnection adb, Sql_Assistant.SqlAssistant asa) : base(adb, asa)
    {
      // Tab is created up front so Save and Assign can be called on a new instance.
      Tab = new DETALHETROCOCUPOM();
    }

    private DETALHETROCOCUPOM _Tab;
    /// <summary>
    /// Tabela com os dados de troco dos cupom emitidos
    /// </summary>
    public DETALHETROCOCUPOM Tab
    {
      get { return _Tab; }
      set { _Tab = value; }
    }


    /// <summary>
    /// Left empty; the model only inserts.
    /// </summary>
    public override void Open(int id)
    {
    }

    public override bool Save(Draberix.Sql_Assistant.enmCrud tp)
    {
      // Clearing first keeps fields from an earlier Save on a shared assistant out of this insert.
      base.sa.Clear();
      base.sa.Table = "DETCUPOMT1";
      base.sa.AddField("DETT_FILIAL", Tab.DETT_FILIAL);
      base.sa.AddField("DETT_DATA", Tab.DETT_DATA);
      base.sa.AddField("DETT_NR_PDV", Tab.DETT_NR_PDV);
      base.sa.AddField("DETT_NR_CUPOM", Tab.DETT_NR_CUPOM);
      base.sa.AddField("DETT_SEQ", Tab.DETT_SEQ);
      base.sa.AddField("DETT_COD_PGTO", Tab.DETT_COD_PGTO);
      base.sa.AddField("DETT_DESCR_PGTO", Tab.DETT_DESCR_PGTO);
      base.sa.AddField("DETT_VLR_TROCO", Tab.DETT_VLR_TROCO);
      base.sa.AddField("DETT_CANCELADO", Tab.DETT_CANCELADO);
      base.sa.AddField("DETT_DOC_COFRE", Tab.DETT_DOC_COFRE);
      bool ok = false;
      // Only Insert issues a statement; any other operation returns true.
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

    public void Assign(bsDETALHECUPOMT1 bs)
    {
      // Copies the values of the other model's Tab into this instance's Tab.
      this.Tab.Assign(bs.Tab);
    }


    #region Carregar os dados para exportar!

    /// <summary>
    /// Carrega dataset com os dados para serem exportados!
    /// </summary>
    /// <param name="dataRefExportacao">Data de referência da exportação</param>
    /// <param name="codLoja">Código da loja</param>
    /// <param name="dataYYYMMDD">Data no formato AAAMMDD</param>
    /// <returns>Dataset com os dados a serem exportados</returns>
    public DataSet carregarDetalheCupomT1(DateTime dataRefExportacao, string codLoja, string dataYYYMMDD)
    {
      DataSet myData = new DataSet();
      try
      {
        string sData = Global.dbu.QuotedStr(Global.db.getDbDateValue(Draberix.Database.enmTypeDateField.tpDate, dataRefExportacao));
        // Quotes in the store code are doubled, and null becomes an empty code.
        string sLoja = (codLoja ?? string.Empty).Replace("'", "''");
        long nData;
        // A non-numeric dataYYYMMDD leaves nData at 0, which becomes the DETT_DATA of every row.
        long.TryParse(dataYYYMMDD, out nData);

        // Produces one row per VDAPDV row with the change value. This query has no ORDER BY,
        // unlike the item and payment queries.
        string SQL = " SELECT '" + sLoja + "' AS DETT_FILIAL, " + nData + " AS DETT_DATA, VDA.CODPDV AS DETT_NR_PDV, "
                    + " VDA.COO AS DETT_NR_CUPOM, " 
                    + " VDA.COO, 0 AS DETT_SEQ, 1 AS DETT_COD_PGTO, 'DINHEIRO' AS DETT_DESCR_PGTO, VDA.VLRTROCO AS DETT_VLR_TROCO, "
                    + " 'N' AS DETT_CANCELADO, 0 AS DETT_DOC_COFRE, VDA.IDVDAPDV "
                    + " FROM VDAPDV VDA "

                    + "  WHERE  "
                    + "  VDA.DTMOVTO =  " + sData + " AND  "
                    + "  VDA.CODMOVIMENTO = 100 ";
        myData = Global.db.AsDataset(SQL);

        if (myData.Tables.Count > 0 && myData.Tables[0].Rows.Count > 0 )
        {
          int idNotaAnterior = 0;
          int seqNota = 1;

          for (int i = 0; i < myData.Tables[0].Rows.Count; i++)
          {
            int idNota = Draberix.Class.ConvertValue.ToInt("IDVDAPDV", i, myData);
            if (idNota > 0)
            {
              // The counter restarts at 1 each time IDVDAPDV differs from the previous row's, so
              // only consecutive rows of the same sale get 2, 3 and so on. Rows with an ID of 0 or
              // less keep 0.
              if (idNotaAnterior != idNota)
              {
                idNotaAnterior = idNota;
                seqNota = 1;
              }

              int seq = seqNota++;
              myData.Tables[0].Rows[i]["DETT_SEQ"] = seq;
            }
          }

        } 
      }
      catch (Exception erro)
      {
        string msg = "Erro ao carregar o dataset de detalhes de troco de vendas!";
        // The error is logged and the DataSet is returned as it stood, possibly empty.
        Global.log.Save(msg, erro);
      }
      return myData;
    }
    #endregion
  }
}
