using System;
using System.Linq;
using Draberix.Class;
using Draberix.Sql_Assistant;
using System.Data;
using Draberix.Database;

namespace Draberix.Arquivos.RMS.DADOS
{
    class bsCAPACUPOM: mdlCrud
    {
        public bsCAPACUPOM(DatabaseConnection adb, SqlAssistant asa): base(adb, asa)
        {
            Tab = new CAPACUPOM();
        }

        public CAPACUPOM Tab { get; set; }

        public override void Open(int id)
        {
        }

        public override bool Save(enmCrud tp)
        {
            sa.Clear();
            sa.Table = "CAPCUPOM";
            sa.AddField("CAP_FILIAL", Tab.CAP_FILIAL);
            sa.AddField("CAP_DATA", Tab.CAP_DATA);
            sa.AddField("CAP_NR_PDV", Tab.CAP_NR_PDV);
            sa.AddField("CAP_NR_CUPOM", Tab.CAP_NR_CUPOM);
            sa.AddField("CAP_IDENT_CLIENTE", Tab.CAP_IDENT_CLIENTE);
            sa.AddField("CAP_COD_CLIENTE", Tab.CAP_COD_CLIENTE);
            sa.AddField("CAP_DATA_TRANSACAO", Tab.CAP_DATA_TRANSACAO);
            sa.AddField("CAP_HORA_TRANSACAO", Tab.CAP_HORA_TRANSACAO);
            sa.AddField("CAP_COD_OPERADOR", Tab.CAP_COD_OPERADOR);
            sa.AddField("CAP_TIPO_TRANSACAO", Tab.CAP_TIPO_TRANSACAO);
            sa.AddField("CAP_VLR_CUPOM", Tab.CAP_VLR_CUPOM);
            sa.AddField("CAP_NRO_DOC", Tab.CAP_NRO_DOC);
            sa.AddField("CAP_ID_FISCAL", ConvertValue.ToString(Tab.CAP_ID_FISCAL).Replace(".", "").Replace("/", "").Replace(@"\", "").Replace("-", ""));
            sa.AddField("CAP_CANCELADO", Tab.CAP_CANCELADO);
            sa.AddField("CAP_PROCESSADO", Tab.CAP_PROCESSADO);
            sa.AddField("CAP_ORG_DOC", Tab.CAP_ORG_DOC);
            sa.AddField("CAP_TURNO", Tab.CAP_TURNO);
            sa.AddField("CAP_VLR_CUPOM_ALT", Tab.CAP_VLR_CUPOM_ALT);
            sa.AddField("CAP_USUA_ALT", Tab.CAP_USUA_ALT);
            sa.AddField("CAP_GT_INICIAL", Tab.CAP_GT_INICIAL);
            sa.AddField("CAP_GT_FINAL", Tab.CAP_GT_FINAL);
            sa.AddField("CAP_NR_COO", Tab.CAP_NR_COO);
            sa.AddField("CAP_NF_CONJUGADA", Tab.CAP_NF_CONJUGADA);
            sa.AddField("CAP_FIS_JUR", Tab.CAP_FIS_JUR);
            sa.AddField("CAP_CNPJ_CPF", Tab.CAP_CNPJ_CPF);

            bool b = false;
            if (tp == enmCrud.Insert)
                b = sa.Insert();
            else
                b = true;

            return b;
        }

        public void Assign(bsCAPACUPOM bs)
        {
            Tab.Assign(bs.Tab);
        }

        public System.Data.DataSet carregarCapaCupom(DateTime dataRefExportacao, string codLoja, string dataYYYMMDD)
        {
            DataSet oDs = new DataSet();

            try
            {
                string date = Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.Day, dataRefExportacao));
                string dataNum = new string((dataYYYMMDD ?? string.Empty).Where(char.IsDigit).ToArray());

                string sql = " SELECT " + Global.dbu.QuotedStr(codLoja) + " AS CAP_FILIAL "
                           + ", " + dataNum + " AS CAP_DATA"
                           + ",  V.CODPDV AS CAP_NR_PDV"
                           + ", V.COO AS CAP_NR_CUPOM"
                           + ", C.NRCARTAO AS CAP_IDENT_CLIENTE"
                           + ",  V.CODCLI AS CAP_COD_CLIENTE"
                           + ", V.DTEMISSAO AS CAP_DATA_TRANSACAO1"
                           + ", V.HREMISSAO AS CAP_HORA_TRANSACAO1"
                           + ", 'AAAMMDD' AS CAP_DATA_TRANSACAO"
                           + ", 'HHMMSS' AS CAP_HORA_TRANSACAO"
                           + ", V.CODOPER AS CAP_COD_OPERADOR"
                           + ",  1 AS CAP_TIPO_TRANSACAO"
                           + ", V.VLRTOTAL AS CAP_VLR_CUPOM"
                           + ", V.IDVDAPDV AS CAP_NRO_DOC"
                           + ", V.CLI_DOC AS CAP_ID_FISCAL "
                           + ", V.CANCELADO AS CAP_CANCELADO"
                           + ",  'N' AS CAP_PROCESSADO ,"
                           + " NULL AS CAP_ORG_DOC , 1 AS CAP_TURNO,"
                           + " 0 AS CAP_VLR_CUPOM_ALT, "
                           + " NULL AS CAP_USUA_ALT, "
                           + " M.GTINICIAL AS CAP_GT_INICIAL "
                           + ",  M.GTTOTAL AS CAP_GT_FINAL,"
                           + " V.COO AS CAP_NR_COO,"
                           + " 'N' AS CAP_NF_CONJUGADA,"
                           + " '' AS CAP_FIS_JUR,"
                           + " V.CLI_DOC AS CAP_CNPJ_CPF "
                           + " FROM VDAPDV V "
                           + " LEFT OUTER JOIN CDMAPARESUMO M "
                           + " ON (V.CODPDV = M.PDV AND M.DTMAPA = " + date + ")"
                           + " LEFT OUTER JOIN CDCLIENTES C "
                           + " ON V.CODCLI = C.CODCLI "
                           + " WHERE V.CODMOVIMENTO = 100 "
                           + " AND V.DTMOVTO =  " + date;

                oDs = Global.db.AsDataset(sql);

                if(oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    RMS rms = new RMS(Global.db);

                    for(int i = 0; i < oDs.Tables[0].Rows.Count; i++)
                    {
                        string doc = ConvertValue.ToString("CAP_CNPJ_CPF", i, oDs);
                        string fis_jur = string.Empty;
                        if(!string.IsNullOrEmpty(doc))
                        {
                            if(rms.IsValidCPF(doc))
                                fis_jur = "F";

                            else if(rms.IsValidCNPJ(doc))
                                fis_jur = "J";
                        }
                        
                        oDs.Tables[0].Rows[i]["CAP_FIS_JUR"] = fis_jur;

                        DateTime dt1 = ConvertValue.ToDateTime("CAP_DATA_TRANSACAO1", i, oDs);
                        DateTime dt2 = ConvertValue.ToDateTime("CAP_HORA_TRANSACAO1", i, oDs);


                        string dt1_YYYYMMDD = rms.converteDataAAAMMDD(dt1);
                        string dt2_HHMMSS = rms.converteDataHHMMSS(dt2);

                        oDs.Tables[0].Rows[i]["CAP_DATA_TRANSACAO"] = dt1_YYYYMMDD;
                        oDs.Tables[0].Rows[i]["CAP_HORA_TRANSACAO"] = dt2_HHMMSS;
                    }
                }
            }
            catch (Exception exe)
            {
                string m = "Erro ao carregar o dataset de capa de vendas!";
                Global.log.Save(m, exe);
            }

            return oDs;
        }
    }
}
