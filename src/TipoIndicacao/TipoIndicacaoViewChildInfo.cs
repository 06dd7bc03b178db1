/*
 * Read-only item built from the reader row that its caller has already positioned. It copies four
 * columns once and exposes them without setters. Get does not call Read, so advancing the reader
 * is up to the caller. SituacaoString maps the flag to display text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.TipoIndicacao
{
    [Serializable]
    public class TipoIndicacaoViewChildInfo
        : ReadOnlyBase<TipoIndicacaoViewChildInfo>
    {
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }
        public string Nome
        {
            get { return _nome; }
        }
        public bool Situacao
        {
            get { return _situacao; }
        }
        public string SituacaoString
        {
            get
            {
                // True gives "Ativo" and false gives "Inativo".
                if (_situacao == true)
                {
                    return "Ativo";
                }
                else
                {
                    return "Inativo";
                }
            }
        }


        /// <summary>
        /// Supplies the id CSLA uses to identify this item.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        internal static TipoIndicacaoViewChildInfo Get(SafeDataReader dr)
        {
            return new TipoIndicacaoViewChildInfo(dr);
        }

        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _nome = string.Empty;
        private bool _situacao;

        private TipoIndicacaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Any reader failure, such as a missing column, is rethrown as DataReaderException.
            try
            {
                _id  = dr.GetGuid("Id");
                _principal_EmpresasId  = dr.GetGuid("Principal_EmpresasId");
                _nome  = dr.GetString("Nome");
                _situacao  = dr.GetBoolean("Situacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            
        }
    }
}
