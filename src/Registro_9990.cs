/*
 * Produces the single 9990 line. One more than the line count given to the constructor goes into
 * QTD_LIN_9, and the struct is rendered through the R9990.bin template. preencheDados must run
 * before codificaLinha because the latter reads the struct the former creates. The template output
 * is returned as is, without surrounding pipes.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace Draberix.Arquivos {

    public class Registro_9990 : Registro_EFD {
        StructsEFD.stcR9990 stcRegistro;
        private int numeroLinhas;

        public Registro_9990(int oNumLinhas) {
            this.numeroLinhas = oNumLinhas;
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

                // Exactly one string is added on every path, so callers can read registro[0] and
                // use the boolean to tell success from failure.
                registro.Add(linha);

                return ret;
            } catch (Exception ex) {
                registro.Add("Houve uma falha ao gerar o registro 9990!");
                Global.log.Save("Houve uma falha ao gerar o registro 9990\nSrc: " + ex.Source, ex);

                return false;
            }            
        }


        /// <summary>
        /// Returns false with an empty line when the template file is absent. A thrown exception
        /// replaces the line with an error text.
        /// </summary>
        private bool codificaLinha(out string linha) {
            linha = "";

            try {
                bool ret = false;
                TextLayout.Template template = new TextLayout.Template();
                template.NomeArquivo = "EFD\\BLOCO_9\\R9990.bin";

                if (File.Exists(template.NomeArquivo)) {
                    template.Open();
                    linha = template.getLinha(this.stcRegistro);

                    ret = true;
                }

                return ret;
            } catch (Exception ex) {
                linha = "ERRO ao gerar o registro 9001!";

                Global.log.Save("Houve uma falha ao gerar o registro 9001\nSrc: " + ex.Source, ex);

                return false;
            }
        }

        

        private void preencheDados() {
            try {
                this.stcRegistro = new StructsEFD.stcR9990();

                this.stcRegistro.REG = "9990";
                // Stores one more than the constructor value: 5 becomes 6.
                this.stcRegistro.QTD_LIN_9 = this.numeroLinhas + 1;
                
            } catch (Exception ex) {
                Global.log.Save("Houve uma falha ao preencher os dados do registro 9990\nSrc: " + ex.Source, ex);
            }
        }

        #endregion

    } //fim da classe Registro_9990

}
