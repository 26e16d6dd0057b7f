/*
 * Builds a SINTEGRA text file in memory and writes it to disk. gerarArquivo resets the counters
 * and the static product flags, then calls a private geraRxx method for each record type in a
 * fixed order. Each of these builds a REGISTRO_xx object for the date range, appends its lines to
 * linhasArquivo, stores the line count and advances progressSintegra. geraR90 builds totals from
 * the stored counts, so it has to run last. gravarArquivo writes the accumulated lines to a file,
 * naming it from the codes and dates unless given a full path, and then empties the list.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.Windows.Forms;

using Draberix.Framework.IO;
using Draberix.Database;
using Draberix.Log_Events;
using Draberix.Functions;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos
{
    public class SINTEGRA
    {
        /// <summary>
        /// These static flags are shared by every instance. setAtributos resets them at the start
        /// of gerarArquivo. geraR54, geraR60R and geraR61R set them to true only when they produced
        /// at least one line.
        /// </summary>
        public static bool adicionaProdutosECFItem = false;
        public static bool adicionaProdutosECFResumo = false;
        public static bool adicionaProdutosNF = false;
        public static bool adicionaProdutosNFVC = false;

        /// <summary>
        /// Static, with a default of SINTEGRA followed by a backslash. Only the three-argument
        /// constructor changes it, and the new value then applies to all instances.
        /// </summary>
        public static string PathBIN = "SINTEGRA\\";

        /// <summary>
        /// Static progress bars: gerarArquivo sets the Max of progressSintegra, and each generator
        /// advances it by one step.
        /// </summary>
        public static bsProgress progressRegistro = new bsProgress();
        public static bsProgress progressSintegra = new bsProgress();

        /// <summary>
        /// Line counts for each record type: the geraRxx methods fill them and geraR90 reads them
        /// to build its totals.
        /// </summary>
        private int qtdeR10 = 0;
        private int qtdeR11 = 0;
        private int qtdeR50 = 0;
        private int qtdeR51 = 0;
        private int qtdeR53 = 0;
        private int qtdeR54 = 0;
        private int qtdeR60 = 0;
        private int qtdeR60R = 0;
        private int qtdeR61 = 0;
        private int qtdeR61R = 0;
        private int qtdeR75 = 0;
        private int qtdeR90 = 0;

        /// <summary>
        /// Gathers output lines in generation order. gerarArquivo and gravarArquivo both clear it.
        /// </summary>
        List<string> linhasArquivo = new List<string>();

        /// <summary>
        /// Defaults are "1" and "3". They are passed unchanged to REGISTRO_10 and are left-padded
        /// to two digits only in the file name.
        /// </summary>
        string codFinalidade = "1";
        string codNatureza = "3";
        /// <summary>
        /// Both dates stay at DateTime.MinValue until a caller sets them through the properties or
        /// the gerarArquivo overload that takes dates.
        /// </summary>
        DateTime dataDe = new DateTime();
        DateTime dataAte = new DateTime();

        /// <summary>
        /// Carrega as variáveis Globais.
        /// </summary>
        /// <param name="oDb">Conexão ja aberta!</param>
        public SINTEGRA(DatabaseConnection oDb, LogEvents oLog, string oPathBIN)
        {
            // Sets the shared Global connection, utilities and log, so creating another SINTEGRA
            // replaces them for all code that reads Global.
            Global.db = oDb;
            Global.dbu = new dbUtils(oDb);
            Global.log = oLog;

            PathBIN = oPathBIN;
        }

        /// <summary>
        /// Same as the other constructor, except that PathBIN keeps whatever value it currently
        /// holds.
        /// </summary>
        public SINTEGRA(DatabaseConnection oDb, LogEvents oLog)
        {
            Global.db = oDb;
            Global.dbu = new dbUtils(oDb);
            Global.log = oLog;
        }

        public string CodFinalidade
        {
            get { return this.codFinalidade; }
            set { this.codFinalidade = value; }
        }

        public string CodNatureza
        {
            get { return this.codNatureza; }
            set { this.codNatureza = value; }
        }

        public DateTime DataDe
        {
            get { return this.dataDe; }
            set { this.dataDe = value; }
        }

        public DateTime DataAte
        {
            get { return this.dataAte; }
            set { this.dataAte = value; }
        }

        /// <summary>
        /// Gera o arquivo!
        /// </summary>
        /// <param name="aDataDe"></param>
        /// <param name="aDataAte"></param>
        /// <returns></returns>
        public bool gerarArquivo(DateTime aDataDe, DateTime aDataAte, stcRegSintegra oRegistros)
        {
            // Stores the range before delegating, so a later gravarArquivo builds the file name
            // from the same dates.
            this.dataDe = aDataDe;
            this.dataAte = aDataAte;

            return this.gerarArquivo(oRegistros);
        }

        public bool gerarArquivo(stcRegSintegra oRegistros)
        {
            bool retorno = false;
            // Step count for the progress bar, one step per generator that will run; see
            // getQtdeRegistros.
            int qtde = getQtdeRegistros(oRegistros);

            setProgress(progressSintegra, qtde);
            // Iniciar Variáveis de controle...
            this.qtdeR10 = this.qtdeR11 = this.qtdeR50 = this.qtdeR51 = this.qtdeR53 = this.qtdeR54 = 0;
            this.qtdeR60 = this.qtdeR60R = this.qtdeR61 = this.qtdeR61R = this.qtdeR75 = 0;
            // Clears lines left by an earlier run that was never written, so they are not repeated
            // in this file.
            linhasArquivo.Clear();

            setAtributos();

            // Gera os registros obrigatorios
            retorno = this.geraR10(this.dataDe, this.dataAte);
            retorno &= this.geraR11();

            // Gera os registros selecionados pelo usuario.
            retorno &= oRegistros.R50 ? this.geraR50(this.dataDe, this.dataAte) : true;
            retorno &= oRegistros.R51 ? this.geraR51(this.dataDe, this.dataAte) : true;
            retorno &= oRegistros.R53 ? this.geraR53(this.dataDe, this.dataAte) : true;
            retorno &= oRegistros.R54 ? this.geraR54(this.dataDe, this.dataAte) : true;

            // One geraR60 call covers any combination of R60M, R60A, R60D and R60I; it runs only
            // when at least one of them is selected.
            retorno &= getQtdeR60(oRegistros) > 0 ? this.geraR60(this.dataDe, this.dataAte, oRegistros) : true;

            retorno &= oRegistros.R60R ? this.geraR60R(this.dataDe, this.dataAte) : true;
            retorno &= oRegistros.R61 ? this.geraR61(this.dataDe, this.dataAte) : true;
            retorno &= oRegistros.R61R ? this.geraR61R(this.dataDe, this.dataAte) : true;

            // Gera os registros obrigatorios
            retorno &= this.geraR75(this.dataDe, this.dataAte);
            // R90 comes last because it totals the counts stored by all the earlier generators.
            retorno &= this.geraR90();

            return retorno;
        }

        /// <summary>
        /// Apenas limpa as variáveis de controle dos produtos.
        /// </summary>
        /// <returns></returns>
        private void setAtributos()
        {
            // Resets the four static flags, so flags from an earlier generation cannot carry into
            // this one.
            adicionaProdutosECFItem = false;
            adicionaProdutosECFResumo = false;
            adicionaProdutosNF = false;
            adicionaProdutosNFVC = false;
        }

        /// <summary>
        /// Responsável por obter as informações do registro 10.
        /// </summary>
        /// <param name="aDataDe"></param>
        /// <param name="aDataAte"></param>
        /// <returns></returns>
        private bool geraR10(DateTime aDataDe, DateTime aDataAte)
        {
            // This is the pattern every geraRxx follows. The generator's result is returned, and
            // its lines are appended even when that result is false. The count is set only if
            // lines were produced; otherwise it stays at the 0 set in gerarArquivo. Any exception
            // returns false without advancing the progress bar.
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                // Only record 10 receives the finalidade and natureza codes.
                REGISTRO_10 reg10 = new REGISTRO_10(aDataDe, aDataAte, this.codFinalidade, this.codNatureza);

                rtn = reg10.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR10 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        /// <summary>
        /// Registro 11.
        /// </summary>
        /// <returns></returns>
        private bool geraR11()
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_11 reg11 = new REGISTRO_11();

                rtn = reg11.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR11 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR50(DateTime aDataDe, DateTime aDataAte)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_50 reg50 = new REGISTRO_50(aDataDe, aDataAte);

                rtn = reg50.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR50 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR51(DateTime aDataDe, DateTime aDataAte)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_51 reg51 = new REGISTRO_51(aDataDe, aDataAte);

                rtn = reg51.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR51 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR53(DateTime aDataDe, DateTime aDataAte)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_53 reg53 = new REGISTRO_53(aDataDe, aDataAte);

                rtn = reg53.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR53 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR54(DateTime aDataDe, DateTime aDataAte)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_54 reg54 = new REGISTRO_54(aDataDe, aDataAte);

                rtn = reg54.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR54 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);

                    // Marks that product lines from invoices were emitted; it is set only when
                    // this record produced lines.
                    adicionaProdutosNF = true;
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR60(DateTime aDataDe, DateTime aDataAte, stcRegSintegra oRegistros)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                // Unlike the other generators, this one receives the whole oRegistros struct.
                REGISTRO_60 reg60 = new REGISTRO_60(aDataDe, aDataAte, oRegistros);

                rtn = reg60.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR60 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR60R(DateTime aDataDe, DateTime aDataAte)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_60R reg60R = new REGISTRO_60R(aDataDe, aDataAte);

                rtn = reg60R.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR60R = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);

                    // Set only when R60R produced lines; the other R60 subtypes leave this flag
                    // untouched.
                    adicionaProdutosECFResumo = true;
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR61(DateTime aDataDe, DateTime aDataAte)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_61 reg61 = new REGISTRO_61(aDataDe, aDataAte);

                rtn = reg61.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR61 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR61R(DateTime aDataDe, DateTime aDataAte)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_61R reg61R = new REGISTRO_61R(aDataDe, aDataAte);

                rtn = reg61R.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR61R = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);

                    // Set only when R61R produced lines.
                    adicionaProdutosNFVC = true;
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR75(DateTime aDataDe, DateTime aDataAte)
        {
            try
            {
                bool rtn = false;
                List<string> arquivo = new List<string>();
                REGISTRO_75 reg75 = new REGISTRO_75(aDataDe, aDataAte);

                rtn = reg75.geraRegistros(out arquivo);

                if (arquivo.Count > 0)
                {
                    this.qtdeR75 = arquivo.Count;

                    foreach (string linha in arquivo)
                        linhasArquivo.Add(linha);
                }
                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        private bool geraR90()
        {
            try
            {
                // Starts at true because it is built up with &=, and any single failed
                // totalization makes it false.
                bool rtn = true;
                List<string> arquivo = new List<string>();
                REGISTRO_90 reg90 = new REGISTRO_90();

                rtn &= reg90.totalizaRegistro(enmTipoRegistro.R50, qtdeR50);
                rtn &= reg90.totalizaRegistro(enmTipoRegistro.R51, qtdeR51);
                rtn &= reg90.totalizaRegistro(enmTipoRegistro.R53, qtdeR53);
                rtn &= reg90.totalizaRegistro(enmTipoRegistro.R54, qtdeR54);

                // R60 and R60R lines are reported under one R60 total. For example, 3 R60 lines
                // and 25 R60R lines give 28.
                int r60 = this.qtdeR60 + this.qtdeR60R;
                rtn &= reg90.totalizaRegistro(enmTipoRegistro.R60, r60);

                // Likewise, R61 and R61R lines are combined into a single R61 total.
                int r61 = this.qtdeR61 + this.qtdeR61R;
                rtn &= reg90.totalizaRegistro(enmTipoRegistro.R61, r61);

                rtn &= reg90.totalizaRegistro(enmTipoRegistro.R75, qtdeR75);

                // The general total leaves out the R90 lines. For example, R10=1, R11=1, R50=30,
                // R54=120, R60 total 28, R61 total 0 and R75=40 give 220.
                int qtdeGeral = this.qtdeR10 + this.qtdeR11 + this.qtdeR50 + this.qtdeR51 + this.qtdeR53 + this.qtdeR54 + r60 + r61 + this.qtdeR75;

                rtn &= reg90.totalizaRegistro(enmTipoRegistro.GERAL, qtdeGeral);
                // The R90 lines are appended without a count check, and no counter records them.
                rtn &= reg90.geraRegistros(out arquivo);

                foreach (string linha in arquivo)
                    linhasArquivo.Add(linha);

                setProgress(progressSintegra);
                return rtn;
            }
            catch { return false; }
            finally { }
        }

        /// <summary>
        /// Responsável por gerar o arquivo.
        /// </summary>
        /// <param name="oPathSintegra"></param>
        /// <param name="oPathCompleto"></param>
        /// <returns></returns>
        public bool gravarArquivo(string oPathSintegra)
        {
            // Passes false, so the argument is treated as a folder and a file name is generated
            // inside it.
            return this.gravarArquivo(oPathSintegra, false);
        }

        public bool gravarArquivo(string oPathSintegra, bool oPathCompleto)
        {
            try
            {
                // An empty path returns false without touching the disk.
                if (oPathSintegra != "")
                {
                    // Cria o diretório caso não exista
                    if (!System.IO.Directory.Exists(oPathSintegra) && !oPathCompleto)
                        System.IO.Directory.CreateDirectory(oPathSintegra);

                    if (!oPathCompleto)
                    {
                        DateTime dataAtual = DateTime.Now;

                        // For example, the codes "1" and "3" give a name starting with 0103_. Then
                        // come dataDe, dataAte and today's date, each as ddMMyyyy, followed by the
                        // current millisecond padded to three digits (7 becomes "007") and .txt.
                        string codFinalidade = this.codFinalidade.PadLeft(2, '0');
                        string codNatureza = this.codNatureza.PadLeft(2, '0');
                        string sDataDe = this.dataDe.ToString("ddMMyyyy");
                        string sDataAte = this.dataAte.ToString("ddMMyyyy");
                        string sDataAtual = dataAtual.ToString("ddMMyyyy");
                        string sMili = dataAtual.Millisecond.ToString().PadLeft(3, '0');
                        string extensao = ".txt";

                        string nomeArquivo = codFinalidade + codNatureza + "_" + sDataDe + "_" + sDataAte + "_" + sDataAtual + sMili + extensao;

                        // Joins with a backslash, so a folder argument that already ends in one
                        // produces a doubled separator.
                        oPathSintegra = oPathSintegra + "\\" + nomeArquivo;
                    }
                    
                    Draberix.Functions.Files.Write(oPathSintegra, linhasArquivo, false);
                    // Runs only after Write returns. If Write throws, the lines are kept for a
                    // retry. After success, getArquivo returns an empty list, and a second call
                    // without regenerating writes an empty file.
                    linhasArquivo.Clear();

                    return true;

                }
                else { return false; }
            }
            catch (Exception err)
            {
                // Any exception is logged through Global.log together with its source, and the
                // method returns false.
                Global.log.Save("Ocorreu um falha ao tentar gravar o arquivo sintegra!\n" + "Src:" + err.Source, err);

                return false;
            }
        }

        /// <summary>
        /// Responsável por retornar o array de strings completo.
        /// </summary>
        /// <returns></returns>
        public List<string> getArquivo()
        {
            // Returns the internal list itself, not a copy, so changes a caller makes show up in
            // the next file written.
            return linhasArquivo;
        }

        /// <summary>
        /// Retorna a quantidade de registros a serem gerados segunqdo parametro da struct.
        /// </summary>
        /// <param name="registros"></param>
        /// <returns></returns>
        public static int getQtdeRegistros(stcRegSintegra registros)
        {
            // The base of 4 covers the steps that always run: R10, R11, R75 and R90. For example,
            // selecting R50, R54, R60M and R60D gives 4+1+1+1=7, one step for each setProgress
            // call made by the generators.
            int qtde = 4;

            qtde += registros.R50 ? 1 : 0;
            qtde += registros.R51 ? 1 : 0;
            qtde += registros.R53 ? 1 : 0;
            qtde += registros.R54 ? 1 : 0;
            qtde += getQtdeR60(registros) > 0 ? 1 : 0;
            qtde += registros.R60R ? 1 : 0;
            qtde += registros.R61 ? 1 : 0;
            qtde += registros.R61R ? 1 : 0;

            return qtde;
        }

        /// <summary>
        /// Counts the selected R60 subtypes; only whether the result is above zero is used, to
        /// decide on the single geraR60 step.
        /// </summary>
        public static int getQtdeR60(stcRegSintegra registros)
        {
            int qtde = 0;

            qtde += registros.R60M ? 1 : 0;
            qtde += registros.R60A ? 1 : 0;
            qtde += registros.R60D ? 1 : 0;
            qtde += registros.R60I ? 1 : 0;

            return qtde;
        }

        /// <summary>
        /// Advances the given bar by one step; each generator calls it once on success.
        /// </summary>
        public static void setProgress(bsProgress Progress)
        {
            Progress.setProgress();
        }

        /// <summary>
        /// Estrutura o progress para gerar o arquivo.
        /// </summary>
        /// <param name="Progress">Progresso que será atualizado!</param>
        /// <param name="max">Caso 0 é apenas para atualizar.</param>
        public static void setProgress(bsProgress Progress, int max)
        {
            // A max of 0 leaves the bar unchanged. getQtdeRegistros never returns less than 4, so
            // gerarArquivo always resets the bar to zero with a new Max.
            if (max != 0)
            {
                Progress.Max = max;
                Progress.setProgress(0);
            }
        }
    }
}
