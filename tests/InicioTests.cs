/*
 * Opens Form1 through Banco.AbreForm1 and checks the window title, the database names behind
 * Global.db, dbRMS and dbPWS, the DigitsQtde parameter loaded into Global.param, and that
 * Global.dbu and Global.log are set.
 */
using Draberix.Arquivos;
using Xunit;

namespace Draberix.Arquivos.Tests
{
    public class InicioTests
    {
        [Fact]
        public void Form1AbreAsConexoesELeOsParametrosDoSolus()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                Assert.Equal("Gerar Arquivos", form.Text);
                Assert.Equal("solus", Global.db.Database);
                Assert.Equal("rms", form.dbRMS.Database);
                Assert.Equal("pws", form.dbPWS.Database);
                Assert.Equal(3, Global.param.Geral.DigitsQtde);
                Assert.NotNull(Global.dbu);
                Assert.NotNull(Global.log);
            }
        }
    }
}
