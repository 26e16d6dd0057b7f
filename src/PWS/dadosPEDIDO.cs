/*
 * Holds a PWS sales order and writes it to the pedidos table through bsDadosPEDIDO. Dates are
 * turned into text with the format string given to the constructor, amounts go through
 * setCasasDecimais with 2 places, and tipo is always 'V'. FNC.getIdPedido finds orders again by
 * numero, ordem and data, which hold the Solus COO, the PDV code and the movement date.
 */
using System;
using Draberix.Database;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos.PWS
{
  public class dadosPEDIDO
  {
    #region Declarações
    public int id;
    public int id_empresa;
    public int id_favorecido;
    public string numero;
    public string ordem;
    public DateTime data;
    public DateTime data_prevista;
    public decimal valor_desconto;
    public decimal valor_total;
    public string forma_pgto;
    public string observacoes;
    /// <summary>
    /// Status char as produced by FNC.getStatusFinanceiro: 'A' for open, 'B' for finished, 'C' for
    /// partly paid, and '\0' when unset or when that method failed.
    /// </summary>
    public char status;
    #endregion

    #region Tipo de Pedido
    /// <summary>
    /// Read-only, so every order saved from here is written with tipo 'V'.
    /// </summary>
    public char tipo { get { return 'V'; } }
    #endregion

    public dadosPEDIDO()
    {
      id = -1;
      id_empresa = -1;
      id_favorecido = -1;
      numero = null;
      ordem = null;
      data = new DateTime();
      data_prevista = new DateTime();
      valor_desconto = 0;
      valor_total = 0;
      forma_pgto = null;
      observacoes = null;
      status = '\u0000';
    }

    public void Assign(dadosPEDIDO tb)
    {
      id = tb.id;
      id_empresa = tb.id_empresa;
      id_favorecido = tb.id_favorecido;
      numero = tb.numero;
      ordem = tb.ordem;
      data = tb.data;
      data_prevista = tb.data_prevista;
      valor_desconto = tb.valor_desconto;
      valor_total = tb.valor_total;
      forma_pgto = tb.forma_pgto;
      observacoes = tb.observacoes;
      status = tb.status;
    }
  }

  /// <summary>
  /// Classe que armazena os dados de um pedido do PWS
  /// </summary>
  public class bsDadosPEDIDO : mdlCrud
  {
    /// <summary>
    /// Format string used to render data and data_prevista as text for the insert or update.
    /// </summary>
    string formatoDataDBPWS;
    PWS bsPWS = new PWS();

    public dadosPEDIDO Tab { get; set; }

    #region Construtor e Destrutor
    public bsDadosPEDIDO(DatabaseConnection adb, SqlAssistant asa, string formatoDataDB) :
      base(adb, asa)
    {
      Tab = new dadosPEDIDO();
      formatoDataDBPWS = formatoDataDB;
    }
    #endregion

    #region Executa o Open
    public override void Open(int id)
    { }
    #endregion
    
    #region Executa o Save
    public override bool Save(enmCrud tp)
    {
      sa.Clear();
      sa.Table = "`" + db.Conn.Database + "`.`pedidos`";

      sa.AddField("id_empresa", Tab.id_empresa);
      // A favorecido id of 0 or less, such as the -1 that FNC.getIdFavorecido returns for a client
      // without a CNPJ, is stored as 0.
      if (Tab.id_favorecido > 0)
        sa.AddField("id_favorecido", Tab.id_favorecido);
      else
        sa.AddField("id_favorecido", 0);
      sa.AddField("tipo", Tab.tipo);
      sa.AddField("numero", bsPWS.setTamanho(Tab.numero, 20));
      sa.AddField("ordem", bsPWS.setTamanho(Tab.ordem, 20));
      sa.AddField("data", Tab.data.ToString(formatoDataDBPWS));
      sa.AddField("data_prevista", Tab.data_prevista.ToString(formatoDataDBPWS));
      sa.AddField("valor_desconto", bsPWS.setCasasDecimais(Tab.valor_desconto, 2));
      sa.AddField("valor_total", bsPWS.setCasasDecimais(Tab.valor_total, 2));
      // The field is named forma_pgto but the column is forma_pagto; FNC.montaDescricaoPgto
      // already caps its text at 20 characters.
      sa.AddField("forma_pagto", bsPWS.setTamanho(Tab.forma_pgto, 20));
      sa.AddField("observacoes", bsPWS.setTamanho(Tab.observacoes, 150));
      sa.AddField("status", Tab.status);

      bool ret = false;

      if (tp == enmCrud.INSERT)
      {
        ret = sa.Insert();
      }
      else
      {
        if (Tab.id != -1)
        {
          ret = sa.Update("WHERE id = " + Tab.id);
        }
        else
        {
          ret = false;
        }
      }
      return ret;
    }
    #endregion

    #region Re-Assign
    public void Assign(bsDadosPEDIDO bs)
    {
      Tab.Assign(bs.Tab);
    }
    #endregion
  }
}
