/*
 * Builds the 0005 record with the store's complementary data. preencheDados loads the store chosen
 * by codLoja through carregaDadosEmpresa and copies address, phone and name fields into the
 * struct, then codificaLinha formats it with template R0005.bin. Unlike the block E records, the
 * line is returned as getLinha produces it, with no added "|", and a formatting error leaves it
 * empty.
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
    public class Registro_0005 : Registro_EFD
    {
        /// <summary>
        /// Created once per instance and filled in place, so a second call rewrites the same
        /// struct.
        /// </summary>
        StructsEFD.stcR0005 stcRegistro = new StructsEFD.stcR0005();
        StructsEFD.stcEmpresa dadosEmpresa;
        bool dadosOk = true;

        int codLoja;

        public Registro_0005(int codLoja)
        {
            this.codLoja = codLoja;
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

                return chkCodLinha && dadosOk;
            }
            catch (Exception ex)
            {
                registro.Add("ERRO AO GERAR O REGISTRO 0005");
                Global.log.Save("Ocorreu um falha com o Registro 0005.\nSrc: " + ex.Source, ex);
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
                template.NomeArquivo = "EFD\\BLOCO_0\\R0005.bin";

                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    linha = template.getLinha(stcRegistro);
                    chk = true;
                }

                return chk;
            }
            catch (Exception exc)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro 0005!\nSrc:" + exc.Source, exc);
                // Here linha stays empty on failure instead of carrying an error text.
                return false;
            }
        }

        private void preencheDados()
        {
            try
            {
                // When no data is loaded the struct is left untouched, with REG not set, and the
                // line is still produced from it.
                if (carregaDadosEmpresa(out dadosEmpresa, codLoja))
                {
                    stcRegistro.REG = "0005";
                    stcRegistro.NUM = dadosEmpresa.Numero;
                    stcRegistro.FONE = dadosEmpresa.Telefone;
                    stcRegistro.FAX = dadosEmpresa.Fax;
                    stcRegistro.FANTASIA = dadosEmpresa.Fantasia;
                    stcRegistro.END = dadosEmpresa.Logradouro;
                    // E-mail is always left blank.
                    stcRegistro.EMAIL = "";
                    stcRegistro.COMPL = dadosEmpresa.Complemento;
                    // CEP is stored as an int; the template (CEP N 8) writes it back with its eight digits.
                    stcRegistro.CEP = ConvertValue.ToInt(dadosEmpresa.CEP);
                    stcRegistro.BAIRRO = dadosEmpresa.Bairro;
                }
            }
            catch (Exception exc)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro 0005!\nSrc: " + exc.Source, exc);
                dadosOk = false;
            }
        }
    }
}
