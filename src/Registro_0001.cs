using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draberix.Log_Events;
using TextLayout;
using Draberix.Sql_Assistant;
using Draberix.Functions;
using Draberix.Database;
using System.IO;

namespace Draberix.Arquivos
{
    /// Classe Registro_0001
    /// Responsável por gerar o registro 0001
    public class Registro_0001 : Registro_EFD
    {
        /// Estrutura que guarda o registro 0001
        private StructsEFD.stcR0001 stcRegistro;

        /// Contrutor da Classe
        public Registro_0001()
        {
        }
        /// Gera o registro 0001
        /// Registro pronto para ser escrito
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool funcaoOk = false;
                string linha;

                preencheDados();

                funcaoOk = this.codificaLinha(out linha);
                registro.Add(linha);
                return funcaoOk;
            }
            catch (Exception ex)
            {
                registro.Add("ERRO AO GERAR O REGISTRO 0001");
                Global.log.Save("Ocorreu um falha com o Registro 0001.\nSrc: " + ex.Source, ex);
                return false;
            }
        }
        /// Codifica a linha do registro de acordo com o template
        /// Linha para ser escrita como texto.
        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool funcaoOk = false;
                Template tplBloco0 = new Template();
                tplBloco0.NomeArquivo = "EFD\\BLOCO_0\\R0001.bin";
                
                if (File.Exists(tplBloco0.NomeArquivo))
                {
                    tplBloco0.Open();
                    linha = tplBloco0.getLinha(stcRegistro);
                    funcaoOk = true;
                }

                return funcaoOk;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro 0001!\nSrc:" + e.Source, e);
                return false;
            }
        }
        /// Preenche os dados do registro.
        private void preencheDados()
        {
            stcRegistro.REG = "0001";
            stcRegistro.IND_MOV = 0;
        }
    }
}
