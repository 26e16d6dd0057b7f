using System;

namespace Draberix.Arquivos.PWS
{
    ///////////////////////////////////////////////////////////////////////////
    public enum enmTipoDadosPWS : byte
    {
        EMPRESA = 0,
        FAVORECIDOS = 1,
        CATEGORIAS = 2,
        PRODUTOS = 3,
        PEDIDOS = 4,
        PEDIDOS_PRODUTOS = 5,
        PEDIDOS_PARCELAS = 6
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcCATEGORIA
    {
        public int id;
        public int id_empresa;
        public string descricao;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcEMPRESA
    {
        public int id;
        public string razao;
        public string nomefantasia;
        public string cnpj;
        public string im;
        public string ie;
        public string logradouro;
        public string complemento;
        public string nro;
        public string bairro;
        public string cep;
        public int cidade;
        public string telefone;
        public string email;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcFAVORECIDO
    {
        public int id;
        public int id_empresa;
        public string razao;
        public string nomefantasia;
        public int tipo;
        public string cnpj;
        public string im;
        public string ie;
        public string logradouro;
        public string complemento;
        public string nro;
        public string bairro;
        public string cep;
        public int cidade;
        public string telefone;
        public string email;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcPEDIDO
    {
        public int id;
        public int id_empresa;
        public int id_favorecido;
        public char tipo;
        public string numero;
        public string ordem;
        public DateTime data;
        public DateTime data_prevista;
        public decimal valor_desconto;
        public decimal valor_total;
        public string forma_pgto;
        public string observacoes;
        public char status;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcPEDIDO_PRODUTO
    {
        public int id_pedido;
        public int id_produto;
        public decimal quantidade;
        public decimal valor_unitario;
        public decimal valor_ipi;
        public decimal desconto;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcPEDIDS_PARCELA
    {
        public int id;
        public int id_pedido;
        public long dias;
        public DateTime data;
        public decimal valor_parcela;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcPRODUTO
    {
        public int id;
        public int id_categoria;
        public string codigo;
        public string descricao;
        public char tipo;
        public decimal valor_custo;
        public decimal valor;
        public string unidade;
        public int ncm;
        public string observacoes;
        public decimal estoque_atual;
    }
}
