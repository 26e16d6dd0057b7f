/*
 * Maps a DETALHEPAGAMENTOCUPOM record to the DETCUPOMP1 table and loads the day's payments per
 * sale for export. The load method joins payments with their sale and payment-form description. It
 * numbers DETP_SEQ within each sale. For payments whose code is 2, it runs a second query per
 * payment row to fill the cheque bank, branch, account and number from the financial entries of
 * that sale. Save follows the same clear, add-fields and insert pattern as the other detail
 * models.
 */
using System;
using System.Data;
using System.Data.Common;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos.RMS.DADOS
{
  /// <summary>
  /// Contém informações para o pagamento dos cupons emitidos 
  /// para o retaguarda de loja ("detcupomp1").
  /// </summary>
  internal class bsDETALHECUPOMP1 : Sql_Assistant.mdlCrud
  {
    public bsDETALHECUPOMP1(Database.DatabaseConnection adb, Sql_Assistant.SqlAssistant asa) : base(adb, asa)
    {
      // Tab exists from construction so Save and Assign never see a null record.
      Tab = new DETALHEPAGAMENTOCUPOM();
    }

    private DETALHEPAGAMENTOCUPOM _Tab;
    /// <summary>
    /// Tabela com os dados de pagamento dos cupom emitidos
    /// </summary>
    public DETALHEPAGAMENTOCUPOM Tab
    {
      get { return _Tab; }
      set { _Tab = value; }
    }


    /// <summary>
    /// Left empty; records are only inserted.
    /// </summary>
    public override void Open(int id)
    {
    }

    public override bool Save(Draberix.Sql_Assistant.enmCrud tp)
    {
      // Clears fields left from a previous Save on the same assistant before the new list is
      // built.
      base.sa.Clear();
      base.sa.Table = "DETCUPOMP1";
      base.sa.AddField("DETP_FILIAL", Tab.DETP_FILIAL);
      base.sa.AddField("DETP_DATA", Tab.DETP_DATA);
      base.sa.AddField("DETP_NR_PDV", Tab.DETP_NR_PDV);
      base.sa.AddField("DETP_NR_CUPOM", Tab.DETP_NR_CUPOM);
      base.sa.AddField("DETP_SEQ", Tab.DETP_SEQ);
      base.sa.AddField("DETP_COD_PGTO", Tab.DETP_COD_PGTO);
      base.sa.AddField("DETP_DESCR_PGTO ", Tab.DETP_DESCR_PGTO);
      base.sa.AddField("DETP_VLR_PGTO", Tab.DETP_VLR_PGTO);
      base.sa.AddField("DETP_NRO_CTA_BANCO", Tab.DETP_NRO_CTA_BANCO);
      base.sa.AddField("DETP_COD_VALE", Tab.DETP_COD_VALE);
      base.sa.AddField("DETP_VLR_VALE", Tab.DETP_VLR_VALE);
      base.sa.AddField("DETP_CANCELADO", Tab.DETP_CANCELADO);
      base.sa.AddField("DETP_DOC_COFRE", Tab.DETP_DOC_COFRE);
      base.sa.AddField("DETP_VLR_PGTO_ALT", Tab.DETP_VLR_PGTO_ALT);
      base.sa.AddField("DETP_USUA_ALT", Tab.DETP_USUA_ALT);
      base.sa.AddField("DETP_TEF_PROD", Tab.DETP_TEF_PROD);
      base.sa.AddField("DETP_TEF_BIN", Tab.DETP_TEF_BIN);
      base.sa.AddField("DETP_TEF_COD", Tab.DETP_TEF_COD);
      base.sa.AddField("DETP_TEF_AUT", Tab.DETP_TEF_AUT);
      base.sa.AddField("DETP_TEF_NSU", Tab.DETP_TEF_NSU);
      base.sa.AddField("DETP_TEF_PARCELA", Tab.DETP_TEF_PARCELA);
      base.sa.AddField("DETP_CHQ_BANCO", Tab.DETP_CHQ_BANCO);
      base.sa.AddField("DETP_CHQ_AGENCIA", Tab.DETP_CHQ_AGENCIA);
      base.sa.AddField("DETP_CHQ_CONTA", Tab.DETP_CHQ_CONTA);
      base.sa.AddField("DETP_CHQ_NUMERO", Tab.DETP_CHQ_NUMERO);
      base.sa.AddField("DETP_CHQ_SERIE", Tab.DETP_CHQ_SERIE);
      base.sa.AddField("DETP_CHQ_CPF", Tab.DETP_CHQ_CPF);
      base.sa.AddField("DETP_CHQ_VENCIMENTO", Tab.DETP_CHQ_VENCIMENTO);
      base.sa.AddField("DETP_JUROS", Tab.DETP_JUROS);
      base.sa.AddField("DETP_ENCARGOS", Tab.DETP_ENCARGOS);

      bool ok = false;
      // Non-Insert operations skip the database and report success.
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

    public void Assign(bsDETALHECUPOMP1 bs)
    {
      // Values are copied into this model's current Tab; the Tab instance is not replaced.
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
    public DataSet carregarDetalheCupomP1(DateTime dataRefExportacao, string codLoja, string dataYYYMMDD)
    {
      DataSet myData = new DataSet();
      try
      {
        string sData = Global.dbu.QuotedStr(
                             Global.db.getDbDateValue(Draberix.Database.enmTypeDateField.tpDate, 
                                                      dataRefExportacao));
        // Quotes in the store code are doubled, and a null code becomes empty.
        string sLoja = (codLoja ?? string.Empty).Replace("'", "''");
        long nData;
        // If dataYYYMMDD is not a whole number, TryParse leaves nData at 0 and every row gets
        // DETP_DATA 0.
        long.TryParse(dataYYYMMDD, out nData);

        // Columns with no source in these tables are filled with fixed placeholders. VDA.IDVDAPDV
        // comes last and drives the numbering below. Ordering by IDVDAPDV keeps the payments of
        // one sale on consecutive rows.
        string SQL = " SELECT '" + sLoja + "' AS DETP_FILIAL, " + nData + " AS DETP_DATA, VDA.CODPDV AS DETP_NR_PDV, " +
                     " VDA.COO AS DETP_NR_CUPOM, 0 AS DETP_SEQ, VDA.COO, PGTO.CODFORMA AS DETP_COD_PGTO, FORMA.DESCRICAO AS DETP_DESCR_PGTO, PGTO.VLRFORMAPGTO AS DETP_VLR_PGTO, " +
                     " '' AS DETP_NRO_CTA_BANCO, '' AS DETP_COD_VALE, 0 AS DETP_VLR_VALE, 'N' AS DETP_CANCELADO, 0 AS DETP_DOC_COFRE, 0 AS DETP_VLR_PGTO_ALT, " +
                     " 0 AS DETP_USUA_ALT, NULL AS DETP_DATA_ALT, '' AS DETP_TEF_PROD, '' AS DETP_TEF_BIN, '' AS DETP_TEF_COD, '' AS DETP_TEF_AUT, '' AS DETP_TEF_NSU, '' AS DETP_TEF_PARCELA, " +
                     "  0 AS DETP_CHQ_BANCO, 0 AS DETP_CHQ_AGENCIA, 0 AS DETP_CHQ_CONTA, 0 AS DETP_CHQ_NUMERO, " +
                     " '' AS DETP_CHQ_SERIE, '' AS DETP_CHQ_CPF, '' AS DETP_CHQ_VENCIMENTO, 0 AS DETP_JUROS, 0 AS DETP_ENCARGOS, VDA.IDVDAPDV " +
                     " FROM VDAFORMAPGTO PGTO " +
                     " INNER JOIN VDAPDV VDA  " +
                        " ON PGTO.IDVDAPDV = VDA.IDVDAPDV " +
                     " INNER JOIN CDFORMAPGTO FORMA  " +
                       " ON PGTO.CODFORMA = FORMA.CODFORMA  " +
                     " WHERE  " +
                        " VDA.DTMOVTO =  " + sData + " AND  " +
                        " VDA.CODMOVIMENTO = 100 " +
                     " ORDER BY VDA.IDVDAPDV ASC";
        myData = Global.db.AsDataset(SQL);

        // Verifica se os pagametno na forma do em cheque, para incluir dados adicionais do cheque
        if (myData.Tables.Count > 0 && myData.Tables[0].Rows.Count > 0)
        {
          // Per-sale state: seqNota is the next DETP_SEQ, and seqCheque counts the cheque payments
          // of the sale already matched to a financial entry.
          int idNotaAnterior = 0;
          int seqNota = 1;
          int seqCheque = 0;

          for (int i = 0; i < myData.Tables[0].Rows.Count; i++)
          {
            int idNota = Draberix.Class.ConvertValue.ToInt("IDVDAPDV", i, myData);
            if (idNota > 0)
            {
              // Both counters restart when a new sale begins, so cheque matching always begins at
              // the first entry of each sale.
              if (idNotaAnterior != idNota)
              {
                idNotaAnterior = idNota;
                seqNota = 1;
                seqCheque = 0;
              }
              
              // Every payment gets its sequence number before the payment-code test, so non-cheque
              // payments are numbered too.
              int seq = seqNota++;
              myData.Tables[0].Rows[i]["DETP_SEQ"] = seq;
              // Only code 2 payments do the lookup; the others keep the zero cheque fields from
              // the main query.
              if (Draberix.Class.ConvertValue.ToInt("DETP_COD_PGTO", i, myData) != 2)
                continue;

              // Lists the financial entries of this sale with CODFORMA 2 and the filtered
              // IDLANCTELAS and TIPOTRANS values, ordered by installment number. The LEFT JOIN
              // keeps entries that have no cheque row.
              string SQLSF =
                      " SELECT  FIN.IDLANCFIN, FIN.IDREF, FIN.NRSEQPARC,  " +
                      " CHQ.CODBANCO AS DETP_CHQ_BANCO, CHQ.AGENCIA AS DETP_CHQ_AGENCIA, CHQ.CTACORRENTE AS DETP_CHQ_CONTA,  " +
                      " CHQ.NRCHEQUE AS DETP_CHQ_NUMERO  " +
                      " FROM LANC_FIN FIN  " +
                        " LEFT OUTER JOIN LANC_CHEQUES CHQ  " +
                        " ON FIN.IDLANCFIN = CHQ.IDLANCFIN  " +
                      " WHERE  " +
                      " FIN.IDLANCTELAS = 'C' AND  " +
                      " FIN.TIPOTRANS = 'C' AND  " +
                      " FIN.IDREF = " + idNota + " AND FIN.CODFORMA = 2  " +
                      " ORDER BY FIN.IDREF, FIN.NRSEQPARC ";
              // The query runs once per code 2 payment row, so a sale with two cheque payments is
              // queried twice.
              DataSet myDataSF = Global.db.AsDataset(SQLSF);

              if (myDataSF.Tables.Count > 0 && myDataSF.Tables[0].Rows.Count > 0)
              {
                // Linha onde o cheque foi lançado
                int r = seqCheque++;
                if (myDataSF.Tables[0].Rows.Count <= r)
                {
                  continue;
                }
                else
                {
                  int pBanco = Draberix.Class.ConvertValue.ToInt("DETP_CHQ_BANCO", r, myDataSF);
                  int pAgencia = Draberix.Class.ConvertValue.ToInt("DETP_CHQ_AGENCIA", r, myDataSF);
                  int pConta = Draberix.Class.ConvertValue.ToInt("DETP_CHQ_CONTA", r, myDataSF);
                  int pNumCheque = Draberix.Class.ConvertValue.ToInt("DETP_CHQ_NUMERO", r, myDataSF);

                  // Written back into the export row, which is what the export loop reads into
                  // Tab.
                  myData.Tables[0].Rows[i]["DETP_CHQ_BANCO"] = pBanco;
                  myData.Tables[0].Rows[i]["DETP_CHQ_AGENCIA"] = pAgencia;
                  myData.Tables[0].Rows[i]["DETP_CHQ_CONTA"] = pConta;
                  myData.Tables[0].Rows[i]["DETP_CHQ_NUMERO"] = pNumCheque;
                }
              }

            }
          }
                                           
        }
      }
      catch (Exception erro)
      {
        string msg = "Erro ao carregar o dataset de detalhes de pagamento de vendas!";
        // Only logged; the returned DataSet may be empty or only partly numbered and filled.
        Global.log.Save(msg, erro);
      }
      return myData;
    }
    #endregion
  }
}
