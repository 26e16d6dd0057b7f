/*
 * Provides the common base for EFD record generators: each subclass implements geraRegistro to
 * produce its lines, and can use criaTabelaDados to shape tabelaDados after a record structure's
 * fields and carregaDadosEmpresa to read the company row of a store. Database access and error
 * logging go through the static Global members, and failures are logged and reported as a false
 * return instead of being thrown.
 */
using Draberix.Class;
using Draberix.Database;
using Draberix.Solus.Param;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Draberix.Arquivos
{
    public abstract class Registro_EFD
    {

        public StructsEFD.stcEmpresa Empresa;

        //dados gerais 
        public DataTable tabelaDados;

        /// <summary>
        /// Returns success as a bool and hands the generated record lines back through the out
        /// list; each concrete record decides how they are built.
        /// </summary>
        public abstract bool geraRegistro(out List<string> registro);

        //todos os produtos
        public List<StructsEFD.stcProdutos> listaProdutos = new List<StructsEFD.stcProdutos>();
        /// <summary>
        /// cria estrutura da tabela de dados de acordo com os campos da estrutura do registro escolhido
        /// </summary>
        /// <param name="camposRegistro">array de campos</param>
        /// <param name="nomeTabela">nome da tabela</param>
        /// <returns></returns>
        protected bool criaTabelaDados( FieldInfo[] camposRegistro, string nomeTabela )
        {

            try
            {
                // A new table replaces the previous one on every call, so columns from an earlier
                // record never carry over.
                tabelaDados = new DataTable();

                foreach ( FieldInfo f in camposRegistro )
                {
                    // Adding by name alone creates a string column, so a field named REG becomes a
                    // text column "REG" whatever the field's own type.
                    tabelaDados.Columns.Add(f.Name);
                }

                tabelaDados.TableName = nomeTabela;

                // An empty field array yields zero columns and therefore false.
                return tabelaDados.Columns.Count > 0 ? true : false;
            }
            catch ( Exception ex )
            {
                Global.log.Save(" Houve uma falha ao criar a tabela de dados " + nomeTabela + "!\n" + ex.Source, ex);
                return false;
            }

        }


        /// <summary>
        /// carrega os dados da empresa
        /// </summary>
        /// <param name="Empresa">estrutura de saida</param>
        /// <param name="codLoja">cod loja a ser filtrada</param>
        /// <returns></returns>
        public bool carregaDadosEmpresa(out StructsEFD.stcEmpresa Empresa, int codLoja )
        {
            // Assigned before the try so the out value is always set, even when the query throws;
            // this parameter hides the Empresa field, so the field itself is not filled here.
            Empresa = new StructsEFD.stcEmpresa();

            try
            {
                string sql = " SELECT * FROM EMPRESA WHERE CODLOJA=" + codLoja.ToString();
                DataSet dsEmpresa = Global.db.AsDataset(sql);

                if ( dsEmpresa.Tables.Count > 0 && dsEmpresa.Tables[ 0 ].Rows.Count > 0 )
                {
                    Empresa.CNPJ = FNC.removeMascara(ConvertValue.ToString("CNPJ", dsEmpresa));
                    Empresa.IE = FNC.removeMascara(ConvertValue.ToString("IE", dsEmpresa));

                    Empresa.RazaoSocial = ConvertValue.ToString("RAZAOSOCIAL", dsEmpresa);
                    Empresa.Fantasia = ConvertValue.ToString("FANTASIA", dsEmpresa);
                    
                    Empresa.Municipio = ConvertValue.ToString("CIDADE", dsEmpresa);
                    Empresa.UF = ConvertValue.ToString("ESTADO", dsEmpresa);

                    // removeMascara strips dots, slashes, hyphens, spaces and parentheses, so a
                    // phone "(11) 4000-1234" becomes "1140001234".
                    Empresa.Telefone = FNC.removeMascara(ConvertValue.ToString("FONE", dsEmpresa));
                    Empresa.Fax = FNC.removeMascara(ConvertValue.ToString("FAX", dsEmpresa));

                    Empresa.Logradouro = ConvertValue.ToString("ENDERECO", dsEmpresa);
                    Empresa.Numero = ConvertValue.ToString("NRCASA", dsEmpresa);
                    Empresa.Complemento = ConvertValue.ToString("COMPLEMENTO", dsEmpresa);
                    Empresa.Bairro = ConvertValue.ToString("BAIRRO", dsEmpresa);
                    Empresa.CEP = FNC.removeMascara(ConvertValue.ToString("CEP", dsEmpresa));                    
                    
                    Empresa.NomeContato = ConvertValue.ToString("NOME_CONTATO", dsEmpresa);
                    
                    Empresa.IM = ConvertValue.ToString("IM", dsEmpresa);

                    return true;
                }

                // With no table or no row for the store, Empresa keeps its default values and the
                // caller gets false.
                return false;
            }
            catch ( Exception ex )
            {
                Global.log.Save("Houve uma falha ao preencher os dados da Empresa!\nSrc: " + ex.Source, ex);
                return false;
            }
        }


    }
}
