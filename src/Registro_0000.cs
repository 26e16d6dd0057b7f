/*
 * Builds the single 0000 line of the EFD file. The constructor copies version, purpose, profile,
 * activity and period from the screen structure. geraRegistro then fills in the company fields for
 * the given store and encodes stcRegistro through the R0000.bin template. Filling must run before
 * encoding, because the template reads the struct as it stands at that moment. A failure while
 * filling is kept in dadosOk, so geraRegistro reports false even when encoding succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draberix.Log_Events;
using TextLayout;
using System.IO;
using Draberix.Database;
using Draberix.Functions;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos
{
    /// Classe Registro_0000
    /// Reponsponsavel por gerar o registro 0000.
    public class Registro_0000 : Registro_EFD
    {
        /// Estrutura que contem o registro 0000
        private StructsEFD.stcR0000 stcRegistro;

        /// Armazena o código da loja atual
        private int codLoja;

        /// Estrutura com os dados da empresa
        private StructsEFD.stcEmpresa dadosEmpresa = new StructsEFD.stcEmpresa();
        /// <summary>
        /// Set to false only by a failure inside preencheDados; geraRegistro combines it with the
        /// encoding result using AND.
        /// </summary>
        private bool dadosOk = true;

        /// Construtor da classe
        /// Estrutura populada pela tela
        /// Código da loja atual
        public Registro_0000(StructsEFD.stcRegEFD estruturaRegistro, int codLoja)
        {
            stcRegistro = new StructsEFD.stcR0000();
            this.stcRegistro.COD_VER = estruturaRegistro.codigoVersao;
            this.stcRegistro.COD_FIN = estruturaRegistro.codigoFinalidade;
            this.stcRegistro.IND_PERFIL = estruturaRegistro.indicadorPerfil;
            this.stcRegistro.IND_ATIV = estruturaRegistro.indicadorAtividade;
            this.stcRegistro.DT_INI = estruturaRegistro.dataInicial;
            this.stcRegistro.DT_FIN = estruturaRegistro.dataFinal;
            this.codLoja = codLoja;
        }

        /// <summary>
        /// Adds exactly one line on every path: the encoded line, an empty string when the template
        /// file is absent, or an error text from one of the catch blocks.
        /// </summary>
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool funcaoOk = false;
                string linha = "";

                // Must run before codificaLinha, since the template reads stcRegistro as it is at
                // that point.
                preencheDados();

                funcaoOk = this.codificaLinha(out linha);
                registro.Add(linha);
                return funcaoOk && dadosOk;
            }
            catch (Exception ex)
            {
                registro.Add("ERRO AO GERAR O REGISTRO 0000");
                Global.log.Save("Ocorreu um falha com o Registro 0000.\nSrc: " + ex.Source, ex);
                return false;
            }
        }
        /// Codifica uma linha bruta do registro de acordo com o template
        /// Linha Bruta
        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool funcaoOk = false;
                Template tplBloco0 = new Template();
                // The path is relative to the process's current directory. When the file is
                // missing, the method returns false with an empty line instead of throwing.
                tplBloco0.NomeArquivo = "EFD\\BLOCO_0\\R0000.bin";
                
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
                Global.log.Save("Houve uma falha a codificar linhas no registro 0000!\nSrc:" + e.Source, e);
                linha = "Erro ao codificar a linha do registro 0000!";
                return false;
            }
        }
        /// Preenche os dados 
        private void preencheDados()
        {
            try
            {
                // When carregaDadosEmpresa returns false, nothing below is assigned and dadosOk
                // stays true, so only the fields set in the constructor reach the template.
                if (carregaDadosEmpresa(out dadosEmpresa, codLoja))
                {
                    stcRegistro.REG = "0000";
                    // CNPJ is taken as stored, while IE and IM pass through FNC.removeMascara; CPF
                    // and SUFRAMA are written as empty strings.
                    stcRegistro.CNPJ = dadosEmpresa.CNPJ;
                    // COD_MUN comes from converting the municipality name with
                    // FNC.getCodMunicipioIBGE.
                    stcRegistro.COD_MUN = FNC.getCodMunicipioIBGE(dadosEmpresa.Municipio);
                    stcRegistro.CPF = "";
                    stcRegistro.IE = FNC.removeMascara(dadosEmpresa.IE);
                    stcRegistro.IM = FNC.removeMascara(dadosEmpresa.IM);
                    stcRegistro.NOME = dadosEmpresa.RazaoSocial;
                    stcRegistro.SUFRAMA = "";
                    stcRegistro.UF = dadosEmpresa.UF;
                }
            }
            catch (Exception ex)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro 0000!\nSrc: " + ex.Source, ex);
                // The error is not rethrown; recording it here is what makes geraRegistro return
                // false afterwards.
                dadosOk = false;
            }
        }
    }
}
