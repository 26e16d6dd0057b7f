/*
 * Builds type 54 records, one text line per invoice item, for the entry and exit invoices of a
 * date range. geraRegistros has the base class build tabelaDados from the public fields of stcR54,
 * then minerarDados queries both kinds of invoice, copies each item row into that table with a
 * per-note item number, adds rows for each note's freight, insurance and accessory-expense totals,
 * and orders the table. Each table row is then loaded into _stcR54 and rendered through the
 * R54.bin template into one line. The numbering state in ultimaNota, ultimoEmitente, contador and
 * mudouNota is shared by PreencherTabela and its helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using Draberix.Sql_Assistant;
using Draberix.Database;
using Draberix.Class;
using TextLayout;
using System.Reflection;

namespace Draberix.Arquivos
{
    public class REGISTRO_54 : REGISTRO
    {
        /// <summary>
        /// The three note-level amounts that PreencherTabela turns into extra rows for each note,
        /// after its first item.
        /// </summary>
        enum enmTipoTotalizacao
        {
            FRETE,
            DESPESAS_ACESSORIAS,
            SEGURO
        }

        /// <summary>
        /// One record being encoded. Its public instance fields are passed by reflection to
        /// criaTabelaDados. Their names match the column names written by PreencherTabela and
        /// TotalizarNota.
        /// </summary>
        struct stcR54
        {
            public string Tipo;
            public string CNPJ;
            public int Modelo;
            public string Serie;
            public int NumeroNota;
            public int CFOP;
            public string CST;
            public int NumeroItem;
            public string CodProduto;
            public decimal Quantidade;
            public decimal Valor;
            public decimal Desconto;
            public decimal BaseICMS;
            public decimal BaseICMSST;
            public decimal ValorIPI;
            public decimal AliqICMS;
        }

        /// <summary>
        /// Inclusive bounds of the BETWEEN filter in both queries of getDataSet. The parameterless
        /// constructor leaves them at their default until DataDe and DataAte are set.
        /// </summary>
        private DateTime _dataDe;
        private DateTime _dataAte;
        /// <summary>
        /// Overwritten with a fresh struct for every table row by preencheDados, then read by
        /// codificaLinha.
        /// </summary>
        private stcR54 _stcR54 = new stcR54();
        /// <summary>
        /// The note number and the CNPJ|Modelo|Serie key of the current note. A row belongs to the
        /// same note only when both of them match.
        /// </summary>
        private int ultimaNota = 0;
        private string ultimoEmitente = "";
        /// <summary>
        /// Running item number within the current note. It restarts at 1 whenever mudouNota is
        /// true.
        /// </summary>
        private int contador = 0;
        private bool mudouNota = false;

        public REGISTRO_54()
        {
        }

        public REGISTRO_54(DateTime aDataDe, DateTime aDataAte)
        {
            _dataDe = aDataDe;
            _dataAte = aDataAte;
        }

        public DateTime DataDe
        {
            get { return _dataDe; }
            set { _dataDe = value; }
        }

        public DateTime DataAte
        {
            get { return _dataAte; }
            set { _dataAte = value; }
        }

        /// <summary>
        /// Returns false with an error message in linha when the template file is missing or
        /// encoding throws. geraRegistros still appends that message as a record line.
        /// </summary>
        bool codificaLinha(out string linha)
        {
            try
            {
                bool resultado = false;
                Template templateR54 = new Template();
                // The layout comes from R54.bin under SINTEGRA.PathBIN, and the file is checked
                // for before Open is called.
                templateR54.NomeArquivo = SINTEGRA.PathBIN + "R54.bin";
                if (File.Exists(templateR54.NomeArquivo))
                {
                    templateR54.Open();
                    linha = templateR54.getLinha(_stcR54);
                    resultado = true;
                }
                else
                {
                    linha = "Arquivo " + templateR54.NomeArquivo + " não encontrado!";
                }
                return resultado;
            }
            catch (Exception E)
            {
                linha = "Houve uma falha ao codificar o registro 54!";
                Global.log.Save(linha + "\nSrc:" + E.Source, E);
                return false;
            }
        }

        /// <summary>
        /// Converts one row of tabelaDados, whose values are stored as strings, into typed fields.
        /// Any conversion failure is logged and makes the method return false.
        /// </summary>
        bool preencheDados(DataRow linha)
        {
            try
            {
                // A new struct is made for each row so that no value carries over from the
                // previous record.
                _stcR54 = new stcR54();
                _stcR54.Tipo = "54";
                // The mask is removed from the CNPJ, leaving the plain value for the fixed-layout
                // line.
                _stcR54.CNPJ = FNC.removeMascara(ConvertValue.ToString(linha["CNPJ"]));
                _stcR54.Modelo = ConvertValue.ToInt(linha["Modelo"]);
                _stcR54.Serie = ConvertValue.ToString(linha["Serie"]);
                _stcR54.NumeroNota = ConvertValue.ToInt(linha["NumeroNota"]);
                _stcR54.CFOP = ConvertValue.ToInt(linha["CFOP"]);
                _stcR54.CST = ConvertValue.ToString(linha["CST"]);
                _stcR54.NumeroItem = ConvertValue.ToInt(linha["Numero"]);
                _stcR54.CodProduto = ConvertValue.ToString(linha["CodProduto"]);
                _stcR54.Quantidade = ConvertValue.ToDecimal(linha["Quantidade"]);
                _stcR54.Valor = ConvertValue.ToDecimal(linha["Valor"]);
                _stcR54.Desconto = ConvertValue.ToDecimal(linha["Desconto"]);
                _stcR54.BaseICMS = ConvertValue.ToDecimal(linha["BaseICMS"]);
                _stcR54.BaseICMSST = ConvertValue.ToDecimal(linha["BaseICMSST"]);
                _stcR54.ValorIPI = ConvertValue.ToDecimal(linha["ValorIPI"]);
                _stcR54.AliqICMS = ConvertValue.ToDecimal(linha["AliqICMS"]);
                return true;
            }
            catch (Exception E)
            {
                Global.log.Save("Houve uma falha ao minerar os dados do registro 50!\nSrc:" + E.Source, E);
                return false;
            }
        }

        /// <summary>
        /// Always returns a non-null list. The method returns true only when the table was created
        /// and every row both filled and encoded. A failed row still adds an error line, so the
        /// list keeps one line per table row.
        /// </summary>
        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool resultado = false;
                // The public instance fields of stcR54 give the columns of the working table named
                // "R54".
                FieldInfo[] campos = typeof(stcR54).GetFields(BindingFlags.Instance | BindingFlags.Public);
                if (criaTabelaDados(campos, "R54"))
                {
                    resultado = true;
                    //Minera os dados de entrada e saída
                    minerarDados();

                    int cont = tabelaDados.Rows.Count;
                    // The progress bar is sized to the final row count, which includes the total
                    // rows added during filling.
                    SINTEGRA.setProgress(SINTEGRA.progressRegistro, cont);
                    for (int x = 0; x < cont; x++)
                    {
                        DataRow aLinha = tabelaDados.Rows[x];
                        if (preencheDados(aLinha))
                        {
                            string novaLinha = "";
                            // The &= keeps the result false once any single line has failed, while
                            // the loop goes on to the remaining rows.
                            resultado &= codificaLinha(out novaLinha);
                            registro.Add(novaLinha);
                        }
                        else
                        {
                            registro.Add("Ocorreu uma falha ao gerar o registro 54!");
                            resultado = false;
                        }
                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                    }
                }
                return resultado;
            }
            catch (Exception E)
            {
                string erro = "Houve uma falha ao gerar o registro 54.";
                Global.log.Save(erro + "\nSrc:" + E.Source, E);
                registro.Add(erro);
                return false;
            }
        }

        /// <summary>
        /// Entry invoices are added first and exit invoices second. The merged table is then
        /// ordered as R54, so the final row order depends on OrdenarTabela and not on the insert
        /// order.
        /// </summary>
        void minerarDados()
        {
            DataSet dsEntrada = getDataSet(enmTipoNota.ENTRADA);
            DataSet dsSaida = getDataSet(enmTipoNota.SAIDA);

            PreencherTabela(dsEntrada, enmTipoNota.ENTRADA);
            PreencherTabela(dsSaida, enmTipoNota.SAIDA);

            OrdenarTabela(enmTipoRegistro.R54);
        }

        /// <summary>
        /// Builds and runs the item query for one kind of invoice. Items are grouped by note,
        /// product, CFOP, unit price, ICMS rate and CST, so the same product sold at two prices in
        /// one note gives two rows. Valor is the sum of quantity times price.
        /// </summary>
        DataSet getDataSet(enmTipoNota oTipoNota)
        {
            string SQL = "";
            if (oTipoNota == enmTipoNota.ENTRADA)
            {
                // Entry notes are filtered on DTENTRADA and keyed by the supplier CNPJ. The ORDER
                // BY keeps all rows of a note next to each other, and PreencherTabela depends on
                // that for numbering.
                SQL = " SELECT MAX(ENT.CNPJFORN) AS CNPJ, ENT.NFMODELO AS Modelo, ENT.SERIE as Serie, " +
                    " ENT.CODNOTA as NumeroNota, IT.CFOP as CFOP , IT.SITTRIB as CST,  " +
                    " IT.CODBARRA as CodProduto, SUM(IT.QTDE) as Quantidade, SUM(IT.QTDE * IT.PRECOVENDA) as Valor, SUM(IT.VLRDESC) as Desconto, " +
                    " IT.ALIQICMS as AliqICMS, SUM(IT.VLRTOTIPI) as ValorIPI, SUM(IT.BASEICMS) as BaseICMS, SUM(IT.BASESUBS) as BaseICMSST " +
                    " FROM NFENTRADA ENT " +
                    " INNER JOIN NFENTRADAITEM IT ON ENT.IDENF = IT.IDENF " +
                    " WHERE ENT.DTENTRADA " +
                    " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.dbDateTime, _dataDe)) +
                    " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.dbDateTime, _dataAte)) +
                    " GROUP BY ENT.CNPJFORN, ENT.CODNOTA, ENT.NFMODELO, ENT.SERIE, " +
                    " IT.CODBARRA, IT.CFOP, IT.PRECOVENDA, IT.ALIQICMS, IT.SITTRIB " +
                    " ORDER BY ENT.CNPJFORN, ENT.SERIE, ENT.CODNOTA ";
            }
            else
            {
                // Exit notes are filtered on DTEMISSAO and keyed by the customer CNPJ. Rows with
                // PED set to 'S' are left out.
                SQL = " SELECT MAX (FAT.CLI_CNPJ) as CNPJ, FAT.NFMODELO as Modelo, FAT.SERIE as Serie,  " +
                    " FAT.CODNOTA as NumeroNota, IT.CODCFOP as CFOP, IT.SITTRIB as CST, " +
                    " IT.CODBARRA as CodProduto, SUM(IT.QTDE) AS Quantidade, " +
                    " SUM(IT.QTDE * IT.PRECOVEND) as Valor, SUM(IT.VLRDESCUNIT) as Desconto , " +
                    " IT.ALIQICMS as AliqICMS, SUM(IT.VLRIPI) as ValorIPI, " +
                    " SUM(IT.BASEICMS) as BaseICMS, SUM(IT.BASESUBST) as BaseICMSST " +
                    " FROM NFFATITEM IT " +
                    " INNER JOIN NFFAT FAT " +
                    " ON IT.IDNFFAT = FAT.IDNFFAT " +
                    " WHERE FAT.DTEMISSAO " +
                    " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.dbDateTime, _dataDe)) +
                    " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.dbDateTime, _dataAte)) +
                    " AND FAT.PED<>'S' " +
                    " GROUP BY FAT.CLI_CNPJ, FAT.CODNOTA, FAT.NFMODELO, FAT.SERIE, " +
                    " IT.CODBARRA, IT.CODCFOP, " +
                    " IT.PRECOVEND, IT.ALIQICMS, IT.SITTRIB " +
                    " ORDER BY FAT.CLI_CNPJ, FAT.SERIE, FAT.CODNOTA ";
            }
            return Global.db.AsDataset(SQL);
        }

        /// <summary>
        /// Copies every query row into tabelaDados as strings and numbers the items of each note.
        /// The first item of each new note also triggers the three total rows. Failures are logged
        /// and not rethrown, so a pass can stop part-way and leave the rows added so far.
        /// </summary>
        void PreencherTabela(DataSet oDataSet, enmTipoNota oTipoNota)
        {
            try
            {
                // ultimaNota is reset for each pass, but ultimoEmitente is not. So the first row
                // of the exit pass starts a new note unless its number is 0.
                ultimaNota = 0;
                contador = 0;
                if (oDataSet.Tables.Count > 0 && oDataSet.Tables[0].Rows.Count > 0)
                {
                    //preenche a tabela de conversão
                    for (int i = 0; i < oDataSet.Tables[0].Rows.Count; i++)
                    {
                        DataRow aLinha = tabelaDados.NewRow();
                        for (int x = 0; x < oDataSet.Tables[0].Columns.Count; x++)
                        {
                            string nomeColuna = oDataSet.Tables[0].Columns[x].ColumnName;
                            aLinha[nomeColuna] = ConvertValue.ToString(nomeColuna, i, oDataSet);
                        }
                        // A note changes when its number or its CNPJ|Modelo|Serie key differs from
                        // the previous row. For example, note 10 with three items followed by note
                        // 11 with one item gives NumeroItem 1, 2, 3, 1.
                        mudouNota = ConvertValue.ToInt(aLinha["NumeroNota"]) == ultimaNota && aLinha["CNPJ"] + "|" + aLinha["Modelo"] + "|" + aLinha["Serie"] == ultimoEmitente ? false : true;
                        contador = mudouNota ? 1 : contador + 1;
                        aLinha["NumeroItem"] = contador;
                        tabelaDados.Rows.Add(aLinha);
                        // The last-note state is updated before TotalizarNota runs, because
                        // TotalizarNota checks ultimaNota > 0.
                        if (mudouNota)
                        {
                            ultimaNota = ConvertValue.ToInt(aLinha["NumeroNota"]);
                            ultimoEmitente = aLinha["CNPJ"] + "|" + aLinha["Modelo"] + "|" + aLinha["Serie"];

                            TotalizarNota(aLinha, oDataSet, enmTipoTotalizacao.FRETE, oTipoNota, i);
                            TotalizarNota(aLinha, oDataSet, enmTipoTotalizacao.SEGURO, oTipoNota, i);
                            TotalizarNota(aLinha, oDataSet, enmTipoTotalizacao.DESPESAS_ACESSORIAS, oTipoNota, i);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                Global.log.Save("Ocorreu uma falha ao preencher a tabela de dados!\nSrc:" + E.Source, E);
            }
        }

        /// <summary>
        /// Reads one amount (freight, insurance or other expenses) from the note header with a
        /// parameterized query. It returns 0 when no row matches or when the query throws.
        /// </summary>
        decimal pesquisaValorTotalizar(enmTipoTotalizacao oTipoTotalizacao, enmTipoNota oTipoNota, int nrNota, DataRow aLinha)
        {
            try
            {
                string Coluna = "";
                string Tabela = "";
                // For entry notes the columns are VLRFRETE, VLRDESPACES and VLRSEGURO on
                // NFENTRADA. For exit notes they are TOTVLRFRETE, TOTVLROUTRASDESP and
                // TOTVLRSEGURO on NFFAT.
                if (oTipoNota == enmTipoNota.ENTRADA)
                {
                    Tabela = "NFENTRADA";
                    switch (oTipoTotalizacao)
                    {
                        case enmTipoTotalizacao.FRETE:
                            Coluna = "VLRFRETE";
                            break;
                        case enmTipoTotalizacao.DESPESAS_ACESSORIAS:
                            Coluna = "VLRDESPACES";
                            break;
                        case enmTipoTotalizacao.SEGURO:
                            Coluna = "VLRSEGURO";
                            break;
                        default:
                            Coluna = "VLRFRETE";
                            break;
                    }
                }
                if (oTipoNota == enmTipoNota.SAIDA)
                {
                    Tabela = "NFFAT";
                    switch (oTipoTotalizacao)
                    {
                        case enmTipoTotalizacao.FRETE:
                            Coluna = "TOTVLRFRETE";
                            break;
                        case enmTipoTotalizacao.DESPESAS_ACESSORIAS:
                            Coluna = "TOTVLROUTRASDESP";
                            break;
                        case enmTipoTotalizacao.SEGURO:
                            Coluna = "TOTVLRSEGURO";
                            break;
                        default:
                            Coluna = "TOTVLRFRETE";
                            break;
                    }
                }
                // A nota é a do emitente (fornecedor, na entrada), modelo e série da linha
                string SQL =
                   " SELECT " + Coluna +
                   " FROM " + Tabela +
                   " WHERE CODNOTA = @p0 AND NFMODELO = @p1 AND SERIE = @p2" +
                   (oTipoNota == enmTipoNota.ENTRADA ? " AND CNPJFORN = @p3" : "");
                // Four arguments are always passed. The exit query only refers to @p0 to @p2.
                DataTable valor = PWS.Solus.SolusSQL.Consulta(Global.db, SQL, nrNota, ConvertValue.ToString(aLinha["Modelo"]), ConvertValue.ToString(aLinha["Serie"]), ConvertValue.ToString(aLinha["CNPJ"]));
                // Only the first column of the first returned row is used.
                return valor.Rows.Count > 0 ? ConvertValue.ToDecimal(valor.Rows[0][0]) : 0;
            }
            catch (Exception E)
            {
                Global.log.Save("Ocorreu uma falha ao pesquisar o valor de totalizar!\nSrc:" + E.Source, E);
                return 0;
            }
        }

        /// <summary>
        /// Adds one extra row for a note when its header amount is non-zero. Notes numbered 0 are
        /// skipped. The item number holds the code for the amount type: 991 for freight, 992 for
        /// insurance and 999 for accessory expenses.
        /// </summary>
        void TotalizarNota(DataRow aLinha, DataSet dsOrigem, enmTipoTotalizacao oTipoTotalizacao, enmTipoNota oTipoNota, int idx)
        {
            try
            {
                if (ultimaNota > 0)
                {
                    int nrNota = ConvertValue.ToInt(aLinha["NumeroNota"]);
                    decimal valorTotalizar = 0;
                    string Tipo = "";
                    switch (oTipoTotalizacao)
                    {
                        case enmTipoTotalizacao.FRETE:
                            valorTotalizar = pesquisaValorTotalizar(enmTipoTotalizacao.FRETE, oTipoNota, nrNota, aLinha);
                            Tipo = "991";
                            break;
                        case enmTipoTotalizacao.DESPESAS_ACESSORIAS:
                            valorTotalizar = pesquisaValorTotalizar(enmTipoTotalizacao.DESPESAS_ACESSORIAS, oTipoNota, nrNota, aLinha);
                            Tipo = "999";
                            break;
                        case enmTipoTotalizacao.SEGURO:
                            valorTotalizar = pesquisaValorTotalizar(enmTipoTotalizacao.SEGURO, oTipoNota, nrNota, aLinha);
                            Tipo = "992";
                            break;
                    }
                    // A zero amount adds no row, so a note with no freight gets no 991 line.
                    if (valorTotalizar != 0)
                    {
                        DataRow newItem = tabelaDados.NewRow();
                        // CNPJ, Modelo, Serie, CFOP and Quantidade are copied from source row idx,
                        // which is the first item of the note.
                        newItem["CNPJ"] = ConvertValue.ToString("CNPJ", idx, dsOrigem);
                        newItem["Modelo"] = ConvertValue.ToString("Modelo", idx, dsOrigem);
                        newItem["Serie"] = ConvertValue.ToString("Serie", idx, dsOrigem);
                        newItem["NumeroNota"] = ConvertValue.ToString(nrNota);
                        newItem["CFOP"] = ConvertValue.ToString("CFOP", idx, dsOrigem);
                        newItem["NumeroItem"] = ConvertValue.ToString(Tipo);
                        newItem["CodProduto"] = ConvertValue.ToString(" ");
                        newItem["Quantidade"] = ConvertValue.ToString("Quantidade", idx, dsOrigem);
                        newItem["Valor"] = ConvertValue.ToString(0);
                        // The amount goes into Desconto. Valor, the bases, IPI and the rate are
                        // all set to 0 for these rows.
                        newItem["Desconto"] = ConvertValue.ToString(valorTotalizar);
                        newItem["BaseICMS"] = ConvertValue.ToString(0);
                        newItem["BaseICMSST"] = ConvertValue.ToString(0);
                        newItem["ValorIPI"] = ConvertValue.ToString(0);
                        newItem["AliqICMS"] = ConvertValue.ToString(0);
                        tabelaDados.Rows.Add(newItem);
                    }
                }
            }
            catch (Exception E)
            {
                Global.log.Save("Houve uma falha ao criar índice em um dos itens do registro 54!\nSrc:" + E.Source, E);
            }
        }

        /// <summary>
        /// Sets NumeroItem using the same rule as the inline numbering in PreencherTabela. It
        /// relies on mudouNota having already been computed for the row.
        /// </summary>
        void criaIndiceItens(DataRow aLinha)
        {
            try
            {
                bool criar = false;
                if (mudouNota)
                {
                    criar = true;
                }
                contador = criar ? 1 : contador + 1;
                aLinha["NumeroItem"] = contador;
            }
            catch (Exception E)
            {
                Global.log.Save("Houve uma falha ao criar índice em um dos itens do registro 54!\nSrc:" + E.Source, E);
            }
        }
    }
}
