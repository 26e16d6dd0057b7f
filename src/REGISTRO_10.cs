/*
 * Builds the single type-10 line of the SINTEGRA output from the company data plus the period and
 * codes held by the instance. geraRegistros fills the R10 struct through preencheDados and then
 * turns it into text through codificaLinha, which reads the R10.bin layout under SINTEGRA.PathBIN.
 * Dates and codes come from the four-argument constructor or from the properties, and they must be
 * set before geraRegistros, since preencheDados copies them as they stand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TextLayout;
namespace Draberix.Arquivos
{
    /// <summary>
    /// Classe referente ao registro 10
    /// </summary>
    class REGISTRO_10 : REGISTRO
    {
        #region Módulo de declarações
        /// <summary>
        /// Registro Mestre do Estabelecimento– Tipo 10
        /// </summary>
        private struct stcR10
        {
            /// <summary>
            /// Pos: 1-2. Constante 10
            /// </summary>
            public string Tipo;
            /// <summary>
            /// Pos: 3-16. CNPJ(conforme item 3 do convênio SINTEGRA)
            /// </summary>
            public string CGC;
            /// <summary>
            /// Pos: 17-30. Inscrição Estadual (conforme item 4 do convênio SINTEGRA)
            /// </summary>
            public string IE;
            /// <summary>
            /// Pos: 31-60. Nome do Estabelecimento
            /// </summary>
            public string Nome;
            /// <summary>
            /// Pos: 61-90. Nome do Município
            /// </summary>
            public string Municipio;
            /// <summary>
            /// Pos: 91-92. Sigla da Unidade da Federação
            /// </summary>
            public string UF;
            /// <summary>
            /// Pos: 93-102. Fax Conforme item 8 Convênio SINTEGRA)
            /// (Pode ser informado o número do identificador do equipamento SAT-fisco)
            /// </summary>
            public string Fax;
            /// <summary>
            /// Pos: 03-08. Data Inicial
            /// </summary>
            public DateTime DataInicial;
            /// <summary>
            /// Pos: 09-14 Data Final
            /// </summary>
            public DateTime DataFinal;
            /// <summary>
            /// Pos: 15-15 Identificação do Convênio conforme tabela
            /// </summary>
            public string CodConvenio;
            /// <summary>
            /// Pos: 16. Tabela 1 – SINTEGRA
            /// </summary>
            public string CodNatureza;
            /// <summary>
            /// Pos: 17. Tabela 1 – SINTEGRA
            /// </summary>
            public string CodFinalidade;
        }
        #endregion

        /// <summary>
        /// Period limits that are copied into R10.DataInicial and R10.DataFinal; the parameterless
        /// constructor leaves both at DateTime.MinValue until the properties are set.
        /// </summary>
        DateTime dataInicial, dataFinal;
        /// <summary>
        /// Copied unchanged into R10.CodFinalidade and R10.CodNatureza; they stay null when the
        /// parameterless constructor is used and no property is set.
        /// </summary>
        string codFinalidade, codNatureza;

        /// <summary>
        /// Shared by preencheDados, which writes it, and codificaLinha, which reads it, so the two
        /// must run in that order.
        /// </summary>
        stcR10 R10 = new stcR10();
        stcEmpresa Empresa = new stcEmpresa();

        public REGISTRO_10()
        {
        }

        public REGISTRO_10(DateTime aDataInicial, DateTime aDataFinal, string oCodFinalidade, string oCodNatureza)
        {
            dataInicial = aDataInicial;
            dataFinal = aDataFinal;
            codFinalidade = oCodFinalidade;
            codNatureza = oCodNatureza;
        }

        public DateTime DataInicial
        {
            get { return dataInicial; }
            set { dataInicial = value; }
        }

        public String CodFinalidade
        {
            get { return codFinalidade; }
            set { codFinalidade = value; }
        }

        public String CodNatureza
        {
            get { return codNatureza; }
            set { codNatureza = value; }
        }

        public DateTime DataFinal
        {
            get { return dataFinal; }
            set { dataFinal = value; }
        }

        /// <summary>
        /// Opens the layout file and formats R10 into a line. Returns true only when the file
        /// exists and no exception occurs. Otherwise linha carries a Portuguese error text instead
        /// of a record, so the caller still has something to add to its output. A fresh Template is
        /// created and opened on every call.
        /// </summary>
        bool codificaLinha(out string linha)
        {
            try
            {
                bool ret = false;
                TextLayout.Template Template = new Template();
                Template.NomeArquivo = SINTEGRA.PathBIN + "R10.bin";

                if (File.Exists(Template.NomeArquivo))
                {
                    Template.Open();
                    linha = Template.getLinha(R10);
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
                linha = "Houve uma falha ao codificar o registro 10!";

                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        bool preencheDados()
        {
            try
            {
               // carregaEmpresa fills Empresa; when it returns false, R10 keeps its earlier
               // contents and the method returns false.
               if (carregaEmpresa(out Empresa))
                {
                    // Recreating the struct clears every field before it is refilled, so no value
                    // from an earlier call survives.
                    R10 = new stcR10();

                    R10.Tipo = "10";
                    R10.CGC = Empresa.CNPJ;
                    R10.IE = Empresa.IE;
                    R10.Nome = Empresa.RazaoSocial;
                    R10.Municipio = Empresa.Municipio;
                    R10.UF = Empresa.UF;
                    R10.Fax = Empresa.Fax;
                    R10.DataInicial = dataInicial;
                    R10.DataFinal = dataFinal;
                    // The convention code is a fixed "3" here and is not taken from any parameter.
                    R10.CodConvenio = "3";
                    R10.CodNatureza=codNatureza;
                    R10.CodFinalidade=codFinalidade;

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
        /// The try path and the catch path each add exactly one entry to registro: either the
        /// formatted line or an error text.
        /// </summary>
        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool ret = false;

                string Linha = "";

                ret = preencheDados();

                // The &= operator on bool does not short-circuit, so codificaLinha still runs when
                // preencheDados failed and formats whatever R10 currently holds; the result is
                // true only if both steps succeeded.
                ret &= codificaLinha(out Linha);

                registro.Add(Linha);
                
                return ret;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao gerar o registro 10.";

                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                registro.Add(msg);

                return false;
            }

        }
    }
}
