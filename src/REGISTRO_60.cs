using System;
using System.Collections.Generic;
using System.Data;
using Draberix.Class;

namespace Draberix.Arquivos
{
    /// <summary>
    /// The period must be set, through the constructor or the properties, before geraRegistros runs
    /// getDataSet, because the query is built from dataInicial and dataFinal.
    /// </summary>
    public class REGISTRO_60 : REGISTRO
    {
        #region Propriedades
        private DateTime dataInicial;
        private DateTime dataFinal;
        /// <summary>
        /// The flags R60M, R60A, R60D and R60I decide which subtype generators run for each
        /// date/ECF pair.
        /// </summary>
        private stcRegSintegra registros;
        #endregion
        #region Métodos
        //Atributo para guardar as linhas codificadas dos registros que serão devolvidas ao chamador
        private List<string> linhasRegistros = new List<string>();
        #endregion
        #region Construtores
        public REGISTRO_60()
        { }

        public REGISTRO_60(DateTime aDataInicial, DateTime aDataFinal, stcRegSintegra oRegistros)
        {
            this.dataInicial = aDataInicial;
            this.dataFinal = aDataFinal;
            this.registros = oRegistros;
        }
        #endregion
        #region Variáveis

        /// <summary>
        /// Selects the class geraRegistro instantiates: Mestre maps to REGISTRO_60M, Analitico to
        /// REGISTRO_60A, Diario to REGISTRO_60D and Item to REGISTRO_60I.
        /// </summary>
        private enum enmSubTipo
        {
            Mestre,
            Analitico,
            Diario,
            Item
        }

        #endregion
        #region Propriedades
        public DateTime DataInicial
        {
            get { return this.dataInicial; }
            set { dataInicial = value; }
        }

        public DateTime DataFinal
        {
            get { return this.dataFinal; }
            set { dataFinal = value; }
        }

        public stcRegSintegra Registros
        {
            get { return this.registros; }
            set { this.registros = value; }
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Returns true only if every enabled subtype generated without failure. An empty query
        /// result gives an empty list and true.
        /// </summary>
        public override bool  geraRegistros(out List<string> registro)
        {
            // Both exits replace this list with linhasRegistros. That field is never cleared, so
            // calling geraRegistros twice on one instance returns the lines of both runs.
            registro = new List<string>();
            try
            {
                bool valRetorno = true;
                //Busca os dados fiscais
                DataSet Dados = getDataSet();
                if (Dados.Tables.Count > 0 && Dados.Tables[0].Rows.Count > 0)
                {
                    //Quantidade de dados encontrados
                    int QtdeRegistrosParaGeracao = Dados.Tables[0].Rows.Count;
                    //Tipos de registros selecionados
                    int QtdeTipoRegistrosParaGeracao = SINTEGRA.getQtdeR60(this.registros);
                    // The progress maximum is the number of rows times the value getQtdeR60
                    // returns for the flags. Each geraRegistro call then advances the counter by
                    // one step.
                    SINTEGRA.setProgress(SINTEGRA.progressRegistro, QtdeRegistrosParaGeracao * QtdeTipoRegistrosParaGeracao);
                    //Faz o loop para cada linha de dado fiscal
                    for (int i = 0; i < QtdeRegistrosParaGeracao; i++)
                    {
                        DateTime dataEmissao = ConvertValue.ToDateTime("DataEmissao", i, Dados);
                        int numeroECF = ConvertValue.ToInt("NumeroECF", i, Dados);

                        // The bool &= does not short-circuit, so after one subtype fails the
                        // remaining subtypes and rows are still generated and only the final
                        // result becomes false. A disabled flag contributes true.
                        valRetorno &= this.registros.R60M ? geraRegistro(enmSubTipo.Mestre, dataEmissao, numeroECF) : true;
                        valRetorno &= this.registros.R60A ? geraRegistro(enmSubTipo.Analitico, dataEmissao, numeroECF) : true;
                        valRetorno &= this.registros.R60D ? geraRegistro(enmSubTipo.Diario, dataEmissao, numeroECF) : true;
                        valRetorno &= this.registros.R60I ? geraRegistro(enmSubTipo.Item, dataEmissao, numeroECF) : true;
                    }
                }
                //Passa o array de string já formatado
                registro = this.linhasRegistros;
                return valRetorno;
            }
            catch (Exception ex)
            {
                string msgErro = "Houve uma falha ao gerar o registro 60.";
                Global.log.Save(msgErro + "\nSrc:" + ex.Source, ex);
                // registro and linhasRegistros are the same list object. The caller therefore
                // receives the lines produced before the exception, followed by the message added
                // on the next line.
                registro = this.linhasRegistros;
                this.linhasRegistros.Add(msgErro);
                return false;
            }
        }

        //Busca os dados fiscais
        private DataSet getDataSet()
        {
            // Returns one row per emission date and ECF number among coupons linked to a Redução
            // Z. BETWEEN includes both bounds, and the ORDER BY fixes the date-then-ECF order in
            // which the subtypes are produced.
            string sql = " SELECT C.DTEMISSAO AS DataEmissao, E.NUMECF AS NumeroECF "
                       + " FROM ECFREDUCAOZ R "
                       + " INNER JOIN ECFCUPOM C ON (R.IDECFCUPOM=C.IDECFCUPOM) "
                       + " INNER JOIN CDECFS E ON (C.IDECF=E.IDECF) "
                       + " WHERE C.DTEMISSAO "
                       + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, dataInicial)) + " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, dataFinal))
                       + " GROUP BY C.DTEMISSAO, E.NUMECF "
                       + " ORDER BY C.DTEMISSAO, E.NUMECF ";

            return Global.db.AsDataset(sql);
        }

        /// <summary>
        /// Builds the generator for one subtype, restricted to a single date and ECF, and appends
        /// whatever lines it returns to linhasRegistros. Any exception returns false.
        /// </summary>
        private bool geraRegistro(enmSubTipo subTipo, DateTime dataEmissao, int numeroECF)
        {
            try
            {
                bool valRetorno = false;
                List<string> linhasRegistro = new List<string>();
                REGISTRO registroEcf = new REGISTRO_60M(dataEmissao, dataEmissao, numeroECF);
                switch (subTipo)
                {
                    case enmSubTipo.Mestre:
                        registroEcf = new REGISTRO_60M(dataEmissao, dataEmissao, numeroECF);
                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                        break;
                    case enmSubTipo.Analitico:
                        registroEcf = new REGISTRO_60A(dataEmissao, dataEmissao, numeroECF);
                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                        break;
                    case enmSubTipo.Diario:
                        registroEcf = new REGISTRO_60D(dataEmissao, dataEmissao, numeroECF);
                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                        break;
                    case enmSubTipo.Item:
                        registroEcf = new REGISTRO_60I(dataEmissao, dataEmissao, numeroECF);
                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                        break;
                }
                // The child's result is passed back unchanged. Lines the child returns are
                // appended even when that result is false, including error text it put in place of
                // a line.
                valRetorno = registroEcf.geraRegistros(out linhasRegistro);
                if (linhasRegistro.Count > 0)
                {
                    this.linhasRegistros.AddRange(linhasRegistro);
                    // These SINTEGRA flags are only ever set to true here and never reset. They
                    // are set only when the 60D or 60I generator actually produced lines; other
                    // subtypes leave them as they were.
                    SINTEGRA.adicionaProdutosECFResumo = subTipo == enmSubTipo.Diario ? true : SINTEGRA.adicionaProdutosECFResumo;
                    SINTEGRA.adicionaProdutosECFItem = subTipo == enmSubTipo.Item ? true : SINTEGRA.adicionaProdutosECFItem;
                }
                return valRetorno;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
