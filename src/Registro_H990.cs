/*
 * Writes the closing line of the inventory block, carrying a line count supplied by the caller.
 * geraRegistro fills the struct through preencheDados, and only encodes and adds a line when that
 * step succeeds. If filling fails, the returned list is empty and the result is false. The line
 * comes straight from the RH990 template with no pipes added, as in the other H records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TextLayout;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro H990 - Encerramento do Bloco H
    /// </summary>
    public class Registro_H990 : Registro_EFD
    {

        private StructsEFD.stcRH990 stcRegistro;
        /// <summary>
        /// Public and writable, so a caller can change the count after construction; it is read
        /// only when preencheDados runs.
        /// </summary>
        public int numeroLinhas = 0;

        public Registro_H990(int numLinhas)
        {
            numeroLinhas = numLinhas;
        }

        /// <summary>
        /// Registro H990 - Encerramento do Bloco H.
        /// </summary>
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool resultado = false;

                // Unlike the other records, nothing at all is added to the list when filling
                // fails.
                if (preencheDados())
                {
                    string linha = "";
                    resultado = codificaLinha(out linha);
                    registro.Add(linha);
                }
                // False when the template is missing, even though an empty line was added.
                return resultado;
            }
            catch (Exception e)
            {
                registro.Add("Houve uma falha ao tentar gerar o registro H990!");
                Global.log.Save("Houve uma falha ao tentar gerar o registro H990!\nSrc:" + e.Source, e);
                return false;
            }
        }

        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool retorno = false;
                Template template = new Template();
                template.NomeArquivo = "EFD\\BLOCO_H\\RH990.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    linha = template.getLinha(stcRegistro);
                    retorno = true;
                }
                return retorno;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao codificar a linha!\nSrc: " + e.Source, e);
                linha = "ERRO ao gerar o registro H990!";
                return false;
            }
        }



        private bool preencheDados()
        {
            try
            {
                stcRegistro = new StructsEFD.stcRH990();
                stcRegistro.REG = "H990";
                // The count is copied unchanged, with no check on its value.
                stcRegistro.QTD_LIN_H = this.numeroLinhas;
                return true;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve um erro ao preencher os dados do registro H990!\nSrc: " + e.Source, e);
                return false;
            }
        }

    }
}
