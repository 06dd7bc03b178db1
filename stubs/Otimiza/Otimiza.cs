// Stands in for the maker's utility library, namespace Otimiza (InternalDateTime, MaskedString,
// Cryptography, Validations, ShortGuid, CustomDictionary) with Otimiza.Utils.ImageUtil,
// Otimiza.Windows.DatabaseVersion and Otimiza.Windows.UI.DatabaseControl.Core.DatabaseConnection.
// Written from the callers in src; the Talberia namespace (Talberia.cs) forwards here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Otimiza
{
    // The clock the business objects stamp their dates with.
    public static class InternalDateTime
    {
        public static DateTime Now { get { return DateTime.Now; } }
    }

    // Masks whose '#' stand for the characters of the value, e.g. "###.###.###-##".
    public static class MaskedString
    {
        // Only the letters and digits of the value, e.g. "123.456.789-09" -> "12345678909".
        public static string RemoveMask(string value)
        {
            return value == null ? string.Empty : new string(value.Where(char.IsLetterOrDigit).ToArray());
        }

        // The value laid into the mask with as many '#' as it has characters; when none has that
        // many, the smallest mask that holds it, else the largest, with the characters left over
        // after it (so a CNPJ under the CPF mask does not come out 14 characters long).
        public static string RenderMask(string value, params string[] masks)
        {
            string valor = RemoveMask(value);
            if (valor.Length == 0)
                return valor;
            string[] ordenadas = masks.OrderBy(Posicoes).ToArray();
            string mascara = ordenadas.FirstOrDefault(m => Posicoes(m) >= valor.Length) ?? ordenadas.Last();
            StringBuilder sb = new StringBuilder();
            int i = 0;
            foreach (char c in mascara)
            {
                if (i >= valor.Length)
                    break;
                sb.Append(c == '#' ? valor[i++] : c);
            }
            return sb.Append(valor.Substring(i)).ToString();
        }

        private static int Posicoes(string mascara)
        {
            return mascara.Count(c => c == '#');
        }
    }

    public static class Cryptography
    {
        // One-way encoding of a password as stored in the users' tables: SHA-256 of its UTF-8
        // bytes, in Base64 (44 characters).
        public static string EncodePassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
        }
    }

    public static class Validations
    {
        // A CNPJ (masked or not) with its two check digits right.
        public static bool CnpjValid(string cnpj)
        {
            return DigitosValidos(MaskedString.RemoveMask(cnpj), 14);
        }

        // A CPF (masked or not) with its two check digits right.
        public static bool CpfValid(string cpf)
        {
            return DigitosValidos(MaskedString.RemoveMask(cpf), 11);
        }

        // Modulo 11 check digits: weights 2..9 from the right for a CNPJ, 2..n for a CPF.
        private static bool DigitosValidos(string numero, int tamanho)
        {
            if (numero.Length != tamanho || !numero.All(char.IsDigit) || numero.Distinct().Count() == 1)
                return false;
            for (int n = tamanho - 2; n < tamanho; n++)
            {
                int soma = 0;
                for (int i = 0; i < n; i++)
                {
                    int peso = n - i + 1;
                    if (tamanho == 14 && peso > 9)
                        peso -= 8;
                    soma += (numero[i] - '0') * peso;
                }
                int digito = soma % 11 < 2 ? 0 : 11 - soma % 11;
                if (numero[n] - '0' != digito)
                    return false;
            }
            return true;
        }
    }

    // A Guid written in 22 URL-safe Base64 characters.
    public class ShortGuid
    {
        private readonly Guid _guid;

        public ShortGuid(Guid guid)
        {
            _guid = guid;
        }

        public override string ToString()
        {
            return Convert.ToBase64String(_guid.ToByteArray()).Replace("/", "_").Replace("+", "-").Substring(0, 22);
        }
    }

    // Key/value pairs kept in order and looked up by key.
    public class CustomDictionary<T, C> : KeyedCollection<T, KeyValuePair<T, C>>
    {
        public void Add(T key, C value)
        {
            Add(new KeyValuePair<T, C>(key, value));
        }

        protected override T GetKeyForItem(KeyValuePair<T, C> item)
        {
            return item.Key;
        }
    }
}

namespace Otimiza.Utils
{
    public static class ImageUtil
    {
        // The image's bytes in its own file format (PNG for an image made in memory).
        public static byte[] GetArrayFrom(Bitmap bitmap)
        {
            ImageFormat formato = bitmap.RawFormat.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Png : bitmap.RawFormat;
            return GetArrayFrom(bitmap, formato);
        }

        public static byte[] GetArrayFrom(Bitmap bitmap, ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, format);
                return ms.ToArray();
            }
        }
    }
}

namespace Otimiza.Windows
{
    // The version a database records of itself, in its table BancoVersoes (Banco, Versao).
    public class DatabaseVersion
    {
        public string Version { get; private set; }

        // Empty when the database has no such table or no row for that name.
        public static DatabaseVersion GetDatabaseVersion(string banco, string connectionString)
        {
            DatabaseVersion retorno = new DatabaseVersion { Version = string.Empty };
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cm = new SqlCommand("SELECT Versao FROM BancoVersoes WHERE Banco = @Banco", cn))
                {
                    cm.Parameters.AddWithValue("@Banco", banco);
                    cn.Open();
                    retorno.Version = Convert.ToString(cm.ExecuteScalar());
                }
            }
            catch (SqlException)
            {
            }
            return retorno;
        }
    }
}

namespace Otimiza.Windows.UI.DatabaseControl.Core
{
    public static class DatabaseConnection
    {
        // The folder shared by the programs for the database update scripts.
        public static string CaminhoComum
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Otimiza", "Comum"); }
        }
    }
}
