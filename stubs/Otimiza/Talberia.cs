// Stands in for the maker's Talberia utility library (renamed fork of Otimiza): namespace
// Talberia (InternalDateTime, MaskedString, Cryptography) and Talberia.Utils.ImageUtil.
// No file imports both Otimiza and Talberia; each member here forwards to its Otimiza twin.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Talberia
{
    public static class InternalDateTime
    {
        public static DateTime Now { get { return Otimiza.InternalDateTime.Now; } }
    }

    public static class MaskedString
    {
        public static string RemoveMask(string value) { return Otimiza.MaskedString.RemoveMask(value); }

        public static string RenderMask(string value, params string[] masks) { return Otimiza.MaskedString.RenderMask(value, masks); }
    }

    public static class Cryptography
    {
        public static string EncodePassword(string password) { return Otimiza.Cryptography.EncodePassword(password); }
    }
}

namespace Talberia.Utils
{
    public static class ImageUtil
    {
        public static byte[] GetArrayFrom(Bitmap bitmap, ImageFormat format) { return Otimiza.Utils.ImageUtil.GetArrayFrom(bitmap, format); }
    }
}
