/*
 * Produces the closing 9999 line, rendered through the R9999.bin template, carrying the line count
 * given to the constructor. preencheDados builds the struct and codificaLinha renders it, so
 * geraRegistro runs them in that order. Unlike 9990, the count is stored unchanged, so any
 * adjustment must already be in the value passed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Draberix.Arquivos {
    public class Registro_9999 : Registro_EFD {
        StructsEFD.stcR9999 stcRegistro;
        /// <summary>
        /// Copied into QTD_LIN without change: passing 120 yields 120.
        /// </summary>
        int numLinhasArquivo = 0;

        public Registro_9999(int oNumLinhas) {
            this.numLinhasArquivo = oNumLinhas;
        }


        #region Escreve o Registro no Arquivo
       
        public override bool geraRegistro(out List<string> registro) {
            registro = new List<string>();

            try {
                bool ret = false;
                string linha = "";

                //monta os dados do registro
                this.preencheDados();

                //codifica cada linha
                ret = this.codificaLinha(out linha);

                // One string is added whether or not rendering succeeded; the boolean tells the
                // caller which.
                registro.Add(linha);

                return ret;
            } catch (Exception ex) {
                registro.Add("Houve uma falha ao gerar o Registro 9999!");
                Global.log.Save("Houve uma falha ao tentar gerar o regisro 9999\nSrc: " + ex.Source, ex);
                return false;
            }            
        }



        /// <summary>
        /// The line stays empty and false is returned when the template file does not exist. No
        /// pipes are added around the template output.
        /// </summary>
        private bool codificaLinha(out string linha) {
            linha = "";

            try {
                bool ret = false;
                TextLayout.Template template = new TextLayout.Template();
                template.NomeArquivo = "EFD\\BLOCO_9\\R9999.bin";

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

       

        //Preenche os dados do bloco 9 
        private void preencheDados() {
            try {
                this.stcRegistro = new StructsEFD.stcR9999();

                this.stcRegistro.REG = "9999";
                this.stcRegistro.QTD_LIN = this.numLinhasArquivo;
                
            } catch (Exception ex) {
                Global.log.Save("Houve uma falha ao preencher os dados do registro 9999!\nSrc: " + ex.Source, ex);
            }
        }

        #endregion


    } //fim da classe Registro_9999
}
