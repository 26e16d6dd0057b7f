using System;
using Draberix.Dialog;
using Draberix.Forms;
using Draberix.Class;
using Draberix.Models;
using Draberix.Solus.Historico;
using System.Collections.Generic;
using Draberix.Solus.FindProd;
using Draberix.Controls;
using Draberix.Security;
using Draberix.Framework.Core;


namespace Draberix.Arquivos
{
    public static class FNC
    {


        /// <summary>
        /// remove os caracteres de mascara
        /// </summary>
        /// <param name="oValor"></param>
        /// <returns></returns>
        public static string removeMascara( string oValor )
        {
            try
            {
                return oValor.Replace(".", "").Replace("/", "").Replace("-", "").Replace(" ", "").Replace("(", "").Replace(")","").Trim();
            } catch ( Exception ex )
            {
                Global.log.Save("Houve uma falha ao remover a máscara.\nSrc:" + ex.Source , ex );
                return oValor;
            }
                
        }

        /// <summary>
        /// captura o codigo IBGE de um municipio
        /// </summary>
        /// <param name="oMunicipio">municipio a ser pesquisado o código</param>
        /// <returns>código do municipio</returns>
        public static int getCodMunicipioIBGE(string oMunicipio)
        {
            try
            {
                //LINHA NO ARQUIVO REGISTRO INICIAL(0000) CAMPO (9) CÓDIGO DO MUNICÍPIO DO DOMICÍLIO FISCAL DO CONTRIBUINTE, CONFORME TABELA DO IBGE

                return Global.db.SQL(" SELECT COD_IBGE FROM CDMUNICIPIOS  WHERE DESCRICAO = '" + (oMunicipio ?? "").Replace("'", "''") + "'").ToInt();
            }
            catch ( Exception ex )
            {
                Global.log.Save("Ocorreu uma falha ao capturar o código de municipio!\nSrc: " + ex.Source, ex);
                return -1;
            }
        }

        /// <summary>
        /// conta as quantidades de linhas do arquivo
        /// </summary>
        /// <param name="linhasArquivo">array com todas as linhas do arquivo</param>
        /// <returns>quantidade de linhas do arquivo</returns>
        public static int getQtdeLinhas( List<string> linhasArquivo )
        {

            int linhas = -1;

            try
            {
                //conta a quantidade total de linhas contidas no arquivo EFD
                linhas = 0;
                linhasArquivo.ForEach(delegate( string trecho )
                {
                    string[] linhasTrecho = trecho.Split('\n');
                    foreach ( string linha in linhasTrecho )
                    {
                        linhas++;
                    }
                });
            }
            catch ( Exception ex )
            {
                Global.log.Save("Houve uma falha ao somar a quantidade de linhas do arquivo!\nSrc: " + ex.Source, ex);

                linhas = -1;
            }
            return linhas;
        }

        /// <summary>
        /// conta as quantidades de linhas do arquivo de um bloco especifico
        /// </summary>
        /// <param name="linhasArquivo">array com todas as linhas do arquivo</param>
        /// <param name="letraRegistro">C001, E001, 9001 etc e somente os caracteres de letras</param>
        /// <returns>quantidade de linhas do registro</returns>
        public static int getQtdeLinhas( List<string> linhasArquivo, char letraRegistro )
        {
            //conta a quantidade total de linhas contidas no arquivo EFD
            int linhasBloco = 0;
            linhasArquivo.ForEach(delegate( string trecho )
            {
                string[] linhasTrecho = trecho.Split('\n');
                foreach ( string linha in linhasTrecho )
                {
                    if ( linha.Length > 2 )
                    {
                        linhasBloco += linha.Substring(1, 1) == letraRegistro.ToString() ? 1 : 0;
                    }
                }
            });

            return linhasBloco;
        }

    }
}
