/*
 * Prepares the R0205 data table from the public fields of stcR0205 and then runs minerarDados.
 * minerarDados reads code and description pairs from VDAPDVITEM and NFFATITEM with no date filter.
 * Errors in each step are logged here and not passed on, and the query helper returns an empty
 * DataSet when its query fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draberix.Sql_Assistant;
using System.Data;
using Draberix.Log_Events;
using System.Reflection;
using Draberix.Database;
using TextLayout;
using Draberix.Class;

namespace Draberix.Arquivos
{
    public class Registro_0205 : Registro_EFD
    {
        public StructsEFD.stcR0205 stcRegistro;

        public Registro_0205()
        {
        }
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                // The public instance fields of stcR0205 are passed with the name R0205 to
                // criaTabelaDados; mining runs only when that call returns true.
                FieldInfo[] fields = typeof(StructsEFD.stcR0205).GetFields(BindingFlags.Public | BindingFlags.Instance);

                if (criaTabelaDados(fields, "R0205"))
                {
                    minerarDados();

                }
                return false;
            }catch(Exception ex)
            {
                registro.Add("Houve uma falha ao tentar gerar o registro 0205!");
                Global.log.Save("Houve uma falha ao tentar gerar o registro 0205!\nSrc: " + ex.Source, ex);
                return false;
            }
        }

        /// Irá minerar os dados.
        private void minerarDados()
        {
            try
            {
               // Tables.Count is checked below before any row is read, so an empty DataSet from a
               // failed query is skipped.
               DataSet dsEcf =  getDataSet(enmTipoVenda.ECF);
               

               if (dsEcf.Tables.Count > 0 && dsEcf.Tables[0].Rows.Count > 0)
               {
                   string CODITEMATUAL = "";
                   for (int i = 0; i < dsEcf.Tables[0].Rows.Count; i++)
                   {
                       string codItem = ConvertValue.ToString("COD", i, dsEcf);
                       if (codItem == CODITEMATUAL)
                       {
                           CODITEMATUAL = codItem;
                           
                       }
                      
                   }
               }

                DataSet dsNFiscal = getDataSet(enmTipoVenda.NOTAFISCAL);

            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao minerar os dados do registro R0205\nSrc:" + e.Source, e);
            }
        }

        /// Recupera os Datasets
        private DataSet getDataSet(enmTipoVenda oTipoVenda)
        {
            DataSet ds = new DataSet();
            try
            {
                // ECF reads VDAPDVITEM and NOTAFISCAL reads NFFATITEM over all dates, aliasing
                // CODBARRA as COD. Grouping by description and code returns each pair once.
                if (oTipoVenda == enmTipoVenda.ECF)
                {
                    ds = Global.db.AsDataset(" SELECT DISTINCT((CODBARRA)) AS COD, DESCRICAO " + 
                                              " FROM VDAPDVITEM " + 
                                              " GROUP BY DESCRICAO, CODBARRA ");
                }

                else if (oTipoVenda == enmTipoVenda.NOTAFISCAL)
                {
                    ds = Global.db.AsDataset(" SELECT DISTINCT((CODBARRA)) AS COD, DESCRICAO " + 
                                              " FROM NFFATITEM " +
                                              " GROUP BY DESCRICAO, CODBARRA ");
                }

                return ds;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar recuperar o DataSet do registro 0205!\nSrc:" + e.Source, e);
                // The failure is logged and an empty DataSet with no tables is returned instead of
                // throwing.
                return new DataSet();

            }
        }
    }
}
