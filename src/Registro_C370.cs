/*
 * Produces the C370 item lines of a single NFFAT note. Every NFFATITEM row with the given IDNFFAT
 * becomes one pipe-delimited line, numbered from 1 and rendered through RC370.bin. Each line ends
 * in CRLF and no trailing CRLF is removed, so Registro_C350 can concatenate the block straight
 * after the note line. geraRegistro adds exactly one string on every path, empty when the note has
 * no items.
 */
using Draberix.Class;
using System.IO;
using System;
using System.Collections.Generic;
using System.Data;

namespace Draberix.Arquivos {
    /// <summary>
    /// Itens da Nota Fiscal de Venda a Consumidor
    /// </summary>
    public class Registro_C370 : Registro_EFD {
        private int IDNFFAT;
        
        private List<StructsEFD.stcRC370> stcRegistro = new List<StructsEFD.stcRC370>();
        /// <summary>
        /// Set false only when the query or row conversion in preencheDados throws.
        /// </summary>
        private bool dadosOk = true;

        /// <summary>
        /// Contructor of Registro_C370
        /// </summary>
        /// <param name="IDNFFAT">ID to select  NFFAT and NFFATITEM </param>
        public Registro_C370(int IDNFFAT) {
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

                // False when the template is missing, rendering throws, or filling failed.
                return ret && dadosOk;
            } catch (Exception ex) {
                registro.Add("ERRO AO GERAR O REGISTRO C370");
                Global.log.Save("Ocorreu um falha com o Registro C370.\nSrc: " + ex.Source, ex);

                return false;
            }            
        }

        //create text for Registro
        private bool codificaLinha(out string linha) {
            linha = "";

            try {
                bool ret = false;
                TextLayout.Template template = new TextLayout.Template();
                template.NomeArquivo = "EFD\\BLOCO_C\\RC370.bin";

                if (File.Exists(template.NomeArquivo)) {
                    template.Open();

                    foreach (StructsEFD.stcRC370 cRegistro in this.stcRegistro) {
                        linha += "|" + template.getLinha(cRegistro) + "|\r\n";
                    }

                    // Still true when stcRegistro is empty, in which case linha is an empty
                    // string.
                    ret = true;
                }
                
                return ret;
            } catch (Exception ex) {
                Global.log.Save("Houve uma falha a codificar linhas no registro C370!\nSrc:" + ex.Source, ex);
                linha = "Erro ao codificar a linha do registro C370!";
                
                return false;
            }
        }

        //fill data
        private void preencheDados() {
            try {
                // The id is an int, so it is written without quotes.
                string sql = string.Format(" SELECT * FROM NFFATITEM WHERE IDNFFAT = {0} ", this.IDNFFAT);
                DataSet dsDados = Global.db.AsDataset(sql);
                if (dsDados.Tables.Count > 0 && dsDados.Tables[0].Rows.Count > 0) {
                    for (int i=0; i < dsDados.Tables[0].Rows.Count; i ++) {
                        StructsEFD.stcRC370 cLinha = new StructsEFD.stcRC370();

                        cLinha.REG = "C370";
                        cLinha.COD_ITEM = ConvertValue.ToString("CODBARRA", i, dsDados);
                        // Numbering follows the order of the query rows: the third row gets 3.
                        cLinha.NUM_ITEM = i + 1;
                        // Three decimals with dots removed: in a comma-decimal culture, 2.5
                        // becomes 2,500 and 1234 becomes 1234,000.
                        cLinha.QTD = ConvertValue.ToDecimal("QTDE", i, dsDados).ToString("#,###0.000").Replace(".", "");
                        cLinha.UNID = ConvertValue.ToString("UNIDADE", i, dsDados);
                        // VL_DESC takes the per-unit discount column VLRDESCUNIT, while VL_ITEM
                        // takes the row total VLRTOTAL.
                        cLinha.VL_DESC = ConvertValue.ToDecimal("VLRDESCUNIT", i, dsDados).ToString("#,##0.00").Replace(".", "");
                        cLinha.VL_ITEM = ConvertValue.ToDecimal("VLRTOTAL", i, dsDados).ToString("#,##0.00").Replace(".", "");

                        this.stcRegistro.Add(cLinha);
                    }//fim do for
                }
                
            } catch (Exception ex) {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C370!\nSrc: " + ex.Source, ex);
                dadosOk = false;
            }
        }

        #endregion

    } //fim da classe Registro_C370

}
