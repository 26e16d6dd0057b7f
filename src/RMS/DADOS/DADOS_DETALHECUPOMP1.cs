/*
 * Copies sale payment rows from a DataTable into the DETCUPOMP1 table, following the same sequence
 * as the sale-item export. It empties DETCUPOMP1 on the constructor's connection and on Global.db.
 * Then, for each row, it fills a new bsDETALHECUPOMP1 from the row's DETP_* columns, optionally
 * inserts a mirror copy, and inserts the main record. Per-row conversion failures and failed main
 * inserts increase countErros without stopping the loop. Exceptions outside that per-row handling,
 * including those thrown by Save, abort the export and are reported as one abort message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos.RMS.DADOS
{
  /// <summary>
  /// Exporta os dados de Pagametno das vendas para a retaguarda de loja
  /// </summary>
  internal class DADOS_DETALHECUPOMP1
  {
    /// <summary>
    /// Used only for the DELETE below; the records saved in the loop are bound to Global.db.
    /// </summary>
    Database.DatabaseConnection db;
    /// <summary>
    /// Shared by the main record of every row; bsDETALHECUPOMP1.Save clears the field list first,
    /// so reuse across rows does not accumulate fields.
    /// </summary>
    Sql_Assistant.SqlAssistant sqlAss;
    bsDETALHECUPOMP1 bsDetalheCupomp1;

    public DADOS_DETALHECUPOMP1(Database.DatabaseConnection aDatabaseRMS)
    {
      db = aDatabaseRMS;
      sqlAss = new Sql_Assistant.SqlAssistant(db);
      bsDetalheCupomp1 = new bsDETALHECUPOMP1(db, sqlAss);
    }


    /// <summary>
    /// Grava os dados na retaguarda
    /// </summary>
    /// <param name="dtDetalheCupom">dataTable com os dados a serem processados!</param>
    /// <param name="countErros">Variavel com a quantidade de falhas!</param>
    /// <param name="gravarEspelho">Faz o espelhamento dos dados!</param>
    public void GravarDadosDetalheCupomP1(DataTable dtDetalheCupom, ref int countErros, bool gravarEspelho)
    {
      // Starts at zero for this run; an empty or null table leaves it at 0 and touches no table.
      countErros = 0;
      try
      {
        if (dtDetalheCupom != null && dtDetalheCupom.Rows.Count > 0)
        {
          StringBuilder msg = new StringBuilder();
          RMS.MostrarCabecalhoProcesso("     Detalhe de pagamento das vendas", dtDetalheCupom.Rows.Count);
          // Apaga os dados da exportação
          db.ToModify("DELETE FROM DETCUPOMP1");
          // The tables are emptied before the first insert, so each run replaces the previous
          // payment data. After an abort, only the rows saved so far remain.
          Global.db.ToModify("DELETE FROM DETCUPOMP1");
          // Grava os dados de pagamento das vendas
          int i = 0;
          int totalSaved = 0;
          while (i < dtDetalheCupom.Rows.Count)
          {
            // Only this row's messages reach MostrarRegistroAtual.
            msg.Remove(0, msg.Length);
            // Fresh objects each row ensure no field keeps a value from the previous row. The
            // mirror has its own SqlAssistant, so its field list is separate from the main
            // record's.
            bsDetalheCupomp1 = new bsDETALHECUPOMP1(Global.db, sqlAss);
            bsDETALHECUPOMP1 bsespelhoDetalheCupomp1 = 
              new bsDETALHECUPOMP1(Global.db, new SqlAssistant(Global.db));
            // Becomes false only in the catch, which skips both inserts for the row.
            bool dadosCarregados = true;

            try
            {
              // The DataRow indexer throws on a missing column and a conversion can throw. Any
              // such exception skips the row and counts one error.
              bsDetalheCupomp1.Tab.DETP_FILIAL = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_FILIAL"]);
              bsDetalheCupomp1.Tab.DETP_DATA = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_DATA"]);
              bsDetalheCupomp1.Tab.DETP_NR_PDV = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_NR_PDV"]);
              bsDetalheCupomp1.Tab.DETP_NR_CUPOM = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_NR_CUPOM"]);
              bsDetalheCupomp1.Tab.DETP_SEQ = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_SEQ"]);
              bsDetalheCupomp1.Tab.DETP_COD_PGTO = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_COD_PGTO"]);
              bsDetalheCupomp1.Tab.DETP_DESCR_PGTO = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_DESCR_PGTO"]);
              bsDetalheCupomp1.Tab.DETP_VLR_PGTO = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DETP_VLR_PGTO"]);
              bsDetalheCupomp1.Tab.DETP_NRO_CTA_BANCO = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_NRO_CTA_BANCO"]);
              bsDetalheCupomp1.Tab.DETP_COD_VALE = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_COD_VALE"]);
              bsDetalheCupomp1.Tab.DETP_VLR_VALE = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DETP_VLR_VALE"]);
              bsDetalheCupomp1.Tab.DETP_CANCELADO = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_CANCELADO"]);
              bsDetalheCupomp1.Tab.DETP_DOC_COFRE = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_DOC_COFRE"]);
              bsDetalheCupomp1.Tab.DETP_VLR_PGTO_ALT = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DETP_VLR_PGTO_ALT"]);
              bsDetalheCupomp1.Tab.DETP_USUA_ALT = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_USUA_ALT"]);
              // DETP_DATA_ALT is converted here although the loading query supplies it as NULL, so
              // the result depends on how ConvertValue.ToDateTime treats DBNull.
              bsDetalheCupomp1.Tab.DETP_DATA_ALT = Draberix.Class.ConvertValue.ToDateTime(dtDetalheCupom.Rows[i]["DETP_DATA_ALT"]);
              bsDetalheCupomp1.Tab.DETP_TEF_PROD = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_TEF_PROD"]);   
              bsDetalheCupomp1.Tab.DETP_TEF_BIN = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_TEF_BIN"]);   
              bsDetalheCupomp1.Tab.DETP_TEF_COD = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_TEF_COD"]);   
              bsDetalheCupomp1.Tab.DETP_TEF_AUT = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_TEF_AUT"]);   
              bsDetalheCupomp1.Tab.DETP_TEF_NSU = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_TEF_NSU"]);   
              bsDetalheCupomp1.Tab.DETP_TEF_PARCELA = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_TEF_PARCELA"]);
              bsDetalheCupomp1.Tab.DETP_CHQ_BANCO = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_CHQ_BANCO"]);
              bsDetalheCupomp1.Tab.DETP_CHQ_AGENCIA = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_CHQ_AGENCIA"]);
              bsDetalheCupomp1.Tab.DETP_CHQ_CONTA = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_CHQ_CONTA"]);
              bsDetalheCupomp1.Tab.DETP_CHQ_NUMERO = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_CHQ_NUMERO"]);
              bsDetalheCupomp1.Tab.DETP_CHQ_SERIE = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETP_CHQ_SERIE"]);
              // The value passes through decimal and an explicit long cast, which truncates any
              // fraction (123.9 becomes 123). A value outside the long range throws
              // OverflowException, which is counted as a row error.
              bsDetalheCupomp1.Tab.DETP_CHQ_CPF = (long)Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DETP_CHQ_CPF"]);
              bsDetalheCupomp1.Tab.DETP_CHQ_VENCIMENTO = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETP_CHQ_VENCIMENTO"]);
              bsDetalheCupomp1.Tab.DETP_JUROS = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DETP_JUROS"]);
              bsDetalheCupomp1.Tab.DETP_ENCARGOS = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DETP_ENCARGOS"]);
              // Espelho dos dados importados
              bsespelhoDetalheCupomp1.Tab.Assign(bsDetalheCupomp1.Tab);
            }
            catch (Exception erro)
            {
              msg.Append(erro.Message);
              Global.log.Save(erro);
              countErros += 1;
              dadosCarregados = false;
            }

            if (dadosCarregados)
            {
              if (gravarEspelho)
              {
                // The mirror insert runs first and its result is ignored, so a mirror failure is
                // neither counted nor shown.
                bsespelhoDetalheCupomp1.Save(Draberix.Sql_Assistant.enmCrud.Insert);
              }

              // An exception thrown by Save is not caught per row; it ends the export through the
              // outer catch.
              if (bsDetalheCupomp1.Save(Draberix.Sql_Assistant.enmCrud.Insert))
              {
                totalSaved++;
              }
              else
              {
                countErros += 1;
                // The zero-based row index is reported, so the first row reads "idx: 0".
                msg.Append("Houve uma falha ao exportar 'Detalhe de pagamento de venda' idx: " + i);
              }
            }

            i += 1;
            // Progress is shown after every row, with the running count of successful main
            // inserts.
            RMS.MostrarRegistroAtual(true, totalSaved, msg); 
          }
          // The final count adds conversion failures to failed main inserts.
          RMS.MostrarRegistrosNaoProcessados(countErros);
        }
      }
      catch (Exception e)
      {
        // Rows inserted before the abort remain, and countErros keeps its partial value.
        string msgErro = "Processo de exportação de 'Detalhe de pagamento de venda' abortado pelo sistema!";
        Global.log.Save(msgErro, e);
        RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro);
      }
    }
  }
}
