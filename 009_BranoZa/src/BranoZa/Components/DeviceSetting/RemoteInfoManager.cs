/*
 * Looks up and changes the remote-management records that a server holds for devices, and uploads
 * device history files to that server. Requests go through WebClientEx to URLs taken from
 * ServerResource. QueryAllRemoteInfo builds an ID for each device from its last valid info, posts
 * the list as XML, copies each matching server record into the device's own RemoteManagementInfo,
 * and then raises RemoteInfoChanged. The query and SetRemoteManagementInfo share idleEvent as a
 * busy flag: each resets it on entry, sets it again in finally, and returns false at once while
 * the other holds it. History upload is a two-step exchange in which UploadDeviceHistory_Request
 * may return a max event number that UploadDeviceHistory_Upload then sends along with the file.
 */
using System;
using System.Collections.Generic;
using BranoZa.Common.Device;
using BranoZa.Common.RemoteService;
using BranoZa.Components.Core;
using System.Threading;
using UploadDeviceHistoryResult = BranoZa.Common.RemoteService.UploadDeviceHistoryResult;
using UploadDeviceHistoryResponse = BranoZa.Common.RemoteService.UploadDeviceHistoryResponse;
using UploadDeviceHistoryOperationType = BranoZa.Common.RemoteService.UploadDeviceHistoryOperationType;
using UploadDeviceHistoryUploadType = BranoZa.Common.RemoteService.UploadDeviceHistoryUploadType;
using System.ComponentModel;
using System.Net;
using Status = BranoZa.Components.Core.Status;
using RemoteInfoComponent = BranoZa.Common.Device.RemoteInfoComponent;
using RemoteInfoComponentList = BranoZa.Common.Device.RemoteInfoComponentList;
using RemoteManagementInfo = BranoZa.Common.RemoteService.RemoteManagementInfo;

namespace BranoZa.Components.DeviceSetting
{
    #region RemoteInfoManager 本体

    public class RemoteInfoManager : UpdateLatestInfoManager.IInvokable
    {
        public delegate void RemoteInfoChangedEventHandler(object sender, RemoteInfoChangedEventArgs e);
        public event EventHandler<RemoteInfoChangedEventArgs> RemoteInfoChanged;
        BackgroundWorker serverAccessWorker = new BackgroundWorker();
        /// <summary>
        /// Starts signaled, which means idle; a reset handle means a query or set operation is
        /// running.
        /// </summary>
        ManualResetEvent idleEvent = new ManualResetEvent(true);
        /// <summary>
        /// Invoked directly for Busy, Idle and access-state updates when QueryAllRemoteInfo runs
        /// with updateOperationStatus true, and by UpdateServerAccessStatus, so it should be
        /// assigned before those paths run.
        /// </summary>
        public BranoZa.Components.Core.UpdateStatusHandler UpdateStatus;

        System.Diagnostics.TraceSource tracer = new System.Diagnostics.TraceSource("RemoteInfoManager");

        #region プロパティ

        public BranoZa.Common.ServerResources.DeviceManagement ServerResource { get; set; }
        public CombinedDeviceInfoList CombinedDeviceInfoList { get; set; }
        public BranoZa.Components.Core.LoginFunction LoginManager { get; set; }
        public BranoZa.Components.Core.InstallationAssistant InstallationAssistant { get; set; }
        /// <summary>
        /// WaitOne with a zero timeout returns at once: true when signaled (idle), so the property
        /// is true only while the handle is reset.
        /// </summary>
        public bool IsBusy { get { return idleEvent.WaitOne(0) == false; } }
        /// <summary>
        /// Callers can wait on this handle to block until the running query or set operation
        /// finishes.
        /// </summary>
        public WaitHandle IdleWaitHandle { get { return idleEvent; } }
        /// <summary>
        /// Set by OnUpdateLatestInformation to the outcome of its last QueryAllRemoteInfo call.
        /// </summary>
        public bool UpdateLatestInformationResult { get; set; }

        #endregion

        public RemoteInfoManager()
        {
        }

        #region リモート管理情報操作

        /// <summary>
        /// Same as the two-argument overload with status reporting turned on.
        /// </summary>
        public bool QueryAllRemoteInfo(CombinedDeviceInfoList infoList)
        {
            return QueryAllRemoteInfo(infoList, true);
        }

        /// <summary>
        /// Returns true only when the request, the response parsing and the copy into infoList all
        /// complete. It returns false when no device yields an ID, when another operation is
        /// running, or when any exception is caught. The ID list is built before the busy check, so
        /// a busy call still reads every device.
        /// </summary>
        public bool QueryAllRemoteInfo(CombinedDeviceInfoList infoList, bool updateOperationStatus)
        {
            bool result = false;
            string url = string.Empty;

            DeviceIDList idList = new DeviceIDList();

            foreach (CombinedDeviceInfo item in infoList)
            {
                DeviceID deviceId = CreateDeviceID(item);
                if (deviceId != null)
                {
                    idList.List.Add(deviceId);
                }
            }
            // For example, if every device lacks a model name or a serial number, no request is
            // sent and no status is touched.
            if (idList.List.Count == 0)
            {
                return false;
            }

            // Checked before Reset, so a refused call never clears the busy state of the call that
            // is already running.
            if (IsBusy)
            {
                return false;
            }

            try
            {
                // From here on, the finally block restores the idle state on every path, including
                // exceptions.
                idleEvent.Reset();
                if (updateOperationStatus)
                {
                    UpdateStatus(Status.OperationStatus.Busy);
                    // Access is shown as Both while the request runs; on a WebException this is
                    // replaced with Error.
                    UpdateServerAccessStatus(Status.DataTransferringState.Both);
                }

                // 1. Requestデータ生成
                url = ServerResource.QueryRemoteInfo.ServerUrl;
                // The request body is the serialized DeviceIDList XML, which holds one entry per
                // device that produced an ID.
                WebClientEx client = new WebClientEx();
                string requestString = idList.ToXElement().ToString();

                // 2. Request実行
                string responseString = client.UploadString(url, requestString);

                // 3. Response解析
                RemoteInfoComponentList remoteInfoList = RemoteInfoComponentList.Create(responseString);

                // 4. 各情報にちょこまかコピー
                foreach (CombinedDeviceInfo item in infoList)
                {
                    // The ID is rebuilt here to match the device against the response entries;
                    // devices without an ID are left unchanged.
                    DeviceID deviceId = CreateDeviceID(item);
                    if (deviceId != null)
                    {
                        foreach (RemoteInfoComponent remoteInfo in remoteInfoList.List)
                        {
                            // Every response entry whose ID matches is copied in turn, so a device
                            // listed more than once receives each of those copies.
                            if (deviceId.IsSame(remoteInfo.DeviceID))
                            {
                                // An entry without management info leaves the device's current
                                // values as they are.
                                if (remoteInfo.RemoteManagementInfo != null)
                                {
                                    remoteInfo.RemoteManagementInfo.CopyTo(item.RemoteManagementInfo);
                                }
                            }
                        }
                    }
                }
                // Raised only after all copying is done; exceptions from handlers are caught so
                // they cannot turn the result into false.
                if (RemoteInfoChanged != null)
                {
                    try
                    {
                        RemoteInfoChangedEventArgs e = new RemoteInfoChangedEventArgs();
                        RemoteInfoChanged(this, e);
                    }
                    catch (Exception ex1)
                    {
                    }
                }
                result = true;
            }
            catch (WebException exception1)
            {
                // Only network failures set the Error access state; other exceptions leave the
                // access status as it was and are written to the trace.
                if (updateOperationStatus)
                {
                    UpdateServerAccessStatus(Status.DataTransferringState.Error);
                }
            }
            catch (ThreadAbortException exception2)
            {
                // Cancelされた。
            }
            catch (Exception exception3)
            {
                // Parsing failures land here, and the method returns false.
                System.Diagnostics.Trace.WriteLine(exception3);
            }
            finally
            {
                // The handle is set before Idle is reported, so anything reacting to Idle already
                // sees IsBusy as false.
                idleEvent.Set();
                if (updateOperationStatus)
                {
                    UpdateStatus(Status.OperationStatus.Idle);
                }
            }
            return result;
        }

        void DebugPrint_RemoteManagementInfo(CombinedDeviceInfoList infoList)
        {
            foreach (CombinedDeviceInfo combinedDeviceInfo in infoList)
            {
            }
        }

        /// <summary>
        /// Wraps one device in a new list and queries it with status reporting on; returns false if
        /// the device lacks a model name or serial.
        /// </summary>
        public bool QueryRemoteInfo(CombinedDeviceInfo info)
        {
            CombinedDeviceInfoList queryTargets = new CombinedDeviceInfoList();
            queryTargets.Add(info);
            bool result = QueryAllRemoteInfo(queryTargets);
            return result;
        }

        /// <summary>
        /// Sends one device's new record. An exact "OK" reply gives true and leaves response null;
        /// any other non-null reply is parsed into response and also gives true. Null arguments
        /// throw before the busy check; a busy state or any caught error gives false. UpdateStatus
        /// is not called here.
        /// </summary>
        public bool SetRemoteManagementInfo(CombinedDeviceInfo combinedDeviceInfo, RemoteManagementInfo remoteManagementInfo, out RemoteManagementInfo response)
        {
            bool result = false;
            string url = string.Empty;

            if (combinedDeviceInfo == null)
            {
                throw new ArgumentNullException("combinedDeviceInfo");
            }
            if (remoteManagementInfo == null)
            {
                throw new ArgumentNullException("remoteManagementInfo");
            }
            // Assigned before the early return, so the out value is defined on every path that
            // does not throw.
            response = null;

            if (IsBusy)
            {
                return false;
            }

            try
            {
                idleEvent.Reset();

                // 1. Requestデータ生成
                url = ServerResource.SetRemoteManagementInfo.ServerUrl;
                RemoteInfoComponent component = new RemoteInfoComponent();
                {
                    // The same ID rules as the query, built from the device's last valid info.
                    component.DeviceID = CreateDeviceID(combinedDeviceInfo);
                    component.RemoteManagementInfo = remoteManagementInfo;
                }

                // 2. サーバー側にお願い
                try
                {
                    // レスポンスがXMLで返ってくるのが期待値だが、サーバーエラーとかもあり得るので、stringで取ることにした…。
                    WebClient client = new WebClientEx();
                    client.QueryString.Add("ResponseType", "1");
                    string requestString = component.ToXElement().ToString();
                    string responseString = client.UploadString(url, requestString);
                    // The comparison is exact and case-sensitive; any other text is treated as an
                    // XML record.
                    if (responseString == "OK")
                    {
                        result = true;
                    }
                    else
                    {
                        if (responseString != null)
                        {
                            // リモート管理情報のレスポンスがXMLで来たのでOK。
                            response = RemoteManagementInfo.Create(BranoZa.Common.RemoteService.RemoteManagementInfo.Create(responseString));

                            result = true;
                        }
                        else
                        {
                            // 何かしら不明な応答
                            System.Diagnostics.Trace.WriteLine("RemoteInfoManager：リモート管理情報の設定に失敗しました。");
                        }
                    }
                }
                catch (WebException exception1)
                {
                    // ネットワーク的な通信エラー
                }
                catch (Exception exception2)
                {
                    // サーバー側のエラー
                    System.Diagnostics.Trace.WriteLine("RemoteInfoManager：サーバー側でリモート管理情報の設定時にエラーが発生しました。");

                }
            }
            finally
            {
                idleEvent.Set();
            }
            return result;
        }

        #endregion

        #region デバイス履歴アップロード処理

        /// <summary>
        /// サーバー側から見た、デバイス履歴アップロードOKかどうかのリクエストです。
        /// このメソッドが返した結果がOKだったら、そのままパケットキャプチャをアップロードしても良いという判定基準になります。
        /// このメソッドの呼び出し時にuploadType:=全版をリクエストしていた場合、maxEventNumberの値が、次方向への差分要求時に使用されます。
        /// </summary>
        public UploadDeviceHistoryResult UploadDeviceHistory_Request(CombinedDeviceInfo combinedDeviceInfo, UploadDeviceHistoryUploadType uploadType, ref uint maxEventNumber)
        {
            // NickName is read before the try block, so a null device throws out of this method
            // instead of returning an error result.
            tracer.TraceInformation("■UploadDeviceHistory_Request( {0}, {1}, {2} )", combinedDeviceInfo.NickName, uploadType, maxEventNumber);

            // サーバーアクセスエラー発生にを仮置き。
            UploadDeviceHistoryResult result = UploadDeviceHistoryResult.ServerAccessError;


            // サーバーアクセス用クライアント
            WebClientEx client = new WebClientEx();

            // リクエスト先のURL
            string url = ServerResource.UploadDeviceHistory.ServerUrl;

            // Any WebException or parsing failure leaves the preset ServerAccessError as the
            // result.
            try
            {
                // 各種パラメータをセットする
                SetParameters(client, UploadDeviceHistoryOperationType.Request, uploadType, combinedDeviceInfo, maxEventNumber);

                // 送信して、
                string responseString = client.DownloadString(url);

                // 返ってきた結果を解析し、
                UploadDeviceHistoryResponse response = UploadDeviceHistoryResponse.Create(responseString);

                // 結果を返す。
                result = response.Result;
                // maxEventNumber changes only on OK. For example, if the caller passes 0 and the
                // server answers OK with 120, the caller's variable becomes 120; on any other
                // result it keeps 0.
                if (response.Result == UploadDeviceHistoryResult.OK)
                {
                    maxEventNumber = response.MaxEventSequenceNumber;
                }
            }
            catch (WebException exception1)
            {
                // ネットワーク的な通信エラー
            }
            catch (Exception exception2)
            {
                // サーバー側のエラー
            }
            return result;
        }

        /// <summary>
        /// サーバー側へのパケットキャプチャのアップロードリクエストです。
        /// サーバー側から返ってきた結果がOKだったら、本当にパケットキャプチャがアップロードされます。
        /// </summary>
        public UploadDeviceHistoryResult UploadDeviceHistory_Upload(CombinedDeviceInfo combinedDeviceInfo, UploadDeviceHistoryUploadType uploadType, uint maxEventNumber, string filename)
        {
            // The maxEventNumber given here is sent as a header and, on success, stored on the
            // device.
            tracer.TraceInformation("■UploadDeviceHistory_Upload( {0}, {1}, {2} )", combinedDeviceInfo.NickName, uploadType, maxEventNumber);

            // サーバーアクセスエラー発生にを仮置き。
            UploadDeviceHistoryResult result = UploadDeviceHistoryResult.ServerAccessError;

            // サーバーアクセス用クライアント
            WebClientEx client = new WebClientEx();

            // リクエスト先のURL
            string url = ServerResource.UploadDeviceHistory.ServerUrl;

            try
            {
                // 各種パラメータをセットする
                SetParameters(client, UploadDeviceHistoryOperationType.Upload, uploadType, combinedDeviceInfo, maxEventNumber);

                // 送信して、
                // UploadFileでサーバーへ送ると、BOMも付けて送ってくるので、スタート文字列がおかしくなってしまうため、文字化け回避のために、バイナリで返して、文字列に変換しています。
                string responseString = WebClientEx.ByteArrayToString(client.UploadFile(url, filename));

                // 返ってきた結果を解析し、
                UploadDeviceHistoryResponse response = UploadDeviceHistoryResponse.Create(responseString);

                // 結果を返す。
                result = response.Result;

                // On OK, the upload time is stored in UTC and MaxEventSequenceNumber takes the
                // value that was passed in, not a value from the response.
                if (response.Result == UploadDeviceHistoryResult.OK)
                {
                    // createしたのち、
                    combinedDeviceInfo.RemoteManagementInfo.LastUploadDateTime = DateTime.UtcNow;

                    // maxの値を登録しておきます。
                    combinedDeviceInfo.RemoteManagementInfo.MaxEventSequenceNumber = maxEventNumber;
                }

            }
            catch (WebException exception1)
            {
                // ネットワーク的な通信エラー
            }
            catch (Exception exception2)
            {
                // サーバー側のエラー
            }

            return result;
        }

        /// <summary>
        /// Both upload steps send the same headers and differ only in OperationType.
        /// InstallationAssistant, ModelInfo and LastValidDeviceInfo must be set. The MibName header
        /// comes from ModelInfo.MibModelName, while DeviceID uses LastValidDeviceInfo.ModelName.
        /// </summary>
        void SetParameters(WebClientEx client, UploadDeviceHistoryOperationType operationType, UploadDeviceHistoryUploadType uploadType, CombinedDeviceInfo combinedDeviceInfo, uint maxEventNumber)
        {
            // リクエストヘッダにいろいろセットする。
            client.Headers["InstallationId"] = InstallationAssistant.InstallationId;
            client.Headers["OperationType"] = operationType.ToString();
            client.Headers["UploadType"] = uploadType.ToString();
            client.Headers["MibName"] = combinedDeviceInfo.ModelInfo.MibModelName;
            client.Headers["Serial"] = combinedDeviceInfo.LastValidDeviceInfo.SerialNumber;
            // Sent as decimal text, for example 120 becomes "120".
            client.Headers["MaxEventSequenceNumber"] = maxEventNumber.ToString();
        }

        /// <summary>
        /// サーバー通信状態の更新。
        /// </summary>
        private void UpdateServerAccessStatus(Status.DataTransferringState state)
        {
            // The status targets General and carries the form-title resource key as its display
            // name.
            LocalizableString compositeName = new LocalizableString("DeviceSettingForm_Title");
            Status.AccessStatus status = new Status.AccessStatus(Status.AccessStatus.TargetType.General, compositeName);
            status.State = state;
            UpdateStatus.Invoke(status);
        }

        /// <summary>
        /// True only when both the model name and the serial number in the last valid info are
        /// non-empty.
        /// </summary>
        public static bool IsReadyForRemoteInfoOperation(CombinedDeviceInfo info)
        {
            return CreateDeviceID(info) != null;
        }

        /// <summary>
        /// Returns null when the model name or the serial number is null or empty. An empty
        /// firmware version still produces an ID.
        /// </summary>
        private static DeviceID CreateDeviceID(CombinedDeviceInfo info)
        {
            DeviceID id = new DeviceID();
            {
                id.MibName = info.LastValidDeviceInfo.ModelName;
                id.SerialNumber = info.LastValidDeviceInfo.SerialNumber;
                id.CurrentFirmwareVersion = info.LastValidDeviceInfo.FirmwareVersion;
            }
            if (string.IsNullOrEmpty(id.MibName) || string.IsNullOrEmpty(id.SerialNumber))
            {
                return null;
            }
            else
            {
                return id;
            }
        }

        #region リモート管理状態

        /// <summary>
        /// リモート管理状態を取得します。
        /// </summary>
        public static RemoteManagementStatus GetRemoteManagementStatus(RemoteManagementInfo info, string installationId)
        {
            RemoteManagementStatus ret = RemoteManagementStatus.None;

            // With no record, or with an empty ComputerName, the result is None whatever the
            // installation ID is.
            if (info == null || string.IsNullOrEmpty(info.ComputerName))
            {
                ret = RemoteManagementStatus.None;
            }
            else
            {
                // 比較対象が空でない場合Trueを返すし、空だったら普通にfalseになるので問題なし！
                if (string.Compare(installationId, info.InstallationID, true) == 0)
                {
                    // The comparison ignores case, so "abc" and "ABC" count as this PC.
                    ret = RemoteManagementStatus.ManagedByThisPC;
                }
                else
                {
                    ret = RemoteManagementStatus.ManagedByOtherPC;
                }
            }

            return ret;
        }

        /// <summary>
        /// Uses this installation's ID from InstallationAssistant.
        /// </summary>
        public RemoteManagementStatus GetRemoteManagementStatus(RemoteManagementInfo info)
        {
            return GetRemoteManagementStatus(info, InstallationAssistant.InstallationId);
        }

        /// <summary>
        /// infoのRemoteManagementInfoをstatusの状態に更新します。
        /// </summary>
        public void ApplyRemoteManagementStatus(RemoteManagementStatus status, RemoteManagementInfo info)
        {
            // ManagedByOtherPC matches neither branch and leaves info unchanged.
            if (status == RemoteManagementStatus.None)
            {
                info.WelsalioID = string.Empty;
                info.InstallationID = string.Empty;
                info.ComputerName = string.Empty;
            }
            else if (status == RemoteManagementStatus.ManagedByThisPC)
            {
                // Fills the record with the login ID, this installation's ID and the machine name.
                // GetRemoteManagementStatus with this installation's ID then yields
                // ManagedByThisPC.
                info.WelsalioID = this.LoginManager.LoginId;
                info.InstallationID = this.InstallationAssistant.InstallationId;
                info.ComputerName = System.Windows.Forms.SystemInformation.ComputerName;
            }
        }

        #endregion

        #endregion

        // 中央値の更新時に、最後に得られた中央値が何だったのかを通知する。  
        public DeviceStatusChangedHander UpdateLatestInfoCompleted;

        #region UpdateLatestInfoManager.IInvokable メンバ

        public UpdateLatestInfoManager.PermitType PermitType
        {
            get { return UpdateLatestInfoManager.PermitType.NeedInstallationID; }
        }

        /// <summary>
        /// Does nothing while an operation runs. Otherwise it queries every device with status
        /// reporting on, stores the result, and calls UpdateLatestInfoCompleted once per device
        /// whether or not the query succeeded.
        /// </summary>
        public void OnUpdateLatestInformation()
        {
            if (!this.IsBusy)
            {
                CombinedDeviceInfoList infoList = this.CombinedDeviceInfoList;
                this.UpdateLatestInformationResult = QueryAllRemoteInfo(infoList);

                foreach (CombinedDeviceInfo item in this.CombinedDeviceInfoList)
                {
                    if (this.UpdateLatestInfoCompleted != null)
                    {
                        this.UpdateLatestInfoCompleted(item);
                    }
                }
            }
        }

        public void OnUpdateLatestInformationCanceling()
        {
        }

        public void OnUpdateLatestInformationCanceled()
        {
        }
        #endregion

        /// <summary>
        /// Defers to the device's own IsManaged flag, not to its remote-management record.
        /// </summary>
        public static bool IsManaged(CombinedDeviceInfo info)
        {
            return info.IsManaged;
        }

        /// <summary>
        /// 特定のインストレーションIDで管理された機器かどうかを判別します。
        /// </summary>
        public static bool IsManagedByThisPC(CombinedDeviceInfo info, string installationId)
        {
            // A device with no record or an empty ComputerName gives false.
            RemoteManagementStatus remoteStatus = GetRemoteManagementStatus(info.RemoteManagementInfo, installationId);
            return (remoteStatus == RemoteManagementStatus.ManagedByThisPC);
        }
    }

    #endregion

    #region イベント定義

    /// <summary>
    /// Carries no data; it only signals that device records were refreshed from the server.
    /// </summary>
    public class RemoteInfoChangedEventArgs : System.EventArgs
    {
        public RemoteInfoChangedEventArgs()
            : base()
        {

        }
    }

    #endregion
}
