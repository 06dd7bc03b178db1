/*
 * Collects a letter prefix and a number range, validates the range and hands it to
 * ControleNumeroEquipamento.IncluirSequencia, which inserts one record per number.
 * IncluirSequencia refuses to run while any rule is broken. The object itself is never stored;
 * creating it only runs the rules.
 */
using System;
using System.Text;
using Csla;
using Csla.Core;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using SIVPP.Library.Controle.ControleNumeroEquipamento;
using SIVPP_Mensagens;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Controle.ControleNumeroEquipamento
{
	[Serializable()]
	public class ControleNumeroEquipamentoInclusaoSequencia : BusinessBase<ControleNumeroEquipamentoInclusaoSequencia>
	{
		/// <summary>
		/// Twenty-four prefix letters; O and Q are not in the list.
		/// </summary>
		string[] letrasIniciais = new string[24] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "P", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

		#region Attributes

		/// <summary>
		/// Defaults to the one-character prefix "0", so the number 42 would be stored as "0000042".
		/// </summary>
		private string _letra = "0";
		private int _numeroEquipamentoInicial;
		private int _numeroEquipamentoFinal;
		private Guid _idValue = System.Guid.NewGuid();

		#endregion

		#region Business Properties

		// Atributes and properties
		public string Letra
		{
			get
			{
				return _letra;
			}
			set
			{
				if (value == null) value = string.Empty;
				if (!_letra.Equals(value))
				{
					_letra = value;
					PropertyHasChanged("Letra");
				}
			}
		}

		public int NumeroEquipamentoInicial
		{
			get
			{
				return _numeroEquipamentoInicial;
			}
			set
			{
				if (!_numeroEquipamentoInicial.Equals(value))
				{
					_numeroEquipamentoInicial = value;
					PropertyHasChanged("NumeroEquipamentoInicial");
				}
			}
		}

		public int NumeroEquipamentoFinal
		{
			get
			{
				return _numeroEquipamentoFinal;
			}
			set
			{
				if (!_numeroEquipamentoFinal.Equals(value))
				{
					_numeroEquipamentoFinal = value;
					PropertyHasChanged("NumeroEquipamentoFinal");
				}
			}
		}

		#endregion

		#region ValidationRules & AuthorizationRules

		// Propriedades para leitura possíveis de ID
		protected override object GetIdValue()
		{
			return _idValue;
		}

		private void AddCustomRules()
		{
		}

		private void AddCommonRules()
		{
			// Changing the initial number re-runs the rules on NumeroEquipamentoFinal, where the
			// range check is attached.
			ValidationRules.AddDependantProperty("NumeroEquipamentoInicial", "NumeroEquipamentoFinal", true);
			// The start must be at least 1, so a new object (start 0) is invalid until it is set.
			ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("NumeroEquipamentoInicial", 1, "O numero deve ser maior que zero."));
		}

		/// <summary>
		/// Registered per instance because ValidarSequenciaRule reads this object's fields rather
		/// than the target argument.
		/// </summary>
		protected override void AddInstanceBusinessRules()
		{
			ValidationRules.AddInstanceRule(ValidarSequenciaRule, "NumeroEquipamentoFinal");
		}


		private bool ValidarSequenciaRule(object target, RuleArgs e)
		{

			// The span is checked before the order. 1 to 1001 passes (difference 1000, 1001
			// numbers) and 1 to 1002 fails. A final below the start gives a negative difference
			// and falls to the next check.
			if (_numeroEquipamentoFinal - _numeroEquipamentoInicial > 1000)
			{
				e.Description = "Não é permitido incluir sequência maior que 1000 números";
				return false;
			}

			if (_numeroEquipamentoFinal < _numeroEquipamentoInicial)
			{
				e.Description = "O número final não pode ser menor que o inicial";
				return false;
			}

			return true;
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		#endregion

		#region Factory Methods

		private ControleNumeroEquipamentoInclusaoSequencia()
		{/* Require use of factory methods */ }

		public static ControleNumeroEquipamentoInclusaoSequencia New(Guid empresaId)
		{
			return DataPortal.Create<ControleNumeroEquipamentoInclusaoSequencia>(empresaId);
		}

		/// <summary>
		/// The company id matches New's signature but is not kept. The method only runs the rules,
		/// so broken rules show at once.
		/// </summary>
		[RunLocal()]
		protected void DataPortal_Create(Guid empresaId)
		{
			ValidationRules.CheckRules();
		}

		private void ConsultarNumeroEquipamentoInicial(Guid empresaId)
		{
			_letra = ControleNumeroEquipamentoViewListInfo.ObterUltimoLetraCadastrado(empresaId);
			_numeroEquipamentoInicial = ControleNumeroEquipamentoViewListInfo.ObterUltimoCadastrado(empresaId, _letra) + 1;
			_numeroEquipamentoFinal = _numeroEquipamentoInicial - ControleNumeroEquipamentoViewListInfo.ObterContaRegistro(empresaId, _letra) + 1000;
		}

		#endregion

		public bool IncluirSequencia(Guid empresaId)
		{
			var temp = _letra;

			// Broken-rule descriptions are joined one per line into the exception message, and
			// nothing is inserted.
			if (!IsValid)
			{
				var strBuilder = new StringBuilder();
				foreach (Csla.Validation.BrokenRule regraQuebrada in BrokenRulesCollection)
				{
					strBuilder.AppendLine(regraQuebrada.Description);
				}
				throw new InvalidOperationException(string.Format(MensagemErro.ObjetoInvalido, strBuilder.ToString()));
			}

			// The company id comes with each call and is not read from this object.
			return ControleNumeroEquipamento.IncluirSequencia(NumeroEquipamentoInicial,
				NumeroEquipamentoFinal,
				temp,
				empresaId);
		}

	}
}
