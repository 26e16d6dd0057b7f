/*
 * Produces the single opening line of the inventory block. The constructor flag decides whether
 * the block is marked as carrying data. preencheDados builds the record from that flag, and
 * codificaLinha lays it out through the RH001 template. geraRegistro must call them in that order
 * because codificaLinha reads the struct that preencheDados leaves in stcRegistro.
 */
using System;
using System.Collections.Generic;
using TextLayout;
using System.IO;

namespace Draberix.Arquivos
{
    public class Registro_H001 : Registro_EFD
    {

        private StructsEFD.stcRH001 stcRegistro;
        /// <summary>
        /// Set only by the constructor; true becomes IND_MOV "0" and false becomes "1".
        /// </summary>
        private bool geraInventario = false;

        public Registro_H001(bool informarInventario)
        {
            this.geraInventario = informarInventario;
        }


        /// <summary>
        /// Registro H001 - Abertira do Bloco H
        /// </summary>
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool resultado = false;
                string linha = "";
                // preencheDados logs and swallows its own errors, so the encoding step still runs
                // even if filling failed.
                preencheDados();
                resultado = codificaLinha(out linha);
                // The line is added even when codificaLinha returned false, so the list always
                // holds exactly one entry, which may be empty or the error text.
                registro.Add(linha);
                return resultado;
            }
            catch (Exception)
            {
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
                template.NomeArquivo = "EFD\\BLOCO_H\\RH001.bin";
                // A missing template raises no exception: the line stays empty and the method
                // returns false.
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
                linha = "Erro ao codificar o registro H001!";
                Global.log.Save("Houve um erro ao codificar a linha do registro H001!\nSrc:" + e.Source, e);
                return false;
            }
        }

        private void preencheDados()
        {
            try
            {
                stcRegistro = new StructsEFD.stcRH001();
                stcRegistro.REG = "H001";
                stcRegistro.IND_MOV = this.geraInventario ? "0" : "1"; //0- Bloco H com dados informados; 1- Bloco H sem dados informados.
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao preencher os dados!\nSrc:" + e.Source, e);
            }

        }

    }
}
