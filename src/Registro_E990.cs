/*
 * Builds the E990 record that closes block E with its line count. The constructor receives how
 * many block E lines come before it, preencheDados stores that count plus one in a fresh struct,
 * and codificaLinha formats it with template RE990.bin wrapped in "|".
 */
using System;
using System.Collections.Generic;
using System.IO;
using Draberix.Arquivos;
using Draberix.Database;
using Draberix.Class;
using TextLayout;

namespace Draberix.Arquivos
{
    public class Registro_E990 : Registro_EFD
    {
        /// <summary>
        /// Count of block E lines written before this record, supplied by the caller; for example
        /// E001, E100, E110 and E116 give 4.
        /// </summary>
        private int qtdeLinhasE;

        StructsEFD.stcRE990 stcRegistro = new StructsEFD.stcRE990();

        public Registro_E990(int qtdeLinhasE)
        {
            this.qtdeLinhasE = qtdeLinhasE;
        }

        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool chkCodLinha = false;
                string linha = "";

                preencheDados();
                // A missing template gives an empty line, and false is returned.
                chkCodLinha = codificaLinha(out linha);

                registro.Add(linha);

                return chkCodLinha;
            }
            catch (Exception ex)
            {
                registro.Add("ERRO AO GERAR O REGISTRO E990");
                Global.log.Save("Ocorreu um falha com o Registro E990.\nSrc: " + ex.Source, ex);
                return false;
            }
        }

        private bool codificaLinha(out string linha)
        {
            linha = "";

            try
            {
                bool chk = false;

                Template template = new Template();
                // Relative path, looked up from the current directory of the process.
                template.NomeArquivo = "EFD\\BLOCO_E\\RE990.bin";

                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    linha = linha + "|" + template.getLinha(stcRegistro) + "|";
                    chk = true;
                }

                return chk;
            }
            catch (Exception exc)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro E990!\nSrc:" + exc.Source, exc);
                linha = "Erro ao codificar a linha do registro E990!";
                return false;
            }
        }

        private void preencheDados()
        {
            try
            {
                stcRegistro = new StructsEFD.stcRE990();
                stcRegistro.REG = "E990";
                // Adds one for the E990 line itself, so 4 becomes 5.
                stcRegistro.QTD_LIN_E = qtdeLinhasE + 1;
            }
            catch (Exception exc)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro E990!\nSrc: " + exc.Source, exc);
            }
        }
    }
}
