/*
 * Stand-in para Draberix.Database (assembly do fornecedor, ausente): uma conexão real com o
 * MariaDB através do MySqlConnector. AsDataset devolve o resultado de um SELECT, SQL o primeiro
 * valor da primeira linha, ToModify executa um comando. A variável de ambiente DRABERIX_DB_PORT,
 * quando existe, troca a porta da cadeia de conexão (servidor local de testes).
 */
using System;
using System.Data;
using System.Globalization;
using MySqlConnector;

namespace Draberix.Database
{
    public class DatabaseConnection : IDisposable
    {
        public DatabaseConnection(string connectionString)
        {
            var csb = new MySqlConnectionStringBuilder(connectionString);
            string porta = Environment.GetEnvironmentVariable("DRABERIX_DB_PORT");
            if (!string.IsNullOrEmpty(porta))
                csb.Port = uint.Parse(porta);
            csb.AllowUserVariables = true;
            Conn = new MySqlConnection(csb.ConnectionString);
            Conn.Open();
        }

        public MySqlConnection Conn { get; private set; }

        /// <summary>Nome do banco conectado.</summary>
        public string Database { get { return Conn.Database; } }

        /// <summary>Último comando enviado.</summary>
        public string LastSql { get; private set; }

        /// <summary>Mensagem do último erro de ToModify.</summary>
        public string LastError { get; private set; }

        private MySqlCommand comando(string sql)
        {
            LastSql = sql;
            return new MySqlCommand(sql, Conn);
        }

        public DataSet AsDataset(string sql)
        {
            var ds = new DataSet();
            using (var da = new MySqlDataAdapter(comando(sql)))
                da.Fill(ds);
            return ds;
        }

        public SqlValue SQL(string sql)
        {
            using (var cmd = comando(sql))
                return new SqlValue(cmd.ExecuteScalar());
        }

        public bool ToModify(string sql)
        {
            try
            {
                using (var cmd = comando(sql))
                    cmd.ExecuteNonQuery();
                LastError = null;
                return true;
            }
            catch (MySqlException e)
            {
                LastError = e.Message;
                Console.Error.WriteLine("ToModify: " + e.Message + " [" + sql + "]");
                return false;
            }
        }

        public DateTime DateTimeServer()
        {
            return SQL("SELECT NOW()").ToDateTime();
        }

        /// <summary>Data/hora no texto que o banco compara, sem aspas.</summary>
        public string getDbDateValue(enmTypeDateField tipo, DateTime valor)
        {
            return FormatoData(tipo, valor);
        }

        public static string FormatoData(enmTypeDateField tipo, DateTime valor)
        {
            switch (tipo)
            {
                case enmTypeDateField.Time: return valor.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                case enmTypeDateField.DateTime: return valor.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                default: return valor.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Expressão SQL que junta uma coluna de data e uma de hora numa data e hora.</summary>
        public string getDateTimeConcatenado(string colunaData, string colunaHora)
        {
            return "TIMESTAMP(" + colunaData + ", " + colunaHora + ")";
        }

        public void Dispose()
        {
            Conn.Dispose();
        }
    }

    /// <summary>Valor escalar devolvido por DatabaseConnection.SQL.</summary>
    public class SqlValue
    {
        private readonly object valor;

        public SqlValue(object valor)
        {
            this.valor = valor == DBNull.Value ? null : valor;
        }

        public int ToInt()
        {
            return Draberix.Class.ConvertValue.ToInt(valor);
        }

        public decimal ToDecimal()
        {
            return Draberix.Class.ConvertValue.ToDecimal(valor);
        }

        public bool ToBool()
        {
            string s = ToString().Trim().ToUpperInvariant();
            return s == "S" || s == "1" || s == "TRUE";
        }

        public DateTime ToDateTime()
        {
            return Draberix.Class.ConvertValue.ToDateTime(valor);
        }

        public override string ToString()
        {
            return Draberix.Class.ConvertValue.ToString(valor);
        }
    }

    /// <summary>
    /// Formas de gravar uma data. Os chamadores escrevem cada forma com vários nomes; cada nome
    /// equivale a uma das três: data, hora ou data e hora.
    /// </summary>
    public enum enmTypeDateField
    {
        Date = 0, cDate = 0, DateDb = 0, DBTYPEDATE = 0, DateInsertUpdate = 0, Default = 0, enmDate = 0,
        dfDate = 0, tpDate = 0, Day = 0, year_month_day = 0, YEAR = 0,
        Time = 1, cTime = 1, Hour = 1, DateTimeDb = 1,
        DateTime = 2, DbDateTime = 2, dbDateTime = 2, DHTYPE = 2
    }

    public enum enmTypeGenerator
    {
        cBoth
    }

    /// <summary>Utilidades ligadas à conexão.</summary>
    public class dbUtils
    {
        private readonly DatabaseConnection db;

        public dbUtils(DatabaseConnection db)
        {
            this.db = db;
        }

        /// <summary>Texto entre aspas simples, com as aspas internas dobradas.</summary>
        public string QuotedStr(string s)
        {
            return "'" + (s ?? "").Replace("'", "''") + "'";
        }

        /// <summary>Próximo valor da chave: o maior valor da coluna mais um.</summary>
        public int GeneratorID(string tabela, string campo, enmTypeGenerator tipo)
        {
            return db.SQL("SELECT COALESCE(MAX(" + campo + "), 0) + 1 FROM " + tabela).ToInt();
        }
    }
}
