using BranoZa.Components.Core.GlobalMessages;

namespace BranoZa.EndUser.GlobalMessages
{
    /// <summary>
    /// メッセージ配信コンポーネントのクラス。
    /// </summary>
    class EndUserGlobalMessageComponent : GlobalMessageComponent
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public EndUserGlobalMessageComponent()
        {
            
        }
    }
}
