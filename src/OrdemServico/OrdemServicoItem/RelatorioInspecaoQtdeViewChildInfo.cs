/*
 * Builds one read-only row of a monthly inspection count report: a month and a year, plus approved
 * and rejected counts for a set of RTQ categories and two totals. All values are read by column
 * name from one data reader row. The internal Get factory runs the private constructor, which
 * calls FetchObject and then FetchChildren. MesAno builds a short month-year label through
 * ListaMeses, and the month number doubles as the CSLA identity value.
 */
using System;
using Csla;
using Csla.Data;
using SIVPP.Library.Equipamento;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
    [Serializable()]
    public class RelatorioInspecaoQtdeViewChildInfo : ReadOnlyBase<RelatorioInspecaoQtdeViewChildInfo>
    {
        #region Atribts

        /// <summary>
        /// Counts come in pairs per RTQ group, an Aprovado and a Reprovado field, each mapped
        /// one-to-one to a reader column named "RTQ &lt;group&gt; Aprovado" or "RTQ &lt;group&gt;
        /// Reprovado".
        /// </summary>
        private int _mes;
        private int _ano;
        private int _rtq1cAprovado;
        private int _rtq1cReprovado;
        private int _rtq1iAprovado;
        private int _rtq1iReprovado;
        private int _rtq3cAprovado;
        private int _rtq3cReprovado;
        private int _rtq3iAprovado;
        private int _rtq3iReprovado;
        private int _rtq5Aprovado;
        private int _rtq5Reprovado;
        private int _rtq6cAprovado;
        private int _rtq6cReprovado;
        private int _rtq6iAprovado;
        private int _rtq6iReprovado;
        private int _rtq7cAprovado;
        private int _rtq7cReprovado;
        private int _rtq7iAprovado;
        private int _rtq7iReprovado;
        private int _rtq32Aprovado;
        private int _rtq32Reprovado;
        private int _rtq36Aprovado;
        private int _rtq36Reprovado;
        private int _rtqCarAprovado;
        private int _rtqCarReprovado;
        /// <summary>
        /// The two totals are read from their own columns and are not summed from the pairs above,
        /// so they agree with the pairs only as far as the query computes them so.
        /// </summary>
        private int _totalAprovadas;
        private int _totalReprovadas;

        #endregion
        #region Properties

        /// <summary>
        /// Marks Mes as the key field for data binding. Rows for the same month number in different
        /// years share this key.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Mes
        {
            get { return _mes; }
        }


        /// <summary>
        /// Turns the month number into text, looks up its ListaMeses value, keeps the first three
        /// characters and appends "-" and the year. GetValor must return at least three characters,
        /// or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public string MesAno
        {
            get { return ListaMeses.GetValor(ListaMeses.GetEnum(_mes.ToString())).Substring(0, 3) + "-" +  _ano.ToString(); }
        }

        public int Ano
        {
            get { return _ano; }
        }

        public int Rtq1cAprovado
        {
            get { return _rtq1cAprovado; }
        }

        public int Rtq1cReprovado
        {
            get { return _rtq1cReprovado; }
        }

        public int Rtq1iAprovado
        {
            get { return _rtq1iAprovado; }
        }

        public int Rtq1iReprovado
        {
            get { return _rtq1iReprovado; }
        }

        public int Rtq3cAprovado
        {
            get { return _rtq3cAprovado; }
        }

        public int Rtq3cReprovado
        {
            get { return _rtq3cReprovado; }
        }

        public int Rtq3iAprovado
        {
            get { return _rtq3iAprovado; }
        }

        public int Rtq3iReprovado
        {
            get { return _rtq3iReprovado; }
        }

        public int Rtq5Aprovado
        {
            get { return _rtq5Aprovado; }
        }

        public int Rtq5Reprovado
        {
            get { return _rtq5Reprovado; }
        }

        public int Rtq6cAprovado
        {
            get { return _rtq6cAprovado; }
        }

        public int Rtq6cReprovado
        {
            get { return _rtq6cReprovado; }
        }

        public int Rtq6iAprovado
        {
            get { return _rtq6iAprovado; }
        }

        public int Rtq6iReprovado
        {
            get { return _rtq6iReprovado; }
        }

        public int Rtq7cAprovado
        {
            get { return _rtq7cAprovado; }
        }

        public int Rtq7cReprovado
        {
            get { return _rtq7cReprovado; }
        }

        public int Rtq7iAprovado
        {
            get { return _rtq7iAprovado; }
        }

        public int Rtq7iReprovado
        {
            get { return _rtq7iReprovado; }
        }

        public int Rtq32Aprovado
        {
            get { return _rtq32Aprovado; }
        }

        public int Rtq32Reprovado
        {
            get { return _rtq32Reprovado; }
        }

        public int Rtq36Aprovado
        {
            get { return _rtq36Aprovado; }
        }

        public int Rtq36Reprovado
        {
            get { return _rtq36Reprovado; }
        }

        public int RtqCarAprovado
        {
            get { return _rtqCarAprovado; }
        }

        public int RtqCarReprovado
        {
            get { return _rtqCarReprovado; }
        }

        public int TotalAprovadas
        {
            get { return _totalAprovadas; }
        }

        public int TotalReprovadas
        {
            get { return _totalReprovadas; }
        }
        #endregion

        #region Object Synchronization

        /// <summary>
        /// Returns only the month, so two rows with the same month number in different years report
        /// the same identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _mes;
        }

        #endregion

        #region Database Access

        internal static RelatorioInspecaoQtdeViewChildInfo Get(SafeDataReader dr)
        {
            return new RelatorioInspecaoQtdeViewChildInfo(dr);
        }

        private RelatorioInspecaoQtdeViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Every column is read with GetInt32, and SafeDataReader turns a database null into 0, so
        /// a missing count shows as zero instead of failing. A column name absent from the result,
        /// or a non-int column type, surfaces as Csla.DataReaderException wrapping the original
        /// error.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _mes = dr.GetInt32("Mes");
                _ano = dr.GetInt32("Ano");
                // These column names contain spaces and must match the query's aliases exactly,
                // including the lowercase c and i suffixes and the uppercase CAR.
                _rtq1cAprovado = dr.GetInt32("RTQ 1c Aprovado");
                _rtq1cReprovado = dr.GetInt32("RTQ 1c Reprovado");
                _rtq1iAprovado = dr.GetInt32("RTQ 1i Aprovado");
                _rtq1iReprovado = dr.GetInt32("RTQ 1i Reprovado");
                _rtq3cAprovado = dr.GetInt32("RTQ 3c Aprovado");
                _rtq3cReprovado = dr.GetInt32("RTQ 3c Reprovado");
                _rtq3iAprovado = dr.GetInt32("RTQ 3i Aprovado");
                _rtq3iReprovado = dr.GetInt32("RTQ 3i Reprovado");
                _rtq5Aprovado = dr.GetInt32("RTQ 5 Aprovado");
                _rtq5Reprovado = dr.GetInt32("RTQ 5 Reprovado");
                _rtq6cAprovado = dr.GetInt32("RTQ 6c Aprovado");
                _rtq6cReprovado = dr.GetInt32("RTQ 6c Reprovado");
                _rtq6iAprovado = dr.GetInt32("RTQ 6i Aprovado");
                _rtq6iReprovado = dr.GetInt32("RTQ 6i Reprovado");
                _rtq7cAprovado = dr.GetInt32("RTQ 7c Aprovado");
                _rtq7cReprovado = dr.GetInt32("RTQ 7c Reprovado");
                _rtq7iAprovado = dr.GetInt32("RTQ 7i Aprovado");
                _rtq7iReprovado = dr.GetInt32("RTQ 7i Reprovado");
                _rtq32Aprovado = dr.GetInt32("RTQ 32 Aprovado");
                _rtq32Reprovado = dr.GetInt32("RTQ 32 Reprovado");
                _rtq36Aprovado = dr.GetInt32("RTQ 36 Aprovado");
                _rtq36Reprovado = dr.GetInt32("RTQ 36 Reprovado");
                _rtqCarAprovado = dr.GetInt32("RTQ CAR Aprovado");
                _rtqCarReprovado = dr.GetInt32("RTQ CAR Reprovado");
                _totalAprovadas = dr.GetInt32("TotalAprovadas");
                _totalReprovadas = dr.GetInt32("TotalReprovadas");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }
        #endregion

    }
}
