/*
 * Copies sale-item detail rows from a DataTable into the DETCUPOM table one row at a time,
 * reporting progress through the RMS display helpers. It first empties DETCUPOM through both the
 * connection given to the constructor and Global.db. Then, for each row, it builds a fresh
 * bsDETALHECUPOM, fills its Tab from the row's columns, optionally inserts a copy (the mirror),
 * and then inserts the main record. A conversion failure or a failed main insert on a row is
 * counted in countErros and the loop goes on to the next row. Any other exception aborts the whole
 * export and is logged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

namespace Draberix.Arquivos.RMS.DADOS
{
  internal class DADOS_DETALHECUPOM
  {
    /// <summary>
    /// Connection passed to the constructor; in this class it is used only for the initial DELETE,
    /// while the per-row records are built on Global.db.
    /// </summary>
    Database.DatabaseConnection db;
    /// <summary>
    /// Assistant shared by every main record built in the loop; bsDETALHECUPOM.Save clears its
    /// field list before each use, so sharing it row after row does not mix fields.
    /// </summary>
    Sql_Assistant.SqlAssistant sqlAss;
    bsDETALHECUPOM bsDetalheCupom;

    public DADOS_DETALHECUPOM(Database.DatabaseConnection aDatabaseRMS)
    {
      db = aDatabaseRMS;
      sqlAss = new Sql_Assistant.SqlAssistant(db);
      bsDetalheCupom = new bsDETALHECUPOM(db, sqlAss);
    }


    /// <summary>
    /// Grava os dados na retaguarda
    /// </summary>
    /// <param name="dtDetalheCupom">dataTable com os dados a serem processados!</param>
    /// <param name="countErros">Variavel com a quantidade de falhas!</param>
    /// <param name="gravarEspelho">Faz o espelhamento dos dados!</param>
    public void GravarDadosDetalheCupom(DataTable dtDetalheCupom, ref int countErros, bool gravarEspelho)
    {
      // Reset on entry so the caller sees only this run's failures; it also stays 0 when the table
      // is null or empty.
      countErros = 0;
      try
      {
        // With a null or empty table nothing is deleted, no header is shown and the method returns
        // with countErros at 0.
        if (dtDetalheCupom != null && dtDetalheCupom.Rows.Count > 0)
        {
          StringBuilder msg = new StringBuilder();
          RMS.MostrarCabecalhoProcesso("     Detalhe das vendas", dtDetalheCupom.Rows.Count);
          // Apaga os dados da exportação
          db.ToModify("DELETE FROM DETCUPOM");
          // Emptying both tables before any insert means each run replaces the earlier contents.
          // If the loop aborts midway, the tables hold only the rows saved up to that point.
          Global.db.ToModify("DELETE FROM DETCUPOM");
          // Grava os dados de detalhe das vendas
          int i = 0;
          int totalSaved = 0;
          while (i < dtDetalheCupom.Rows.Count)
          {
            // Cleared per row so MostrarRegistroAtual shows only the messages of the current row.
            msg.Remove(0, msg.Length);
            // A new object per row keeps field values from the previous row from carrying over.
            // The mirror gets its own SqlAssistant, so its field list is built separately from the
            // main record's.
            bsDetalheCupom = new bsDETALHECUPOM(Global.db, sqlAss);
            bsDETALHECUPOM bsespelhoDetalheCupom = 
              new bsDETALHECUPOM(Global.db, new Sql_Assistant.SqlAssistant(Global.db));
            // Set to false by the catch below, which skips both inserts for this row.
            bool dadosCarregados = true;

            try
            {
              // A missing column makes the DataRow indexer throw, and a failed conversion can also
              // throw. Either sends this row to the catch, where it is counted as one error.
              bsDetalheCupom.Tab.DET_FILIAL = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DET_FILIAL"]);
              bsDetalheCupom.Tab.DET_DATA = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DET_DATA"]);
              bsDetalheCupom.Tab.DET_NR_PDV = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DET_NR_PDV"]);
              bsDetalheCupom.Tab.DET_NR_CUPOM = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DET_NR_CUPOM"]);
              bsDetalheCupom.Tab.DET_SEQ = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DET_SEQ"]);
              bsDetalheCupom.Tab.DET_EAN = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DET_EAN"]);
              bsDetalheCupom.Tab.DET_QTDE = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DET_QTDE"]);
              bsDetalheCupom.Tab.DET_PRECO = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DET_PRECO"]);
              bsDetalheCupom.Tab.DET_DESCONTO = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DET_DESCONTO"]);
              bsDetalheCupom.Tab.DET_TOTAL = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DET_TOTAL"]);
              bsDetalheCupom.Tab.DET_DEVOLUCAO = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DET_DEVOLUCAO"]);
              bsDetalheCupom.Tab.DET_CANCELADO = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DET_CANCELADO"]);
              bsDetalheCupom.Tab.DET_CUPOM_CANC = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DET_CUPOM_CANC"]);
              bsDetalheCupom.Tab.DET_PROCESSADO = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DET_PROCESSADO"]);
              bsDetalheCupom.Tab.DET_PERC_ICMS = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DET_PERC_ICMS"]);
              bsDetalheCupom.Tab.DET_VLR_ICMS = Draberix.Class.ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DET_VLR_ICMS"]);
              bsDetalheCupom.Tab.DET_COD_ITEM = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DET_COD_ITEM"]);  
              bsDetalheCupom.Tab.DET_TIPO_DESC = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DET_TIPO_DESC"]); 
              bsDetalheCupom.Tab.DET_T_PDV = Draberix.Class.ConvertValue.ToString(dtDetalheCupom.Rows[i]["DET_T_PDV"]);
              bsDetalheCupom.Tab.DET_DATA = Draberix.Class.ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DET_DATA"]);
              // Runs after every field is set, so the mirror receives the complete row.
              bsespelhoDetalheCupom.Tab.Assign(bsDetalheCupom.Tab);
            }
            catch (Exception erro)
            {
              // Appended text is shown for this row by MostrarRegistroAtual at the end of the
              // iteration.
              msg.Append(erro.Message);
              Global.log.Save(erro);
              countErros += 1;
              dadosCarregados = false;
            }

            if (dadosCarregados)
            {
              if (gravarEspelho)
              {
                // The mirror is inserted before the main record. Its result is not checked, so a
                // failed mirror insert is neither counted nor reported.
                bsespelhoDetalheCupom.Save(Draberix.Sql_Assistant.enmCrud.Insert);
              }

              // Save is not inside the inner try. An exception thrown here ends the loop through
              // the outer catch instead of being counted for the row.
              if (bsDetalheCupom.Save(Draberix.Sql_Assistant.enmCrud.Insert))
              {
                totalSaved++;
              }
              else
              {
                countErros += 1;
                // The index is zero-based, so a failure on the third row reads "idx: 2".
                msg.Append("Houve uma falha ao exportar 'Detalhe de venda' idx: " + i);
              }
            }

            i += 1;
            // Called for every row, including failed ones, with the running count of successful
            // main inserts.
            RMS.MostrarRegistroAtual(true, totalSaved, msg); 
          }
          // The total covers conversion failures plus failed main inserts.
          RMS.MostrarRegistrosNaoProcessados(countErros);
        }
      }
      catch (Exception e)
      {
        // Reached when the delete, the header or a Save throws. Rows already inserted stay in the
        // tables, and countErros keeps the value it had reached.
        string msgErro = "Processo de exportação de 'Detalhe de venda' abortado pelo sistema!";
        Global.log.Save(msgErro, e);
        RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro);
      }
    }
  }
}
