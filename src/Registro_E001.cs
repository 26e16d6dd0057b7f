/*
 * Builds the single line of the E001 record that opens block E. preencheDados fills a fresh struct
 * with fixed values, and codificaLinha formats it with the layout template RE001.bin, wrapped in
 * "|". geraRegistro returns that line in a one-item list, false when the template is missing,
 * or an error text and false when an exception escapes.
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
    public class Registro_E001 : Registro_EFD
    {
        StructsEFD.stcRE001 stcRegistro = new StructsEFD.stcRE001();

        public Registro_E001()
        { }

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
                registro.Add("ERRO AO GERAR O REGISTRO E001");
                Global.log.Save("Ocorreu um falha com o Registro E001.\nSrc: " + ex.Source, ex);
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
                // Relative path, resolved against the process's current directory, so the EFD
                // folder must sit under it.
                template.NomeArquivo = "EFD\\BLOCO_E\\RE001.bin";

                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    // Adds a leading and a trailing "|" around whatever getLinha returns.
                    linha = linha + "|" + template.getLinha(stcRegistro) + "|";
                    chk = true;
                }

                return chk;
            }
            catch (Exception exc)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro E001!\nSrc:" + exc.Source, exc);
                linha = "Erro ao codificar a linha do registro E001!";
                return false;
            }
        }

        private void preencheDados()
        {
            try
            {
                stcRegistro = new StructsEFD.stcRE001();
                stcRegistro.REG = "E001";
                // IND_MOV is fixed at "0" whatever the period contains.
                stcRegistro.IND_MOV = "0";
            }
            catch (Exception exc)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro E001!\nSrc: " + exc.Source, exc);
            }
        }
    }
}
