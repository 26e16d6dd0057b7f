/*
 * Builds the 9900 count lines. Each input string of the form name:count becomes one 9900 entry,
 * and a closing entry for 9900 itself is appended. All entries are rendered through the R9900.bin
 * template into one CRLF-separated string. geraRegistro runs preencheDados, which fills
 * stcRegistro, before codificaLinha, which reads it.
 */
using Draberix.Class;
using System.Collections.Generic;
using System.IO;
using System;

namespace Draberix.Arquivos {

    public class Registro_9900 : Registro_EFD {
        /// <summary>
        /// Entries are only appended, never cleared, so calling geraRegistro again on the same
        /// instance repeats every line.
        /// </summary>
        List<StructsEFD.stcR9900> stcRegistro = new List<StructsEFD.stcR9900>();
        List<string> linhasRegistros = new List<string>();

        public Registro_9900(List<string> linhasRegistros) {
            this.linhasRegistros = linhasRegistros;
        }        

        #region Escreve o Registro no Documento

        /// <summary>
        /// Adds exactly one string on every path. Returns only codificaLinha's result, since a
        /// failure inside preencheDados is logged and swallowed.
        /// </summary>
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

                return ret;
            } catch (Exception ex) {
                registro.Add("ERRO AO GERAR O REGISTRO C001");
                Global.log.Save("Ocorreu um falha com o Registro C001.\nSrc: " + ex.Source, ex);

                return false;
            }            
        }


        //Seta as linhas as seus respectivos nomes
        private bool codificaLinha(out string linha) {
            linha = "";

            try {
                bool ret = false;
                TextLayout.Template template = new TextLayout.Template();
                template.NomeArquivo = "EFD\\BLOCO_9\\R9900.bin";

                if (File.Exists(template.NomeArquivo)) {
                    template.Open();

                    foreach (StructsEFD.stcR9900 cRegistro in this.stcRegistro) {
                        // Each entry becomes one pipe-delimited line ending in CRLF, so several
                        // entries share one string.
                        linha += "|" + template.getLinha(cRegistro) + "|\r\n";
                    }

                    //remove o ultimo caracter
                    if (linha.Length > 0 && linha.Substring(linha.Length - 2, 2) == "\r\n") {
                        // Strips the CRLF after the last line, so the caller gets lines separated
                        // rather than terminated by CRLF. With no entries, linha stays empty.
                        linha = linha.Remove(linha.Length - 2, 2);
                    }

                    ret = true;
                }

                return ret;
            } catch (Exception ex) {
                Global.log.Save("Houve uma falha a codificar linhas no registro C001!\nSrc:" + ex.Source, ex);
                linha = "Erro ao codificar a linha do registro C001!";

                return false;
            }
        }

        

        private void preencheDados() {
            try {
                // With no input lines nothing is added, not even the closing entry, and the output
                // is an empty string.
                if (this.linhasRegistros.Count > 0) {
                    foreach (string cLinhaRegistro in this.linhasRegistros) {
                        string[] campos = cLinhaRegistro.Split(':');

                        StructsEFD.stcR9900 cLinha = new StructsEFD.stcR9900();
                        cLinha.REG = "9900";
                        // The text before the first colon is the register name and the text after
                        // it is the count. A line without a colon makes campos[1] throw; the catch
                        // keeps the entries already added and skips the closing entry.
                        cLinha.REG_BLC = campos[0];
                        cLinha.QTDE_REG_BLC = ConvertValue.ToInt(campos[1]);

                        this.stcRegistro.Add(cLinha);

                    } //fim do foreach

                    //instancia o ultimo registro
                    StructsEFD.stcR9900 last = new StructsEFD.stcR9900();
                    last.REG = "9900";
                    last.REG_BLC = "9900";
                    // Counts the 9900 lines including this one: three input lines give three
                    // entries, so Count + 1 is 4.
                    last.QTDE_REG_BLC = this.stcRegistro.Count + 1;

                    this.stcRegistro.Add(last);
                }
            } catch (Exception ex) {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C001!\nSrc: " + ex.Source, ex);
            }
        }

        #endregion

    } //fim da classe Registro_9900

}
