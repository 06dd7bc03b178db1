using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.TipoServico
{
	/// <summary>
	/// TipoServico (read only child object).<br/>
	/// This is a generated base class of <see cref="TipoServicoViewChildInfo"/> business object.
	/// </summary>
    [Serializable]
    public class TipoServicoViewChildInfo : ReadOnlyBase<TipoServicoViewChildInfo>
	{
		#region Business Properties

        private int _id;
        private string _descricao = string.Empty;
        /// <summary>
        /// Holds the enum form of the boolean Situacao column, converted on load.
        /// </summary>
        private SIVPP.Library.Listas.SituacaoEnum _situacao;

        /// <summary>
        /// Interno único.
        /// </summary>
        /// <value>Gets the id.</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }


        /// <summary>
        /// Descricao.
        /// </summary>
        /// <value>Gets the Descricao.</value>
        public string Descricao
        {
            get { return _descricao; }
        }

        /// <summary>
        /// Situacao.
        /// </summary>
        /// <value>Gets the Situacao.</value>
        public SIVPP.Library.Listas.SituacaoEnum Situacao
        {
            get { return _situacao; }
        }

        /// <summary>
        /// Situacao Código.
        /// </summary>
        /// <value>Gets the Situacao Código.</value>
        public string SituacaoCodigo
        {
            // Derived from the enum on every read, not stored.
            get
            {
                return SIVPP.Library.Listas.SituacaoListValue.GetCodigo(_situacao);
            }
        }

        /// <summary>
        /// Situacao Valor.
        /// </summary>
        /// <value>Gets the Situacao Valor.</value>
        public string SituacaoValor
        {
            get
            {
                return SIVPP.Library.Listas.SituacaoListValue.GetValor(_situacao);
            }
        }

        #endregion

        #region OBJECT IDENTITY

        /// <summary>
        /// Returns the key value of the object.
        /// </summary>
        /// <value>The Id value.</value>
        /// <returns>Interno único.</returns>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="TipoServicoViewChildInfo"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        /// <returns>A reference to the fetched <see cref="TipoServicoViewChildInfo"/> object.</returns>
        internal static TipoServicoViewChildInfo Get(SafeDataReader dr)
        {
            return new TipoServicoViewChildInfo(dr);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="TipoServicoViewChildInfo"/> class from being created.
        /// </summary>
        private TipoServicoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

		/// <summary>
		/// Loads a <see cref="TipoServicoViewChildInfo"/> object from the given SafeDataReader.
		/// </summary>
		/// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            FetchChildren(dr);
        }


        /// <summary>
        /// Loads a <see cref="TipoServicoViewChildInfo"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetInt32("Id");
            _descricao = dr.GetString("Descricao");
            // The boolean column is turned into the enum here, so callers never see the raw bit.
            _situacao = SIVPP.Library.Listas.SituacaoListValue.GetEnum(dr.GetBoolean("Situacao"));
        }

        /// <summary>
        /// Fetches the children.
        /// </summary>
        /// <param name="dr">The dr.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
