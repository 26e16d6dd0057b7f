/*
 * Builds the fiscal-printer receipt lines for one printer over a date range, each followed by the
 * item lines of that receipt. preencheDados reads receipts of type RV joined to their sales and
 * creates one C460 struct per receipt. For each receipt that is not cancelled, it runs
 * Registro_C470 on the sale and queues the resulting text in linhaItemCupom. codificaLinha then
 * walks the receipts in query order, appending the next queued item block after each non-cancelled
 * receipt. Both lists only grow, so a second geraRegistro call on the same instance appends
 * everything again.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TextLayout;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro C460 - Documento Fiscal e Cupom Fiscal
    /// </summary>
    public class Registro_C460 : Registro_EFD
    {
        private DateTime dtInicial;
        private DateTime dtFinal;
        private int IDECF;

        /// <summary>
        /// Receipt structs in query order, consumed by codificaLinha.
        /// </summary>
        private List<StructsEFD.stcRC460> stcRegistro = new List<StructsEFD.stcRC460>();
        /// <summary>
        /// Item blocks from C470, one per non-cancelled receipt (blank when it has no items), taken
        /// in order by a running index.
        /// </summary>
        private List<String> linhaItemCupom = new List<string>();
        private bool dadosOk = true;

        public Registro_C460(int IDECF, DateTime dtInicial, DateTime dtFinal)
        {
            this.IDECF = IDECF;
            this.dtInicial = dtInicial;
            this.dtFinal = dtFinal;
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
                // False when the data or the template failed; linha holds every receipt and item
                // line joined with CRLF.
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
                template.NomeArquivo = "EFD\\BLOCO_C\\RC460.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    int qtdeItens = 0;
                    foreach (StructsEFD.stcRC460 stc in stcRegistro)
                    {
                        // Pipes and CRLF are added here around the template output, unlike the H
                        // records, which use the output as is.
                        linha += "|" + template.getLinha(stc) + "|\r\n";
                        // Cancelled receipts (COD_SIT "02") get no items, and the bounds check
                        // stops appending once the queue is used up instead of throwing.
                        if (stc.COD_SIT != "02" && qtdeItens < linhaItemCupom.Count)
                            linha += linhaItemCupom[qtdeItens++];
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
                // Both dates become database date literals and are spliced between quotes into
                // BETWEEN, which includes both ends of the range.
                string dt1 = Global.db.getDbDateValue(Database.enmTypeDateField.dfDate, dtInicial);
                String dt2 = Global.db.getDbDateValue(Database.enmTypeDateField.dfDate, dtFinal);
                // Only 'RV' receipts of the given printer are read; each joins to its sale through
                // IDREF = IDVDAPDV, which supplies the total, customer data and cancel flag.
                string sql = string.Format(@" SELECT EC.DTMOVTO, EC.TIPO, EC.COO, P.VLRTOTAL, P.CLI_NOME, P.CLI_DOC, P.CANCELADO, P.IDVDAPDV " +
                                                @"  FROM ECFCUPOM EC " +
                                                @"  INNER JOIN VDAPDV P ON EC.IDREF=P.IDVDAPDV " +
                                                @" WHERE EC.TIPO = 'RV' " +
                                                @" AND EC.IDECF = {0} " +
                                                @" AND EC.DTMOVTO BETWEEN '{1}' AND '{2}' ", IDECF, dt1, dt2);
                DataSet ds = Global.db.AsDataset(sql);
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {

                    //preenche os dados dos registros.....
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        StructsEFD.stcRC460 stc = new StructsEFD.stcRC460();
                        stc.REG = "C460";
                        stc.COD_MOD = "2D"; //Local Fixo do EFD
                        stc.COD_SIT = Class.ConvertValue.ToBool("CANCELADO", i, ds) ? "02" : "00"; //Venda efetuada ou cancelada	
                        stc.NUM_DOC = Class.ConvertValue.ToInt("COO", i, ds); //COO  
                        //preenchendo os campos de acordo com a venda cancelada ou n
                        if (!Class.ConvertValue.ToBool("CANCELADO", i, ds))
                        {
                            stc.CPF_CNPJ = FNC.removeMascara(Class.ConvertValue.ToString("CLI_DOC", i, ds)); //Especificar se o cliente tiver o CPF no cupom
                            stc.NOM_ADQ = Class.ConvertValue.ToString("CLI_NOME", i, ds); //Nome do Consumidor, caso tenha sido informado no cupom*
                            stc.DT_DOC = Class.ConvertValue.ToDateTime("DTMOVTO", i, ds).ToString("ddMMyyyy"); // Data da Emissão do Cupom
                            stc.VL_COFINS = "0,00"; //Valor da Contribuição de COFINS oao Programa de Integração Social (PIS/PASEP) 
                            // Two decimals without the thousands separator; a total of 1234.5 gives
                            // "1234,50" under a Brazilian culture.
                            stc.VL_DOC = Class.ConvertValue.ToDecimal("VLRTOTAL", i, ds).ToString("#,##0.00").Replace(".", ""); // Valor Total do Cupom Fiscal
                            stc.VL_PIS = "0,00"; // Valor da Contribuição para o  Programa de Integração Social (PIS/PASEP) 
                        }
                        else
                        {
                            // A cancelled receipt keeps only its type, model, status and number;
                            // its other fields are blank or zero.
                            stc.CPF_CNPJ = "";
                            stc.NOM_ADQ = "";
                            stc.DT_DOC = "";
                            stc.VL_COFINS = "0,00";
                            stc.VL_DOC = "0,00";
                            stc.VL_PIS = "0,00";
                        }
                        stcRegistro.Add(stc);

                        //Gera o código do Registro C470
                        if (!Class.ConvertValue.ToBool("CANCELADO", i, ds))
                        {
                            // A new Registro_C470 runs its own item query for this sale; a failure
                            // there fails this record, and only the first output entry is used.
                            Registro_C470 registroC470 = new Registro_C470(Class.ConvertValue.ToInt("IDVDAPDV", i, ds));
                            List<String> saida = new List<string>();
                            dadosOk &= registroC470.geraRegistro(out saida);
                            // C470 always adds exactly one entry, so index 0 exists; a blank block
                            // (no items) is queued too, so that each receipt keeps its own items.
                            linhaItemCupom.Add(saida[0]);
                        }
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
