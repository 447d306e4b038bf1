using System.IO;

namespace RcfCodecFileDecoder.Properties
{
    /// <summary>
    /// The codec assemblies embedded in this program.
    /// </summary>
    internal class Resources
    {
        internal static byte[] Jaltavel
        {
            get { return Read("Jaltavel.dll"); }
        }

        internal static byte[] Jaltavel_RcfCodec
        {
            get { return Read("Jaltavel.RcfCodec.dll"); }
        }

        /// <summary>
        /// Names must match the manifest resource names exactly. An unknown name gives a null
        /// stream, which fails at CopyTo. Each call returns a fresh copy.
        /// </summary>
        private static byte[] Read(string name)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream(name))
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
