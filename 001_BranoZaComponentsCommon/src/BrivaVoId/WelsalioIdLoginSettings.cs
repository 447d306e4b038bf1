/*
 * Keeps the WelsalioID login settings: the keep-logged-in flag and the password, on top of the
 * base settings. It reads and writes them as child nodes of the base XML node. The password is
 * stored only in encrypted form under LoginPasswordE.
 */
using System.Xml;

using BranoZa.Components.Core;
using BranoZa.Components.Core.Cryptography;

namespace BranoZa.Components.Common.BrivaVoId
{
    public class WelsalioIdLoginSettings : LoginSettings
    {
        public WelsalioIdLoginSettings()
        {
            // MemorizeId defaults to true and keep-logged-in to false until Load overwrites them.
            this.MemorizeId = true;
            this.IsKeepLoggedIn = false;
        }

        public bool IsKeepLoggedIn { get; set; }

        public string LoginPassword { get; set; }

        public override void Load(XmlNode node)
        {
            base.Load(node);

            this.IsKeepLoggedIn = XmlIOHelper.ReadNodeAsBool(node, "IsKeepLoggedIn", this.IsKeepLoggedIn);

            string encryptedLoginPassword = XmlIOHelper.ReadNodeAsString(node, "LoginPasswordE");
            // Save writes the password whatever the flag says. The form pre-fills it only when
            // IsKeepLoggedIn is true.
            this.LoginPassword = SimpleCryptoTool.Decrypt("LoginPasswordE", encryptedLoginPassword, false);
        }

        public override XmlNode Save(XmlDocument document)
        {
            XmlNode node = base.Save(document);

            XmlIOHelper.AppendChild(node, "IsKeepLoggedIn", this.IsKeepLoggedIn);

            string encryptedLoginPassword = SimpleCryptoTool.Encrypt("LoginPasswordE", this.LoginPassword);
            XmlIOHelper.AppendChild(node, "LoginPasswordE", encryptedLoginPassword);

            return node;
        }
    }
}
