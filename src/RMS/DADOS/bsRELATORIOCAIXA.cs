/*
 * Maps RELATORIOCAIXA onto AG1PDVRC and loads the source data for the cash report export.
 * carregarRelatorioCaixa reads one day's per-PDV summary from CDMAPARESUMO. It renames the columns
 * to the AG1PDVRC names that GravarDadosRelatorioCaixa reads, so the result can be passed straight
 * to it. Save inserts only in Inserter mode; any other mode reports success without writing.
 */
using System;
using System.Data;

using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;
using Draberix.Functions;

namespace Draberix.Arquivos.RMS.DADOS
{
    class bsRELATORIOCAIXA : mdlCrud
    {
        public bsRELATORIOCAIXA(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa)
        {
            Tab = new RELATORIOCAIXA();
        }

        #region Properties

        public RELATORIOCAIXA Tab { get; set; }

        #endregion Properties

        #region IBusinessObjects Members

        public override void Open(Int32 id)
        {
        }

        public override Boolean Save(enmCrud tp)
        {
            base.sa.Clear();

            base.sa.Table = "AG1PDVRC";

            base.sa.AddField("PDVRC_ANULADOS", Tab.PDVRC_ANULADOS);
            base.sa.AddField("PDVRC_CAIXA", Tab.PDVRC_CAIXA);
            base.sa.AddField("PDVRC_CANCELADOS", Tab.PDVRC_CANCELADOS);
            base.sa.AddField("PDVRC_CLIENTES", Tab.PDVRC_CLIENTES);
            base.sa.AddField("PDVRC_COO_FIM", Tab.PDVRC_COO_FIM);
            base.sa.AddField("PDVRC_COO_INI", Tab.PDVRC_COO_INI);
            base.sa.AddField("PDVRC_DATA", Tab.PDVRC_DATA);
            base.sa.AddField("PDVRC_DESCONTOS", Tab.PDVRC_DESCONTOS);
            base.sa.AddField("PDVRC_FILIAL", Tab.PDVRC_FILIAL);
            base.sa.AddField("PDVRC_GT_FIM", Tab.PDVRC_GT_FIM);
            base.sa.AddField("PDVRC_GT_INI", Tab.PDVRC_GT_INI);
            base.sa.AddField("PDVRC_REDUCOES", Tab.PDVRC_REDUCOES);
            base.sa.AddField("PDVRC_VENDA_BRUTA", Tab.PDVRC_VENDA_BRUTA);
            base.sa.AddField("PDVRC_VENDA_LIQ", Tab.PDVRC_VENDA_LIQ);

            Boolean ok = false;

            // Only Inserter writes; the table is emptied before export, so updates are never
            // needed.
            if (tp == enmCrud.Inserter)
            {
                ok = base.sa.Insert();
            }
            else
            {
                //Espelho
                ok = true;
            }

            return ok;
        }

        public void Assign(bsRELATORIOCAIXA bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// dataRefExportacao filters the source rows, while codLoja and dataYYYMMDD are only copied
        /// into every output row as literal values.
        /// </summary>
        public DataSet carregarRelatorioCaixa(DateTime dataRefExportacao, string codLoja, string dataYYYMMDD)
        {
            DataSet dsDados = new DataSet();
            try
            {
                // The date is converted to the database's date format and quoted before being
                // placed in the filter.
                string dataRef = Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateDb, dataRefExportacao));

                // A null store code or date string becomes an empty quoted literal. PDVRC_CLIENTES
                // is always NULL and PDVRC_ANULADOS always 0 in the result. Rows are ordered by
                // PDV.
                string comandoSql = " SELECT " + Global.dbu.QuotedStr(codLoja ?? "") + " AS PDVRC_FILIAL, " + Global.dbu.QuotedStr(dataYYYMMDD ?? "") + " AS PDVRC_DATA, PDV AS PDVRC_CAIXA, " +
                " NRREDUC AS PDVRC_REDUCOES, COOINICIAL AS PDVRC_COO_INI, COOFINAL AS PDVRC_COO_FIM, " +
                " NULL AS PDVRC_CLIENTES, GTINICIAL AS PDVRC_GT_INI, GTTOTAL AS PDVRC_GT_FIM, " +
                " TOTBRUTO AS PDVRC_VENDA_BRUTA, 0 AS PDVRC_ANULADOS, TOTCANCEL AS PDVRC_CANCELADOS, " +
                " TOTDESC AS PDVRC_DESCONTOS, TOTLIQ AS PDVRC_VENDA_LIQ " +
                " FROM CDMAPARESUMO " +
                " WHERE DTMAPA = " + dataRef +
                " ORDER BY PDV";

                dsDados = Global.db.AsDataset(comandoSql);
            }
            catch (Exception ex)
            {
                // On failure an empty DataSet with no tables is returned, not null, so callers
                // must check the table count before reading rows.
                string msg = "Erro ao carregar o dataset de relatório de caixa!";
                Global.log.Save(msg, ex);
            }

            return dsDados;
        }
        #endregion IBusinessObjects Members

    }
}
