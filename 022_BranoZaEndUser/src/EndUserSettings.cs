/*
 * Application settings for this edition that install WelsalioIdLoginSettings as the login settings
 * and otherwise leave loading and saving to the base class.
 */
using System.Xml;
using BranoZa.Components.Core;
using BranoZa.Components.Common.BrivaVoId;

namespace BranoZa.EndUser
{
    class EndUserSettings : ApplicationSettings
    {
        public EndUserSettings() : base()
        {
            LoginSettings = new WelsalioIdLoginSettings();
        }

        public override void Load(XmlNode node)
        {
            base.Load(node);
        }

        public override XmlNode Save(XmlDocument document)
        {
            //Edition specified XML setting save
            XmlNode applicationNode = base.Save(document);
            // A null node from base.Save is passed on as null.
            if (applicationNode == null)
            {
                return null;
            }

            return applicationNode;
        }
    }
}
