/*
 * Builds the C350 block for pre-sale notes (NFFAT rows with PED='S') issued in the period, placing
 * each note's item lines (C370) and grouped tax lines (C390) right after its own line. For each
 * note, preencheDados stores the C350 struct in stcRegistro. It also runs both child registers and
 * stores their single output strings in linhaItens and linhasTributacao at the same index.
 * codificaLinha walks the three lists together, so they must stay equal in length and order. The
 * result is false when any child, the query or rendering fails.
 */
using Draberix.Class;
using System.IO;
using System;
using System.Collections.Generic;
using System.Data;
using Draberix.Database;

namespace Draberix.Arquivos {
    /// <summary>
    /// Nota fiscal De Venda a Consumidor
    /// </summary>
    public class Registro_C350 : Registro_EFD {
        private DateTime dtInicio;
        private DateTime dtFim;
        
        /// <summary>
        /// Index i here matches index i of linhaItens and linhasTributacao.
        /// </summary>
        public List<StructsEFD.stcRC350> stcRegistro = new List<StructsEFD.stcRC350>();
        private List<string> linhaItens = new List<string>();
        private List<string> linhasTributacao = new List<string>();
        private bool dadosOk = true;

        /// <summary>
        /// Contructor of Registro_C350
        /// </summary>
        /// <param name="dtInicio">DateTime Inicial for select of the notes</param>
        /// <param name="dtFim">DateTime Final for select of the notes</param>
        public Registro_C350(DateTime dtInicio, DateTime dtFim) {
            this.dtInicio = dtInicio;
            this.dtFim = dtFim;
        }

        #region Escreve o Registro no Documento
        public override bool geraRegistro(out List<string> registro) {
            registro = new List<string>();

            try {
                bool ret = false;
                string linha = "";

                //monta os dados do registro
                this.preencheDados();
                ret = this.codificaLinha(out linha);

                //codifica cada linha
                if (linha != "") {
                    // With no notes in the period, the text is empty and nothing is added, so the
                    // caller gets an empty list rather than a blank line.
                    registro.Add(linha);    
                }                

                // dadosOk already includes the result of every C370 and C390 generated for the
                // notes.
                return ret && dadosOk;
            } catch (Exception ex) {
                registro.Add("ERRO AO GERAR O REGISTRO C350");
                Global.log.Save("Ocorreu um falha com o Registro C350.\nSrc: " + ex.Source, ex);

                return false;
            }            
        }
        //Seta as linhas as seus respectivos nomes
        private bool codificaLinha(out string linha) {
            linha = "";

            try {
                bool ret = false;
                TextLayout.Template template = new TextLayout.Template();
                template.NomeArquivo = "EFD\\BLOCO_C\\RC350.bin";

                if (File.Exists(template.NomeArquivo)) {
                    template.Open();

                    int index = 0;
                    foreach (StructsEFD.stcRC350 cRegistro in this.stcRegistro) {
                        linha += "|" + template.getLinha(cRegistro) + "|\r\n";
                        // The child texts end with their own CRLFs, so they follow the note line
                        // directly. A note without items contributes empty child texts.
                        linha += this.linhaItens[index];
                        linha += this.linhasTributacao[index];
                        index ++;
                    }

                    //remove o ultimo caracter
                    if (linha.Length > 0) {
                        // Only the very last CRLF is removed, which belongs to the final note's
                        // C390 or C370 line when those are present.
                        string last = linha.Substring(linha.Length - 2, 2);
                        if (last == "\r\n") {
                            linha = linha.Remove(linha.Length - 2, 2);
                        }
                    }

                    ret = true;
                }
                
                return ret;
            } catch (Exception ex) {
                Global.log.Save("Houve uma falha a codificar linhas no registro C350!\nSrc:" + ex.Source, ex);
                linha = "Erro ao codificar a linha do registro C350!";
                
                return false;
            }
        }

        //Preenche os dados conforme parametros
        private void preencheDados() {
            try {
                string dtIni = Global.db.getDbDateValue(enmTypeDateField.DHTYPE, this.dtInicio);
                string dtFim = Global.db.getDbDateValue(enmTypeDateField.DHTYPE, this.dtFim); ;
                
                string sql = string.Format(" SELECT * FROM NFFAT WHERE DTEMISSAO BETWEEN '{0}' AND '{1}' AND PED='S' ", dtIni, dtFim);
                DataSet dsDados = Global.db.AsDataset(sql);
                if (dsDados.Tables.Count > 0 && dsDados.Tables[0].Rows.Count > 0) {
                    for (int i=0; i < dsDados.Tables[0].Rows.Count; i ++) {
                        StructsEFD.stcRC350 cLinha = new StructsEFD.stcRC350();
                        //busca o cpf caso não exista o cnpj
                        string cpfCnpj = ConvertValue.ToString("CLI_CNPJ", i, dsDados);
                        // Uses the CPF when the CNPJ column is empty, then applies removeMascara
                        // to whichever was chosen.
                        cpfCnpj = (cpfCnpj == "") ? ConvertValue.ToString("CLI_CPF", i, dsDados) : cpfCnpj;
                        cpfCnpj = FNC.removeMascara(cpfCnpj);

                        cLinha.REG = "C350";
                        cLinha.CNPJ_CPF = cpfCnpj;
                        cLinha.DT_DOC = ConvertValue.ToDateTime("DHEMISSAO", i, dsDados);
                        cLinha.NUM_DOC = ConvertValue.ToString("CODNOTA", i, dsDados);
                        cLinha.SER = ConvertValue.ToString("SERIE", i, dsDados);
                        cLinha.SUB_SER = ConvertValue.ToString("SUBSERIE", i, dsDados);
                        cLinha.VL_COFINS = "0,00";                        
                        // In a culture that groups with a dot and uses a comma for decimals,
                        // 1234.5 formats as 1.234,50, and removing dots leaves 1234,50.
                        cLinha.VL_DESC = ConvertValue.ToDecimal("TOTVLRDESC", i, dsDados).ToString("#,##0.00").Replace(".", "");
                        cLinha.VL_DOC = ConvertValue.ToDecimal("TOTVLRNOTA", i, dsDados).ToString("#,##0.00").Replace(".", "");
                        cLinha.VL_MERC = ConvertValue.ToDecimal("TOTVLRMERCADORIAS", i, dsDados).ToString("#,##0.00").Replace(".", "");
                        cLinha.VL_PIS = "0,00";
                        cLinha.COD_CTA = "";

                        // Added before the children run, so the three lists stay aligned only when
                        // both child calls below complete.
                        this.stcRegistro.Add(cLinha);


                        // Both children take this note's IDNFFAT and query NFFATITEM for that note
                        // only.
                        Registro_C370 cRegistroC370 = new Registro_C370(ConvertValue.ToInt("IDNFFAT", i, dsDados));
                        Registro_C390 cRegistroC390 = new Registro_C390(ConvertValue.ToInt("IDNFFAT", i, dsDados));

                        List<string> datasetC370 = new List<string>();
                        List<string> datasetC390 = new List<string>();

                        dadosOk &= cRegistroC370.geraRegistro(out datasetC370);
                        // Registro_C370 and Registro_C390 add exactly one string on every path,
                        // even on failure, so index 0 is present.
                        this.linhaItens.Add(datasetC370[0]);

                        dadosOk &= cRegistroC390.geraRegistro(out datasetC390);
                        this.linhasTributacao.Add(datasetC390[0]);
                    }//fim do for
                }
                
            } catch (Exception ex) {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C350!\nSrc: " + ex.Source, ex);
                // A failure here keeps the notes and child lines already collected.
                dadosOk = false;
            }
        }
        #endregion

    } //fim da classe Registro_C350

}
