/*
 * Stand-in para Draberix.Security.Criptografy (assembly do fornecedor, ausente): uma cifra
 * reversível (AES) com uma chave própria deste stand-in; o texto cifrado vai em Base64.
 * Criptografy (Draberix.Class) cifra da mesma forma.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Draberix.Security.Criptografy
{
    public static class CriptoDecripto
    {
        private static readonly byte[] chave = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("stand-in Draberix.Stubs"));
        private static readonly byte[] vetor = new byte[16];

        private static Aes aes()
        {
            var a = Aes.Create();
            a.Key = chave;
            a.IV = vetor;
            return a;
        }

        public static string Crypto(string texto)
        {
            byte[] b = Encoding.UTF8.GetBytes(texto ?? "");
            using (var a = aes())
            using (var t = a.CreateEncryptor())
                return Convert.ToBase64String(t.TransformFinalBlock(b, 0, b.Length));
        }

        public static string Descrypto(string cifrado)
        {
            byte[] b = Convert.FromBase64String(cifrado ?? "");
            using (var a = aes())
            using (var t = a.CreateDecryptor())
                return Encoding.UTF8.GetString(t.TransformFinalBlock(b, 0, b.Length));
        }
    }
}

namespace Draberix.Security
{
    /// <summary>Existe para que "using Draberix.Security;" tenha o que importar; nada dele é usado.</summary>
    public static class SecurityNamespace { }
}

namespace Draberix.Class
{
    public static class Criptografy
    {
        public static string Crypto(string texto)
        {
            return Draberix.Security.Criptografy.CriptoDecripto.Crypto(texto);
        }
    }
}
