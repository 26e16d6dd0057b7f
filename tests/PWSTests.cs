/*
 * Exportação para o PWS pelo botão do Form1 e as regras de PWS/FNC.cs que os passos dela usam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draberix.Arquivos;
using Draberix.Arquivos.PWS.Solus;
using Draberix.Sql_Assistant;
using Xunit;

namespace Draberix.Arquivos.Tests
{
    public class PWSTests
    {
        private static void Pws(Form1 form, params string[] comandos)
        {
            foreach (string c in comandos)
                Assert.True(form.dbPWS.ToModify(c), form.dbPWS.LastError + " [" + c + "]");
        }

        private static string Valor(Form1 form, string sql)
        {
            return form.dbPWS.SQL(sql).ToString();
        }

        [Fact]
        public void BotaoExportaEmpresaClientesEGenerosEUmaSegundaVezAtualiza()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                Banco.Solus("DELETE FROM EMPRESA", "DELETE FROM CDMUNICIPIOS", "DELETE FROM CDCLIENTES", "DELETE FROM CDGENEROS",
                    "INSERT INTO CDMUNICIPIOS VALUES (3550308, 'SAO PAULO'), (3304557, 'RIO DE JANEIRO'), (4399999, 'SAO PAULO')",
                    "INSERT INTO EMPRESA (CODLOJA, RAZAOSOCIAL, FANTASIA, CNPJ, IE, IM, ENDERECO, NRCASA, BAIRRO, CEP, CIDADE, FONE, EMAIL) VALUES"
                    + " (7, 'MERCADO MODELO LTDA', 'MODELO', '12.345.678/0001-90', '110042490114', '123', 'RUA A', '10', 'CENTRO', '01001-000', 'SAO PAULO', '(11)3333-4444', 'loja@modelo.com')",
                    "INSERT INTO CDCLIENTES (CODCLI, RAZAOSOCIAL, FANTASIA, CNPJ, CIDADE, FONE) VALUES"
                    + " (1, 'CLIENTE UM LTDA', 'UM', '11.111.111/0001-11', 'RIO DE JANEIRO', '2199998888'), (2, 'CLIENTE DOIS SA', 'DOIS', '22.222.222/0001-22', 'SAO PAULO', NULL)",
                    "INSERT INTO CDGENEROS (CODGENERO, DESCRICAO) VALUES (1, 'BEBIDAS'), (2, 'LIMPEZA'), (3, 'MERCEARIA')");
                Pws(form, "DELETE FROM empresa", "DELETE FROM favorecidos", "DELETE FROM categorias");

                form.Show();
                form.tabPartes.SelectedTab = form.tabPWS;
                form.nudLoja.Value = 7;
                form.btnExportarPWS.PerformClick();

                int idEmpresa = form.dbPWS.SQL("SELECT id FROM empresa WHERE cnpj = '12.345.678/0001-90'").ToInt();
                Assert.True(idEmpresa > 0);
                Assert.Equal("MERCADO MODELO LTDA|3550308|1133334444", Valor(form, "SELECT CONCAT_WS('|', razao, cidade, telefone) FROM empresa"));
                Assert.Equal("CLIENTE UM LTDA|3304557;CLIENTE DOIS SA|3550308", Valor(form,
                    "SELECT GROUP_CONCAT(CONCAT_WS('|', razao, cidade) ORDER BY id SEPARATOR ';') FROM favorecidos WHERE id_empresa = " + idEmpresa));
                Assert.Equal("BEBIDAS;LIMPEZA;MERCEARIA", Valor(form,
                    "SELECT GROUP_CONCAT(descricao ORDER BY id SEPARATOR ';') FROM categorias WHERE id_empresa = " + idEmpresa));
                Assert.Contains("Favorecidos: 2 registro(s) gravado(s), 0 não processado(s)", form.txtLog.Text);

                Banco.Solus("UPDATE EMPRESA SET FANTASIA = 'MODELO NOVO'", "UPDATE CDCLIENTES SET RAZAOSOCIAL = 'CLIENTE UM SA' WHERE CODCLI = 1");
                form.btnExportarPWS.PerformClick();

                Assert.Equal("1|MODELO NOVO", Valor(form, "SELECT CONCAT(COUNT(*), '|', MAX(nomefantasia)) FROM empresa"));
                Assert.Equal(idEmpresa, form.dbPWS.SQL("SELECT id FROM empresa").ToInt());
                Assert.Equal("CLIENTE UM SA;CLIENTE DOIS SA", Valor(form, "SELECT GROUP_CONCAT(razao ORDER BY id SEPARATOR ';') FROM favorecidos"));
                Assert.Equal(3, form.dbPWS.SQL("SELECT COUNT(*) FROM categorias").ToInt());
            }
        }

        [Fact]
        public void IdDoFavorecidoPeloClienteSoComCnpj()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                Banco.Solus("DELETE FROM CDCLIENTES",
                    "INSERT INTO CDCLIENTES (CODCLI, RAZAOSOCIAL, CNPJ) VALUES (10, 'COM CNPJ', '33.333.333/0001-33'), (11, 'SEM CNPJ', NULL), (12, 'SO MASCARA', '  .   .   /    -  ')");
                Pws(form, "DELETE FROM favorecidos",
                    "INSERT INTO favorecidos (id_empresa, razao, cnpj) VALUES (5, 'OUTRO SEM CNPJ', ''), (5, 'COM CNPJ', '33.333.333/0001-33'), (6, 'COM CNPJ EM OUTRA EMPRESA', '33.333.333/0001-33')");
                int idComCnpj = form.dbPWS.SQL("SELECT id FROM favorecidos WHERE razao = 'COM CNPJ'").ToInt();

                Assert.Equal(idComCnpj, PWS.FNC.getIdFavorecido(form.dbPWS, 5, 10));
                Assert.Equal(-1, PWS.FNC.getIdFavorecido(form.dbPWS, 5, 11));
                Assert.Equal(-1, PWS.FNC.getIdFavorecido(form.dbPWS, 5, 12));
                Assert.Equal(-1, PWS.FNC.getIdFavorecido(new List<PWS.dadosFAVORECIDO> { new PWS.dadosFAVORECIDO { id = 9, cnpj = "" } }, ""));
            }
        }

        [Fact]
        public void DescricaoEStatusDosPagamentosDaVenda()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                Banco.Solus("DELETE FROM VDAFORMAPGTO", "DELETE FROM CDFORMAPGTO", "DELETE FROM LANC_FIN",
                    "INSERT INTO CDFORMAPGTO (CODFORMA, DESCRICAO) VALUES (1, 'CARTAO CREDITO'), (3, 'CREDIARIO')",
                    "INSERT INTO VDAFORMAPGTO (IDVDAPDV, CODFORMA) VALUES (500, 1), (500, 1), (500, 3), (501, 1)",
                    "INSERT INTO LANC_FIN (IDLANCFIN, IDREF, NRSEQPARC, IDLANCTELAS, TIPOTRANS, CODFORMA, STATUS) VALUES"
                    + " (1, 500, 1, 'C', 'C', 3, 'BT'), (2, 500, 2, 'C', 'C', 3, 'ab'), (3, 501, 1, 'C', 'C', 1, 'AB')");

                List<VDAFORMAPGTO> pagamentos = null;
                Assert.Equal("CARTAO CREDITO CREDI", PWS.FNC.getDescricaoPgto(500, ref pagamentos));
                Assert.Equal(3, pagamentos.Count);
                Assert.Equal('A', PWS.FNC.getStatusFinanceiro(pagamentos));

                pagamentos[2].PARCELAS[1].STATUS = "BP";
                Assert.Equal('C', PWS.FNC.getStatusFinanceiro(pagamentos));
                pagamentos[2].PARCELAS[1].STATUS = "BT";
                Assert.Equal('B', PWS.FNC.getStatusFinanceiro(pagamentos));
                Assert.Equal('B', PWS.FNC.getStatusFinanceiro(new List<VDAFORMAPGTO>()));
            }
        }

        [Fact]
        public void DiasDaParcelaEDataPrevistaDoPedido()
        {
            Assert.Equal(30, PWS.FNC.getQtdeDias(new DateTime(2012, 2, 29), new DateTime(2012, 3, 30)));
            Assert.Equal(1, PWS.FNC.getQtdeDias(new DateTime(2012, 1, 31, 15, 0, 0), new DateTime(2012, 2, 1, 9, 0, 0)));
            Assert.Equal(0, PWS.FNC.getQtdeDias(new DateTime(2012, 3, 30), new DateTime(2012, 2, 29)));

            using (Form1 form = Banco.AbreForm1())
            {
                Pws(form, "DELETE FROM pedidos");
                var pedido = new PWS.bsDadosPEDIDO(form.dbPWS, new SqlAssistant(form.dbPWS), "yyyy-MM-dd");
                pedido.Tab.data = new DateTime(2012, 2, 29);
                pedido.Tab.data_prevista = new DateTime(2012, 3, 30);
                Assert.True(pedido.Save(enmCrud.ins));
                Assert.Equal("2012-02-29|2012-03-30", Valor(form, "SELECT CONCAT(data, '|', data_prevista) FROM pedidos"));
            }
        }
    }
}
