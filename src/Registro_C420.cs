/* NOTA: Devido a similaridade em todos os registros de gerarquivo EFD está
 * sendo comentado somente este arquivo. Demais arquivos o comentário é
 * suficiente id próprio objetivo.
 */

using System;
using System.IO;
using System.Data;
using System.Collections.Generic;

using TextLayout;
using Draberix.Class;
using Draberix.Database;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Reads the partial totals of one Z-reduction and turns them into C420 lines. geraRegistro
    /// first calls preencheDados, which queries the database and fills stcRegistro. It then calls
    /// codificaLinha, which formats each collected entry through the RC420 layout template. Each
    /// step logs its own failures. preencheDados does not rethrow, so formatting still runs on
    /// whatever entries were gathered.
    /// </summary>
    public class Registro_C420 : Registro_EFD
    {
        int IDECFREDUCAOZ;
        DateTime dtInicial;
        DateTime dtFinal;
        /// <summary>
        /// Filled by preencheDados and read by codificaLinha, with one entry per totalizer row
        /// returned by the query.
        /// </summary>
        List<StructsEFD.stcRC420> stcRegistro = new List<StructsEFD.stcRC420>();
        bool dadosOk = true;

        public Registro_C420(int IDECFREDUCAOZ, DateTime dtInicial, DateTime dtFinal)
        {
            this.IDECFREDUCAOZ = IDECFREDUCAOZ;
            this.dtInicial = dtInicial;
            this.dtFinal = dtFinal;
        }

        /// <summary>
        /// On success, every formatted line is added to registro as one single string element.
        /// </summary>
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool retorno = false;
                string linha = "";
                preencheDados();
                retorno = codificaLinha(out linha);
                registro.Add(linha);
                return retorno && dadosOk;
            }
            catch (Exception e)
            {
                // When an exception reaches here, registro holds only this message and false is
                // returned.
                registro.Add("ERRO AO GERAR O REGISTRO C420");
                Global.log.Save("Ocorreu um falha com o Registro C420.\nSrc: " + e.Source, e);
                return false;
            }
        }

        /// <summary>
        /// Joins all entries into one string, each as "|" + template output + "|\r\n", so two
        /// entries give two CRLF-terminated lines. If the template file does not exist, linha stays
        /// empty and false is returned.
        /// </summary>
        bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool retorno = false;
                //Base das informações que são gravadas no registro
                Template tmpl = new TextLayout.Template();
                // This is a relative path, so it is resolved against the current working
                // directory.
                tmpl.NomeArquivo = @"EFD\BLOCO_C\RC420.bin";
                if (File.Exists(tmpl.NomeArquivo))
                {
                    tmpl.Open();

                    foreach (StructsEFD.stcRC420 item in stcRegistro)
                    {
                        linha += "|" + tmpl.getLinha(item) + "|\r\n";
                    }
                    
                    retorno = true;
                }

                return retorno;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro C420!\nSrc:" + e.Source, e);
                // On failure, linha holds this error text in place of any partial output.
                linha = "Erro ao codificar a linha do registro C420!";
                return false;
            }
        }

        /// <summary>
        /// Keeps only totalizers whose Z-reduction is linked to a coupon of type 'RZ' and matches
        /// IDECFREDUCAOZ. BETWEEN also limits the coupon movement date to the range from dtInicial
        /// to dtFinal, both ends included.
        /// </summary>
        void preencheDados()
        {
            try
            {
                // Turns each date into database-specific literal text before it is placed in the
                // query string.
                string dInicial = Global.db.getDbDateValue(enmTypeDateField.DbDateTime, dtInicial);
                string dFinal = Global.db.getDbDateValue(enmTypeDateField.DbDateTime, dtFinal);

                string query = string.Format(
                    " SELECT T.CODIGO, T.VALOR, T.NUMERO, T.DESCRICAO " +
                    " FROM ECFTOTALIZADOR T " +
                    " INNER JOIN ECFREDUCAOZ RZ ON RZ.IDECFREDUCAOZ=T.IDECFREDUCAOZ " +
                    " INNER JOIN ECFCUPOM C ON C.IDECFCUPOM=RZ.IDECFCUPOM " +
                    " WHERE C.TIPO='RZ' " +
                    "  AND RZ.IDECFREDUCAOZ = {0} " +
                    "AND C.DTMOVTO BETWEEN '{1}' AND '{2}' ", 
                    IDECFREDUCAOZ,
                    dInicial,
                    dFinal);

                DataSet ds = Global.db.AsDataset(query);
                if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        StructsEFD.stcRC420 totalizador = new StructsEFD.stcRC420();
                        
                        totalizador.REG = "C420";
                        totalizador.COD_TOT_PAR = ConvertValue.ToString("CODIGO", i, ds);
                        totalizador.DESCR_NR_TOT= ConvertValue.ToString("DESCRICAO", i, ds);
                        totalizador.NR_TOT=ConvertValue.ToInt("NUMERO", i, ds);
                        // Two decimals without the thousands separator, so 1234.5 becomes
                        // "1234,50" under a Brazilian culture.
                        totalizador.VLR_ACUM_TOT = ConvertValue.ToDecimal("VALOR", i, ds).ToString("#,##0.00").Replace(".", "");
                        stcRegistro.Add(totalizador);
                    }   
                }
            }
            catch (Exception e)
            {
                // Rows added before the failure stay in stcRegistro, and geraRegistro returns false.
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C420!\nSrc: " + e.Source, e);
                dadosOk = false;
            }
        }
    }
}
