/*
 * Builds the single 0990 line that closes block 0, carrying the line count passed to the
 * constructor. geraRegistro first fills a fresh stcRegistro with preencheDados and then encodes it
 * through the R0990.bin template.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draberix.Arquivos;
using Draberix.Log_Events;
using TextLayout;

namespace Draberix.Arquivos
{
    public class Registro_0990 : Registro_EFD
    {
      /// <summary>
      /// Written unchanged into QTD_LIN_0. This class does not count lines itself, so the caller's
      /// value must already be final at construction.
      /// </summary>
      private int numeroLinhas;
      
      private StructsEFD.stcR0990 stcRegistro;

      public Registro_0990(int numeroLinhasBloco_0)
      {
          numeroLinhas = numeroLinhasBloco_0;
      }

        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool funcaoOk = false;
                // When filling fails, no line is added and the method returns false with an empty
                // list.
                if (preencheDados())
                {
                    string linha;
                    funcaoOk = codificaLinha(out linha);
                    registro.Add(linha);
                }
                return funcaoOk;
            }
            catch (Exception e)
            {
                registro.Add("Houve uma falha ao gerar o registro 0990!");
                Global.log.Save("Houve uma falha ao gerar o registro 0900!\nSrc:" + e.Source, e);
                return false;
            }
        }

        /// Codifica a linha de acordo com as variaveis que foram populadas
        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool funcaoOk = false;
                TextLayout.Template tplBloco0 = new Template();
                tplBloco0.NomeArquivo = "EFD\\BLOCO_0\\R0990.bin";
                
                // A missing template returns false with an empty line, which geraRegistro still
                // adds; an exception puts an error text in the line instead.
                if (System.IO.File.Exists(tplBloco0.NomeArquivo))
                {
                    tplBloco0.Open();
                    linha = tplBloco0.getLinha(stcRegistro);
                    funcaoOk = true;
                }

                return funcaoOk;
            }
            catch (Exception e)
            {
                linha = "Houve uma falha ao gerar o registro 0990!";
                Global.log.Save("Houve uma falha ao gerar o registro 0990!\nSrc: " + e.Source, e);
                return false;
            }
        }

        /// Faz a inserção dos dados no struct final que sera codificado
        private bool preencheDados()
        {
            try
            {
                // A new struct on each call resets every field before REG and the count are set.
                stcRegistro = new StructsEFD.stcR0990();
                stcRegistro.REG = "0990";
                stcRegistro.QTD_LIN_0 = numeroLinhas;
                return true;
            }
            catch (Exception e)
            {
                
                Global.log.Save("Houve uma falha ao gerar o registro 0900!\nSrc:" + e.Source, e);
                return false;
            }
        }
    }
}
