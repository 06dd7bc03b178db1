using System;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Inspecoes
{
	/// <summary>
	/// Inspeção com cancelamento pendente
	/// </summary>
	[Serializable()]
	public class InspecoesCanceladasChildInfo : ReadOnlyBase<InspecoesCanceladasChildInfo>
	{
		#region Propriedades de negócio
        
        private Guid _inspecaoId = Guid.Empty;
        /// <summary>
        /// Retorna o identificador da inspecao
        /// </summary>
        public Guid InspecaoId
        {
            get { return _inspecaoId; }
        }
        
        private Guid _empresaId = Guid.Empty;
        /// <summary>
        /// Retorna o identificador da empresa
        /// </summary>
        public Guid EmpresaId
        {
            get { return _empresaId; }
        }

        private string _empresaCnpj = string.Empty;
        /// <summary>
        /// Retorna o CNPJ da empresa
        /// </summary>
        public string EmpresaCnpj
        {
            get { return _empresaCnpj; }
        }

        private string _empresaNomeRazaoSocial = string.Empty;
        /// <summary>
        /// Retorna o nome ou razão social da empresa
        /// </summary>
        public string EmpresaNomeRazaoSocial
        {
            get { return _empresaNomeRazaoSocial; }
        }

        private string _empresaLogin = string.Empty;
        /// <summary>
        /// Retorna o login da empresa para acesso ao WS NIT
        /// </summary>
        public string EmpresaLogin
        {
            get { return _empresaLogin; }
        }

        private string _empresaSenha = string.Empty;
        /// <summary>
        /// Retorna a senha da empresa para acesso ao WS NIT
        /// </summary>
        public string EmpresaSenha
        {
            get { return _empresaSenha; }
        }

        private string _laudoNumero = string.Empty;
        /// <summary>
        /// Retorna o número do laudo
        /// </summary>
        public string LaudoNumero
        {
            get { return _laudoNumero; }
        }

        private string _laudoDigitoVerificador = string.Empty;
        /// <summary>
        /// Retorna o digito verificador do laudo 
        /// </summary>
        public string LaudoDigitoVerificador
        {
            get { return _laudoDigitoVerificador; }
        }

        private string _tipoServicoGarraria = string.Empty;
        /// <summary>
        /// Retorna o tipo de serviço GARRARIA 
        /// </summary>
        public string TipoServicoGarraria
        {
            get { return _tipoServicoGarraria; }
        }

        private string _motivoCancelamento = string.Empty;
        /// <summary>
        /// Retorna o motivo do cancelamento
        /// </summary>
        public string MotivoCancelamento
        {
            get { return _motivoCancelamento; }
        }
 
		/// <summary>
		/// Retorna uma chave identificadora do objeto
		/// </summary>
		protected override object GetIdValue()
		{
			return _laudoNumero;
		}

		#endregion

		#region Factory Methods

        internal static InspecoesCanceladasChildInfo Get(SafeDataReader dr)
        {
            return new InspecoesCanceladasChildInfo(dr);
        }

        /// <summary>
        /// Construtor que carrega os dados a partir de um SafeDataReader
        /// </summary>
        /// <param name="dr"></param>
        private InspecoesCanceladasChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        
        #endregion
        
		#region Data Access

        /// <summary>
        /// Carrega o objeto a partir do SafeDataReader
        /// </summary>
        /// <param name="dr">o SafeDataReader</param>
        private void Fetch(SafeDataReader dr)
        {
            // Os campos do objeto são carregados por valores
            FetchObject(dr);
            // os campos filhos são carregados por outros objetos
            FetchChildren(dr);
        }
        
        /// <summary>
        /// Carrega as informações do objeto pai
        /// </summary>
        /// <param name="dr"></param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _inspecaoId = dr.GetGuid("InspecaoId");
                _empresaId = dr.GetGuid("EmpresaId");
                _empresaLogin = dr.GetString("EmpresaLogin");
                _empresaSenha = dr.GetString("EmpresaSenha");
                _empresaCnpj = dr.GetString("EmpresaCnpj");
                _empresaNomeRazaoSocial = dr.GetString("EmpresaNomeRazaoSocial");
                _laudoNumero = dr.GetString("LaudoNumero");
                _laudoDigitoVerificador = dr.GetString("LaudoDigitoVerificador");
                _tipoServicoGarraria = dr.GetString("TipoServico"); 
                _motivoCancelamento = dr.GetString("MotivoCancelamento");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
        
        /// <summary>
        /// Método para carregar os objetos filhos do objeto pai. Caso não existam filhos esse método não precisa ser chamado
        /// </summary>
        /// <param name="dr"></param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

		#endregion        
	}
}
