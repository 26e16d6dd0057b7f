/*
 * Maps TRIBUTACOES onto AG1PDVTB and loads the tax summary for the tax export. carregarTributacoes
 * totals the non-cancelled sale items of one date, grouped per PDV, rate description and ICMS
 * percentage. It names the columns as GravarDadosTributacao expects. Save inserts only in Inserter
 * mode; other modes return true without writing.
 */
using System;
using System.Data;

using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;
using Draberix.Functions;

namespace Draberix.Arquivos.RMS.DADOS
{
    class bsTRIBUTACOES : mdlCrud
    {
        public bsTRIBUTACOES(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa)
        {
            Tab = new TRIBUTACOES();
        }

        #region Properties

        public TRIBUTACOES Tab { get; set; }

        #endregion Properties

        #region IBusinessObjects Members

        public override void Open(Int32 id)
        {
        }

        public override Boolean Save(enmCrud tp)
        {
            base.sa.Clear();

            base.sa.Table = "AG1PDVTB";

            base.sa.AddField("PDVTB_ALIQUOTA", Tab.PDVTB_ALIQUOTA);
            base.sa.AddField("PDVTB_BASE_CALC", Tab.PDVTB_BASE_CALC);
            base.sa.AddField("PDVTB_CAIXA", Tab.PDVTB_CAIXA);
            base.sa.AddField("PDVTB_COD_INT", Tab.PDVTB_COD_INT);
            base.sa.AddField("PDVTB_COD_TRB", Tab.PDVTB_COD_TRB);
            base.sa.AddField("PDVTB_DATA", Tab.PDVTB_DATA);
            base.sa.AddField("PDVTB_FILIAL", Tab.PDVTB_FILIAL);
            base.sa.AddField("PDVTB_IMPOSTO", Tab.PDVTB_IMPOSTO);

            Boolean ok = false;

            // Only Inserter writes to the database.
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

        public void Assign(bsTRIBUTACOES bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// Only dataRefExportacao filters the data; the store code and date string are copied into
        /// every row, with null becoming an empty literal.
        /// </summary>
        public DataSet carregarTributacoes(DateTime dataRefExportacao, string codLoja, string dataYYYMMDD)
        {
            DataSet dsDados = new DataSet();
            try
            {
                string dataRef = Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateDb, dataRefExportacao));

                // The base is the sum of item totals per group and the tax is that sum times the
                // percentage over 100; for example, 18 percent on 200.00 gives 36.00.
                // PDVTB_COD_INT is always NULL.
                string comandoSql = " SELECT " + Global.dbu.QuotedStr(codLoja ?? "") + " AS PDVTB_FILIAL, " + Global.dbu.QuotedStr(dataYYYMMDD ?? "") + " AS PDVTB_DATA, V.CODPDV AS PDVTB_CAIXA, " +
                    " I.DESCRALIQ AS PDVTB_COD_TRB, NULL AS PDVTB_COD_INT, I.PERCICMS AS PDVTB_ALIQUOTA, " +
                    " SUM(I.TOTALITEM) AS PDVTB_BASE_CALC, (I.PERCICMS / 100 * SUM(I.TOTALITEM)) AS PDVTB_IMPOSTO " +
                    " FROM VDAPDVITEM I INNER JOIN VDAPDV V ON (I.IDVDAPDV = V.IDVDAPDV) " +
                    " WHERE I.DTMOVTO = " + dataRef + " AND I.CANCELADO = 'N' " +
                    " GROUP BY I.DTMOVTO, V.CODPDV, I.DESCRALIQ, I.PERCICMS " +
                    " ORDER BY I.DTMOVTO, V.CODPDV, I.PERCICMS";

                dsDados = Global.db.AsDataset(comandoSql);
            }
            catch (Exception ex)
            {
                // On error the caller gets an empty DataSet with no tables instead of null.
                string msg = "Erro ao carregar o dataset de tributações!";
                Global.log.Save(msg, ex);
            }

            return dsDados;
        }
        #endregion IBusinessObjects Members

    }
}
