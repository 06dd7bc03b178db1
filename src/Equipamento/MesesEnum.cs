/*
 * Codes 1 to 12 equal calendar month numbers, so casting a month number gives the member; ND is 0.
 */
using System;

namespace SIVPP.Library.Equipamento
{
    [Serializable]
    public enum MesesEnum
    {
        ND = 0,
        JAN = 1,
        FEV = 2,
        MAR = 3, 
        ABR = 4, 
        MAI = 5, 
        JUN = 6, 
        JUL = 7, 
        AGO = 8, 
        SET = 9, 
        OUT = 10,
        NOV = 11, 
        DEZ = 12
    }
}
