/*
 * Maps one operator-sales record to the AG1PDVOP table and reads such records from closing data.
 * Tab holds the values, and Save writes them through the inherited SqlAssistant.
 * carregarOperadoresCaixa builds rows in the same column layout from FECHAMENTOCAIXA and its
 * payment forms.
 */
using System;
using System.Linq;
using Draberix.Class;
using Draberix.Sql_Assistant;
using System.Data;
using Draberix.Database;

namespace Draberix.Arquivos.RMS.DADOS
{
    class bsOPERADORESCAIXA: mdlCrud
    {
        public bsOPERADORESCAIXA(DatabaseConnection adb, SqlAssistant asa): base(adb, asa)
        {
            // Tab starts as an empty record so callers can set fields straight after construction.
            Tab = new OPERADORESCAIXA();
        }

        public OPERADORESCAIXA Tab { get; set; }

        public override void Open(int id)
        {
        }

        /// <summary>
        /// The field list is rebuilt from scratch on each call. Only enmCrud.Insert touches the
        /// database; any other value returns true without writing anything.
        /// </summary>
        public override bool Save(enmCrud tp)
        {
            sa.Clear();
            sa.Table = "AG1PDVOP";
            sa.AddField("PDVOP_CAIXA", Tab.PDVOP_CAIXA);
            sa.AddField("PDVOP_DATA", Tab.PDVOP_DATA);
            sa.AddField("PDVOP_FILIAL", Tab.PDVOP_FILIAL);
            sa.AddField("PDVOP_FINAL", Tab.PDVOP_FINAL);
            sa.AddField("PDVOP_FINAL_DIN", Tab.PDVOP_FINAL_DIN);
            sa.AddField("PDVOP_OPERADOR", Tab.PDVOP_OPERADOR);
            sa.AddField("PDVOP_TIP_FINAL", Tab.PDVOP_TIP_FINAL);
            sa.AddField("PDVOP_VENDA_LIQ", Tab.PDVOP_VENDA_LIQ);

            bool ok = false;
            if (tp == enmCrud.Insert)
                ok = sa.Insert();
            else
                ok = true;

            return ok;
        }

        /// <summary>
        /// Copies only the field values. The connection and SqlAssistant of this instance stay as
        /// they are.
        /// </summary>
        public void Assign(bsOPERADORESCAIXA bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// Gives one row per register, operator and payment condition for the chosen day, with the
        /// summed payment value as PDVOP_VENDA_LIQ.
        /// </summary>
        public DataSet carregarOperadoresCaixa(DateTime dataRefExportacao, string codLoja, string dataYYYMMDD)
        {
            DataSet oDs = new DataSet();

            try
            {
                string date = Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.Day, dataRefExportacao));
                // Non-digit characters are stripped and the remaining digits go into the SQL
                // unquoted as a number. For example, "20-3" becomes 203.
                string dataNum = new string((dataYYYMMDD ?? string.Empty).Where(char.IsDigit).ToArray());

                string sql = " SELECT " + Global.dbu.QuotedStr(codLoja) + " AS PDVOP_FILIAL"
                            + ", " + dataNum + " AS PDVOP_DATA"
                            + ", "
                            + "F.PDV AS PDVOP_CAIXA , "
                            + "F.CODOPER AS PDVOP_OPERADOR, "
                            + "NULL AS PDVOP_FINAL, "
                            + "'COM' AS PDVOP_TIP_FINAL, "
                            + "FF.IDCONDFORMA AS PDVOP_FINAL_DIN, "
                            + "SUM(FF.VLRFORMA) AS PDVOP_VENDA_LIQ "
                            + "FROM FECHAMENTOCAIXA F "
                            + "INNER JOIN FORMASFECHAMENTOCAIXA FF ON (F.IDFECHAMENTO = FF.IDFECHAMENTO) "
                            + "WHERE F.DTMOVTO = " + date + " "
                            + "GROUP BY F.PDV, F.CODOPER, FF.IDCONDFORMA";

                // If this throws, the error is logged and the empty DataSet created above is
                // returned instead.
                oDs = Global.db.AsDataset(sql);
            }
            catch(Exception exe)
            {
                string msg = "Erro ao carregar o dataset de operadores de caixa!";
                Global.log.Save(msg, exe);
            }

            return oDs;
        }        
    }
}
