/*
 * Uses reflection to list an object's public writable instance properties of type string, decimal,
 * int or Guid, keeping only those declared directly on its runtime type. Each one is wrapped in a
 * PropriedadeInfo. PropriedadeInfo stores the name and type and compares by name, which is what
 * lets Sort order the list alphabetically.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.Specialized;

namespace SIVPP.Library.Core
{
    [Serializable]
    public class ListaCampos
    {

        public static PropriedadeInfo[] ObterListaCampos(object objeto)
        {
            // A null objeto throws here.
            Type tipo = objeto.GetType();
            HybridDictionary hd = new HybridDictionary();

            List<PropriedadeInfo> pInfos = new List<PropriedadeInfo>();
            // Inherited properties are skipped because DeclaringType must equal the runtime type,
            // and read-only ones because CanWrite must hold. Types such as DateTime or int? are
            // never listed because they match none of the four types.
            foreach (PropertyInfo info in tipo.GetProperties(BindingFlags.Instance | BindingFlags.Public| BindingFlags.SetProperty))
            {
                // Verificar se existe replicação da propriedade por estar na base ou no BusinessBase
                
                if (info.DeclaringType == tipo && info.CanWrite)
                {
                    // Verificação de campos que serão filtrados
                    if (info.PropertyType == typeof(string) || info.PropertyType == typeof(decimal) || info.PropertyType == typeof(int) || info.PropertyType == typeof(Guid))
                    {
                        pInfos.Add(new PropriedadeInfo(info));
                    }
                }
            }

            // Ordenando
            pInfos.Sort();

            // The array comes back ordered by property name.
            return pInfos.ToArray();            
        }
    }

    [Serializable]
    public class PropriedadeInfo : IComparable<PropriedadeInfo>
    {        
        private PropertyInfo _propertyInfo;
        private string _propertyName;
        private Type _propertyType;
        private string _propertyTypeString;

        #region Propriedades

        /// <summary>
        /// Obtém a PropertInfo.
        /// </summary>
        public PropertyInfo PropertyInfo
        {
            get { return _propertyInfo; }
        }
        /// <summary>
        /// Obtém o nome da propriedade.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
        }
        /// <summary>
        /// Obtém o tipo da propriedade.
        /// </summary>
        public Type PropertyType
        {
            get { return _propertyType; }
        }
        /// <summary>
        /// Obtém o tipo da propriedade por extenso.
        /// </summary>
        public string PropertyTypeString
        {
            get { return _propertyTypeString; }
        }

        #endregion        
        public PropriedadeInfo(PropertyInfo propertyInfo)
        {
            _propertyInfo = propertyInfo;
            // Name and type are taken once at construction. PropertyTypeString is the short type
            // name, for example "Int32" for an int property.
            _propertyName = _propertyInfo.Name;
            _propertyType = _propertyInfo.PropertyType;
            _propertyTypeString = _propertyInfo.PropertyType.Name;
        }

        public int CompareTo(PropriedadeInfo other)
        {
            // Uses string.CompareTo, which compares with the current culture.
            return this.PropertyName.CompareTo(other.PropertyName);
        }

        public override string ToString()
        {
            return _propertyName;            
        }
    }
}
