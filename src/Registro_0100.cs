/*
 * Builds the single 0100 line from the CDCONTABILISTAS row whose id was passed to the constructor.
 * geraRegistro calls preencheDados to load that row and map it into stcRegistro, then
 * codificaLinha to encode it through the R0100.bin template, and returns the encoding result. A
 * database or mapping failure is logged and rethrown, so it ends up in geraRegistro's catch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draberix.Log_Events;
using System.Data;
using TextLayout;
using System.IO;
using Draberix.Database;
using Draberix.Functions;
using Draberix.Class;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos
{
    public class Registro_0100 : Registro_EFD
    {
        private StructsEFD.stcR0100 stcRegistro;
        /// <summary>
        /// Key matched against IDCONTABILISTAS in the query of preencheDados; it is set once in the
        /// constructor.
        /// </summary>
        private int codContabilista;

        public Registro_0100(int oCodContabilista)
        {
            codContabilista = oCodContabilista;
        }
        /// <summary>
        /// Adds exactly one line: the encoded line, an empty string when the template is missing,
        /// or a failure text.
        /// </summary>
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool funcaoOk = false;
                string linha = "";

                preencheDados();
                funcaoOk = this.codificaLinha(out linha);
                registro.Add(linha);
                return funcaoOk;
            }
            catch (Exception ex)
            {
                Global.log.Save("Houve um erro ao tentar gerar o Registro 0100.\nSrc: " + ex.Source, ex);
                registro.Add("FALHA A GERAR O REGISTRO 0100!");
                return false;
            }
        }
        /// Codifica a linha gerada com os dados
        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool funcaoOk = false;
                Template tplBloco0 = new Template();
                tplBloco0.NomeArquivo = "EFD\\BLOCO_0\\R0100.bin";
                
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
                Global.log.Save("Houve uma falha ao tentar codificar a linha do registro 0100!\n" + e.Source, e);
                linha = "Erro ao codificar a linha do registro 0100!";
                return false;
            }
        }
        /// Preenche os dados do registro
        private void preencheDados()
        {
            try
            {
                // The int key is concatenated into the WHERE clause through ToString.
                DataSet ds = Global.db.AsDataset(" SELECT * FROM CDCONTABILISTAS " + 
                             " WHERE IDCONTABILISTAS = " + codContabilista.ToString());
                

                // With no matching row, nothing is assigned and no error is raised; the encoding
                // step still runs on stcRegistro as it stands.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                   stcRegistro = new StructsEFD.stcR0100();

                    stcRegistro.BAIRRO = ConvertValue.ToString("BAIRRO", ds);
                    stcRegistro.CEP = ConvertValue.ToString("CEP", ds);
                    // CNPJ, CPF and CRC are stripped with FNC.removeMascara, the municipality name
                    // is converted by FNC.getCodMunicipioIBGE, and the other text columns are
                    // copied as read.
                    stcRegistro.CNPJ = FNC.removeMascara(ConvertValue.ToString("CNPJ", ds));
                    stcRegistro.COD_MUN = FNC.getCodMunicipioIBGE(ConvertValue.ToString("MUNICIPIO", ds));
                    stcRegistro.COMPL = ConvertValue.ToString("COMPLEMENTO", ds);
                    stcRegistro.CPF = FNC.removeMascara(ConvertValue.ToString("CPF", ds));
                    stcRegistro.CRC = FNC.removeMascara(ConvertValue.ToString("CRC",ds));
                    stcRegistro.EMAIL = ConvertValue.ToString("EMAIL", ds);
                    stcRegistro.END = ConvertValue.ToString("ENDERECO", ds);
                    stcRegistro.FAX = ConvertValue.ToString("FAX", ds);
                    stcRegistro.FONE = ConvertValue.ToString("FONE", ds);
                    stcRegistro.NOME = ConvertValue.ToString("DESCRICAO", ds);
                    stcRegistro.NUM = ConvertValue.ToString("NUM", ds);
                    stcRegistro.REG = "0100";
                }
            }
            catch (Exception ex)
            {
                Global.log.Save("Houve uma falha ao preencher os dados do registro EFD 0100!\nSrc: " + ex.Source, ex);
                // Rethrowing makes the failure reach geraRegistro, which logs it a second time,
                // adds its own failure text and returns false.
                throw;
            }
        }
    }
}
