/*
 * Holds the shared database connection, log, current user code and parameter objects used by the
 * EFD code; AbrirParam builds the parameter and SQL helpers on top of db, so db must be assigned
 * before calling it.
 */
using System;
using Draberix.Solus.Param;
using Draberix.Log_Events;
using Draberix.Controls;
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Functions;
using Draberix.Models;

namespace Draberix.Arquivos
{
    public static class Global
    {        
        
        public static DatabaseConnection db;
        public static dbUtils dbu;


        public static LogEvents log;

        public static int CodUser = 0;

        public static Parametros param;
        public static SqlAssistant sa;

        /// <summary>
        /// abre objetos parametros
        /// </summary>
        public static void AbrirParam()
        {
            param = new Parametros(db);
            sa = new SqlAssistant(db);

            // When the connected database name contains "PDV", the parameter objects are created
            // but none of the four groups is opened.
            if (!db.Database.Contains("PDV"))
            {
                param.Geral.Open();
                param.Financeiro.Open();
                param.Vendas.Open();                
                param.Compras.Open();                
            }

        }

    }

}
