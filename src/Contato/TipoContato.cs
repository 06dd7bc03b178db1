/*
 * Defines the three contact kinds as an enum with fixed integer values.
 */
using System;

namespace SIVPP.Library.Contato
{
    [Serializable]
    public class TipoContato
    {

        public enum ContatoTipo
        {
            Contratante = 0,
            Proprietario = 1,
            Condutor = 2
        }


    }
}
