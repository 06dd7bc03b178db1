/*
 * Builds the data for the back ("verso") of a CIPP report. The private constructor loads the CIPP
 * by id and fills the single observations field, which GetDataSetRepresentation passes to
 * ObjectAdapter.Fill as table "CippVerso" in a new DataSet. The field is set only during
 * construction.
 */
using System;
using OtimizaCsla.Data;
using System.Data;

namespace SIVPP.Library.Reports
{
	[Serializable()]
	public class CippVerso : IDataReport
	{
	    private System.Guid _osId = System.Guid.Empty;

		#region Construtor
		
		private CippVerso(System.Guid osCipp)
		{
		    _osId = osCipp;
		    PopulaVerso(CIPP.CIPP.Get(_osId));
		}
		
		/// <summary>
		/// This is the only way to create an instance, because the constructor is private.
		/// </summary>
		public static CippVerso GetCippVerso(System.Guid osId)
		{
		    return new CippVerso(osId);
		}
				
		#endregion Construtor
		
		#region Propriedades
		
        private string _campo31Observacoes = string.Empty;
        public string Campo31Observacoes
        {
            get { return _campo31Observacoes; }
        }
	
	    #endregion Propriedades
		
		#region Data
		
		public DataSet GetDataSetRepresentation()
		{
			ObjectAdapter _oa = new ObjectAdapter();
			DataSet ds = new DataSet("CippDataSet");

			_oa.Fill(ds, "CippVerso", this);

			return ds;
		}

		/// <summary>
		/// The schema is written from a freshly built DataSet, so it reflects the current
		/// observations.
		/// </summary>
		public DataSet SaveXmlSchema(string fileName)
		{
			DataSet ds = this.GetDataSetRepresentation();
			ds.WriteXmlSchema(fileName);
			return ds;
		}
		#endregion Data
		#region Helpers
		
	    private void PopulaVerso(CIPP.CIPP cipp)
	    {
	        // A null lookup leaves observations empty.
	        if (cipp == null) return;
	        
	        _campo31Observacoes = cipp.Observacao;

	        // When a CIV number exists, a line citing that certificate and an "NA" legend follow
	        // the stored observation.
	        if (!string.IsNullOrEmpty(cipp.NumeroCIV))
	        {
                _campo31Observacoes += Environment.NewLine;
                _campo31Observacoes += "VIDE CERTIFICADO DE INSPEÇÃO VEICULAR - CIV N.º " + cipp.NumeroCIV + ", EM ANEXO.";
                _campo31Observacoes += Environment.NewLine;
                _campo31Observacoes += "\"NA\" (NÃO APLICÁVEL)";
	        }
	    }
	    #endregion Helpers
	}
}
