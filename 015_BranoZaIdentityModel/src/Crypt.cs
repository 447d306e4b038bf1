using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security.AccessControl;

namespace BranoZa.IdentityModel
{
    public static class Crypt
    {
        [DllImport("rfp.dll")]
        private static extern void _fpk_(long tick, string guid, byte[] fp);

        [DllImport("rfp.dll")]
        private static extern void _fpi_(long tick, string guid, byte[] fp);

        private static ICryptoTransform CreateDecryptor()
        {
            var key = new byte[16];
            var iv = new byte[16];
            var assemblyGuid = (typeof(Crypt).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0] as GuidAttribute).Value;
            var aes = new AesCryptoServiceProvider();
            _fpk_(DateTime.Now.Ticks, assemblyGuid, key);
            _fpi_(DateTime.Now.Ticks, assemblyGuid, iv);

            return aes.CreateDecryptor(key, iv);
        }

        private static ICryptoTransform CreateEncryptor()
        {
            var key = new byte[16];
            var iv = new byte[16];
            var assemblyGuid = (typeof(Crypt).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0] as GuidAttribute).Value;
            var aes = new AesCryptoServiceProvider();
            _fpk_(DateTime.Now.Ticks, assemblyGuid, key);
            _fpi_(DateTime.Now.Ticks, assemblyGuid, iv);

            return aes.CreateEncryptor(key, iv);
        }

        public static byte[] Encrypt(byte[] data)
        {
            return CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
        }

        public static byte[] Decrypt(byte[] data)
        {
            return CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
        }
    }
}
