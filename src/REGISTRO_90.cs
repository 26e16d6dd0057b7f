/*
 * Builds the closing type-90 lines, which list how many lines of each record type the file holds.
 * Callers report each type through totalizaRegistro, which encodes a type/count pair with the
 * R90B.bin layout and packs the pairs into linhaTotalizada. Whenever the next pair would push that
 * text past 95 characters, the text is closed into linhasTotalizadas and a new one starts. The
 * GERAL call closes the pending text, so it has to be the last call. geraRegistros then wraps each
 * packed text with the company CNPJ, the IE and the number of type-90 lines through the R90A.bin
 * layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TextLayout;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Classe referente ao registro 90
    /// </summary>
    public class REGISTRO_90 : REGISTRO
    {
        #region Declarações
        /// <summary>
        /// Registro Tipo 90 – Totais dos Registros no Arquivo (Obrigatório)
        /// (Apenas uma ocorrência por arquivo/COTEPE 57/95 vigente)
        /// </summary>
        public struct stcR90A
        {
            /// <summary>
            /// Pos: 1-2. Constante 90 (= 2 posições)
            /// </summary>
            public string Tipo;
            /// <summary>
            /// Pos: 3-16. CNPJ (conforme item 3 do convênio SINTEGRA)
            /// </summary>
            public string CGC;
            /// <summary>
            /// Pos: 17-30. Inscrição Estadual (conforme item 4 do convênio SINTEGRA)
            /// </summary>
            public string IE;
            /// <summary>
            /// Utilizado localmente para normatizar os totalizados
            /// </summary>
            public string Totalizados;
            /// <summary>
            /// Pos: 95-99. Número total de Registros que o pafmantém no arquivo.
            /// </summary>
            public int NumeroRegistros;
        }
        /// <summary>
        /// Registros Tipo 90 – Totais dos Registros no Arquivo (Obrigatório)
        /// (Na ordem dos Registros de Tipo 10 a 60)
        /// </summary>
        public struct stcR90B
        {
            /// <summary>
            /// Pos: 31. Código do Tipo de Registro (do Arquivo) sob totalização (vide tabela)
            /// </summary>
            public int TipoTotalizado;
            /// <summary>
            /// Pos: 32-39. Número total de Registros do Tipo da posição 31
            /// </summary>
            public int TotalRegistros;
        }
        #endregion

        stcR90A R90A = new stcR90A();
        stcEmpresa Empresa = new stcEmpresa();

        /// <summary>
        /// Text of the type-90 line currently being packed. It also receives error messages, which
        /// then move into linhasTotalizadas like packed pairs.
        /// </summary>
        string linhaTotalizada;
        /// <summary>
        /// Completed packed texts, one per type-90 line. Its count is both the number of lines
        /// geraRegistros writes and the value put in each line's NumeroRegistros.
        /// </summary>
        List<string> linhasTotalizadas = new List<string>();

        public REGISTRO_90()
        {
        }

        bool codificaLinha(out string linha)
        {
            try
            {
                bool ret = false;
                TextLayout.Template Template = new Template();
                Template.NomeArquivo = SINTEGRA.PathBIN + "R90A.bin";

                if (File.Exists(Template.NomeArquivo))
                {
                    Template.Open();
                    linha = Template.getLinha(R90A);
                    ret = true;
                }
                else
                {
                    linha = "Arquivo " + Template.NomeArquivo + " não encontrado!";
                }

                return ret;
            }
            catch (Exception ex)
            {
                linha = "Houve uma falha ao codificar o registro 90!";

                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        /// <summary>
        /// Reloads the company on every call and fills R90A with one packed text and the line
        /// count. Returns false, leaving R90A unchanged, when the company cannot be loaded.
        /// </summary>
        bool preencheDados(string oTotalizadores, int oTotalR90)
        {
            try
            {
                if (carregaEmpresa(out Empresa))
                {
                    R90A = new stcR90A();

                    R90A.Tipo = "90";
                    R90A.CGC = Empresa.CNPJ;
                    R90A.IE = Empresa.IE;
                    R90A.Totalizados = oTotalizadores;
                    R90A.NumeroRegistros = oTotalR90;

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao preencher o registro 90!";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();

            try
            {

                //Responsável por preencher os totalizadores

                bool ret = true;

                int totalR90;

                // Example: if packing produced three texts, three lines are written and each
                // carries 3 as its count.
                totalR90 = linhasTotalizadas.Count;

                for (int i = 0; i < totalR90; i++)
                {
                    string Linha = "";

                    string Totalizador = linhasTotalizadas[i];

                    ret &= preencheDados(Totalizador, totalR90);

                    // Because &= does not short-circuit, codificaLinha runs and its text is added
                    // even when preencheDados failed for this entry.
                    ret &= codificaLinha(out Linha);

                    registro.Add(Linha);
                }

                return ret;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao gerar o registro 90.";

                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                registro.Add(msg);

                return false;
            }
        }

        public bool totalizaRegistro(enmTipoRegistro oTipoRegistro,int oTotalRegistros)
        {
            try
            {
                //Responsável por contabilizar os registros existentes

                bool ret = true;

                stcR90B R90B = new stcR90B();

                // A zero or negative count adds nothing and returns true, so empty record types do
                // not appear in the totals.
                if (oTotalRegistros > 0)
                {

                    R90B.TipoTotalizado = (int)oTipoRegistro;

                    // For GERAL, the total also counts the type-90 lines themselves: the texts
                    // already closed plus the one being packed. Example: oTotalRegistros 120 with
                    // no closed text gives 121.
                    R90B.TotalRegistros = 
                        (oTipoRegistro == enmTipoRegistro.GERAL) 
                        ? oTotalRegistros + linhasTotalizadas.Count + 1 
                        : oTotalRegistros;


                    ret = codificaTotalizador(R90B);

                    // Trace: if the GERAL pair overflows, codificaTotalizador closes the previous
                    // text, so the list count grows by one. The check below then sees that growth,
                    // and the pair is recoded with 122 into a fresh text. This way oTotalRegistros
                    // 120 and two type-90 lines give a total of 122.
                    if (oTipoRegistro == enmTipoRegistro.GERAL)
                    {
                        // O total geral que não coube na linha abre mais uma linha 90, que ele também conta
                        if (R90B.TotalRegistros < oTotalRegistros + linhasTotalizadas.Count + 1)
                        {
                            R90B.TotalRegistros++;
                            linhaTotalizada = "";
                            ret = codificaTotalizador(R90B);
                        }

                        // Only this branch moves the pending text into the list, so pairs reported
                        // after GERAL would never be written.
                        linhasTotalizadas.Add(linhaTotalizada);

                        linhaTotalizada = "";
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao totalizar o registro 90.";

                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                linhaTotalizada = msg;

                return false;
            }
        }
        
        /// <summary>
        /// Encodes one pair and appends it to linhaTotalizada when the result stays within 95
        /// characters. Otherwise the current text is closed into linhasTotalizadas and the pair
        /// starts a new one. A missing layout file or an exception replaces the pending text with
        /// an error message and returns false.
        /// </summary>
        bool codificaTotalizador(stcR90B oR90B)
        {
            try
            {
                TextLayout.Template Template = new Template();
                Template.NomeArquivo = SINTEGRA.PathBIN + "R90B.bin";

                if (File.Exists(Template.NomeArquivo))
                {
                    Template.Open();

                    string linha = Template.getLinha(oR90B);

                    string proximaLinha = linhaTotalizada + linha;

                    if (proximaLinha.Length <= 95)
                        linhaTotalizada = proximaLinha;
                    else
                    {
                        linhasTotalizadas.Add(linhaTotalizada);
                        linhaTotalizada = linha;
                    }

                    return true;
                }

                string msg = "Arquivo " + Template.NomeArquivo + " não encontrado!";
                linhaTotalizada = msg;

                return false;
            }
            catch(Exception ex)
            {
                string msg = "Houve uma falha ao codificar o totalizador do registro 90.";

                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                linhaTotalizada = msg;

                return false;
            }
        }
    }
}
