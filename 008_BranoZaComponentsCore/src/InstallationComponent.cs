/*
 * Component that holds an InstallationAssistant supplied by a derived class, hands it to the owner
 * context and configures it during Initialize. It copies the saved installation ID into the
 * assistant, points it at files in the application data folder and loads the local server
 * resource. StartInstallationWork later runs the assistant's background work and reports progress
 * to the first status panel found. On completion, the possibly new ID is written back to the
 * application settings and the status returns to idle.
 */
using BranoZa.Common.ServerResources;
using BranoZa.Components.Core.Status;
using System.ComponentModel;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public abstract class InstallationComponent : Component, IOperationCancelRequest
    {
        public const string SERVER_RESOURCE_FILE_NAME = "ServerResource.xml";

        public InstallationComponent()
        {
            // Order 80 sorts this component before any that keep the default int.MaxValue.
            this.order = 80;
        }

        /// <summary>
        /// Must be set by the derived class before Initialize, which uses it directly.
        /// </summary>
        public virtual InstallationAssistant InstallationAssistant { get; protected set; }

        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            owner.InstallationAssistant = InstallationAssistant;

            if (owner.ApplicationSettings != null)
            {
                // Without application settings, the assistant keeps whatever ID it already had.
                InstallationAssistant.InstallationId = owner.ApplicationSettings.InstallationId;
            }

            // Editions other than these two leave ServerResource.EditionMode as it was.
            switch (owner.Edition)
            {
                case BranoZaEdition.EndUser:
                    ServerResource.EditionMode = ServerResource.EditionType.EndUser;
                    break;
                case BranoZaEdition.FieldService:
                    ServerResource.EditionMode = ServerResource.EditionType.FieldService;
                    break;
            }


            // The file path has to be set before LoadServerResource, which reads from it.
            InstallationAssistant.ServerResourceFilePath =
                System.IO.Path.Combine(owner.ApplicationDataPath, SERVER_RESOURCE_FILE_NAME);
            InstallationAssistant.LoadServerResource();
            InstallationAssistant.InstallationWorkCompleted +=
                InstallationAssistant_InstallationWorkCompleted;
            InstallationAssistant.InstallerInfoFilePath = System.IO.Path.Combine(owner.ApplicationDataPath, "InstallerInfo.xml");
        }

        private void InstallationAssistant_InstallationWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // サーバから新しいインストールID取得済みの場合があるのでここで反映
            owner.ApplicationSettings.InstallationId = InstallationAssistant.InstallationId;
            // The ID is copied back and the settings are saved each time the work completes,
            // whether or not the ID changed.
            owner.SaveSetting();

            UpdateStatus(OperationStatus.Idle);
        }

            #region IOperationCancelRequest members

        public void OperationCancelRequested()
        {
            InstallationAssistant.CancelInstallationWork();
        }

        public void StartInstallationWork()
        {
            // A run already in progress makes the call do nothing, so no second worker starts and
            // no status is sent.
            if (InstallationAssistant.InstallationIsBusy)
                return;

            // Status panels are told about the server-to-PC transfer before the worker starts.
            this.UpdateStatus(OperationStatus.BusyServerToPC);
            UpdateServerAccessStatus(DataTransferringState.RightDirection);

            InstallationAssistant.StartInstallationWork();
        }

        #endregion

        #region 進捗状態の更新

        private void UpdateStatus(ContentStatus status)
        {
            var statusChanged = new ContentStatusChangedEventArgs(status);

            // Only the first status panel component found is updated; when there is none, the
            // status is not shown anywhere.
            StatusPanelComponent statusPanelComponent = owner.Components.Find<StatusPanelComponent>();
            if (statusPanelComponent != null)
            {
                (statusPanelComponent.Panel as StatusPanel).ContentStatusChanged(this, statusChanged);
            }
        }

        private void UpdateServerAccessStatus(DataTransferringState state)
        {
            var request = new AccessStatus(AccessStatus.TargetType.Server, null);
            request.State = state;
            UpdateStatus(request);
        }

        #endregion
    }
}
