using System.Security.Cryptography;
using System.Text;

namespace SIVPP.Library.Core
{
    public static class Cryptography
    {
        /// <summary>
        /// Função que converte uma string no hash md5
        /// </summary>
        /// <param name="text">texto a ser convertido</param>
        /// <returns>Texto codificado em md5</returns>
        public static string MD5Hash(string text)
        {
            // The text is read as ASCII, so any character outside ASCII becomes '?' before it is
            // hashed, and two different strings can give the same hash.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            //compute hash from the bytes of text
            md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));

            //get hash result after compute it
            byte[] result = md5.Hash;

            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                //change it into 2 hexadecimal digits
                //for each byte
                strBuilder.Append(result[i].ToString("x2"));
            }

            return strBuilder.ToString();
        }
    }
}
