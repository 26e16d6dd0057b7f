/*
 * Produces the item lines of one sale. The constructor takes the sale id. preencheDados reads the
 * sale's items, maps each to a C470 struct and appends it to stcRegistro. codificaLinha renders
 * all of them through the RC470 template into one string, with each line wrapped in pipes and
 * ending in CRLF. Registro_C460 calls it once per non-cancelled receipt and uses the first output
 * entry as the block that follows that receipt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TextLayout;
using System.IO;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro C470 - (Cupom Fiscal)
    /// </summary>
    public class Registro_C470 : Registro_EFD
    {
        private int IDVDAPDV;

        /// <summary>
        /// Filled by preencheDados; for a sale with no items it stays empty, and codificaLinha then
        /// returns an empty string with true.
        /// </summary>
        private List<StructsEFD.stcRC470> stcRegistro = new List<StructsEFD.stcRC470>();
        private bool dadosOk = true;

        public Registro_C470(int IDVDAPDV)
        {
            this.IDVDAPDV = IDVDAPDV;
        }

        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool resultado = false;
                string linha = "";
                preencheDados();
                resultado = codificaLinha(out linha);
                registro.Add(linha);
                // False when the items or the template failed; exactly one entry is added on every
                // path, which C460 relies on when it reads saida[0].
                return resultado && dadosOk;
            }
            catch (Exception e)
            {
                registro.Add("ERRO AO GERAR O REGISTRO C460");
                Global.log.Save("Ocorreu um falha com o Registro C460.\nSrc: " + e.Source, e);
                return false;
            }
        }

        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool retorno = false;
                Template template = new Template();
                template.NomeArquivo = "EFD\\BLOCO_C\\RC470.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    foreach (StructsEFD.stcRC470 stc in stcRegistro)
                    {
                        linha += "|" + template.getLinha(stc) + "|\r\n";
                    }
                    retorno = true;
                }
                return retorno;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro C460!\nSrc:" + e.Source, e);
                linha = "Erro ao codificar a linha do registro C460!";
                return false;
            }

        }



        private void preencheDados()
        {
            try
            {
                //Preenche os Dados de itens vendidos no cupom...
                string sql = " SELECT CODBARRA, QTDE, UNIDADE, TOTALITEM, CANCELADO, SITTRIB, PERCICMS " +
                             " FROM VDAPDVITEM " +
                             " WHERE IDVDAPDV = " + this.IDVDAPDV;
                DataSet ds = Global.db.AsDataset(sql);
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        StructsEFD.stcRC470 stc = new StructsEFD.stcRC470();
                        stc.REG = "C470";
                        stc.ALIQ_ICMS = Class.ConvertValue.ToDecimal("PERCICMS", i, ds).ToString("#,##0.00");
                        // Every item uses the same fixed CFOP, matching the C490 summary lines.
                        stc.CFOP = 5102;
                        stc.COD_ITEM = Class.ConvertValue.ToString("CODBARRA", i, ds);
                        String sittrib = Class.ConvertValue.ToString("SITTRIB", i, ds);
                        // A blank or "0" tax situation becomes "000"; any other value, for example
                        // "60", is passed on unchanged.
                        stc.CST_ICMS = ((sittrib.Trim() == "" || sittrib.Trim() == "0") ? "000" : sittrib);
                        // Three decimals without the thousands separator; 2.5 units gives "2,500"
                        // under a Brazilian culture.
                        stc.QTD = Class.ConvertValue.ToDecimal("QTDE", i, ds).ToString("#,###0.000").Replace(".", "");
                        // A cancelled item reports its whole quantity as cancelled; otherwise the
                        // literal "0,000" is used, written with a comma whatever the culture.
                        stc.QTD_CANC = (Class.ConvertValue.ToBool("CANCELADO", i, ds))?stc.QTD:"0,000";
                        stc.UNID = Class.ConvertValue.ToString("UNIDADE", i, ds);

                        stc.VL_COFINS = "0,00";
                        // The item total uses the same two-decimal format as the receipt total.
                        stc.VL_ITEM = Class.ConvertValue.ToDecimal("TOTALITEM", i, ds).ToString("#,##0.00").Replace(".", "");
                        stc.VL_PIS = "0,00";

                        stcRegistro.Add(stc);
                        
                    }
                }
            }
            catch (Exception e)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C460!\nSrc: " + e.Source, e);
                dadosOk = false;
            }
        }

    }
}
