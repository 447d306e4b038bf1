/*
 * Rewrites the registry string: InitializeOnsCryptoFile reads it and writes the same value
 * straight back. Initialize hooks that method to the end-user installation component's
 * InstallationWorkCompleted event, so the rewrite reruns after each completed installation work.
 */
using System.Reflection;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.Cryptography
{
	/// <summary>
	/// End ユーザーの暗号化含め、サービス属性参照・更新処理を管理するコンポーネント。
	/// </summary>
	internal class EndUserCryptoComponent : OnsCryptoComponent
	{
		/// <summary>
		/// コンポーネントの初期化処理を実行する。
		/// </summary>
		/// <param name="assembly">初期化コンポーネントを保持するアセンブリ。</param>
		/// <param name="owner">BranoZaアプリケーションの実行コンテキスト情報を保持するオブジェクト。</param>
		public override void Initialize (Assembly assembly, BranoZaContext owner)
		{
			base.Initialize (assembly, owner);
			// Subscribes only after base.Initialize has run. The lambda captures owner, so every
			// later run uses this same context.
			this.SetupInstallationWorkCompletedEvnet (owner);
		}


		/// <summary>
		/// 現在の値を取得し、書き戻す。
		/// </summary>
		/// <param name="owner">BranoZaアプリケーションの実行コンテキスト情報を保持するオブジェクト。</param>
		protected override void InitializeOnsCryptoFile (BranoZaContext owner)
		{
			var iCom = owner.Components.Find<Installation.EndUserInstallationComponent> ();

			// Writes back exactly what was read, with no change in between.
			var pCrypt = this.GetRegistryString ();
			this.SetRegistryString (pCrypt);
		}


		#region Event Handlers の登録
		private void SetupInstallationWorkCompletedEvnet(BranoZaContext owner)
		{
			owner.Components.Find<Installation.EndUserInstallationComponent> ().InstallationAssistant.InstallationWorkCompleted += (s, e) => InitializeOnsCryptoFile(owner);
		}
		#endregion
	}
}
