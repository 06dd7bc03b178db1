/*
 * Flattens one row of the due-to-expire service order view into a plain, mutable item, spreading
 * the row's service type text across four boolean flags. The constructor copies the order number,
 * dates, party names and value straight across. It then sets at most one flag from TipoServico, so
 * an item built this way never has two flags true.
 */
using System;
using Csla;

namespace SIVPP.Library.OrdemServico.OrdensServicoAVencer
{
    public class OrdemServicoAVencerItens
    {
        string _numeroOs = string.Empty;
        string _nomeProprietario = string.Empty;
        string _nomeContratante = string.Empty;
        /// <summary>
        /// The four Possui flags have independent setters; only the constructor ties them to a
        /// single service type, and later assignments can set several at once.
        /// </summary>
        bool _possuiCiv = false;
        bool _possuiCipp = false;
        bool _possuiDescontaminacao = false;
        bool _possuiOutros = false;
        decimal _valorOs = 0;
        DateTime _dataAbertura = DateTime.MinValue;
        DateTime _dataVencimento = DateTime.MinValue;

        #region Propriedades
        public string NumeroOs
        {
            get { return _numeroOs; }
            set { _numeroOs = value; }
        }
        public string NomeProprietario
        {
            get { return _nomeProprietario; }
            set { _nomeProprietario = value; }
        }
        public string NomeContratante
        {
            get { return _nomeContratante; }
            set { _nomeContratante = value; }
        }

        public bool PossuiCiv
        {
            get { return _possuiCiv; }
            set { _possuiCiv = value; }
        }

        public bool PossuiCipp
        {
            get { return _possuiCipp; }
            set { _possuiCipp = value; }
        }

        public bool PossuiDescontaminacao
        {
            get { return _possuiDescontaminacao; }
            set { _possuiDescontaminacao = value; }
        }

        public bool PossuiOutros
        {
            get { return _possuiOutros; }
            set { _possuiOutros = value; }
        }

        public decimal ValorOs
        {
            get { return _valorOs; }
            set { _valorOs = value; }
        }
        public DateTime DataAbertura
        {
            get { return _dataAbertura; }
            set {  _dataAbertura = value; }  
        }
        public DateTime DataVencimento
        {
            get { return _dataVencimento; }
            set {  _dataVencimento = value; }  
        }
        #endregion

        /// <summary>
        /// The child must be non-null, because its members are read directly and nothing is checked
        /// first.
        /// </summary>
        public OrdemServicoAVencerItens(OrdemServicoAVencerViewChildInfo child)
        {
            _numeroOs = child.NumeroOs;
            _dataAbertura = child.DataAbertura;
            _dataVencimento = child.DataVencimento;
            _nomeContratante = child.ContratanteNome;
            _nomeProprietario = child.ProprietarioNome;
            _valorOs = child.Valor;

            // string.Equals is ordinal and case-sensitive, so "civ" or "Cipp" match nothing. An
            // empty or unmatched TipoServico leaves all four flags false; the Descontaminacao test
            // expects exactly that mixed-case spelling.
            if (child.TipoServico.Equals("CIV"))
                _possuiCiv = true;
            else if (child.TipoServico.Equals("CIPP"))
                _possuiCipp = true;
            else if (child.TipoServico.Equals("OUTROS"))
                _possuiOutros = true;
            else if (child.TipoServico.Equals("Descontaminacao"))
                _possuiDescontaminacao = true;
        }
    }
}
