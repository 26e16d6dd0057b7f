/*
 * Builds the single 9001 line with IND_MOV set to 0, encoded through the R9001.bin template in the
 * BLOCO_9 folder. geraRegistro fills stcRegistro first and then encodes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Draberix.Class;
using Draberix.Database;
using Draberix.Log_Events;
using Draberix.Sql_Assistant;
using TextLayout;

namespace Draberix.Arquivos
{
    public class Registro_9001 : Registro_EFD
    {
        /// Armazena as variaveis do registro 9001
        private StructsEFD.stcR9001 stcRegistro;

       /// <summary>
       /// Exactly one line is added on every path: the encoded line, an empty string when the
       /// template is missing, or an error text from either catch.
       /// </summary>
       public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool funcaoOk = false;
                string linha = "";
                // preencheDados swallows its own errors, so encoding still runs on stcRegistro as
                // it stood.
                preencheDados();
                funcaoOk = this.codificaLinha(out linha);
                registro.Add(linha);
                return funcaoOk;
            }
            catch (Exception ex)
            {
                registro.Add("Houve uma falha ao gerar o registro 9001!");
                Global.log.Save("Houve uma falha ao gerar o registro 9001!\nSrc: " + ex.Source, ex);
                return false;
            }
        }
        /// Codifica a linha gerada para ser escrita no final.
        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool funcaoOk = false;
                Template tplBloco9 = new Template();
                tplBloco9.NomeArquivo = "EFD\\BLOCO_9\\R9001.bin";
                
                // The path is relative to the current directory; a missing file yields false and
                // an empty line.
                if (File.Exists(tplBloco9.NomeArquivo))
                {
                    tplBloco9.Open();
                    linha = tplBloco9.getLinha(stcRegistro);
                    funcaoOk = true;
                }

                return funcaoOk;

            }
            catch (Exception ex)
            {
                linha = "ERRO ao gerar o registro 9001!";
                Global.log.Save("Houve uma falha ao gerar o registro 9001\nSrc: " + ex.Source, ex);
                return false;
            }
        }

        /// Preenche o registro 9001
        private void preencheDados()
        {
            try
            {
                // A new struct on each call resets all fields before REG and IND_MOV are set.
                this.stcRegistro = new StructsEFD.stcR9001();
                this.stcRegistro.REG = "9001";
                this.stcRegistro.IND_MOV = 0;
            }catch(Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar preencher os dados do registro 9001\nSrc: " + e.Source, e);
            }
        }
    }
}
