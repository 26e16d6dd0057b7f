/*
 * Builds the E100 record line carrying the period start and end dates given to the constructor.
 * preencheDados copies the dates into a fresh struct, codificaLinha formats it with template
 * RE100.bin wrapped in "|", and geraRegistro returns it as a one-item list.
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
    public class Registro_E100 : Registro_EFD
    {
        /// <summary>
        /// Period bounds, stored as given; nothing checks that DtInicio comes before DtFim.
        /// </summary>
        DateTime DtInicio;
        DateTime DtFim;

        StructsEFD.stcRE100 stcRegistro = new StructsEFD.stcRE100();
        
        public Registro_E100(DateTime DtInicio, DateTime DtFim)
        {
            this.DtInicio = DtInicio;
            this.DtFim = DtFim;
        }

        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool chkCodLinha = false;
                string linha = "";

                preencheDados();
                // A missing template yields an empty line, and false is returned.
                chkCodLinha = codificaLinha(out linha);

                registro.Add(linha);

                return chkCodLinha;
            }
            catch (Exception ex)
            {
                registro.Add("ERRO AO GERAR O REGISTRO E100");
                Global.log.Save("Ocorreu um falha com o Registro E100.\nSrc: " + ex.Source, ex);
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
                template.NomeArquivo = "EFD\\BLOCO_E\\RE100.bin";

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
                Global.log.Save("Houve uma falha a codificar linhas no registro E100!\nSrc:" + exc.Source, exc);
                // This error text becomes the line, which geraRegistro still adds to the list
                // while returning false.
                linha = "Erro ao codificar a linha do registro E100!";
                return false;
            }
        }

        private void preencheDados()
        {
            try
            {
                // A fresh struct on each call, so values from an earlier call never carry over.
                stcRegistro = new StructsEFD.stcRE100();
                stcRegistro.REG = "E100";
                stcRegistro.DT_INI = DtInicio;
                stcRegistro.DT_FIN = DtFim;
            }
            catch (Exception exc)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro E100!\nSrc: " + exc.Source, exc);
            }
        }
    }
}
