/*
 * Produces the C405 lines of one fiscal printer. Each ECFCUPOM row of type RZ joined to its
 * ECFREDUCAOZ record, with a movement date in the period, becomes one line. That line is followed
 * by the texts of Registro_C420, Registro_C460 and Registro_C490 generated for it. preencheDados
 * fills stcRegistro and the three child lists index by index, and codificaLinha concatenates them
 * in the order line, C420, C460, C490. geraRegistro adds exactly one string on every path, and its
 * result includes every child's result through dadosOk.
 */
using Draberix.Class;
using System.IO;
using System;
using System.Collections.Generic;
using System.Data;

namespace Draberix.Arquivos
{
    public class Registro_C405 : Registro_EFD
    {
        private int IDECF;

        private DateTime dtInicial;
        private DateTime dtFinal;

        private List<StructsEFD.stcRC405> stcRegistro = new List<StructsEFD.stcRC405>();

        /// <summary>
        /// These three lists run parallel to stcRegistro: entry i holds the child text for the
        /// record at stcRegistro[i].
        /// </summary>
        private List<string> linhasDescrReducoes = new List<string>();
        private List<string> linhasCupomPorEcf = new List<string>();
        private List<string> linhasTotalizadorCupom = new List<string>();
        /// <summary>
        /// Cleared by a failed query or by any child returning false.
        /// </summary>
        private bool dadosOk = true;

        public Registro_C405(int IDECF, DateTime dtInicial, DateTime dtFinal)
        {
            this.IDECF = IDECF;

            this.dtInicial = dtInicial;
            this.dtFinal = dtFinal;
        }

        #region Escreve o Registro no Documento
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool ret = false;
                string linha = "";

                //monta os dados do registro
                this.preencheDados();

                //codifica cada linha
                ret = this.codificaLinha(out linha);

                registro.Add(linha);

                // False on a missing template, a rendering failure, a failed query or any failing
                // child.
                return ret && dadosOk;
            }
            catch (Exception ex)
            {
                registro.Add("ERRO AO GERAR O REGISTRO C405");
                Global.log.Save("Ocorreu um falha com o Registro C405.\nSrc: " + ex.Source, ex);

                return false;
            }
        }


        //Seta as linhas as seus respectivos nomes
        private bool codificaLinha(out string linha)
        {
            linha = "";

            try
            {
                bool ret = false;
                TextLayout.Template template = new TextLayout.Template();
                template.NomeArquivo = "EFD\\BLOCO_C\\RC405.bin";

                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    int i = 0;
                    foreach (StructsEFD.stcRC405 cRegistro in this.stcRegistro)
                    {
                        // Each line ends in CRLF and no trailing CRLF is removed here;
                        // Registro_C400 strips only the last one of its whole block.
                        linha += "|" + template.getLinha(cRegistro) + "|\r\n";
                        linha += this.linhasDescrReducoes[i];
                        linha += this.linhasCupomPorEcf[i];
                        linha += this.linhasTotalizadorCupom[i];
                        i ++;
                    }
                    
                    ret = true;
                }

                return ret;

            }
            catch (Exception ex)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro C405!\nSrc:" + ex.Source, ex);
                linha = "Erro ao codificar a linha do registro C405!";

                return false;
            }
        }
        

        // Preenche os dados na Struct do C405
        private void preencheDados()
        {
            try
            {
                string dtIni = Global.db.getDbDateValue(Database.enmTypeDateField.DHTYPE, this.dtInicial);
                string dtFim = Global.db.getDbDateValue(Database.enmTypeDateField.DHTYPE, this.dtFinal);

                // Filters by this printer's id and TIPO='RZ', giving one output line per matching
                // record in the order the query returns them.
                string sql = string.Format(" SELECT C.DTMOVTO, Z.CRO, C.CONTADOR, C.COO, Z.VLRGT, Z.VLRBD, C.IDECF, Z.IDECFREDUCAOZ " +
                    " FROM ECFREDUCAOZ Z " +
                    " INNER JOIN ECFCUPOM C ON Z.IDECFCUPOM=C.IDECFCUPOM " +
                    " WHERE C.TIPO='RZ' AND C.IDECF = {0} AND C.DTMOVTO BETWEEN '{1}' AND '{2}' ", this.IDECF, dtIni, dtFim);

                DataSet dsDados = Global.db.AsDataset(sql);

                if (dsDados.Tables.Count > 0 && dsDados.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsDados.Tables[0].Rows.Count; i++)
                    {
                        StructsEFD.stcRC405 cLinha = new StructsEFD.stcRC405();
                        cLinha.REG = "C405";
                        cLinha.CRO = ConvertValue.ToInt("CRO", i, dsDados);
                        // CRZ comes from the coupon's CONTADOR column, while CRO comes from the
                        // reduction table.
                        cLinha.CRZ = ConvertValue.ToInt("CONTADOR", i, dsDados);
                        // DT_DOC is reused below as both start and end date for the C460 and C490
                        // children.
                        cLinha.DT_DOC = ConvertValue.ToDateTime("DTMOVTO", i, dsDados);
                        // Same money formatting as the other registers: 1234.5 becomes 1234,50 in
                        // a comma-decimal culture after the dot is removed.
                        cLinha.GT_FIN = ConvertValue.ToDecimal("VLRGT", i, dsDados).ToString("#,##0.00").Replace(".", "");
                        cLinha.NUM_COO_FIN = ConvertValue.ToInt("COO", i, dsDados);
                        cLinha.VL_BRT = ConvertValue.ToDecimal("VLRBD", i, dsDados).ToString("#,##0.00").Replace(".", "");

                        this.stcRegistro.Add(cLinha);

                        // C420 is keyed by this record's IDECFREDUCAOZ but receives the whole
                        // period.
                        Registro_C420 cRegistroC420 = new Registro_C420(ConvertValue.ToInt("IDECFREDUCAOZ", i, dsDados), this.dtInicial, this.dtFinal);
                        // C460 and C490 are keyed by the printer and limited to this record's
                        // single day, so each line gets the data of its own day.
                        Registro_C460 cRegistroC460 = new Registro_C460(this.IDECF, cLinha.DT_DOC, cLinha.DT_DOC);
                        Registro_C490 cRegistroC490 = new Registro_C490(this.IDECF, cLinha.DT_DOC, cLinha.DT_DOC);

                        List<string> datasetC420 = new List<string>();
                        List<string> datasetC460 = new List<string>();
                        List<string> datasetC490 = new List<string>();

                        dadosOk &= cRegistroC420.geraRegistro(out datasetC420);
                        // Takes the first string each child returns. The three calls run in this
                        // order, and each result is ANDed into dadosOk.
                        this.linhasDescrReducoes.Add(datasetC420[0]);

                        dadosOk &= cRegistroC460.geraRegistro(out datasetC460);
                        this.linhasCupomPorEcf.Add(datasetC460[0]);

                        dadosOk &= cRegistroC490.geraRegistro(out datasetC490);
                        this.linhasTotalizadorCupom.Add(datasetC490[0]);
                    }
                }


            }
            catch (Exception ex)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C405!\nSrc: " + ex.Source, ex);
                // The records and child texts already collected stay in the lists.
                dadosOk = false;
            }
        }

        #endregion

    } //fim da classe Registro_C405

}
