/*
 * Makes the installation component use EndUserInstallationAssistant, whose ServerResource
 * EndUserApp reads right after creating this component.
 */
using BranoZa.Components.Core;

namespace BranoZa.EndUser.Installation
{
    /// <summary>
    /// 必要なインストールを実施するコンポーネントのクラス。
    /// </summary>
    public class EndUserInstallationComponent : InstallationComponent
    {
        /// <summary>
        /// 初期化を行う。
        /// </summary>
        public EndUserInstallationComponent()
        {
            this.InstallationAssistant = new EndUserInstallationAssistant();
        }
    }
}
