/*
 * Represents one non-conformity entry with a generated key and three required, length-limited text
 * fields. New asks the CSLA data portal to create the object, and DataPortal_Create runs locally
 * and checks the rules at once. A fresh entry therefore starts invalid until Adicional, Item and
 * Descricao are filled. The setters guard against null and trim their input before the rules see
 * it.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Validation;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    [Serializable()]
    public class INaoConformidade : BusinessBase<INaoConformidade>
    {
        #region Business Properties

        /// <summary>
        /// A new Guid per instance with no setter, so the key is fixed at construction. GetIdValue
        /// returns it for CSLA's identity comparisons.
        /// </summary>
        private Guid _id = Guid.NewGuid();
		[System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }
        private Guid _sIVPP_DadosRNCCIPPId = Guid.Empty;
        public Guid SIVPP_DadosRNCCIPPId
        {
            get
            {
                return _sIVPP_DadosRNCCIPPId;
            }
        }
        private string _adicional = string.Empty;
        public string Adicional
        {
            get
            {
                return _adicional;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // Trimming happens before the change check and before the rules run. So
                // whitespace-only input fails the required rule, and leading or trailing spaces do
                // not count toward the 300-character limit.
                value = value.Trim();
                if (!_adicional.Equals(value))
                {
                    _adicional = value;
                    PropertyHasChanged("Adicional");
                }
            }
        }

        private string _item = string.Empty;
        public string Item
        {
            get
            {
                return _item;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_item.Equals(value))
                {
                    _item = value;
                    PropertyHasChanged("Item");
                }
            }
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }
		#endregion	

        #region Factory Methods

        protected INaoConformidade()
        {
            /* require use of factory methods */
        }

        public static INaoConformidade New()
        {
            // Goes through the data portal instead of the constructor, so DataPortal_Create runs
            // and the rules are evaluated on the new object.
            return DataPortal.Create<INaoConformidade>();
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Data Access
		
        [RunLocal]
        protected override void DataPortal_Create()
        {
			// With every field still empty, all three StringRequired rules break here, so IsValid
			// is false until each field is set.
			this.ValidationRules.CheckRules();
        }

        #endregion
        
        #region Business Rules

        private void AddCustomRules()
        {
		}

        private void AddCommonRules()
        {

			// Each field gets a required rule and a maximum length: 300 for Adicional, 10 for Item
			// and 255 for Descricao. The messages are the text users see when a rule breaks.
			ValidationRules.AddRule(CommonRules.StringRequired, "Adicional", "Campo adicional é obrigatório");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Adicional", 300, "Descrição adicional excedeu o número máximo de 300 caracteres"));

			ValidationRules.AddRule(CommonRules.StringRequired, "Item", "Campo item é obrigatório");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Item", 10, "Item excedeu o número máximo de 10 caracteres"));

			ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "Campo descrição é obrigatório");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255, "Descrição excedeu o número máximo de 255 caracteres"));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion 
    }
}
