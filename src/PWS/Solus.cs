/*
 * Buscas no Solus (ERP) que as funções de PWS/FNC.cs usam: cada bs* abre em Tab, pelo código,
 * o que a tabela do Solus guarda; os valores vão à consulta como parâmetros.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;
using MySqlConnector;

namespace Draberix.Arquivos.PWS.Solus
{
  /// <summary>
  /// Consulta no Solus com os valores como parâmetros @p0, @p1, ...
  /// </summary>
  public static class SolusSQL
  {
    public static DataTable Consulta(DatabaseConnection db, string sql, params object[] valores)
    {
      DataTable tb = new DataTable();
      using (MySqlCommand cmd = new MySqlCommand(sql, db.Conn))
      {
        for (int i = 0; i < valores.Length; i++)
          cmd.Parameters.AddWithValue("@p" + i, valores[i]);
        using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
          da.Fill(tb);
      }
      return tb;
    }
  }

  #region Gêneros
  public class CDGENEROS
  {
    public int CODGENERO;
    public string DESCRICAO;
  }

  /// <summary>
  /// Each bs* keeps only its connection; the SqlAssistant argument is accepted and not stored. Tab
  /// starts blank, so it is never null before Open.
  /// </summary>
  public class bsGENEROS
  {
    DatabaseConnection db;

    public CDGENEROS Tab { get; set; }

    public bsGENEROS(DatabaseConnection adb, SqlAssistant asa)
    {
      db = adb;
      Tab = new CDGENEROS();
    }

    public void Open(int codGenero)
    {
      // Tab is replaced before the query, so a code with no row leaves a blank object (numbers 0,
      // strings null) rather than the previous result. Only the first row is read; the other bs*
      // Open methods follow this same pattern.
      Tab = new CDGENEROS();
      DataTable tb = SolusSQL.Consulta(db, "SELECT CODGENERO, DESCRICAO FROM CDGENEROS WHERE CODGENERO = @p0", codGenero);
      if (tb.Rows.Count > 0)
      {
        Tab.CODGENERO = ConvertValue.ToInt(tb.Rows[0]["CODGENERO"]);
        Tab.DESCRICAO = ConvertValue.ToString(tb.Rows[0]["DESCRICAO"]);
      }
    }
  }
  #endregion

  #region NCM
  public class CDNCM
  {
    public int IDNCM;
    public string CODNCM;
  }

  public class bsNCM
  {
    DatabaseConnection db;

    public CDNCM Tab { get; set; }

    public bsNCM(DatabaseConnection adb, SqlAssistant asa)
    {
      db = adb;
      Tab = new CDNCM();
    }

    public void Open(int idNCM)
    {
      Tab = new CDNCM();
      DataTable tb = SolusSQL.Consulta(db, "SELECT IDNCM, CODNCM FROM CDNCM WHERE IDNCM = @p0", idNCM);
      if (tb.Rows.Count > 0)
      {
        Tab.IDNCM = ConvertValue.ToInt(tb.Rows[0]["IDNCM"]);
        Tab.CODNCM = ConvertValue.ToString(tb.Rows[0]["CODNCM"]);
      }
    }
  }
  #endregion

  #region Vendas do PDV
  public class VDAPDV
  {
    public int IDVDAPDV;
    public int COO;
    public int CODPDV;
    public DateTime DTMOVTO;
  }

  public class bsVDAPDV
  {
    DatabaseConnection db;

    public VDAPDV Tab { get; set; }

    public bsVDAPDV(DatabaseConnection adb, SqlAssistant asa)
    {
      db = adb;
      Tab = new VDAPDV();
    }

    public void Open(int idVdaPdv)
    {
      Tab = new VDAPDV();
      DataTable tb = SolusSQL.Consulta(db, "SELECT IDVDAPDV, COO, CODPDV, DTMOVTO FROM VDAPDV WHERE IDVDAPDV = @p0", idVdaPdv);
      if (tb.Rows.Count > 0)
      {
        Tab.IDVDAPDV = ConvertValue.ToInt(tb.Rows[0]["IDVDAPDV"]);
        Tab.COO = ConvertValue.ToInt(tb.Rows[0]["COO"]);
        Tab.CODPDV = ConvertValue.ToInt(tb.Rows[0]["CODPDV"]);
        Tab.DTMOVTO = ConvertValue.ToDateTime(tb.Rows[0]["DTMOVTO"]);
      }
    }
  }
  #endregion

  #region Clientes
  public class CDCLIENTES
  {
    public int CODCLI;
    public string CNPJ;
  }

  public class bsCLIENTES
  {
    DatabaseConnection db;

    public CDCLIENTES Tab { get; set; }

    public bsCLIENTES(DatabaseConnection adb, SqlAssistant asa)
    {
      db = adb;
      Tab = new CDCLIENTES();
    }

    public void Open(int codCliente)
    {
      Tab = new CDCLIENTES();
      DataTable tb = SolusSQL.Consulta(db, "SELECT CODCLI, CNPJ FROM CDCLIENTES WHERE CODCLI = @p0", codCliente);
      if (tb.Rows.Count > 0)
      {
        Tab.CODCLI = ConvertValue.ToInt(tb.Rows[0]["CODCLI"]);
        Tab.CNPJ = ConvertValue.ToString(tb.Rows[0]["CNPJ"]);
      }
    }
  }
  #endregion

  #region Formas de pagamento da venda
  /// <summary>
  /// Forma de pagamento de uma venda: a condição (descrição da forma) e as suas parcelas no financeiro
  /// </summary>
  public class VDAFORMAPGTO
  {
    public int CODFORMA;
    public string CONDICAO;
    /// <summary>
    /// Initialized here, so PARCELAS is an empty list rather than null for a form without parcels.
    /// </summary>
    public List<VDAFORMAPGTO_PARCELA> PARCELAS = new List<VDAFORMAPGTO_PARCELA>();
  }

  /// <summary>
  /// Parcela no financeiro (LANC_FIN); STATUS: AB = em aberto, BP = baixada parcial, BT = baixada total
  /// </summary>
  public class VDAFORMAPGTO_PARCELA
  {
    public string STATUS;
  }

  public class bsVDAFORMAPGTO
  {
    DatabaseConnection db;

    /// <summary>
    /// Unlike the other bs* classes, Tab holds every payment form of one sale rather than a single
    /// record.
    /// </summary>
    public List<VDAFORMAPGTO> Tab { get; set; }

    public bsVDAFORMAPGTO(DatabaseConnection adb, SqlAssistant asa)
    {
      db = adb;
      Tab = new List<VDAFORMAPGTO>();
    }

    /// <summary>
    /// Abre todas as formas de pagamento de uma venda, cada uma com as suas parcelas
    /// </summary>
    public void Open(int idVdaPdv)
    {
      // One query fetches the forms, plus one more query per form for its parcels. LEFT OUTER JOIN
      // keeps a form missing from CDFORMAPGTO, with a NULL CONDICAO column.
      Tab = new List<VDAFORMAPGTO>();
      DataTable tb = SolusSQL.Consulta(db, "SELECT PGTO.CODFORMA, FORMA.DESCRICAO AS CONDICAO FROM VDAFORMAPGTO PGTO"
        + " LEFT OUTER JOIN CDFORMAPGTO FORMA ON PGTO.CODFORMA = FORMA.CODFORMA WHERE PGTO.IDVDAPDV = @p0 ORDER BY PGTO.CODFORMA", idVdaPdv);
      foreach (DataRow linha in tb.Rows)
      {
        VDAFORMAPGTO pgto = new VDAFORMAPGTO();
        pgto.CODFORMA = ConvertValue.ToInt(linha["CODFORMA"]);
        pgto.CONDICAO = ConvertValue.ToString(linha["CONDICAO"]);

        // Same conditions as filtroParcela in Form1, narrowed to this form's code and ordered by
        // NRSEQPARC.
        DataTable tbParcelas = SolusSQL.Consulta(db, "SELECT STATUS FROM LANC_FIN WHERE IDLANCTELAS = 'C' AND TIPOTRANS = 'C'"
          + " AND IDREF = @p0 AND CODFORMA = @p1 ORDER BY NRSEQPARC", idVdaPdv, pgto.CODFORMA);
        foreach (DataRow parcela in tbParcelas.Rows)
          pgto.PARCELAS.Add(new VDAFORMAPGTO_PARCELA { STATUS = ConvertValue.ToString(parcela["STATUS"]) });

        Tab.Add(pgto);
      }
    }
  }
  #endregion
}
