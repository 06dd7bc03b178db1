/*
 * Holds one postal address: CEP, street, starting and ending neighborhood, locality and state
 * abbreviation, all strings that default to empty. It has only plain get and set accessors, and
 * Enderecos fills it when a CEP lookup finds a row.
 */
using System;

namespace SIVPP.Library.Enderecos
{
	[Serializable()]
	public class Endereco
	{
		private string _cep = "";
		public string Cep
		{
			get {return _cep;}
			set {_cep = value;}
		}

		private string _logradouro = "";
		public string Logradouro
		{
			get {return _logradouro;}
			set {_logradouro = value;}
		}

		private string _bairroInicial = "";
		public string BairroInicial
		{
			get {return _bairroInicial;}
			set {_bairroInicial = value;}
		}

		private string _bairroFinal = "";
		public string BairroFinal
		{
			get {return _bairroFinal;}
			set {_bairroFinal = value;}
		}

		private string _localidade = "";
		public string Localidade
		{
			get {return _localidade;}
			set {_localidade = value;}
		}

		private string _uf = "";
		public string Uf
		{
			get {return _uf;}
			set {_uf = value;}
		}

		public Endereco()
		{}
		
		/// <summary>
		/// Stores the arguments as given, so null arguments are kept as null despite the empty
		/// defaults.
		/// </summary>
		public Endereco(string cep, string logradouro, string bairroInicial, string bairroFinal, string localidade, string uf)
		{
			_cep = cep;
			_logradouro = logradouro;
			_bairroInicial = bairroInicial;
			_bairroFinal = bairroFinal;
			_localidade = localidade;
			_uf = uf;
		}
	}
}
