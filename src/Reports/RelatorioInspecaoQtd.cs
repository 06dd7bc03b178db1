/*
 * Builds a period summary of inspection counts for the signed-in user's principal company, split
 * into twelve inspection types, each with approved and rejected figures. The static factory calls
 * the private constructor, which looks up the company's data and parameters and loads the rows for
 * the period. Only when rows come back does it fill the header strings and sum every row into the
 * twenty-four running totals. The read-only properties then derive monthly averages, fixed
 * percentages of the approved totals, and grand totals from those sums. GetDataSetRepresentation
 * flattens the object and its rows into a two-table DataSet for printing, and SaveXmlSchema writes
 * that DataSet's schema to a file.
 */
using System;
using System.Data;
using TalberiaCsla;
using TalberiaCsla.Data;
using SIVPP.Library.Equipamento;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using SIVPP.Library.Parametros;
using SIVPP.Library.Security;
using System.Linq;
using System.Xml.Serialization;

namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Implements IDataReport and exposes getters only; every field is assigned inside the
    /// constructor, so an instance is a fixed snapshot of the figures as they were loaded when it
    /// was created.
    /// </summary>
    [Serializable()]
    public class RelatorioInspecaoQtd : IDataReport
    {
        #region Valiaveis TOTAIS

        /// <summary>
        /// Running totals, one approved and one rejected per inspection type. They start at zero
        /// and only the constructor's loop adds to them, so they stay zero when the company lookup
        /// fails or the period query returns no rows.
        /// </summary>
        decimal _rtq1cAprovadoTotal;
        decimal _rtq1cReprovadoTotal;
        decimal _rtq1iAprovadoTotal;
        decimal _rtq1iReprovadoTotal;
        decimal _rtq3cAprovadoTotal;
        decimal _rtq3cReprovadoTotal;
        decimal _rtq3iAprovadoTotal;
        decimal _rtq3iReprovadoTotal;
        decimal _rtq5AprovadoTotal;
        decimal _rtq5ReprovadoTotal;
        decimal _rtq6cAprovadoTotal;
        decimal _rtq6cReprovadoTotal;
        decimal _rtq6iAprovadoTotal;
        decimal _rtq6iReprovadoTotal;
        decimal _rtq7cAprovadoTotal;
        decimal _rtq7cReprovadoTotal;
        decimal _rtq7iAprovadoTotal;
        decimal _rtq7iReprovadoTotal;
        decimal _rtq32AprovadoTotal;
        decimal _rtq32ReprovadoTotal;
        decimal _rtq36AprovadoTotal;
        decimal _rtq36ReprovadoTotal;
        decimal _rtqCarAprovadoTotal;
        decimal _rtqCarReprovadoTotal;
        /// <summary>
        /// Rows returned for the requested period. It stays null if the constructor returns early
        /// because no company data was found, and its Count is the divisor of every average below.
        /// </summary>
        RelatorioInspecaoQtdeViewListInfo _relatorioInspecaoQtde;
        /// <summary>
        /// Period bounds, each a three-letter uppercase month name, a slash and the year. Both stay
        /// empty when the query returns no rows or the constructor returns early.
        /// </summary>
        string _mesAnoInicial = string.Empty;
        string _mesAnoFinal = string.Empty;
        /// <summary>
        /// Header data copied from the company record, only when the period has rows; otherwise
        /// these stay empty strings.
        /// </summary>
        string _orgaoRazaoSocial = string.Empty;
        string _orgaoCnpj = string.Empty;
        string _orgaoCarimbo = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Each inspection type follows one pattern: an approved Total, its MediaMensal average,
        /// four fixed percentages of the approved total, then the rejected Total with its own
        /// average. All of them are read straight from or computed on demand from the running
        /// totals, with nothing cached.
        /// </summary>
        public decimal Rtq1cAprovadoTotal
        {
            get { return _rtq1cAprovadoTotal; }
        }

        /// <summary>
        /// Averages the approved total over the number of rows in the list, not over the number of
        /// calendar months requested. For example, a total of 120 across 4 rows gives 30, and the
        /// decimal division keeps fractions, so 10 across 4 rows gives 2.5.
        /// </summary>
        public decimal Rtq1cAprovadoMediaMensal
        {
            get
            {
                // Testing the total first also guards the Count access. When the list is null the
                // totals were never incremented, so the && stops at the first operand and the
                // getter returns 0 without touching the list.
                if (_rtq1cAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq1cAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Fixed fractions of the approved total, computed in decimal. For example, 250 approved
        /// gives 5.00, 7.50, 10.00 and 12.50 for the 2%, 3%, 4% and 5% properties, and a zero total
        /// gives zero for all four.
        /// </summary>
        public decimal Rtq1cAprovado2Percent
        {
            get { return _rtq1cAprovadoTotal * 0.02M; }
        }

        public decimal Rtq1cAprovado3Percent
        {
            get { return _rtq1cAprovadoTotal * 0.03M; }
        }

        public decimal Rtq1cAprovado4Percent
        {
            get { return _rtq1cAprovadoTotal * 0.04M; }
        }

        public decimal Rtq1cAprovado5Percent
        {
            get { return _rtq1cAprovadoTotal * 0.05M; }
        }

        /// <summary>
        /// Rejected figures get only a total and an average; no percentage properties are computed
        /// from them for any type.
        /// </summary>
        public decimal Rtq1cReprovadoTotal
        {
            get { return _rtq1cReprovadoTotal; }
        }

        public decimal Rtq1cReprovadoMediaMensal
        {
            get
            {
                if (_rtq1cReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq1cReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq1iAprovadoTotal
        {
            get { return _rtq1iAprovadoTotal; }
        }

        public decimal Rtq1iAprovadoMediaMensal
        {
            get
            {
                if (_rtq1iAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq1iAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq1iAprovado2Percent
        {
            get { return _rtq1iAprovadoTotal * 0.02M; }
        }

        public decimal Rtq1iAprovado3Percent
        {
            get { return _rtq1iAprovadoTotal * 0.03M; }
        }

        public decimal Rtq1iAprovado4Percent
        {
            get { return _rtq1iAprovadoTotal * 0.04M; }
        }

        public decimal Rtq1iAprovado5Percent
        {
            get { return _rtq1iAprovadoTotal * 0.05M; }
        }

        public decimal Rtq1iReprovadoTotal
        {
            get { return _rtq1iReprovadoTotal; }
        }

        public decimal Rtq1iReprovadoMediaMensal
        {
            get
            {
                if (_rtq1iReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq1iReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq3cAprovadoTotal
        {
            get { return _rtq3cAprovadoTotal; }
        }

        public decimal Rtq3cAprovadoMediaMensal
        {
            get
            {
                if (_rtq3cAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq3cAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq3cAprovado2Percent
        {
            get { return _rtq3cAprovadoTotal * 0.02M; }
        }

        public decimal Rtq3cAprovado3Percent
        {
            get { return _rtq3cAprovadoTotal * 0.03M; }
        }

        public decimal Rtq3cAprovado4Percent
        {
            get { return _rtq3cAprovadoTotal * 0.04M; }
        }

        public decimal Rtq3cAprovado5Percent
        {
            get { return _rtq3cAprovadoTotal * 0.05M; }
        }

        public decimal Rtq3cReprovadoTotal
        {
            get { return _rtq3cReprovadoTotal; }
        }

        public decimal Rtq3cReprovadoMediaMensal
        {
            get
            {
                if (_rtq3cReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq3cReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq3iAprovadoTotal
        {
            get { return _rtq3iAprovadoTotal; }
        }

        public decimal Rtq3iAprovadoMediaMensal
        {
            get
            {
                if (_rtq3iAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq3iAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The four approved Rtq3i percentages carry the Percente spelling in their names, so
        /// anything that reads them by property name must use that spelling as written.
        /// </summary>
        public decimal Rtq3iAprovado2Percente
        {
            get { return _rtq3iAprovadoTotal * 0.02M; }
        }

        public decimal Rtq3iAprovado3Percente
        {
            get { return _rtq3iAprovadoTotal * 0.03M; }
        }

        public decimal Rtq3iAprovado4Percente
        {
            get { return _rtq3iAprovadoTotal * 0.04M; }
        }

        public decimal Rtq3iAprovado5Percente
        {
            get { return _rtq3iAprovadoTotal * 0.05M; }
        }

        public decimal Rtq3iReprovadoTotal
        {
            get { return _rtq3iReprovadoTotal; }
        }

        public decimal Rtq3iReprovadoMediaMensal
        {
            get
            {
                if (_rtq3iReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq3iReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq5AprovadoTotal
        {
            get { return _rtq5AprovadoTotal; }
        }

        public decimal Rtq5AprovadoMediaMensal
        {
            get
            {
                if (_rtq5AprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq5AprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq5Aprovado2Percent
        {
            get { return _rtq5AprovadoTotal * 0.02M; }
        }

        public decimal Rtq5Aprovado3Percent
        {
            get { return _rtq5AprovadoTotal * 0.03M; }
        }

        public decimal Rtq5Aprovado4Percent
        {
            get { return _rtq5AprovadoTotal * 0.04M; }
        }

        public decimal Rtq5Aprovado5Percent
        {
            get { return _rtq5AprovadoTotal * 0.05M; }
        }

        public decimal Rtq5ReprovadoTotal
        {
            get { return _rtq5ReprovadoTotal; }
        }

        public decimal Rtq5ReprovadoMediaMensal
        {
            get
            {
                if (_rtq5ReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq5ReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq6cAprovadoTotal
        {
            get { return _rtq6cAprovadoTotal; }
        }

        public decimal Rtq6cAprovadoMediaMensal
        {
            get
            {
                if (_rtq6cAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq6cAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq6cAprovado2Percent
        {
            get { return _rtq6cAprovadoTotal * 0.02M; }
        }

        public decimal Rtq6cAprovado3Percent
        {
            get { return _rtq6cAprovadoTotal * 0.03M; }
        }

        public decimal Rtq6cAprovado4Percent
        {
            get { return _rtq6cAprovadoTotal * 0.04M; }
        }

        public decimal Rtq6cAprovado5Percent
        {
            get { return _rtq6cAprovadoTotal * 0.05M; }
        }

        public decimal Rtq6cReprovadoTotal
        {
            get { return _rtq6cReprovadoTotal; }
        }

        public decimal Rtq6cReprovadoMediaMensal
        {
            get
            {
                if (_rtq6cReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq6cReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq6iAprovadoTotal
        {
            get { return _rtq6iAprovadoTotal; }
        }

        public decimal Rtq6iAprovadoMediaMensal
        {
            get
            {
                if (_rtq6iAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq6iAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq6iAprovado2Percent
        {
            get { return _rtq6iAprovadoTotal * 0.02M; }
        }

        public decimal Rtq6iAprovado3Percent
        {
            get { return _rtq6iAprovadoTotal * 0.03M; }
        }

        public decimal Rtq6iAprovado4Percent
        {
            get { return _rtq6iAprovadoTotal * 0.04M; }
        }

        public decimal Rtq6iAprovado5Percent
        {
            get { return _rtq6iAprovadoTotal * 0.05M; }
        }

        public decimal Rtq6iReprovadoTotal
        {
            get { return _rtq6iReprovadoTotal; }
        }

        public decimal Rtq6iReprovadoMediaMensal
        {
            get
            {
                if (_rtq6iReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq6iReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq7cAprovadoTotal
        {
            get { return _rtq7cAprovadoTotal; }
        }

        public decimal Rtq7cAprovadoMediaMensal
        {
            get
            {
                if (_rtq7cAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq7cAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq7cAprovado2Percent
        {
            get { return _rtq7cAprovadoTotal * 0.02M; }
        }

        public decimal Rtq7cAprovado3Percent
        {
            get { return _rtq7cAprovadoTotal * 0.03M; }
        }

        public decimal Rtq7cAprovado4Percent
        {
            get { return _rtq7cAprovadoTotal * 0.04M; }
        }

        public decimal Rtq7cAprovado5Percent
        {
            get { return _rtq7cAprovadoTotal * 0.05M; }
        }

        public decimal Rtq7cReprovadoTotal
        {
            get { return _rtq7cReprovadoTotal; }
        }

        public decimal Rtq7cReprovadoMediaMensal
        {
            get
            {
                if (_rtq7cReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq7cReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq7iAprovadoTotal
        {
            get { return _rtq7iAprovadoTotal; }
        }

        public decimal Rtq7iAprovadoMediaMensal
        {
            get
            {
                if (_rtq7iAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq7iAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq7iAprovado2Percent
        {
            get { return _rtq7iAprovadoTotal * 0.02M; }
        }

        public decimal Rtq7iAprovado3Percent
        {
            get { return _rtq7iAprovadoTotal * 0.03M; }
        }

        public decimal Rtq7iAprovado4Percent
        {
            get { return _rtq7iAprovadoTotal * 0.04M; }
        }

        public decimal Rtq7iAprovado5Percent
        {
            get { return _rtq7iAprovadoTotal * 0.05M; }
        }

        public decimal Rtq7iReprovadoTotal
        {
            get { return _rtq7iReprovadoTotal; }
        }

        public decimal Rtq7iReprovadoMediaMensal
        {
            get
            {
                if (_rtq7iReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq7iReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq32AprovadoTotal
        {
            get { return _rtq32AprovadoTotal; }
        }

        public decimal Rtq32AprovadoMediaMensal
        {
            get
            {
                if (_rtq32AprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq32AprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq32Aprovado2Percent
        {
            get { return _rtq32AprovadoTotal * 0.02M; }
        }

        public decimal Rtq32Aprovado3Percent
        {
            get { return _rtq32AprovadoTotal * 0.03M; }
        }

        public decimal Rtq32Aprovado4Percent
        {
            get { return _rtq32AprovadoTotal * 0.04M; }
        }

        public decimal Rtq32Aprovado5Percent
        {
            get { return _rtq32AprovadoTotal * 0.05M; }
        }

        public decimal Rtq32ReprovadoTotal
        {
            get { return _rtq32ReprovadoTotal; }
        }

        public decimal Rtq32ReprovadoMediaMensal
        {
            get
            {
                if (_rtq32ReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq32ReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq36AprovadoTotal
        {
            get { return _rtq36AprovadoTotal; }
        }

        public decimal Rtq36AprovadoMediaMensal
        {
            get
            {
                if (_rtq36AprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq36AprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal Rtq36Aprovado2Percent
        {
            get { return _rtq36AprovadoTotal * 0.02M; }
        }

        public decimal Rtq36Aprovado3Percent
        {
            get { return _rtq36AprovadoTotal * 0.03M; }
        }

        public decimal Rtq36Aprovado4Percent
        {
            get { return _rtq36AprovadoTotal * 0.04M; }
        }

        public decimal Rtq36Aprovado5Percent
        {
            get { return _rtq36AprovadoTotal * 0.05M; }
        }

        public decimal Rtq36ReprovadoTotal
        {
            get { return _rtq36ReprovadoTotal; }
        }

        public decimal Rtq36ReprovadoMediaMensal
        {
            get
            {
                if (_rtq36ReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq36ReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal RtqCarAprovadoTotal
        {
            get { return _rtqCarAprovadoTotal; }
        }

        public decimal RtqCarAprovadoMediaMensal
        {
            get
            {
                if (_rtqCarAprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtqCarAprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        public decimal RtqCarAprovado2Percent
        {
            get { return _rtqCarAprovadoTotal * 0.02M; }
        }

        public decimal RtqCarAprovado3Percent
        {
            get { return _rtqCarAprovadoTotal * 0.03M; }
        }

        public decimal RtqCarAprovado4Percent
        {
            get { return _rtqCarAprovadoTotal * 0.04M; }
        }

        public decimal RtqCarAprovado5Percent
        {
            get { return _rtqCarAprovadoTotal * 0.05M; }
        }

        public decimal RtqCarReprovadoTotal
        {
            get { return _rtqCarReprovadoTotal; }
        }

        public decimal RtqCarReprovadoMediaMensal
        {
            get
            {
                if (_rtqCarReprovadoTotal > 0 && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtqCarReprovadoTotal / _relatorioInspecaoQtde.Count);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Adds the twelve approved totals. With no rows, or after an early return in the
        /// constructor, every term is zero and so is the result.
        /// </summary>
        public decimal TotalAprovados
        {
            get
            {
                return
                _rtq1cAprovadoTotal + _rtq1iAprovadoTotal + _rtq32AprovadoTotal + _rtq36AprovadoTotal + _rtq3cAprovadoTotal +
                _rtq3iAprovadoTotal + _rtq5AprovadoTotal + _rtq6cAprovadoTotal + _rtq6iAprovadoTotal + _rtq7cAprovadoTotal +
                _rtq7iAprovadoTotal + _rtqCarAprovadoTotal;
            }
        }

        /// <summary>
        /// The combined average divides the full approved sum by the row count, so it equals the
        /// sum of the per-type averages only because every per-type average uses that same divisor.
        /// </summary>
        public decimal MediaTotalAprovados
        {
            get
            {
                // No total test comes before the Count access here, so the list is checked for
                // null directly before dividing. For example, 600 approved in all over 6 rows
                // gives 100.
                if (_relatorioInspecaoQtde != null && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq1cAprovadoTotal + _rtq1iAprovadoTotal + _rtq32AprovadoTotal + _rtq36AprovadoTotal + _rtq3cAprovadoTotal +
                        _rtq3iAprovadoTotal + _rtq5AprovadoTotal + _rtq6cAprovadoTotal + _rtq6iAprovadoTotal + _rtq7cAprovadoTotal +
                        _rtq7iAprovadoTotal + _rtqCarAprovadoTotal) / _relatorioInspecaoQtde.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Mirror of TotalAprovados over the twelve rejected totals, with the same zero result when
        /// nothing was loaded.
        /// </summary>
        public decimal TotalReprovados
        {
            get
            {
                return
                _rtq1cReprovadoTotal + _rtq1iReprovadoTotal + _rtq32ReprovadoTotal + _rtq36ReprovadoTotal + _rtq3cReprovadoTotal +
                _rtq3iReprovadoTotal + _rtq5ReprovadoTotal + _rtq6cReprovadoTotal + _rtq6iReprovadoTotal + _rtq7cReprovadoTotal +
                _rtq7iReprovadoTotal + _rtqCarReprovadoTotal;
            }
        }

        /// <summary>
        /// Uses the same null and empty guards and the same row-count divisor as
        /// MediaTotalAprovados, applied to the rejected sum.
        /// </summary>
        public decimal MediaTotalReprovados
        {
            get
            {
                if (_relatorioInspecaoQtde != null && _relatorioInspecaoQtde.Count > 0)
                {
                    return (_rtq1cReprovadoTotal + _rtq1iReprovadoTotal + _rtq32ReprovadoTotal + _rtq36ReprovadoTotal + _rtq3cReprovadoTotal +
                        _rtq3iReprovadoTotal + _rtq5ReprovadoTotal + _rtq6cReprovadoTotal + _rtq6iReprovadoTotal + _rtq7cReprovadoTotal +
                        _rtq7iReprovadoTotal + _rtqCarReprovadoTotal) / _relatorioInspecaoQtde.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Header text for the start of the period, as described on its field; empty when the
        /// period had no rows.
        /// </summary>
        public string MesAnoInicial
        {
            get { return _mesAnoInicial; }
        }

        public string MesAnoFinal
        {
            get { return _mesAnoFinal; }
        }

        /// <summary>
        /// XmlSerializer skips this property, so serializing the report as XML leaves the rows out.
        /// The rows still reach the printed report through the separate table built in
        /// GetDataSetRepresentation.
        /// </summary>
        [XmlIgnore]
        public RelatorioInspecaoQtdeViewListInfo RelatorioInspecaoQtde
        {
            get { return _relatorioInspecaoQtde; }
        }

        public string OrgaoRazaoSocial
        {
            get { return _orgaoRazaoSocial; }
        }

        public string OrgaoCnpj
        {
            get { return _orgaoCnpj; }
        }

        /// <summary>
        /// Logo bytes taken from the company's parameter record. The field stays null when no
        /// parameter record exists, when the period has no rows, or when the constructor returns
        /// early.
        /// </summary>
        byte[] _orgaoLogo;

        public byte[] OrgaoLogo
        {
            get { return _orgaoLogo; }
        }

        public string OrgaoCarimbo
        {
            get { return _orgaoCarimbo; }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Private, so instances come only from the static factory. The month and year arguments go
        /// unchanged to the period query and to the header formatting, and no range or order check
        /// is made on them here.
        /// </summary>
        private RelatorioInspecaoQtd(int mesInicial, int mesFinal, int anoInicial, int anoFinal)
        {
            // The lookup keys on the principal company of the current user identity, so the report
            // always reflects the signed-in user's company rather than a value passed in.
            var empesasDadosGarraria = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);

            EmpresaDadoGarrariaComFinanceiroViewChildInfo empesasDadoGarraria = null;

            // When several records come back, only the first one is used.
            if (empesasDadosGarraria.Count > 0)
            {
                empesasDadoGarraria = empesasDadosGarraria[0];
            }

            // Without company data nothing else can be loaded. The list stays null, the strings
            // stay empty, the logo stays null and all totals stay zero.
            if (empesasDadoGarraria == null)
            {
                return;
            }

            // Parameters are looked up by the company id held in the company record.
            var parametros = ParametroViewListInfo.GetByEmpresaId(empesasDadoGarraria.Principal_EmpresasId);
            ParametroViewChildInfo parametro = null;

            // As with the company data, only the first match is kept. A missing parameter record
            // is tolerated and only leaves the logo unset.
            if (parametros.Count > 0)
            {
                parametro = parametros[0];
            }

            // Loads the rows for the period bounded by the four arguments. Their Count later
            // serves as the divisor of every average.
            _relatorioInspecaoQtde = RelatorioInspecaoQtdeViewListInfo.GetByPeriodo(empesasDadoGarraria.Principal_EmpresasId, mesInicial, mesFinal, anoInicial, anoFinal);

            // Header strings and totals are filled only when rows exist, so an empty period yields
            // empty headers and all-zero figures even though the company was found.
            if (_relatorioInspecaoQtde.Count > 0)
            {
                // The month number is passed as text to ListaMeses.GetEnum and turned into its
                // name with GetValor. That name is cut to its first three characters, uppercased,
                // and joined to the four-digit year argument with a slash.
                _mesAnoInicial = ListaMeses.GetValor(ListaMeses.GetEnum(mesInicial.ToString())).Substring(0, 3).ToUpper() + "/" + anoInicial.ToString();
                _mesAnoFinal = ListaMeses.GetValor(ListaMeses.GetEnum(mesFinal.ToString())).Substring(0, 3).ToUpper() + "/" + anoFinal.ToString();

                _orgaoRazaoSocial = empesasDadoGarraria.NomeRazaoSocial;
                _orgaoCnpj = empesasDadoGarraria.CpfCnpj;

                // parametro is null when the parameter lookup returned nothing; in that case the
                // logo field keeps its default.
                if (parametro != null)
                {
                    _orgaoLogo = parametro.Logomarca;
                }

                _orgaoCarimbo = empesasDadoGarraria.CarimboCIV;

                // Adds each row's figures into the matching running total. The fields start at
                // zero and this loop runs once, so each total is the plain sum over all rows.
                foreach (var line in this._relatorioInspecaoQtde)
                {
                    _rtq1cAprovadoTotal += line.Rtq1cAprovado;
                    _rtq1cReprovadoTotal += line.Rtq1cReprovado;
                    _rtq1iAprovadoTotal += line.Rtq1iAprovado;
                    _rtq1iReprovadoTotal += line.Rtq1iReprovado;
                    _rtq3cAprovadoTotal += line.Rtq3cAprovado;
                    _rtq3cReprovadoTotal += line.Rtq3cReprovado;
                    _rtq3iAprovadoTotal += line.Rtq3iAprovado;
                    _rtq3iReprovadoTotal += line.Rtq3iReprovado;
                    _rtq5AprovadoTotal += line.Rtq5Aprovado;
                    _rtq5ReprovadoTotal += line.Rtq5Reprovado;
                    _rtq6cAprovadoTotal += line.Rtq6cAprovado;
                    _rtq6cReprovadoTotal += line.Rtq6cReprovado;
                    _rtq6iAprovadoTotal += line.Rtq6iAprovado;
                    _rtq6iReprovadoTotal += line.Rtq6iReprovado;
                    _rtq7cAprovadoTotal += line.Rtq7cAprovado;
                    _rtq7cReprovadoTotal += line.Rtq7cReprovado;
                    _rtq7iAprovadoTotal += line.Rtq7iAprovado;
                    _rtq7iReprovadoTotal += line.Rtq7iReprovado;
                    _rtqCarAprovadoTotal += line.RtqCarAprovado;
                    _rtqCarReprovadoTotal += line.RtqCarReprovado;
                    _rtq32AprovadoTotal += line.Rtq32Aprovado;
                    _rtq32ReprovadoTotal += line.Rtq32Reprovado;
                    _rtq36AprovadoTotal += line.Rtq36Aprovado;
                    _rtq36ReprovadoTotal += line.Rtq36Reprovado;
                }
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The only public way to build the report. All loading happens in the constructor, so each
        /// call queries the company, the parameters and the period rows again.
        /// </summary>
        public static RelatorioInspecaoQtd GetOrdemServico(int mesInicial, int mesFinal, int anoInicial, int anoFinal)
        {
            return new RelatorioInspecaoQtd(mesInicial, mesFinal, anoInicial, anoFinal);
        }

        #endregion

        #region Impressao

        /// <summary>
        /// Builds one DataSet, named after the main table, for the report engine to consume.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            var adapter = new ObjectAdapter();

            var _dsOrdemServico = new DataSet("RelatorioInspecaoQtdRel");
            // The first Fill maps this object's own properties into the main table.
            adapter.Fill(_dsOrdemServico, "RelatorioInspecaoQtdRel", this);
            // The second Fill adds the period rows as a separate items table in the same DataSet,
            // after the main table.
            adapter.Fill(_dsOrdemServico, "RelatorioInspecaoQtdItensRel", _relatorioInspecaoQtde);

            return _dsOrdemServico;
        }

        /// <summary>
        /// Builds a fresh DataSet through GetDataSetRepresentation, so the schema reflects the same
        /// two tables used for printing.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            var dataSet = GetDataSetRepresentation();

            // WriteXmlSchema writes only the schema, not the data, to fileName. The full DataSet
            // is still returned so the caller can use it.
            dataSet.WriteXmlSchema(fileName);

            return dataSet;
        }

        #endregion
    }
}
