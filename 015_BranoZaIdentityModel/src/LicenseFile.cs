using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace BranoZa.IdentityModel
{
    public static class LicenseFile
    {
        public static void Write(string filepath, License license)
        {
            var bytes = Create(license);
            File.WriteAllBytes(filepath, bytes);
        }

        public static License OpenRead(string filepath)
        {
            return Read(File.ReadAllBytes(filepath));
        }

        public static License Read(byte[] bytes)
        {
            License result = null;
            var xs = new XmlSerializer(typeof(License));
            using (var ms = new MemoryStream(Crypt.Decrypt(bytes)))
            {
                result = xs.Deserialize(ms) as License;
            }

            return result;
        }

        public static byte[] Publish(License license, string publishid, string type)
        {
            var encrypted_license = Convert.ToBase64String(Create(license));

            var doc = new System.Xml.Linq.XDocument();
            var elem = new System.Xml.Linq.XElement("Publish", new System.Xml.Linq.XAttribute("createion", DateTime.Now));
            elem.Add(new System.Xml.Linq.XElement("PublishID", publishid));
            elem.Add(new System.Xml.Linq.XElement("Type", type));
            elem.Add(new System.Xml.Linq.XElement("License", encrypted_license));
            doc.Add(elem);

            var data = doc.ToString();

            return Crypt.Encrypt(Encoding.UTF8.GetBytes(data));
        }

        public static Hashtable Disclose(byte[] publish)
        {
            var data = Crypt.Decrypt(publish);

            var doc = System.Xml.Linq.XDocument.Parse(Encoding.UTF8.GetString(data));

            var publishid = doc.Root.Element("PublishID").Value;
            var type = doc.Root.Element("Type").Value;

            var license = LicenseFile.Read(Convert.FromBase64String(doc.Root.Element("License").Value));

            return new Hashtable
            {
                { "PublishID", publishid },
                { "Type", type },
                { "License", license }
            };
        }

        public static byte[] Create(License license)
        {
            byte[] result = null;
            var xs = new XmlSerializer(typeof(License));
            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, license);
                result = Crypt.Encrypt(ms.ToArray());
            }

            return result;
        }
    }
}
