using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

#if WINFORMS
using SIVPP.Library;
#endif

namespace SIVPP.Library.Relatorio.InspecoesReprovadasNovo
{
    /// <summary>
    /// Decription of "SIVPP_InspecoesReprovadas_View"
    /// </summary>
    [Serializable()]
    public class InspecoesReprovadasViewChildInfo : ReadOnlyBase<InspecoesReprovadasViewChildInfo>
    {
        #region DataMembers

        private SmartDate _dataAberturaServico = new SmartDate(true);
        [System.ComponentModel.DataObjectField(true, false)]
        public DateTime DataAberturaServico
        {
            get { return this._dataAberturaServico.Date; }
        }

        [System.ComponentModel.DataObjectField(true, false)]
        public string DataAberturaServicoString
        {
            get { return this._dataAberturaServico.Text; }
        }

        private SmartDate _dataVencimento = new SmartDate(true);
        public DateTime DataVencimento
        {
            get { return this._dataVencimento.Date; }
        }

        public string DataVencimentoString
        {
            get { return this._dataVencimento.Text; }
        }

        private string _numeroOs = string.Empty;
        public string NumeroOs
        {
            get { return this._numeroOs; }
        }

        private string _nomeProprietario = string.Empty;
        public string NomeProprietario
        {
            get { return this._nomeProprietario; }
        }

        private string _cpfCnpjProprietario = string.Empty;
        public string CpfCnpjProprietario
        {
            get { return this._cpfCnpjProprietario; }
        }

        private Guid _itemId = Guid.Empty;
        public Guid ItemId
        {
            get { return this._itemId; }
        }

        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get { return this._tipoServico; }
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get { return this._descricao; }
        }

        private Guid _inspecaoId = Guid.Empty;
        public Guid InspecaoId
        {
            get { return this._inspecaoId; }
        }

        private string _norma = string.Empty;
        public string Norma
        {
            get { return this._norma; }
        }

        private SmartDate _inspecaoAberturaDataHora = new SmartDate(true);
        public DateTime InspecaoAberturaDataHora
        {
            get { return this._inspecaoAberturaDataHora.Date; }
        }

        public string InspecaoAberturaDataHoraString
        {
            get { return this._inspecaoAberturaDataHora.Text; }
        }
        private SmartDate _inspecaoConclusaoDataHora = new SmartDate(true);
        public DateTime InspecaoConclusaoDataHora
        {
            get { return this._inspecaoConclusaoDataHora.Date; }
        }

        public string InspecaoConclusaoDataHoraString
        {
            get { return this._inspecaoConclusaoDataHora.Text; }
        }
        private bool _aprovado;
        public bool Aprovado
        {
            get { return this._aprovado; }
        }

        private string _situacao = string.Empty;
        public string Situacao
        {
            get { return this._situacao; }
        }

        public string SituacaoFormatada
        {
            get
            {
                switch (_situacao)
                {
                    case "AP":
                        return "Aprovada";
                    case "R":
                        return "Reprovada";
                    case "CA":
                        return "Cancelada";
                    case "V":
                        return "Vencida";
                }

                return "Aberta";
            }
        }

        #endregion

        #region PrimaryKey

        protected override object GetIdValue()
        {
            return _dataAberturaServico;
        }
        #endregion

        #region Factory Methods

        internal static InspecoesReprovadasViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecoesReprovadasViewChildInfo(dr);
        }

        private InspecoesReprovadasViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _dataAberturaServico = dr.GetSmartDate("DataAberturaServico", this._dataAberturaServico.EmptyIsMin, System.DateTimeKind.Local);
                _dataVencimento = dr.GetSmartDate("DataVencimento", this._dataVencimento.EmptyIsMin, System.DateTimeKind.Local);
                _numeroOs = dr.GetString("NumeroOs");
                _nomeProprietario = dr.GetString("NomeProprietario");
                _cpfCnpjProprietario = dr.GetString("CpfCnpjProprietario");
                _itemId = dr.GetGuid("ItemId");
                _tipoServico = dr.GetString("TipoServico");
                _descricao = dr.GetString("Descricao");
                _inspecaoId = dr.GetGuid("InspecaoId");
                _norma = dr.GetString("Norma");
                _inspecaoAberturaDataHora = dr.GetSmartDate("InspecaoAberturaDataHora", this._inspecaoAberturaDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _inspecaoConclusaoDataHora = dr.GetSmartDate("InspecaoConclusaoDataHora", this._inspecaoConclusaoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _aprovado = dr.GetBoolean("Aprovado");
                _situacao = dr.GetString("Situacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}
