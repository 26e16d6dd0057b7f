using System;
using System.Data;
using Draberix.Sql_Assistant;
using Draberix.Database;
using Draberix.Class;

namespace Draberix.Arquivos.RMS.DADOS
{
    internal class bsDETALHECUPOM : mdlCrud
    {
        public bsDETALHECUPOM(DatabaseConnection adb, SqlAssistant asa) : base(adb, asa)
        {
            Tab = new DETALHECUPOM();
        }

        public DETALHECUPOM Tab { get; set; }

        public override void Open(int id)
        {

        }

        public override bool Save(enmCrud tp)
        {
            sa.Clear();
            sa.Table = "DETCUPOM";

            sa.AddField("DET_FILIAL", Tab.DET_FILIAL);
            sa.AddField("DET_DATA", Tab.DET_DATA);
            sa.AddField("DET_NR_PDV", Tab.DET_NR_PDV);
            sa.AddField("DET_NR_CUPOM", Tab.DET_NR_CUPOM);
            sa.AddField("DET_SEQ", Tab.DET_SEQ);
            sa.AddField("DET_EAN", Tab.DET_EAN);
            sa.AddField("DET_QTDE", Tab.DET_QTDE);
            sa.AddField("DET_PRECO", Tab.DET_PRECO);
            sa.AddField("DET_DESCONTO", Tab.DET_DESCONTO);
            sa.AddField("DET_TOTAL", Tab.DET_TOTAL);
            sa.AddField("DET_DEVOLUCAO", Tab.DET_DEVOLUCAO);
            sa.AddField("DET_CANCELADO", Tab.DET_CANCELADO);
            sa.AddField("DET_CUPOM_CANC", Tab.DET_CUPOM_CANC);
            sa.AddField("DET_PROCESSADO", Tab.DET_PROCESSADO);
            sa.AddField("DET_PERC_ICMS", Tab.DET_PERC_ICMS);
            sa.AddField("DET_VLR_ICMS", Tab.DET_VLR_ICMS);
            sa.AddField("DET_COD_ITEM", Tab.DET_COD_ITEM);
            sa.AddField("DET_TIPO_DESC", Tab.DET_TIPO_DESC);
            sa.AddField("DET_T_PDV", Tab.DET_T_PDV);
            bool rtn = false;
            if (tp == enmCrud.Inserting)
                rtn = sa.Insert();
            else
                rtn = true;
            return rtn;
        }

        public void Assign(bsDETALHECUPOM bs)
        {
            Tab.Assign(bs.Tab);
        }


        public DataSet carregarDetalheCupom(DateTime dataRefExportacao, string codLoja,string dataYYYMMDD)
        {
            DataSet dsRtn = new DataSet();

            try
            {
                string dtValue = Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.Date,dataRefExportacao));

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

                dsRtn = Global.db.AsDataset(sql);

                if (dsRtn.Tables.Count > 0 && dsRtn.Tables[0].Rows.Count > 0)
                {
                    RMS RMS = new RMS(Global.db);

                    int idVdaPdvOld = 0;
                    int nseq = 1;
                    for (int row = 0; row < dsRtn.Tables[0].Rows.Count; row++)
                    {
                        int idVdaPdv = Draberix.Class.ConvertValue.ToInt("IDVDAPDV", row, dsRtn);

                        if (idVdaPdv > 0)
                        {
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
                Global.log.Save(msg, e);
            }
            return dsRtn;
        }
    }
}
