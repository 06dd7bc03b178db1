/*
 * Loads a monthly report from a stored procedure over a date range and publishes the rows through
 * a static list that reporting code turns into a DataSet. Get sends the date range through the
 * data portal. The fetch reads each row into the fetching object's own fields, copies those fields
 * into a separate object built with New, and swaps the collected objects into the static list at
 * the end. GetDataSetRepresentation and SaveXmlSchema read only that static list, so they reflect
 * the last completed Get and give an empty table before any Get.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using TalberiaCsla.Data;

namespace SIVPP.Library.RelatoriosMensal
{
	[Serializable()]
	public class RelatorioQtdMes : BusinessBase<RelatorioQtdMes>
	{
		#region Properties
        private string _descricao = string.Empty;
        private int _mes;
        private int _total;
        private string _situacao = string.Empty;
        private string _mesNome = string.Empty;
        private int _ano;
        
        public static List<RelatorioQtdMes> ListaRelatorioQtdMes
        {
            get { return _listaRelatorioQtdMes; }
        }
        /// <summary>
        /// Shared by every caller in the process; each fetch replaces the whole reference rather
        /// than adding to the existing list.
        /// </summary>
        private static List<RelatorioQtdMes> _listaRelatorioQtdMes = new List<RelatorioQtdMes>();
        
        /// <summary>
        /// Marks Mes as primary key and identity for designers and data-binding tools that read
        /// DataObjectField.
        /// </summary>
        [DataObjectField(true, true)]
        public int Mes
        {
            get { return _mes; }
        }
        public string Descricao
        {
            get { return _descricao; }
        }
        public int Total
        {
            get { return _total; }
        }
        public string Situacao
        {
            get { return _situacao; }
        }
        public string MesNome
        {
            get { return _mesNome; }
        }
        public int Ano
        {
            get { return _ano; }
        }
		#endregion

		#region Constructors
		protected RelatorioQtdMes() {}
		#endregion

		#region Business Methods
        /// <summary>
        /// The month number is the identity value given to CSLA, so two rows for the same month
        /// carry the same identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _mes;
        }
		#endregion

		#region Factory Methods
		public static RelatorioQtdMes New(int mes, string descricao, int total, string situacao)
		{
			// DataPortal_Create copies the four values into the new object's fields, and RunLocal
			// keeps that step on the calling side.
			return DataPortal.Create<RelatorioQtdMes>(new CreateCriteria(mes, descricao, total, situacao));
		}

        public static RelatorioQtdMes Get(DateTime dataInicial, DateTime dataFinal)
        {
            return DataPortal.Fetch<RelatorioQtdMes>(new Criteria(dataInicial, dataFinal));
        }
		#endregion

        #region DataPortal Implementations
        [Serializable()]
        protected class Criteria
        {
            public DateTime DataInicial;
            public DateTime DataFinal;
            public Criteria(
              DateTime dataInicial, DateTime dataFinal)
            {
                this.DataInicial = dataInicial;
                this.DataFinal = dataFinal;
            }
        }

        [Serializable()]
        protected class CreateCriteria
        {
            public int Mes;
            public string Descricao = string.Empty;
            public int Total;
            public string Situacao = string.Empty;

            public CreateCriteria(int mes, string descricao, int total, string situacao)
            {
                this.Mes = mes;
                this.Descricao = descricao;
                this.Total = total;
                this.Situacao = situacao;
            }
        }

        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria createCriteria)
        {
            _mes = createCriteria.Mes;
            _descricao = createCriteria.Descricao;
            _total = createCriteria.Total;
            _situacao = createCriteria.Situacao;
        }

        private void DataPortal_Fetch(Criteria criteria)
        {

            using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
            {
                // abre a conexão
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown as DatabaseConnectionException carrying the
                    // connection; the using block still disposes the connection.
                    throw new Csla.DatabaseConnectionException(connection, ex);
                }

                // carrega os dados
                ExecuteFetch(connection, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // Both dates are passed unchanged, and the procedure decides which rows the range
                // includes.
                cm.CommandText = "RelatorioServicoRealizadoMes_Get";
                cm.Parameters.AddWithValue("@DataInicial", criteria.DataInicial);
                cm.Parameters.AddWithValue("@DataFinal", criteria.DataFinal);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    List<RelatorioQtdMes> lista = new List<RelatorioQtdMes>();
                    while (dr.Read())
                    {
                        // The row goes into this object's fields first and is then copied out
                        // through New. After the loop this object therefore holds the last row's
                        // values, or its defaults when the procedure returns no rows.
                        FetchObject(dr);
                        lista.Add(New(Mes, Descricao, Total, Situacao));
                    }
                    // The list is assigned only after every row is read, so an exception in
                    // FetchObject leaves the previous list in place.
                    _listaRelatorioQtdMes = lista;
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _mes = dr.GetInt32("Mes");
                _descricao = dr.GetString("Descricao");
                // The stored value is the Situacao column after conversion through GetEnum and
                // then GetValor, not the raw column text.
                _situacao = SIVPP.Library.Listas.StatusOrdemServicoItemListValue.GetValor(SIVPP.Library.Listas.StatusOrdemServicoItemListValue.GetEnum(dr.GetString("Situacao")));
                _total = dr.GetInt32("Total");
            }
            catch (Exception ex)
            {
                // Any missing column, type mismatch or failure in the Situacao conversion surfaces
                // as DataReaderException.
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr) { }

        public static System.Data.DataSet GetDataSetRepresentation()
        {
            TalberiaCsla.Data.ObjectAdapter rptAdapter = new TalberiaCsla.Data.ObjectAdapter();
            System.Data.DataSet dsRelatorioInspecaoMes = new System.Data.DataSet("RelatorioInspecaoMesDataSet");
            // The DataSet and table names are fixed strings that differ from the class name. The
            // table is filled from the static list as it stands at call time.
            rptAdapter.Fill(dsRelatorioInspecaoMes, "RelatorioInspecaoMes",_listaRelatorioQtdMes);

            return dsRelatorioInspecaoMes;
        }

        public static System.Data.DataSet SaveXmlSchema(string fileName)
        {
            System.Data.DataSet dsRelatorioInspecaoMes = GetDataSetRepresentation();
            // Only the schema is written to fileName, not the rows; the filled DataSet is still
            // returned so the caller can use its data.
            dsRelatorioInspecaoMes.WriteXmlSchema(fileName);
            return dsRelatorioInspecaoMes;
        }
        #endregion
	}
}
