/*
 * Builds the single type-11 line, which holds the establishment's address and contact, from
 * company data loaded by the base class. geraRegistros calls preencheDados to copy the company
 * fields into R11 and then codificaLinha to format it with the R11.bin layout under
 * SINTEGRA.PathBIN.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TextLayout;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Classe referente ao registro 11
    /// </summary>
    public class REGISTRO_11 : REGISTRO
    {
        #region Módulo de declarações
        /// <summary>
        /// Only the type constant is fixed in code; every other field comes from the company data,
        /// and the R11.bin layout decides where each one is placed.
        /// </summary>
        private struct stcR11
        {
            /// <summary>
            /// Pos: 1-2. Constante 11
            /// </summary>
            public string Tipo;
            /// <summary>
            /// Pos: 3-36. Logradouro do Endereço do Estabelecimento
            /// </summary>
            public string Logradouro;
            /// <summary>
            /// Pos: 37-41. Número do Endereço do Estabelecimento
            /// </summary>
            public string Numero;
            /// <summary>
            /// Pos: 42-65. Complemento do Endereço do Estabelecimento
            /// </summary>
            public string Complemento;
            /// <summary>
            /// Pos: 66-80. Bairro do Endereço do Estabelecimento
            /// </summary>
            public string Bairro;
            /// <summary>
            /// Pos: 81-88. CEP do seu Endereço – Item 7 do Convênio SINTEGRA
            /// </summary>
            public string CEP;
            /// <summary>
            /// Pos: 89-116. Nome do Contato Esta informação deverá ser preenchida
            /// </summary>
            public string NomeContato;
            /// <summary>
            /// Pos: 117-126. Telefone do Estabelecimento  – Item 8 do Convênio SINTEGRA
            /// </summary>
            public string Telefone;
        }
        #endregion

        /// <summary>
        /// Written by preencheDados and read by codificaLinha; each successful fill replaces it
        /// with a new struct.
        /// </summary>
        stcR11 R11 = new stcR11();
        stcEmpresa Empresa = new stcEmpresa();

        public REGISTRO_11()
        {
        }

        /// <summary>
        /// Returns true only when R11.bin exists and formatting raises no exception. In any other
        /// case linha holds an error message, which the caller adds to its output in place of a
        /// line.
        /// </summary>
        bool codificaLinha(out string linha)
        {
            try
            {
                bool ret = false;
                TextLayout.Template Template = new Template();
                Template.NomeArquivo = SINTEGRA.PathBIN + "R11.bin";

                if (File.Exists(Template.NomeArquivo))
                {
                    Template.Open();
                    linha = Template.getLinha(R11);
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
                linha = "Houve uma falha ao codificar o registro 11!";

                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }
        
        bool preencheDados()
        {
            try
            {
               // When carregaEmpresa returns false, nothing is copied and R11 keeps its previous
               // contents.
               if (carregaEmpresa(out Empresa))
                {
                    // Starting from a new struct ensures that no field of an earlier fill
                    // survives.
                    R11 = new stcR11();

                    R11.Tipo = "11";
                    R11.Logradouro = Empresa.Logradouro;
                    R11.Numero = Empresa.Numero;
                    R11.Complemento = Empresa.Complemento;
                    R11.Bairro = Empresa.Bairro;
                    R11.CEP = Empresa.CEP;
                    R11.NomeContato = Empresa.NomeContato;
                    R11.Telefone = Empresa.Telefone;

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao preencher o registro 11!";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        /// <summary>
        /// Adds exactly one entry to registro on both the normal path and the exception path.
        /// Returns true only when loading and formatting both succeed.
        /// </summary>
        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool ret = false;

                string Linha = "";

                ret = preencheDados();

                // The non-short-circuit &= means codificaLinha runs even after a failed fill, so a
                // line built from the previous or default R11 may be added while the result is
                // false.
                ret &= codificaLinha(out Linha);

                registro.Add(Linha);

                return ret;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao gerar o registro 11.";

                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                registro.Add(msg);

                return false;
            }
        }
    }
}
