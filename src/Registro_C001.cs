/*
 * Produces the C001 opening line, whose IND_MOV flag records whether the period had any
 * counter-sale items or pre-sale notes. preencheDados counts both in the database, and
 * codificaLinha renders the struct through RC001.bin. geraRegistro then wraps the result in pipes.
 * The result is false when the template is missing, rendering throws, or a query fails.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Draberix.Arquivos {

    public class Registro_C001 : Registro_EFD {
        StructsEFD.stcRC001 stcRegistro;
        private DateTime DtInicial;
        private DateTime DtFinal;
        /// <summary>
        /// Cleared by preencheDados when a query throws, so the result is false even though a line
        /// is still emitted.
        /// </summary>
        private bool dadosOk = true;

        public Registro_C001(DateTime DtInicial, DateTime DtFinal) {
            this.DtInicial = DtInicial;
            this.DtFinal = DtFinal;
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

                // Pipes are added here rather than in codificaLinha, so a missing template yields
                // the line ||.
                registro.Add("|" + linha + "|");

                return ret && dadosOk;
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
                template.NomeArquivo = "EFD\\BLOCO_C\\RC001.bin";

                if (File.Exists(template.NomeArquivo)) {
                    template.Open();
                    //codifica a linha
                    linha = template.getLinha(this.stcRegistro);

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
                this.stcRegistro.REG = "C001";

                //Verifica se existe algum registro no periodo indicado
                string dtIni = Global.db.getDbDateValue(Database.enmTypeDateField.DHTYPE, this.DtInicial);
                string dtFim = Global.db.getDbDateValue(Database.enmTypeDateField.DHTYPE, this.DtFinal);

                //Vendas de Balcão
                int qtdeRegistros = Global.db.SQL(string.Format("SELECT COUNT(*) FROM VDAPDVITEM WHERE DTEMISSAO BETWEEN '{0}' AND '{1}'", dtIni, dtFim)).ToInt();

                //Pré-Venda
                qtdeRegistros += Global.db.SQL(string.Format("SELECT COUNT(*) FROM NFFAT WHERE DTEMISSAO BETWEEN '{0}' AND '{1}' AND PED='S'", dtIni, dtFim)).ToInt();

                // Any matching row in either table sets IND_MOV to 0. For example, 0 counter items
                // plus 2 pre-sale notes gives 2, hence 0, while 0 and 0 gives 1.
                if (qtdeRegistros > 0) {
                    this.stcRegistro.IND_MOV = "0";
                } else {
                    this.stcRegistro.IND_MOV = "1";
                }
            } catch (Exception ex) {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C001!\nSrc: " + ex.Source, ex);
                // IND_MOV is left unset when a query throws.
                dadosOk = false;
            }
        }

        #endregion

    } //fim da classe Registro_C001

}
