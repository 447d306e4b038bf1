/*
 * Adds SaveAsRcf to XmlDocument, which saves the document encoded beside plainFilePath through
 * RcfCodecFile.Save.
 */
using System.Xml;

namespace BranoZa.Components.Core.Cryptography
{
    public static class RcfCodecFileExtension
    {
        public static void SaveAsRcf(this XmlDocument document, string plainFilePath)
        {
            RcfCodecFile.Save(plainFilePath, document);
        }
    }
}
