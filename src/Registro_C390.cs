/*
 * Produces the C390 tax lines of a single NFFAT note. Its NFFATITEM rows are grouped on SITTRIB,
 * CODCFOP and ALIQICMS, and value, ICMS base and ICMS amount are summed per group. Each group
 * becomes one pipe-delimited, CRLF-terminated line rendered through RC390.bin, which Registro_C350
 * places after the note's C370 lines. geraRegistro adds exactly one string on every path, empty
 * when the note has no items.
 */
using Draberix.Class;
using System.IO;
using System;
using System.Collections.Generic;
using System.Data;
using Draberix.Functions;

namespace Draberix.Arquivos {
    /// <summary>
    /// Register Nota Fiscal de Venda a Consumidor
    /// Tributation
    /// </summary>
    public class Registro_C390 : Registro_EFD {
        private int IDNFFAT;
        
        private List<StructsEFD.stcRC390> stcRegistro = new List<StructsEFD.stcRC390>();
        /// <summary>
        /// Set false only when the grouped query or a row conversion throws.
        /// </summary>
        private bool dadosOk = true;

        /// <summary>
        /// Contructor of Registro_C390
        /// </summary>
        /// <param name="IDNFFAT">ID for select NFFAT and NFFATITEM</param>
        public Registro_C390(int IDNFFAT) {
            this.IDNFFAT = IDNFFAT;
        }

        #region Escreve o Registro no Documento
        public override bool geraRegistro(out List<string> registro) {
            registro = new List<string>();

            try {
                bool ret = false;
                string linha = "";

                //monta os dados do registro
                this.preencheDados();

                //codifica cada linha
                ret = this.codificaLinha(out linha);

                registro.Add(linha);

                // False on a missing template, a rendering exception or a failed query.
                return ret && dadosOk;
            } catch (Exception ex) {
                registro.Add("ERRO AO GERAR O REGISTRO C001");
                Global.log.Save("Ocorreu um falha com o Registro C001.\nSrc: " + ex.Source, ex);

                return false;
            }            
        }
        //Create text for Registro
        private bool codificaLinha(out string linha) {
            linha = "";

            try {
                bool ret = false;
                TextLayout.Template template = new TextLayout.Template();
                template.NomeArquivo = "EFD\\BLOCO_C\\RC390.bin";

                if (File.Exists(template.NomeArquivo)) {
                    template.Open();                    

                    foreach (StructsEFD.stcRC390 cRegistro in this.stcRegistro) {
                        // Lines keep their trailing CRLF so the caller can append the next note
                        // directly.
                        linha += "|" + template.getLinha(cRegistro) + "|\r\n";
                    }

                    ret = true;
                }
                
                return ret;
            } catch (Exception ex) {
                Global.log.Save("Houve uma falha a codificar linhas no registro C390!\nSrc:" + ex.Source, ex);
                linha = "Erro ao codificar a linha do registro C390!";
                
                return false;
            }
        }

        //Fill the RC390 with Itens
        private void preencheDados() {
            try {
                // Two items with the same SITTRIB, CODCFOP and rate 18, totalling 10 and 20, yield
                // one group with VLRTOTAL 30. A third item at rate 12 yields a second group.
                string sql = string.Format(" SELECT SITTRIB, CODCFOP, ALIQICMS, SUM(VLRTOTAL) AS VLRTOTAL, SUM(BASEICMS) AS BASEICMS, SUM(VLRICMS) AS VLRICMS " +
                        " FROM NFFATITEM WHERE IDNFFAT = {0} " +
                        " GROUP BY SITTRIB, CODCFOP, ALIQICMS ", this.IDNFFAT);

                DataSet dsDados = Global.db.AsDataset(sql);
                if (dsDados.Tables.Count > 0 && dsDados.Tables[0].Rows.Count > 0) {
                    for (int i=0; i < dsDados.Tables[0].Rows.Count; i ++) {
                        StructsEFD.stcRC390 cLinha = new StructsEFD.stcRC390();

                        cLinha.REG = "C390";
                        // Formatted with two decimals without removing dots, so 18 becomes 18,00
                        // in a comma-decimal culture.
                        cLinha.ALIQ_ICMS = ConvertValue.ToDecimal("ALIQICMS", i, dsDados).ToString("#,##0.00");
                        // CFOP is stored as a number converted from CODCFOP.
                        cLinha.CFOP = ConvertValue.ToInt("CODCFOP", i, dsDados);
                        cLinha.COD_OBS = "";
                        cLinha.CST_ICMS = ConvertValue.ToString("SITTRIB", i, dsDados);
                        // The group sums use the same money format: 1234.5 ends as 1234,50 once
                        // the grouping dot is removed.
                        cLinha.VL_BC_ICMS = ConvertValue.ToDecimal("BASEICMS", i, dsDados).ToString("#,##0.00").Replace(".", "");
                        cLinha.VL_ICMS = ConvertValue.ToDecimal("VLRICMS", i, dsDados).ToString("#,##0.00").Replace(".", "");
                        cLinha.VL_OPR = ConvertValue.ToDecimal("VLRTOTAL", i, dsDados).ToString("#,##0.00").Replace(".", "");
                        // Base reduction and observation code are not computed; the same fixed
                        // values are written for every group.
                        cLinha.VL_RED_BC = "0,00";

                        this.stcRegistro.Add(cLinha);
                    }
                }
                
            } catch (Exception ex) {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C390!\nSrc: " + ex.Source, ex);
                dadosOk = false;
            }
        }
        #endregion

    } //fim da classe Registro_C390

}
