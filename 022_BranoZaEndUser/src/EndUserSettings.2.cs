using BranoZa.Components.Common.BrivaVoId;
using BranoZa.Components.Core;
using System.Xml;

namespace BranoZa.EndUser
{
    class EndUserSettings : ApplicationSettings
    {
        /// <summary>
        /// XML読み込みのコンストラクタ
        /// </summary>
        public EndUserSettings()
        {
            // Login settings are replaced with the WelsalioId variant in the constructor, so they
            // exist before Load or Save is called.
            LoginSettings = new WelsalioIdLoginSettings();
        }

        /// <summary>
        /// 設定情報を読み込む
        /// </summary>
        /// <param name="node">XMLノード</param>
        public override void Load(XmlNode node)
        {
            base.Load(node);
        }

        public override XmlNode Save(XmlDocument document)
        {
            XmlNode node = base.Save(document);
            // This adds nothing to the base node; a null result is passed on unchanged.
            if (node == null)
            {
                return null;
            }

            return node;
        }
    }
}
