/*
 * Produces the C400 block: one line per fiscal printer (ECF) that recorded coupons in the period,
 * each followed by the C405 block built for that printer. For each printer row, preencheDados
 * creates a Registro_C405 with the same period and stores its output in linha405 at the printer's
 * index. codificaLinha joins them in that order, and geraRegistro removes the final CRLF. The
 * result is false when any C405, the query or rendering fails.
 */
using Draberix.Class;
using System.Collections.Generic;
using System.IO;
using System;
using System.Data;

namespace Draberix.Arquivos {

    public class Registro_C400 : Registro_EFD {
        private DateTime dtInicial;
        private DateTime dtFinal;
        
        /// <summary>
        /// linha405[i] is the C405 text for the printer at stcRegistro[i], so both lists must grow
        /// together.
        /// </summary>
        private List<string> linha405 = new List<string>();
        private List<StructsEFD.stcRC400> stcRegistro = new List<StructsEFD.stcRC400>();
        private bool dadosOk = true;

        public Registro_C400(DateTime dtInicial, DateTime dtFinal) {
            this.dtInicial = dtInicial;
            this.dtFinal = dtFinal;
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

                //remove o ultimo caracter
                if (linha.Length > 0 && linha.Substring(linha.Length - 2, 2) == "\r\n") {
                    // The trailing CRLF is removed here rather than in codificaLinha, so the whole
                    // block, including nested C405 lines, ends without a line break.
                    linha = linha.Remove(linha.Length - 2, 2);
                }

                // No printers in the period gives an empty text, and the caller gets an empty
                // list.
                if (linha != "") registro.Add(linha);

                return ret && dadosOk;
            } catch (Exception ex) {
                registro.Add("ERRO AO GERAR O REGISTRO C400");
                Global.log.Save("Ocorreu um falha com o Registro C400.\nSrc: " + ex.Source, ex);

                return false;
            }            
        }


        //Seta as linhas as seus respectivos nomes
        private bool codificaLinha(out string linha) {
            linha = "";

            try {
                bool ret = false;
                TextLayout.Template template = new TextLayout.Template();
                template.NomeArquivo = "EFD\\BLOCO_C\\RC400.bin";

                if (File.Exists(template.NomeArquivo)) {
                    template.Open();

                    int i = 0;
                    foreach (StructsEFD.stcRC400 cRegistro in this.stcRegistro) {
                        linha += "|" + template.getLinha(cRegistro) + "|\r\n";
                        // The C405 text is appended as returned, directly after the printer's own
                        // CRLF.
                        linha += this.linha405[i++];
                    }
                    
                    ret = true;
                }

                return ret;
            } catch (Exception ex) {
                Global.log.Save("Houve uma falha a codificar linhas no registro C400!\nSrc:" + ex.Source, ex);
                linha = "Erro ao codificar a linha do registro C400!";

                return false;
            }
        }

        
        //Preenche os dados com base nos parametros informados
        private void preencheDados() {
            try {
                string dtIni = Global.db.getDbDateValue(Database.enmTypeDateField.DHTYPE, this.dtInicial);
                string dtFim = Global.db.getDbDateValue(Database.enmTypeDateField.DHTYPE, this.dtFinal);

                // The coupon join yields one row per coupon, and DISTINCT collapses them so each
                // printer and PDV combination appears once. A printer with no coupon between the
                // dates is not listed.
                string sql = string.Format(" SELECT DISTINCT E.NUMSERIE,E.MODELO,P.PDV, E.IDECF " +
                " FROM CDECFS E " +
                " INNER JOIN PARAM_PDV P ON E.IDECF = P.IDECF " +
                " INNER JOIN ECFCUPOM C ON E.IDECF=C.IDECF " +
                " WHERE C.DTMOVTO BETWEEN '{0}' AND '{1}' ", dtIni, dtFim);

                DataSet dsDados = Global.db.AsDataset(sql);
                if (dsDados.Tables.Count > 0 && dsDados.Tables[0].Rows.Count > 0) {
                    for (int i=0; i < dsDados.Tables[0].Rows.Count; i ++) {
                        StructsEFD.stcRC400 cLinha = new StructsEFD.stcRC400();
                        cLinha.REG = "C400";
                        // The model code is the same fixed value for every printer.
                        cLinha.COD_MOD = "2D";
                        // ECF_CX takes the PDV number from PARAM_PDV, while ECF_FAB and ECF_MOD
                        // take serial number and model from CDECFS.
                        cLinha.ECF_CX = ConvertValue.ToInt("PDV", i, dsDados);
                        cLinha.ECF_FAB = ConvertValue.ToString("NUMSERIE", i, dsDados);
                        cLinha.ECF_MOD = ConvertValue.ToString("MODELO", i, dsDados);

                        this.stcRegistro.Add(cLinha);


                        // The child receives the full period, not a single day, and filters by
                        // this printer's IDECF.
                        Registro_C405 cRegistroC405 = new Registro_C405(ConvertValue.ToInt("IDECF", i, dsDados), this.dtInicial, this.dtFinal);

                        List<string> datasetC405 = new List<string>();
                        
                        dadosOk &= cRegistroC405.geraRegistro(out datasetC405);
                        // Registro_C405 adds exactly one string on every path, so index 0 exists.
                        this.linha405.Add(datasetC405[0]);
                    }
                }
            } catch (Exception ex) {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C400!\nSrc: " + ex.Source, ex);
                dadosOk = false;
            }
        }

        #endregion

    } //fim da calsse RegistroC400

}
