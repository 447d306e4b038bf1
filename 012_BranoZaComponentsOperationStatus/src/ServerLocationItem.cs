/*
 * Draws one server-location image, chosen by the connection state and server location that an
 * OperationStatusManager reports. Localize must run before Draw, because it builds the dictionary
 * that Draw reads, and StatusPanelStatusManager must also be set first. Each location gets an
 * image and a display name; the name comes from ResourceService and falls back to the enum name if
 * the lookup throws. Draw uses only the image, and the name shows up only through ToString.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using BranoZa.Common;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Components.OperationStatus.Properties;

namespace BranoZa.Components.OperationStatus
{
    /// <summary>
    /// サーバーの場所を表示するアイテム
    /// 描画も描く
    /// </summary>
    class ServerLocationItem : DrawItem
    {
        /// <summary>
        /// Draw reads ConnectionState and ServerLocation from this on every call, so it must be
        /// assigned before the first Draw.
        /// </summary>
        public OperationStatusManager StatusPanelStatusManager { get; set; }

        private const int SERVER_TEXT_OFFSET_Y = 62;

        #region サーバーロケーション ローカライズ

        /// <summary>
        /// サーバーの場所 リソース
        /// </summary>
        private class ServerLocationResource
        {
            public Image Image { get; set; }
            public string Name { get; set; }
            public override string ToString()
            {
                // NoServer, Disconnected and General always have an empty Name, so they give just
                // "Location: ".
                return "Location: " + Name;
            }
        }

        #endregion

        /// <summary>
        /// サーバーの場所ごとのリソース
        /// </summary>
        Dictionary<ServerLocation, ServerLocationResource> serverLocationResourceList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name">アイテム名</param>
        public ServerLocationItem(string name)
            : base(name)
        {
        }

        /// <summary>
        /// ローカライズリソースの登録
        /// </summary>
        public void Localize()
        {
            // イメージとローカライズ自体はリソースで管理
            serverLocationResourceList = new Dictionary<ServerLocation, ServerLocationResource>();
            // An empty key skips the lookup and leaves Name empty. Each call builds a fresh
            // dictionary, so calling Localize again does not hit duplicate keys from an earlier
            // call.
            AddLocalizedResource(ServerLocation.NoServer, Resources.ServerLocation_NoServer, "");
            AddLocalizedResource(ServerLocation.Disconnected, Resources.ServerLocation_Disconnected, "");
            AddLocalizedResource(ServerLocation.General, Resources.ServerLocation_General, "");
            AddLocalizedResource(ServerLocation.Japan, Resources.ServerLocation_Japan, "ServerLocationName_Japan");
            AddLocalizedResource(ServerLocation.America, Resources.ServerLocation_America, "ServerLocationName_America");
            AddLocalizedResource(ServerLocation.Europe, Resources.ServerLocation_Europe, "ServerLocationName_Europe");
        }

        /// <summary>
        /// ローカライズリソースの作成
        /// </summary>
        /// <param name="serverLocation">サーバーの場所</param>
        /// <param name="displayImage">表示するイメージ</param>
        /// <param name="displayResourceString">表示するローカライズ文字列</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "予想していない範囲はすべてキャッチ")]
        private void AddLocalizedResource(ServerLocation serverLocation, Image displayImage, string displayResourceString)
        {
            var resource = new ServerLocationResource();
            resource.Image = displayImage;
            if (string.IsNullOrEmpty(displayResourceString))
            {
                resource.Name = "";
            }
            else
            {
                try
                {
                    // Any exception here falls back to the enum name; for example,
                    // ServerLocation.Japan gives "Japan".
                    resource.Name = ResourceService.GetString(displayResourceString);
                }
                catch (System.Exception)
                {
                    // ローカライズできなかったら場所の名前を表示する
                    resource.Name = serverLocation.ToString();
                }
            }
            // Dictionary.Add throws on a duplicate key, so each location can be registered only
            // once per Localize call.
            serverLocationResourceList.Add(serverLocation, resource);

        }

        /// <summary>
        /// リソースの登録状況を確認する
        /// </summary>
        [Conditional("DEBUG")]
        private void CheckRegisterdResoure()
        {
            // Calls to this method exist only in DEBUG builds. It walks every ServerLocation
            // value, and the first one with no entry raises a trace failure and exits the
            // application.
            foreach (ServerLocation location in System.Enum.GetValues(typeof(ServerLocation)))
            {
                if (!serverLocationResourceList.TryGetValue(location, out var resource))
                {
                    Trace.Fail("StatusPanel::Localize() 登録状況検査", string.Format("location:{0} を登録してません！", location));
                    System.Windows.Forms.Application.Exit();
                }
            }
        }


        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="g">描画先</param>
        public override void Draw(Graphics g)
        {
            if (!Visible)
            {
                return;
            }

            ServerLocationResource resource;
            // The connection state wins over the location: NoServer and Disconnected use their own
            // images whatever ServerLocation holds. Any other state looks up the manager's
            // ServerLocation, and an unregistered value throws KeyNotFoundException.
            switch (StatusPanelStatusManager.ConnectionState)
            {
                case ConnectionStatus.State.NoServer:
                    resource = serverLocationResourceList[ServerLocation.NoServer];
                    break;

                case ConnectionStatus.State.Disconnected:
                    resource = serverLocationResourceList[ServerLocation.Disconnected];
                    break;

                default:
                    resource = serverLocationResourceList[StatusPanelStatusManager.ServerLocation];
                    break;
            }

            // Only the image is drawn, into this item's Rect; the localized Name is not painted.
            g.DrawImage(resource.Image, Rect);
        }
    }
}
