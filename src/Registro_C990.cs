/*
 * Writes the closing line of block C, carrying the line count given to the constructor.
 * preencheDados puts REG and that count into the struct created by the field initialiser.
 * codificaLinha renders the struct through the RC990 template, wrapped in pipes. The count is not
 * computed here: whatever the caller supplies appears in the file unchanged.
 */
using System;
using System.Collections.Generic;
using TextLayout;
using System.IO;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro de Encerramento do Bloco C
    /// </summary>
    public class Registro_C990 : Registro_EFD
    {
        private int qtdeRegistrosC;

        /// <summary>
        /// Created once with the instance and overwritten by preencheDados, so repeated calls write
        /// the same values.
        /// </summary>
        private StructsEFD.stcRC990 stcRegistro = new StructsEFD.stcRC990();

        public Registro_C990(int qtdeRegistrosC)
        {
            this.qtdeRegistrosC = qtdeRegistrosC;
        }

        /// <summary>
        /// Registro C990 - Encerramento do Bloco C
        /// </summary>
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool resultado = false;
                string linha = "";
                //Preenche os dados....
                preencheDados();
                //Retorna falso se o template faltar ou falhar.
                resultado = codificaLinha(out linha);
                // A missing template still adds one entry, an empty string.
                registro.Add(linha);
                return resultado;
            }
            catch (Exception e)
            {
                registro.Add("ERRO AO GERAR O REGISTRO C990");
                Global.log.Save("Ocorreu um falha com o Registro C990.\nSrc: " + e.Source, e);
                return false;
            }
        }



        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool retorno = false;
                //Captura as informações no arquivo binário e carrega em um template...
                Template template = new Template();
                template.NomeArquivo = "EFD\\BLOCO_C\\RC990.bin";
                //Caso o arquivo binário exista...
                if (File.Exists(template.NomeArquivo))
                {
                    //Abre o Arquivo Binário para extrair os dados!
                    template.Open();
                    // No CRLF is appended here, unlike the C460, C470 and C490 lines, which each
                    // end with one.
                    linha = "|" + template.getLinha(stcRegistro) + "|";
                    retorno = true;
                }
                return retorno;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro C490!\nSrc:" + e.Source, e);
                linha = "Erro ao codificar a linha do registro C490!";
                return false;
            }

        }

        private void preencheDados()
        {
            try
            {
                stcRegistro.REG = "C990";
                // Copied as given; passing 25 writes 25.
                stcRegistro.QTD_LIN_C = qtdeRegistrosC;
            }
            catch (Exception e)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C490!\nSrc: " + e.Source, e);
            }
        }
    }
}
