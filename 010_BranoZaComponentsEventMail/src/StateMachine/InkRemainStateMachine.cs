/*
 * Watches a device's ink levels, decoded from raw status data through a KeyObject, and produces a
 * low-ink mail entry when a colour newly falls below the configured percentage. Each public
 * Dispatch refreshes the key object from firmware info and raw data, decodes InkInfo, and runs the
 * handler for the current state: Unknown settles silently, Enough moves to Lower with an entry,
 * and Lower re-reports new low colours and returns to Enough once none is flagged. Results are
 * polled through NewPreMailEntryList, which is cleared at the start of every Dispatch. The state
 * and the per-colour flags can be saved and restored through Context as XML.
 */
using BranoZa.Components.DeviceSetting;
using static BranoZa.Components.DeviceSetting.ActiveDeviceStatus;
using BranoZa.Components.DeviceSetting.Event;
using BranoZa.InkColors;
using Jaltavel;
using Jaltavel.Device;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml;

namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// インクステータス監視をする状態機械、文字通りノン コピューター サイエンスな局所詳細に満ち満ちた領域
    /// </summary>
    public class InkRemainStateMachine : StateMachine<InkRemainStateMachine.State>
    {
        #region [Constant]  定数

        /// <summary>
        /// Service and key names passed to KeyObject.GetValue when decoding the status data.
        /// ROOTNODE_STRING names the Context XML element.
        /// </summary>
        const String SERVICE_STATUS = "STATUS";
        const String INK_INDEX = "InkIndex";
        const String INK_CAPACITY = "InkCapacity";
        const String INK_REMAIN = "InkRemain";
        const String ROOTNODE_STRING = "InkRemainContext";

        #endregion

        #region [Etc]  Enum

        /// <summary>
        /// Unknown is both the default value and the state after construction. The first successful
        /// Dispatch always leaves it.
        /// </summary>
        public enum State
        {
            Unknown,
            Enough,
            Lower
        }

        #endregion


        #region [Fields]  Field

        /// <summary>
        /// Created once with ASCII encoding and reused. SetupKeyObject overwrites its endian type,
        /// key tables and raw data on every Dispatch.
        /// </summary>
        KeyObject keyObject;
        /// <summary>
        /// Holds one entry per distinct colour. True means the colour is below the level and has
        /// already been counted, either mailed or absorbed on the first sync. Context shares this
        /// same instance by reference.
        /// </summary>
        Dictionary<InkColor, bool> lowerInkColorList = new Dictionary<InkColor, bool>();

        /// <summary>
        /// notificationSetting
        /// </summary>
        NotificationSetting notificationSetting;

        /// <summary>
        /// combinedDeviceInfo field
        /// </summary>
        CombinedDeviceInfo combinedDeviceInfo;

        #endregion


        #region [Event]  Event

        #endregion
        #region [Event]  オンイベント

        #endregion


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InkRemainStateMachine(CombinedDeviceInfo deviceInfo)
        {
            // Sets the tracer switch to All, so TracePrint output reaches the listeners of this
            // machine's trace source.
            this.TraceEnable = true;

            this.combinedDeviceInfo = deviceInfo;
            this.InkCount = 0;
            this.keyObject = new KeyObject(Encoding.ASCII);
            // The result is ignored here. Dispatch calls SetupKeyObject again before decoding
            // anything.
            this.SetupKeyObject();
        }

        #region [Public Property]  公開プロパティ

        /// <summary>
        /// Notification を扱うのにスレッドセーフ（スキャン/メール通知）
        /// </summary>
        public NotificationSetting NotificationSetting
        {
            get { return this.notificationSetting; }
            // Locks on this object, the same lock LowInkPercent takes when reading.
            set { lock (this)  this.notificationSetting = value; }
        }

        /// <summary>
        /// 色・セット数
        /// </summary>
        public int InkCount
        {
            get;
            private set;
        }

        /// <summary>
        /// インク残量レベル（％表示）
        /// </summary>
        public int LowInkPercent
        {
            get
            {
                // Returns -1 when no setting is assigned. Percentages are clamped to 0..100, so
                // nothing is ever below -1 and no colour can turn low.
                lock (this)
                {
                    if (this.notificationSetting != null)
                    {
                        return this.notificationSetting.LowInkPercent;
                    }
                    return -1;
                }
            }
        }

        /// <summary>
        /// PreMailEntry の変換結果
        /// </summary>
        public PreMailEntry[] NewPreMailEntryList
        {
            // Holds null after every Dispatch unless a low-ink entry was built during that call.
            // Callers must read it right after Dispatch.
            get;
            private set;
        }

        public override IStateMachineContext MachineContext
        {
            get
            {
                // The context holds the live dictionary, not a copy, so later syncs change what a
                // later Save writes.
                var context = new Context()
                {
                    CurrentState = this.CurrentState,
                    LowerInkColorList = this.lowerInkColorList
                };
                return context;
            }
            set
            {
                // A non-Context value throws InvalidCastException. A null value passes the cast
                // and then throws when CurrentState is read.
                var context = (Context)value;
                this.CurrentState = context.CurrentState;
                // The restored dictionary is used as is; if its count differs from the number of
                // distinct colours, the next sync clears and rebuilds it, losing the restored flags.
                this.lowerInkColorList = context.LowerInkColorList;
            }
        }
        #endregion

        #region [Public Method]  公開メソッド

        /// <summary>
        /// Lists every colour whose flag is true, not only the ones that just crossed. For example,
        /// with Black already flagged and Cyan newly low, the entry names both.
        /// </summary>
        private void OnInkLowerDetected()
        {
            List<InkColor> lowerList = new List<InkColor>();

            foreach (var item in this.lowerInkColorList)
            {
                if (item.Value == true)
                {
                    lowerList.Add(item.Key);
                }
            }

            // インク減エントリーにコンバート
            var preEntry = new InkRemainMailEntry(
                DateTime.Now, this.combinedDeviceInfo.NickName, lowerList.ToArray());

            // 出力
            this.NewPreMailEntryList = new PreMailEntry[] { preEntry };
        }


        /// <summary>
        /// Dispatch() メソッド
        /// </summary>
        /// <param name="activeDevice"></param>
        public override void Dispatch(CombinedDeviceInfo combinedDeviceInfo)
        {
            // This trace and the DeviceStatus check below use the argument, while SetupKeyObject
            // reads the device info captured at construction.
            TracePrint("Dispatch: {0} (State:{1})",
                combinedDeviceInfo.NickName, this.CurrentState);

            // 内容変換前　
            NewPreMailEntryList = null;

            // 欲しい DeviceStatus を取得できないなら、キャンセル
            if (combinedDeviceInfo.DeviceInfo.DeviceStatus == null)
            {
                return;
            }

            // KeyObject を構築できないなら、キャンセル
            if (this.SetupKeyObject() == false)
            {
                return;
            }

            // Any decoding problem only sets Invalid. The state, the flags and NewPreMailEntryList
            // (already null) stay as they are.
            InkInfo inkInfo = new InkInfo(this.keyObject);
            if (inkInfo.Invalid)
            {
                return;
            }

            // InkCount equals the full slot count, so Take(InkCount) and the loops in
            // SyncLowerInkColorList cover every slot.
            this.InkCount = inkInfo.InkColorList.Length;
            this.Dispatch(inkInfo);
        }
        #endregion


        #region [Private Method]  非公開メソッド

        /// <summary>
        /// 本体Dispatchメソッド
        /// </summary>
        /// <param name="inkInfo"></param>
        private void Dispatch(InkInfo inkInfo)
        {
            switch (this.CurrentState)
            {
                case State.Unknown:
                    // Colours already low on the first sync get their flags set without a mail.
                    // They are not reported later while they stay low.
                    this.Dispatch_Unknown(inkInfo); 
                    break;
                case State.Enough:	
                    this.Dispatch_Enough(inkInfo);		
                    break;
                case State.Lower:		
                    this.Dispatch_Lower(inkInfo);		
                    break;
                default:
                    // Reachable only when CurrentState holds a value outside the three named
                    // states.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 状態別分岐処理（状態不明）
        /// </summary>
        /// <param name="inkInfo"></param>
        private void Dispatch_Unknown(InkRemainStateMachine.InkInfo inkInfo)
        {
            // 残インクが少ないインク色があるなら
            if (this.SyncLowerInkColorList(inkInfo).Length != 0)
            {
                // メール発信なしで遷移
                this.Shift(State.Lower);
            }
            else
            {
                // なければ、突き抜けて Enough に遷移して良い
                this.Shift(State.Enough);
            }
        }

        /// <summary>
        /// 状態別分岐処理（残インク十分）
        /// </summary>
        /// <param name="inkInfo"></param>
        private void Dispatch_Enough(InkRemainStateMachine.InkInfo inkInfo)
        {
            // 残インクが少ないインク色があるなら
            if (this.SyncLowerInkColorList(inkInfo).Length != 0)
            {
                // インク残量が少ないイベントを発生させて、遷移
                OnInkLowerDetected();
                // The entry is built before the shift, and both happen on the same Dispatch.
                this.Shift(State.Lower);
            }
        }

        /// <summary>
        /// 状態別分岐処理（残インク少量）
        /// </summary>
        /// <param name="inkInfo"></param>
        private void Dispatch_Lower(InkRemainStateMachine.InkInfo inkInfo)
        {
            // 残インクが少ないインク色があるなら
            if (this.SyncLowerInkColorList(inkInfo).Length != 0)
            {
                // インク残量が少ないイベントを発生させる
                this.OnInkLowerDetected();
            }

            // 残インクが少ないインク色が無いなら、遷移
            if (this.lowerInkColorList.ContainsValue(true) == false)
            {
                // Checks the stored flags, not the returned array. A colour that stays low keeps
                // its flag and holds Lower without a new mail. When one colour fills several
                // slots, the last slot's comparison decides its flag.
                this.Shift(State.Enough);
            }
        }

        /// <summary>
        /// KeyObject の混沌とした状態をいい感じにする
        /// </summary>
        private bool SetupKeyObject()
        {
            // FMIVer は取得できないと困る
            String fmiVersion = this.combinedDeviceInfo.DeviceInfo.FmiVersion;
            // Returning false here leaves the key object with whatever it held from the previous
            // call.
            if (String.IsNullOrEmpty(fmiVersion))
            {
                TracePrint("FMIのバージョン取得に失敗しました。");
                return false;
            }

            // fmiVersion から　該当の FirmwareVersionInfo 取得
            var fvInfo = this.combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList[fmiVersion];
            // No firmware entry for this version means the key tables cannot be chosen.
            if (fvInfo == null)
            {
                TracePrint("FMIVer={0} の FirmwareVersionInfo がありません。", fmiVersion);
                return false;
            }

            // Present な ServicePortInfo を選択
            var spInfo = fvInfo.ServicePortInfoList.Find(ServiceType.Present);
            // Only the service port of type Present supplies the endian type and key tables used
            // for decoding.
            if (spInfo == null)
            {
                return false;
            }

            // EndianType / KeyTables 確定で OK
            this.keyObject.EndianType = spInfo.PresentationControlInfo.EndianType;
            // These are set before the DeviceStatus check below. On that failure the key object
            // keeps the new tables with the old raw data.
            this.keyObject.KeyTables = spInfo.KeyTableList;

            // 最後に RawData を拾って終了
            if (this.combinedDeviceInfo.DeviceInfo.DeviceStatus == null)
            {
                return false;
            }
            // Each call takes the current raw status bytes, so a fresh status is decoded on every
            // Dispatch.
            this.keyObject.RawData = this.combinedDeviceInfo.DeviceInfo.DeviceStatus.RawData;
            return true;
        }

        /// <summary>
        /// 残インク量の取得
        /// </summary>
        /// <param name="inkInfo"></param>
        private InkColor[] SyncLowerInkColorList(InkRemainStateMachine.InkInfo inkInfo)
        {
            TracePrint("SyncLowerInkColorList");

            List<InkColor> lowerList = new List<InkColor>();

            // Rebuilds when the number of distinct colours differs from the dictionary size. For
            // example, with 4 entries stored and 6 slots reported holding 5 distinct colours,
            // every flag resets to false, so colours still low are reported again as new.
            if (this.lowerInkColorList.Count != inkInfo.InkColorList.Take(this.InkCount).Distinct().Count())
            {
                this.lowerInkColorList.Clear();
                for (int i = 0; i < this.InkCount; i++)
                {
                    InkColor color = inkInfo.InkColorList[i];
                    if (this.lowerInkColorList.ContainsKey(color) == false)
                    {
                        this.lowerInkColorList.Add(color, false);
                    }
                }
            }

            this.TraceLowerInkColorList("before:");

            for (int i = 0; i < this.InkCount; i++)
            {
                InkColor color = inkInfo.InkColorList[i];                   // 色名
                // A strict comparison: with a level of 10, a colour at 9.5% is low and one at
                // 10.0% is not. A NaN percentage never counts as low.
                if (inkInfo.InkRemainPercentageList[i] < this.LowInkPercent)
                {
                    // Only the first crossing adds the colour to the returned array. A colour that
                    // stays low is not reported again.
                    if (this.lowerInkColorList[color] == false)
                    {
                        lowerList.Add(color);
                        this.lowerInkColorList[color] = true;
                    }
                }
                else
                {
                    // Clearing the flag lets a later drop below the level be reported again.
                    this.lowerInkColorList[color] = false;
                }
            }

            this.TraceLowerInkColorList("after :");

            return lowerList.ToArray();
        }


        /// <summary>
        /// Calls are dropped unless DEBUG_MACHINE is defined. The dump marks flagged colours with
        /// an exclamation mark.
        /// </summary>
        [Conditional("DEBUG_MACHINE")]
        private void TraceLowerInkColorList(String title)
        {
            StringBuilder text = new StringBuilder();

            text.Append(title);
            foreach (var item in this.lowerInkColorList)
            {
                string colorName = item.Key.ToTwoLetterName();
                if (item.Value == true)
                {
                    text.AppendFormat("[{0}]！ ", colorName);
                }
                else
                {
                    text.AppendFormat("[{0}]　 ", colorName);
                }
            }

            this.TracePrint(text.ToString());
        }

        /// <summary>
        /// インク情報取得クラス
        /// </summary>
        private class InkInfo
        {
            /// <summary>
            /// Raw per-slot values. They are non-null and of equal length whenever Invalid is
            /// false.
            /// </summary>
            private UInt16[] inkIndex;
            private UInt16[] inkCapacity;
            private UInt16[] inkRemain;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="keyObject"></param>
            public InkInfo(KeyObject keyObject)
            {
                this.Detect(keyObject);
            }

            /// <summary>
            /// Detect() で変な目になった
            /// </summary>
            public bool Invalid
            {
                get;
                private set;
            }

            /// <summary>
            /// inkIndex から変換した色名
            /// </summary>
            public InkColor[] InkColorList
            {
                get;
                private set;
            }

            /// <summary>
            /// インク残量％
            /// </summary>
            public float[] InkRemainPercentageList
            {
                get;
                private set;
            }

            private void Detect(KeyObject keyObject)
            {
                // Cleared first, so only GetValues can mark the result invalid. The arrays stay
                // null in that case.
                this.Invalid = false;

                this.GetValues(keyObject);
                if (this.Invalid)
                {
                    return;
                }

                // GetValues guarantees that all three arrays have this length, so the index loops
                // stay in range.
                int len = inkIndex.Length;
                this.InkColorList = new InkColor[len];
                this.InkRemainPercentageList = new float[len];

                // インクの色を変換
                InkColorDetector detect = new InkColorDetector(keyObject);
                for (int i = 0; i < len; i++)
                {
                    this.InkColorList[i] = detect.Detect(inkIndex[i]);
                }

                // インク残量％を算出
                for (int i = 0; i < len; i++)
                {
                    float remain = inkRemain[i];
                    float total = inkCapacity[i];
                    // For example, a remain of 300 with a capacity of 1000 gives 30, and 1200
                    // gives 120, clamped to 100. A zero capacity gives Infinity (clamped to 100)
                    // or, when remain is also 0, NaN, which Max and Min pass through.
                    float pct = remain / total * 100;
                    pct = Math.Max(pct, 0);
                    pct = Math.Min(pct, 100);
                    this.InkRemainPercentageList[i] = pct;
                }

                this.DumpInkPercentage();
            }

            /// <summary>
            /// 値取得
            /// </summary>
            private void GetValues(KeyObject keyObject)
            {
                // True means the values failed the consistency check. It starts false and is
                // forced true before the check.
                bool entry = false;

                // 先にバージョン
                byte ver = keyObject.GetValue<byte>(SERVICE_STATUS, "StatusVersion");
                inkIndex = null;
                // Status version 0 stores indices as bytes, widened here to UInt16. Version 1
                // stores them as UInt16 directly.
                if (ver == 0x00)
                {
                    inkIndex = keyObject.GetValue<byte[]>(SERVICE_STATUS, INK_INDEX)
                            .Select(x => (UInt16)x).ToArray();
                }
                else if (ver == 0x01)
                {
                    inkIndex = keyObject.GetValue<UInt16[]>(SERVICE_STATUS, INK_INDEX);
                }
                // Any other status version leaves inkIndex null and marks the data invalid.
                if (inkIndex == null)
                {
                    this.Invalid = true;
                }

                // 値を取ろう
                this.inkCapacity = keyObject.GetValue<ushort[]>(SERVICE_STATUS, INK_CAPACITY);
                // Capacity and remain are still read when the index is missing. The final check
                // rejects that case anyway.
                this.inkRemain = keyObject.GetValue<ushort[]>(SERVICE_STATUS, INK_REMAIN);

                // 確認
                this.DumpInkIndex("InkInfo: InkIndex : ", this.inkIndex);
                this.DumpArrayUInt16("         InkCapa  : ", this.inkCapacity);
                this.DumpArrayUInt16("         InkRemain: ", this.inkRemain);

                // 正しいかどうか
                entry = true;
                // Valid only when all three arrays exist and have the same length. For example, 4
                // indices, 4 capacities and 4 remains pass, while 4, 4 and 3 do not.
                if (this.inkCapacity != null &&
                    this.inkRemain != null && this.inkCapacity.Length == this.inkRemain.Length &&
                    this.inkIndex != null && this.inkIndex.Length == this.inkCapacity.Length)
                {
                    // これでおｋ！
                    entry = false;
                }

                if (entry == true)
                {
                    this.Invalid = true;
                }
            }

            [Conditional("DEBUG_MACHINE")]
            private void DumpInkIndex(String name, UInt16[] arr)
            {
                StringBuilder text = new StringBuilder();

                text.Append(name);

                if (arr != null)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        text.AppendFormat("  {0:X4} ", arr[i]);
                    }
                }
                else
                {
                    text.Append("null");
                }
            }

            [Conditional("DEBUG_MACHINE")]
            private void DumpArrayUInt16(String name, UInt16[] arr)
            {
                StringBuilder text = new StringBuilder();

                text.Append(name);

                if (arr != null)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        text.AppendFormat("{0:X4} ", arr[i]);
                    }
                }
                else
                {
                    text.Append("null");
                }
            }

            [Conditional("DEBUG_MACHINE")]
            private void DumpInkPercentage()
            {
                StringBuilder text = new StringBuilder();

                text.Append("インク残量[%]：");

                for (int i = 0; i < this.InkColorList.Length; i++)
                {
                    text.AppendFormat("[{0}:{1}] {2:F1} ", i, this.InkColorList[i].ToTwoLetterName(), this.InkRemainPercentageList[i]);
                }

                // Writes through Trace.WriteLine, so the output goes to the global Trace listeners
                // rather than the machine's trace source.
                Trace.WriteLine(text.ToString());
            }
        }

        /// <summary>
        /// コンテキスト生成（保存・復元）用クラス
        /// </summary>
        public class Context : IStateMachineContext, BranoZa.Components.Core.IXmlIO
        {
            /// <summary>
            /// パブリック プロパティ 現在の状態
            /// </summary>
            public State CurrentState { get; set; }

            /// <summary>
            /// 取得・設定 残インクが少ないインク色の一覧
            /// </summary>
            public Dictionary<InkColor, bool> LowerInkColorList { get; set; }


            /// <summary>
            /// Xmlファイルに記載されているルートノード名を取得します。
            /// </summary>
            public String RootNodeString
            {
                // Load does not check this name. It reads its child paths relative to whatever
                // node it is given.
                get { return InkRemainStateMachine.ROOTNODE_STRING; }
            }

            /// <summary>
            /// コンテキストをXmlドキュメントに出力
            /// </summary>
            /// <param name="document"></param>
            /// <returns></returns>
            public XmlNode Save(XmlDocument document)
            {
                // Writes a root element with a CurrentState child and, if present, a
                // LowerInkColorList child holding one LowerInkColor element per colour name.
                var node = document.CreateElement(RootNodeString);
                BranoZa.Components.Core.XmlIOHelper.AppendChild(node, "CurrentState", this.CurrentState.ToString());

                if (this.LowerInkColorList != null)
                {
                    var lowerList = BranoZa.Components.Core.XmlIOHelper.AppendChild(node, "LowerInkColorList", "");

                    foreach (var item in this.LowerInkColorList)
                    {
                        InkColor color = item.Key;
                        bool noticed = item.Value;
                        XmlNode tradeNode = BranoZa.Components.Core.XmlIOHelper.AppendChild(lowerList, "LowerInkColor", color.ToString());

                        // The Noticed attribute is written only for true flags. A false flag
                        // leaves just the colour element.
                        if (noticed != false)
                        {
                            BranoZa.Components.Core.XmlIOHelper.AppendAttribute(tradeNode, "Noticed", noticed.ToString());
                        }
                    }
                }

                return node;
            }

            /// <summary>
            /// Xmlドキュメントからコンテキストを復元
            /// </summary>
            /// <param name="node"></param>
            public void Load(XmlNode node)
            {
                // An empty or missing CurrentState keeps the existing value. An unknown name makes
                // Enum.Parse throw.
                var currentState = BranoZa.Components.Core.XmlIOHelper.ReadNode(node, "CurrentState");
                if (String.IsNullOrEmpty(currentState) == false)
                {
                    this.CurrentState = (State)Enum.Parse(typeof(State), currentState);
                }

                XmlAttribute tmpXmlAttribute;
                // Existing entries are kept, and the loaded colours are merged over them.
                if (this.LowerInkColorList == null)
                {
                    this.LowerInkColorList = new Dictionary<InkColor, bool>();
                }
                foreach (XmlNode lowerNode in node.SelectNodes("LowerInkColorList/LowerInkColor"))
                {
                    // Each listed colour is first set to true. A Noticed attribute then replaces
                    // that with its parsed value, and an unparsable value throws.
                    InkColor color = (InkColor)Enum.Parse(typeof(InkColor), lowerNode.InnerText);
                    this.LowerInkColorList[color] = true;

                    tmpXmlAttribute = lowerNode.Attributes["Noticed"];
                    if (tmpXmlAttribute != null)
                    {
                        this.LowerInkColorList[color] = Boolean.Parse(tmpXmlAttribute.Value);
                    }
                }


            }
        }
        #endregion
    }
}
