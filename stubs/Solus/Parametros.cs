/*
 * Stand-in para Draberix.Solus.Param (parâmetros do ERP, assembly ausente): cada grupo lê, no
 * Open(), as linhas NOME/VALOR do seu GRUPO na tabela PARAMETROS do banco solus.
 */
using System.Collections.Generic;
using System.Data;
using Draberix.Database;

namespace Draberix.Solus.Param
{
    public class Parametros
    {
        public Parametros(DatabaseConnection db)
        {
            Geral = new ParamGeral(db);
            Financeiro = new GrupoParametros(db, "FINANCEIRO");
            Vendas = new ParamVendas(db);
            Compras = new GrupoParametros(db, "COMPRAS");
        }

        public ParamGeral Geral { get; private set; }
        public GrupoParametros Financeiro { get; private set; }
        public ParamVendas Vendas { get; private set; }
        public GrupoParametros Compras { get; private set; }
    }

    public class GrupoParametros
    {
        private readonly DatabaseConnection db;
        private readonly string grupo;
        protected readonly Dictionary<string, string> valores = new Dictionary<string, string>();

        public GrupoParametros(DatabaseConnection db, string grupo)
        {
            this.db = db;
            this.grupo = grupo;
        }

        public void Open()
        {
            valores.Clear();
            DataSet ds = db.AsDataset("SELECT NOME, VALOR FROM PARAMETROS WHERE GRUPO = '" + grupo + "'");
            foreach (DataRow r in ds.Tables[0].Rows)
                valores[r["NOME"].ToString().ToUpperInvariant()] = r["VALOR"].ToString();
        }

        protected int inteiro(string nome)
        {
            string v;
            int i;
            return valores.TryGetValue(nome, out v) && int.TryParse(v, out i) ? i : 0;
        }
    }

    public class ParamGeral : GrupoParametros
    {
        public ParamGeral(DatabaseConnection db) : base(db, "GERAL") { }

        public int DigitsQtde { get { return inteiro("DIGITSQTDE"); } }
        public int DigitsPrecoVenda { get { return inteiro("DIGITSPRECOVENDA"); } }
        public int DigitsPrecoCusto { get { return inteiro("DIGITSPRECOCUSTO"); } }
    }

    public class ParamVendas : GrupoParametros
    {
        public ParamVendas(DatabaseConnection db) : base(db, "VENDAS") { }

        public bool Truncar_Vlr_Prod
        {
            get { string v; return valores.TryGetValue("TRUNCAR_VLR_PROD", out v) && v == "S"; }
        }
    }
}
