/*
 * Status-panel component that builds an OperationStatusPanel in Initialize and hands it the
 * owner's login, installation, update and content-panel components. Afterwards it forwards panel
 * access, caution and notice messages, and shutdown to that panel.
 */
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Components.Core.Status.GlobalMessages;
using System.Reflection;

namespace BranoZa.Components.OperationStatus {
    public class OperationStatusComponent : StatusPanelComponent {
        /// <summary>
        /// パネル
        /// </summary>
        private OperationStatusPanel panel;

        private OperationStatusMessage operationStatusMessage;

        /// <summary>
        /// Create instance
        /// </summary>
        public OperationStatusComponent() {
            this.order = 90;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize(Assembly assembly, BranoZaContext owner) {
            // The base initialization runs before the panel is built.
            base.Initialize(assembly, owner);

            operationStatusMessage = new OperationStatusMessage();
            // Panel, SetCautionMessage, SetNoticeMessage and Terminate all use panel, so
            // Initialize must have run before any of them is called.
            panel = new OperationStatusPanel();
            panel.LoginComponent = owner.Components.Find<LoginComponent>(); ;
            panel.InstallationAssistant = owner.InstallationAssistant; ;
            panel.UpdateLatestInfoComponent = owner.Components.Find<UpdateLatestInfoComponent>();
            panel.ContenPanelComponents = owner.Components.ContentPanelComponents;
            // The device-info event is subscribed only when the main form is a
            // DeviceInfoApplicationForm; otherwise the panel receives no such notifications.
            if (owner.MainForm is DeviceSetting.DeviceInfoApplicationForm) {
                (owner.MainForm as DeviceSetting.DeviceInfoApplicationForm).CurrentDeviceInfoChanged += panel.CurrentDeviceInfoChanged;
            }
        }

        /// <summary>
        /// 後始末
        /// </summary>
        public override void Terminate() {
            base.Terminate();

            // The panel receives its closed notification after the base termination has run.
            panel.OnClosed(System.EventArgs.Empty);
        }

        /// <summary>
        /// 表示言語切換
        /// </summary>
        public override void Localize() {
            base.Localize();

            // The null check lets Localize run before Initialize has created the message object.
            if (this.operationStatusMessage != null) {
                this.operationStatusMessage.Localize();
            }
        }
        /// <summary>
        /// パネルの取得
        /// </summary>
        public override ControlPanel Panel {
            get {
                return panel;
            }
        }

        /// <summary>
        /// 注意メッセージ制御ですよ
        /// </summary>
        /// <param name="message"></param>
        public override void SetCautionMessage(string message) {
            panel.SetCautionMessage(message);
        }

        /// <summary>
        /// お知らせメッセージの設定
        /// </summary>
        /// <param name="globalMessage"></param>
        public override void SetNoticeMessage(GlobalMessage globalMessage) {
            panel.SetNoticeMessage(globalMessage);
        }
    }
}
