/*
 * Holds one read-only report row for list views. It is built from a `SafeDataReader` that the
 * caller has already advanced to the row, because `Get` and `Fetch` never call `Read` themselves.
 * The stored type code becomes a `TipoRelatorioEnum` when the row loads. The `TipoRelatorioCodigo`
 * and `TipoRelatorioValor` properties convert that enum back to text through
 * `TipoRelatorioListValue`, and `SituacaoString` maps the active flag to a display label.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;
using OtimizaCsla;
using System.ComponentModel;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Relatorio
{
    [Serializable()]
    public class RelatorioViewChildInfo : ReadOnlyBase<RelatorioViewChildInfo>
    {
        Guid _id = Guid.Empty;
        Guid _principal_EmpresasId = Guid.Empty;
        /// <summary>
        /// The type is kept as an enum, not as the column's text. `TipoRelatorioCodigo` derives the
        /// code again on each call.
        /// </summary>
        TipoRelatorioEnum _tipoRelatorio;
        String _nome = string.Empty;
        String _descricao = string.Empty;
        Byte[] _binario;
        Boolean _situacao;

        [DataObjectField(true,false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        public TipoRelatorioEnum TipoRelatorio
        {
            get { return _tipoRelatorio; }
        }

        public String TipoRelatorioCodigo
        {
            get { return TipoRelatorioListValue.GetCodigo(_tipoRelatorio); }
        }

        public String TipoRelatorioValor
        {
            get { return TipoRelatorioListValue.GetValor(_tipoRelatorio); }
        }

        public String Nome
        {
            get { return _nome; }
        }

        public String Descricao
        {
            get { return _descricao; }
        }

        public Byte[] Binario
        {
            // The stored array itself is returned, not a copy.
            get { return _binario; }
        }

        public Boolean Situacao
        {
            get { return _situacao; }
        }

        public String SituacaoString
        {
            // This returns `"Ativo"` when the flag is true and `"Inativo"` when it is false.
            get
            {
                if (_situacao)
                    return "Ativo";
                return "Inativo";
            }
        }

        protected override Object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// The method is internal so that only the library's list code can build rows, one per
        /// reader position.
        /// </summary>
        internal static RelatorioViewChildInfo Get(SafeDataReader dr)
        {
            return new RelatorioViewChildInfo(dr);
        }

        private RelatorioViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                // The code read from the column is converted with
                // `TipoRelatorioListValue.GetEnum`. Any exception from that call is caught below
                // along with the read errors.
                _tipoRelatorio = TipoRelatorioListValue.GetEnum(dr.GetString("TipoRelatorio"));
                _nome = dr.GetString("Nome");
                _descricao = dr.GetString("Descricao");
                _binario = (Byte[])dr["Binario"];
                _situacao = dr.GetBoolean("Situacao");
            }
            catch (Exception ex)
            {
                // Every read or conversion error in this block is rethrown as
                // `DataReaderException`, with the original exception passed along.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}
