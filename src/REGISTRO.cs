/*
 * Abstract base for the record generators: each subclass implements geraRegistros to return text
 * lines, while the helpers here load the company row, build a string-typed DataTable from a
 * record's field list, copy query rows into it and sort it by record type. tabelaDados is replaced
 * rather than altered in place by criaTabelaDados and OrdenarTabela, so the expected order is
 * criaTabelaDados, then preencheTabelaDados, then OrdenarTabela. getAliquota and getTotalizador
 * turn a tax type and rate into the short code strings written into records.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Draberix.Class;

namespace Draberix.Arquivos
{
    public abstract class REGISTRO
    {

        #region STRUCTS

        protected struct stcEmpresa
        {
            public string CNPJ;
            public string IE;
            public string RazaoSocial;
            public string Fantasia;
            public string Municipio;
            public string UF;
            public string Telefone;
            public string Fax;
            public string Logradouro;
            public string Numero;
            public string Complemento;
            public string Bairro;
            public string CEP;
            public string NomeContato;
        }

        protected enum enmTipoAliquota
        {
            TRIB,
            DESC,
            CANC
        }

        #endregion

        #region PROPRIEDADES
        #endregion


        /// <summary>
        /// Working table shared by the helpers; every column is a string except the computed Data
        /// or Numero column that OrdenarTabela adds.
        /// </summary>
        protected System.Data.DataTable tabelaDados;

        /// <summary>
        /// VERIFICA E GERA LINHAS DE REGISTROS PARA 
        /// PROCESSAMENTO OU RETORNO  DE MENSAGENS
        /// </summary>
        /// <param name="linhasRegistro">
        /// REFERÊNCIA DE STRINGLIST
        /// </param>
        /// <returns></returns>
        public abstract bool geraRegistros(out List<string> linhasRegistro);

        /// <summary>
        /// CONSTRUTOR
        /// </summary>
        public REGISTRO()
        {
            this.tabelaDados = new System.Data.DataTable();
        }
        /// <summary>
        /// CARREGA DADOS DA TABELA EMPRESA 
        /// E RETORNA NUMA ESTRUTURA
        /// </summary>
        /// <param name="Empresa">
        /// SAÍDA: DADOS DA EMPRESA
        /// </param>
        /// <returns></returns>
        protected static bool carregaEmpresa(out stcEmpresa Empresa)
        {
            // The out struct is reset first, so on a false result its strings are null unless set
            // before a failure.
            Empresa = new stcEmpresa();

            try
            {
                string sql =
                        " SELECT * FROM EMPRESA ";

                // Reads every column of EMPRESA; only the presence of at least one row is checked
                // before the fields are taken by column name.
                System.Data.DataSet dsEmpresa = Global.db.AsDataset(sql);

                if (dsEmpresa.Tables.Count > 0 && dsEmpresa.Tables[0].Rows.Count > 0)
                {
                    // CNPJ, IE, phone, fax and CEP pass through FNC.removeMascara; the other
                    // fields are copied as returned.
                    Empresa.CNPJ = FNC.removeMascara(ConvertValue.ToString("CNPJ", dsEmpresa));
                    Empresa.IE = FNC.removeMascara(ConvertValue.ToString("IE", dsEmpresa));
                    Empresa.RazaoSocial = ConvertValue.ToString("RAZAOSOCIAL", dsEmpresa);
                    Empresa.Fantasia = ConvertValue.ToString("FANTASIA", dsEmpresa);
                    Empresa.Municipio = ConvertValue.ToString("CIDADE", dsEmpresa);
                    Empresa.UF = ConvertValue.ToString("ESTADO", dsEmpresa);
                    Empresa.Telefone = FNC.removeMascara(ConvertValue.ToString("FONE", dsEmpresa));
                    Empresa.Fax = FNC.removeMascara(ConvertValue.ToString("FAX", dsEmpresa));
                    Empresa.Logradouro = ConvertValue.ToString("ENDERECO", dsEmpresa);
                    Empresa.Numero = ConvertValue.ToString("NRCASA", dsEmpresa);
                    Empresa.Complemento = ConvertValue.ToString("COMPLEMENTO", dsEmpresa);
                    Empresa.Bairro = ConvertValue.ToString("BAIRRO", dsEmpresa);
                    Empresa.CEP = FNC.removeMascara(ConvertValue.ToString("CEP", dsEmpresa));
                    Empresa.NomeContato = ConvertValue.ToString("NOME_CONTATO", dsEmpresa);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as false, and fields assigned before the
                // failure stay in Empresa.
                Global.log.Save("Houve uma falha ao carregar os dados da Empresa.\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        protected bool criaTabelaDados(FieldInfo[] camposRegistro, string nomeTabela)
        {
            try
            {
                // Replaces any earlier table, so the rows and columns of a previous record type
                // are discarded.
                this.tabelaDados = new System.Data.DataTable();

                //Cria as colunas da DataTable
                foreach (FieldInfo field in camposRegistro)
                {
                    // Columns.Add with only a name creates a string column named after the struct
                    // field; preencheTabelaDados later matches query column names against these.
                    this.tabelaDados.Columns.Add(field.Name);
                }

                this.tabelaDados.TableName = nomeTabela;

                // An empty field array yields a table with no columns and a false result rather
                // than an exception.
                return this.tabelaDados.Columns.Count > 0;
            }
            catch (Exception ex)
            {
                Global.log.Save("Ocorreu uma falha quando um registro tentou preencher uma tabela de dados!\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        protected void preencheTabelaDados(System.Data.DataSet oDataSet)
        {
            try
            {
                // Only the first table of the DataSet is read; an empty or rowless result leaves
                // tabelaDados unchanged.
                if (oDataSet.Tables.Count > 0 && oDataSet.Tables[0].Rows.Count > 0)
                {

                    for (int i = 0; i < oDataSet.Tables[0].Rows.Count; i++)
                    {
                        System.Data.DataRow tableRow = this.tabelaDados.NewRow();

                        for (int j = 0; j < oDataSet.Tables[0].Columns.Count; j++)
                        {
                            string cName = oDataSet.Tables[0].Columns[j].ColumnName;

                            // Each source column is looked up by name in tabelaDados and stored as
                            // text; a query column with no matching field throws and is caught
                            // below.
                            tableRow[cName] = ConvertValue.ToString(cName, i, oDataSet);
                        }

                        this.tabelaDados.Rows.Add(tableRow);
                    }


                }

            }
            catch (Exception ex)
            {
                // Rows added before the failure stay in the table, so a partial table can follow a
                // logged error.
                Global.log.Save("Ocorreu uma falha ao preencher a tabela de dados!\nSrc:" + ex.Source, ex);
            }
        }
        /// <summary>
        /// ORDENA A TABELA DE DADOS DE 
        /// ACORDO CO O TIPO DE REGISTRO
        /// </summary>
        /// <param name="tipo"></param>
        protected void OrdenarTabela(enmTipoRegistro tipo)
        {
            // Every type except R54 gets a computed DateTime column Data from DataEmissao, so
            // dates sort chronologically rather than as text; the table must have DataEmissao, and
            // a second call on the same table would add a column name that already exists.
            if (tipo != enmTipoRegistro.R54)
            {
                this.tabelaDados.Columns.Add("Data", typeof(DateTime), "convert(DataEmissao, 'System.DateTime')");
            }

            System.Data.DataView view = this.tabelaDados.DefaultView;

            String SortString;

            switch (tipo)
            {
                case enmTipoRegistro.R50:
                    SortString = "Data, NUMERO, CFOP, AliqICMS";
                    break;
                case enmTipoRegistro.R51:
                    SortString = "Data, NumeroNota, CFOP";
                    break;
                case enmTipoRegistro.R53:
                    SortString = "Data, NumeroNota, CFOP";
                    break;
                case enmTipoRegistro.R54:
                    // R54 sorts by item number as an integer computed from NumeroItem, so item 10
                    // follows item 9 rather than item 1.
                    this.tabelaDados.Columns.Add("Numero", typeof(int), "convert(NumeroItem, 'System.Int32')");
                    SortString = "CNPJ, Serie, NumeroNota, Numero";
                    break;
                case enmTipoRegistro.R60:
                    SortString = "Data, NumeroSerie, AliqICMS";
                    break;
                case enmTipoRegistro.R61:
                    SortString = "CodProduto, AliqICMS, Data";
                    break;
                default:
                    SortString = "Data, NUMERO";
                    break;
            }

                view.Sort = SortString;

                // ToTable materialises the sorted view as a new table that replaces tabelaDados,
                // so later steps see the sorted copy.
                this.tabelaDados = view.ToTable();
        }


        protected string getAliquota(string tipoAliquota, decimal percAliquota)
        {
            string retorno = "";
            string codAliquota = "";


            // A zero rate leaves codAliquota empty, so the default branch then returns an empty
            // string.
            if (percAliquota != 0)
            {
                // The whole and fractional parts are each written with two digits: 17.5 gives 17
                // and 0.5, then 17 and 50, joined as 1750; 7 gives 0700.
                decimal parteDecimal = percAliquota % 1;
                decimal parteInteira = Math.Truncate(percAliquota);

                string aliqDecimais = (parteDecimal * 100).ToString("00");
                string aliqInteiro = parteInteira.ToString("00");

                codAliquota = aliqInteiro + aliqDecimais;
            }

            // Letter codes and the words CANC and DESC are returned unchanged, S becomes ISS, and
            // any other value returns the four-digit rate code.
            switch (tipoAliquota)
            {
                case "I":
                    retorno = "I";
                    break;
                case "F":
                    retorno = "F";
                    break;
                case "N":
                    retorno = "N";
                    break;
                case "CANC":
                    retorno = "CANC";
                    break;
                case "DESC":
                    retorno = "DESC";
                    break;
                case "S": // preenche como sendo ISS
                    retorno = "ISS";
                    break;
                default:
                    retorno = codAliquota;
                    break;
            }


            return retorno;

        }

        protected string getTotalizador(string tipoAliquota, string codigoAliquota)
        {
            string retorno = "";
            string aliqTotalizador = "";

            // For tipo T the rate is the four characters starting at index 3, e.g. ABCDEFG gives
            // DEFG; a code shorter than 7 characters gives an empty rate.
            if (codigoAliquota != "")
            {
                if (codigoAliquota.Length > 1)
                {
                    aliqTotalizador = codigoAliquota.Length >= 7 ? codigoAliquota.Substring(3, 4) : "";
                }
            }

            // Unlike getAliquota, cancellation and discount arrive as the letters C and D here,
            // and a tipo with no case returns an empty string.
            switch (tipoAliquota)
            {
                case "I":
                    retorno = "I";
                    break;
                case "F":
                    retorno = "F";
                    break;
                case "N":
                    retorno = "N";
                    break;
                case "C":
                    retorno = "CANC";
                    break;
                case "D":
                    retorno = "DESC";
                    break;
                case "S": // preenche como sendo ISS
                    retorno = "ISS";
                    break;
                case "T":
                    retorno = aliqTotalizador;
                    break;
            }
            return retorno;



        }		
    }
}
