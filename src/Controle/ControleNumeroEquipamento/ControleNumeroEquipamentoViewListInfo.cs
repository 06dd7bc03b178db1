/*
 * Adds query helpers to the equipment-number list. Each helper builds a WHERE fragment and passes
 * it to the private Get overloads, which fetch rows from the view through the data portal. Several
 * helpers count rows per company and LetraInicial to find where numbering stands, treating 1000
 * rows as a full letter. ProcessarConsulta fetches a filtered list sorted by Numero and collapses
 * consecutive rows into ranges. It returns a new read-only list of range items, each built with
 * the child's range constructor.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Controle.ControleNumeroEquipamento
{
    /// <summary>
    /// ControleNumeroEquipamentoViewListInfo (read only list).<br />
    /// This is a generated <see cref="ControleNumeroEquipamentoViewListInfo"/> business object.
    /// </summary>
    /// <remarks>
    /// This class contains <see cref="ControleNumeroEquipamentoViewChildInfo"/> objects.
    /// </remarks>
    public partial class ControleNumeroEquipamentoViewListInfo
    {
        public static ControleNumeroEquipamentoViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }
        #region Métodos

        public static ControleNumeroEquipamentoViewListInfo GetProximoNumeroByEmpresaId(Guid empresaId)
        {
            // Only rows with Estado 'D' for the company, ordered by LetraInicial and then
            // NumeroSequencial.
            return Get(string.Format("Estado = 'D' AND Principal_EmpresasId ='{0}'", empresaId), "LetraInicial, NumeroSequencial");
        }

        #region GetProximoNumeroRetira

        /// <summary>
        /// metodo que retorna o próximo número disponível para o retira
        /// </summary>
        /// <param name="principal_EmpresasId"></param>
        /// <param name="numero"></param>
        /// <returns>ControleNumeroEquipamentoViewListInfo</returns>
        public static ControleNumeroEquipamentoViewListInfo GetDisponiveisByNumeroSequencial(Guid principal_EmpresasId, int numero)
        {
            return Get(String.Format("Principal_EmpresasId = '{0}' and NumeroSequencial = '{1}' and Estado = 'D'", principal_EmpresasId, numero));
        }

        public static ControleNumeroEquipamentoViewListInfo GetByNumero(Guid principal_EmpresasId, string numero)
        {
            // Single quotes in the number are doubled so it stays one SQL literal, and null
            // becomes empty.
            return Get(string.Format("Principal_EmpresasId = '{0}' and Numero = '{1}' and Estado = 'D'", principal_EmpresasId, (numero ?? string.Empty).Replace("'", "''")));
        }
        #endregion

        /// <summary>
        /// retorna o ultimo numero cadastrado da letra informada, retorna 0 caso n exista
        /// </summary>
        /// <param name="empresaId"></param>
        /// <param name="letra"></param>
        /// <returns></returns>
        public static int ObterUltimoCadastrado(Guid empresaId, string letra)
        {
            // Rows are sorted by Numero, Estado, Inspetor. With exactly 1000 rows, the first
            // item's NumeroSequencial is returned; with none, 0 is returned; otherwise the last
            // item's value is returned. For example, 3 rows return the third row's
            // NumeroSequencial.
            ControleNumeroEquipamentoViewListInfo numeroList = ControleNumeroEquipamentoViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}' and LetraInicial = '{1}'", empresaId, (letra ?? string.Empty).Replace("'", "''")), "Numero, Estado, Inspetor");
            if (numeroList.Count == 1000)
                return numeroList[0].NumeroSequencial;
            else if (numeroList.Count == 0)
                return 0;
            else
                return numeroList[numeroList.Count - 1].NumeroSequencial;
        }

        /// <summary>
        /// retorna a prioxima letra para cadastro, caso nao existe, retorna vazio ("")
        /// </summary>
        /// <param name="empresaId"></param>
        /// <returns></returns>
        public static string ObterUltimoLetraCadastrado(Guid empresaId)
        {
            // Candidates are checked in array order, starting with "0". The first candidate whose
            // company has fewer than 1000 rows is returned, and empty means every candidate has
            // 1000 or more.
            string[] letras = { "0", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "P", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

            for (int i = 0; i < letras.Length; i++)
            {
                // Loads the full list for each candidate just to read Count, so this can run one
                // query per array entry.
                if (ControleNumeroEquipamentoViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}' and LetraInicial = '{1}'", empresaId, letras[i])).Count < 1000)
                    return letras[i];
            }

            return string.Empty;
        }
        /// <summary>
        /// retorna a capacidade do letraInicial informado
        /// </summary>
        /// <param name="empresaId"></param>
        /// <param name="letra"></param>
        /// <returns></returns>
        public static int ObterContaRegistro(Guid empresaId, string letra)
        {
            // The row count for the company and letter, obtained by loading every matching row.
            return ControleNumeroEquipamentoViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}' and LetraInicial = '{1}'", empresaId, (letra ?? string.Empty).Replace("'", "''"))).Count;
        }

        public static ControleNumeroEquipamentoViewListInfo GetByNumero(string numero)
        {
            return Get(string.Format("Numero = '{0}'", (numero ?? string.Empty).Replace("'", "''")));
        }

        #region GetProcessarConsulta

        public static ControleNumeroEquipamentoViewListInfo GetConsultaProcessada(ISearchBase searchObject)
        {
            return ProcessarConsulta(searchObject.GetFilter());
        }

        /// <summary>
        /// Walks the rows in Numero order, keeping the previous item and the first Numero of the
        /// open range. When the next row breaks continuity, the range is emitted as one item from
        /// numeroInicial to the previous item's Numero.
        /// </summary>
        private static ControleNumeroEquipamentoViewListInfo ProcessarConsulta(string filter)
        {
            ControleNumeroEquipamentoViewListInfo listaProcessada = new ControleNumeroEquipamentoViewListInfo();
            // The list is filled by hand, so change events are switched off and read-only is
            // lifted to allow Add. Both settings are restored before returning.
            listaProcessada.RaiseListChangedEvents = false;
            listaProcessada.IsReadOnly = false;

            ControleNumeroEquipamentoViewListInfo lista = null;

            lista = ControleNumeroEquipamentoViewListInfo.Get(filter, "Numero ASC");

            string numeroInicial = string.Empty;
            ControleNumeroEquipamentoViewChildInfo itemAnterior = null;

            foreach (ControleNumeroEquipamentoViewChildInfo item in lista)
            {
                if (itemAnterior == null)
                {
                    itemAnterior = item;
                    numeroInicial = item.Numero;
                }
                else
                {
                    // For Utilizado and Disponivel rows, Motivo and Inspetor do not split a range,
                    // and a range closed here carries empty values for both. Rows in other states
                    // also split when either of them changes.
                    if (itemAnterior.Estado == StatusControleEnum.Utilizado || itemAnterior.Estado == StatusControleEnum.Disponivel)
                    {
                        // Continuity needs the same company, the same letter, a NumeroSequencial
                        // exactly one higher, the same Estado and the same entry day. For example,
                        // sequences 1, 2, 3 then 5 close a range at 3 and start a new one at 5.
                        if (
                            item.Principal_EmpresasId != itemAnterior.Principal_EmpresasId ||
                            item.LetraInicial != itemAnterior.LetraInicial ||
                            item.NumeroSequencial != itemAnterior.NumeroSequencial + 1 ||
                            item.Estado != itemAnterior.Estado ||
                            item.DataEntrada.ToString("dd/MM/yyyy") != itemAnterior.DataEntrada.ToString("dd/MM/yyyy")
                            )
                        {
                            // Estado.ToString() stores the enum member name, which becomes the
                            // item's EstadoString.
                            listaProcessada.Add(ControleNumeroEquipamentoViewChildInfo.Get(numeroInicial, itemAnterior.Numero, itemAnterior.Estado.ToString(), string.Empty, itemAnterior.SIVPP_ResponsaveisInspecaoId, string.Empty, itemAnterior.DataEntrada, itemAnterior.LetraInicial));
                            numeroInicial = item.Numero;
                        }
                    }
                    else
                    {
                        if (
                            item.Principal_EmpresasId != itemAnterior.Principal_EmpresasId ||
                            item.LetraInicial != itemAnterior.LetraInicial ||
                            item.NumeroSequencial != itemAnterior.NumeroSequencial + 1 ||
                            item.Estado != itemAnterior.Estado ||
                            item.DataEntrada.ToString("dd/MM/yyyy") != itemAnterior.DataEntrada.ToString("dd/MM/yyyy") ||
                            item.Motivo != itemAnterior.Motivo ||
                            itemAnterior.Inspetor != item.Inspetor
                            )
                        {
                            listaProcessada.Add(ControleNumeroEquipamentoViewChildInfo.Get(numeroInicial, itemAnterior.Numero, itemAnterior.Estado.ToString(), itemAnterior.Inspetor, itemAnterior.SIVPP_ResponsaveisInspecaoId, itemAnterior.Motivo, itemAnterior.DataEntrada, itemAnterior.LetraInicial));
                            numeroInicial = item.Numero;
                        }
                    }

                    // Advanced after the comparison so the next row is tested against this one.
                    itemAnterior = item;
                }
            }
            // Emits the range still open after the loop, and this one keeps the previous item's
            // Inspetor and Motivo whatever its Estado. It is skipped when nothing was fetched,
            // because itemAnterior is then still null.
            if (lista.Count > 0)
                listaProcessada.Add(ControleNumeroEquipamentoViewChildInfo.Get(numeroInicial, itemAnterior.Numero, itemAnterior.Estado.ToString(), itemAnterior.Inspetor, itemAnterior.SIVPP_ResponsaveisInspecaoId, itemAnterior.Motivo, itemAnterior.DataEntrada, itemAnterior.LetraInicial));

            listaProcessada.IsReadOnly = true;
            listaProcessada.RaiseListChangedEvents = true;


            return listaProcessada;
        }
        #endregion

        #endregion
    }
}
