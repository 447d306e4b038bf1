/*
 * Turns a device's status table into one localized status label. GetActiveStatus reads the
 * "STATUS" table and collects each key whose value is boolean true and whose name parses as an
 * ActiveStatusKeyType. Most reduces that array to the member with the lowest numeric value, so
 * declaration order in the enum sets priority. GetActiveString then maps that member to a resource
 * string chosen per device type. The class keeps no state, so the methods can be called in any
 * order, and the DeviceStatus overload of GetActiveString runs the whole chain in one call.
 */
using BranoZa.Components.Core;
using Jaltavel.Device;
using System;

namespace BranoZa.Components.DeviceSetting
{
    public static class ActiveDeviceStatus
    {
        /// <summary>
        /// Name of the table inside DeviceStatus that holds the status flags; a flag is recognised
        /// only when its key name matches an ActiveStatusKeyType member name.
        /// </summary>
        private const string STATUS_TABLE_NAME = "STATUS";

        /// <summary>
        /// ステータスに対応した文字列を返す
        /// </summary>
        public static string GetActiveString(ActiveStatusKeyType type, DeviceType devicetype)
        {
            // RDI0 and RDII0 share the fullest mapping: every member from None through HeaterReady
            // has a case here, and most use the plain ActiveStatus_ resource keys.
            if (devicetype == DeviceType.RDI0 || devicetype == DeviceType.RDII0)
            {
                switch (type)
                {
                    // The order of the cases has no effect on which status is shown; priority
                    // comes only from the enum values used by Most.
                    case ActiveStatusKeyType.Canceling:
                        return ResourceService.GetString("ActiveStatus_Canceling");
                    case ActiveStatusKeyType.Cleaning:
                        return ResourceService.GetString("ActiveStatus_Cleaning");
                    case ActiveStatusKeyType.Cutting:
                        return ResourceService.GetString("ActiveStatus_Cutting");
                    case ActiveStatusKeyType.Drying:
                        return ResourceService.GetString("ActiveStatus_Drying");
                    case ActiveStatusKeyType.EmergencyStop:
                        return ResourceService.GetString("ActiveStatus_EmergencyStop");
                    case ActiveStatusKeyType.Error:
                        return ResourceService.GetString("ActiveStatus_Error");
                    case ActiveStatusKeyType.HeaterReady:
                        return ResourceService.GetString("Heater Ready");
                    case ActiveStatusKeyType.InkFilling:
                        return ResourceService.GetString("ActiveStatus_InkFilling");
                    case ActiveStatusKeyType.MediaEmpty:
                        return ResourceService.GetString("ActiveStatus_MediaEmpty");
                    case ActiveStatusKeyType.MenuState:
                        return ResourceService.GetString("ActiveStatus_MenuState");
                    case ActiveStatusKeyType.NotReady:
                        return ResourceService.GetString("ActiveStatus_NotReady");
                    case ActiveStatusKeyType.Pause:
                        return ResourceService.GetString("ActiveStatus_Pause");
                    case ActiveStatusKeyType.Printing:
                        return ResourceService.GetString("ActiveStatus_Printing");
                    case ActiveStatusKeyType.Ready:
                        return ResourceService.GetString("ActiveStatus_Ready");
                    case ActiveStatusKeyType.SecondaryPowerOff:
                        return ResourceService.GetString("ActiveStatus_SecondaryPowerOff");
                    case ActiveStatusKeyType.Sleeping:
                        return ResourceService.GetString("ActiveStatus_Sleeping");
                    case ActiveStatusKeyType.Stop_CartridgeUninstalled:
                        return ResourceService.GetString("ActiveStatus_Stop_CartridgeUninstalled");
                    case ActiveStatusKeyType.Stop_HeadHeightAdjustment:
                        return ResourceService.GetString("ActiveStatus_Stop_HeadHeightAdustment");
                    case ActiveStatusKeyType.Stop_InkEmpty:
                        return ResourceService.GetString("ActiveStatus_Stop_InkEmpty");
                    case ActiveStatusKeyType.WarmingUp:
                        return ResourceService.GetString("ActiveStatus_WarmingUp");
                    case ActiveStatusKeyType.None:
                        return ResourceService.GetString("ActiveStatus_None");
                    // Members with no case, such as Idle and the others numbered 20 and up, give
                    // an empty string instead of a resource lookup.
                    default:
                        return string.Empty;
                }
            }
            else if (devicetype == DeviceType.RMM0)
            {
                // RMM0 covers only nine statuses. SecondaryPowerOff, Ready and Printing use keys
                // ending in _MM, the rest reuse the shared keys, and anything else, for example
                // Cleaning, yields an empty string.
                switch (type)
                {
                    case ActiveStatusKeyType.SecondaryPowerOff:
                        return ResourceService.GetString("ActiveStatus_SecondaryPowerOff_MM");
                    case ActiveStatusKeyType.Ready:
                        return ResourceService.GetString("ActiveStatus_Ready_MM");
                    case ActiveStatusKeyType.Printing:
                        return ResourceService.GetString("ActiveStatus_Printing_MM");
                    case ActiveStatusKeyType.Pause:
                        return ResourceService.GetString("ActiveStatus_Pause");
                    case ActiveStatusKeyType.Canceling:
                        return ResourceService.GetString("ActiveStatus_Canceling");
                    case ActiveStatusKeyType.MenuState:
                        return ResourceService.GetString("ActiveStatus_MenuState");
                    case ActiveStatusKeyType.EmergencyStop:
                        return ResourceService.GetString("ActiveStatus_EmergencyStop");
                    case ActiveStatusKeyType.Error:  // 操作などによりエラーが解除されない場合に使用します。
                        return ResourceService.GetString("ActiveStatus_Error");
                    case ActiveStatusKeyType.None: //ステータスが存在しない場合
                        return ResourceService.GetString("ActiveStatus_None");
                    default:
                        return string.Empty;
                }
            }
            else if (devicetype == DeviceType.RAO0)
            {
                // RAO0 has the same set as RMM0 but uses _3D keys for SecondaryPowerOff, Ready and
                // Printing, and it also maps Stop_InkEmpty.
                switch (type)
                {
                    case ActiveStatusKeyType.SecondaryPowerOff:
                        return ResourceService.GetString("ActiveStatus_SecondaryPowerOff_3D");
                    case ActiveStatusKeyType.Ready:
                        return ResourceService.GetString("ActiveStatus_Ready_3D");
                    case ActiveStatusKeyType.Printing:
                        return ResourceService.GetString("ActiveStatus_Printing_3D");
                    case ActiveStatusKeyType.Pause:
                        return ResourceService.GetString("ActiveStatus_Pause");
                    case ActiveStatusKeyType.Canceling:
                        return ResourceService.GetString("ActiveStatus_Canceling");
                    case ActiveStatusKeyType.MenuState:
                        return ResourceService.GetString("ActiveStatus_MenuState");
                    case ActiveStatusKeyType.EmergencyStop:
                        return ResourceService.GetString("ActiveStatus_EmergencyStop");
                    case ActiveStatusKeyType.Stop_InkEmpty:
                        return ResourceService.GetString("ActiveStatus_Stop_InkEmpty");
                    case ActiveStatusKeyType.Error:  // 操作などによりエラーが解除されない場合に使用します。
                        return ResourceService.GetString("ActiveStatus_Error");
                    case ActiveStatusKeyType.None: //ステータスが存在しない場合
                        return ResourceService.GetString("ActiveStatus_None");
                    default:
                        return string.Empty;
                }
            }
            else if (devicetype == DeviceType.CL60)
            {
                // CL60 uses _CUTTING keys for SecondaryPowerOff, Ready and Printing and adds
                // NotReady. It has no case for MenuState or EmergencyStop, so those return an
                // empty string.
                switch (type)
                {
                    case ActiveStatusKeyType.SecondaryPowerOff:
                        return ResourceService.GetString("ActiveStatus_SecondaryPowerOff_CUTTING");
                    case ActiveStatusKeyType.Ready:
                        return ResourceService.GetString("ActiveStatus_Ready_CUTTING");
                    case ActiveStatusKeyType.Printing:
                        return ResourceService.GetString("ActiveStatus_Printing_CUTTING");
                    case ActiveStatusKeyType.NotReady:
                        return ResourceService.GetString("ActiveStatus_NotReady");
                    case ActiveStatusKeyType.Pause:
                        return ResourceService.GetString("ActiveStatus_Pause");
                    case ActiveStatusKeyType.Canceling:
                        return ResourceService.GetString("ActiveStatus_Canceling");
                    case ActiveStatusKeyType.Error:  // 操作などによりエラーが解除されない場合に使用します。
                        return ResourceService.GetString("ActiveStatus_Error");
                    case ActiveStatusKeyType.None: //ステータスが存在しない場合
                        return ResourceService.GetString("ActiveStatus_None");
                    default:
                        return string.Empty;
                }
            }
            else
            {
                // Every status of a device type not listed above displays as an empty string.
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Picks the most urgent set flag from the device's table and maps it. A null deviceStatus
        /// becomes None, which each listed device type maps to its ActiveStatus_None text.
        /// </summary>
        public static string GetActiveString(DeviceStatus deviceStatus, DeviceType devicetype)
        {
            return GetActiveString(GetMostPriorityStatus(deviceStatus), devicetype);
        }


        /// <summary>
        /// Returns every status flag that is currently set. A null status yields a one-element
        /// array holding None. A status with no STATUS table, or with no true flags, yields an
        /// empty array, which Most also turns into None.
        /// </summary>
        public static ActiveStatusKeyType[] GetActiveStatus(DeviceStatus deviceStatus)
        {
            var types = new System.Collections.Generic.List<ActiveStatusKeyType>();

            // ステータスがない場合
            if (deviceStatus == null)
            {
                types.Add(ActiveStatusKeyType.None);
                return types.ToArray();
            }
            // Stautsテーブルを取得します．
            StatusTable statusTable = deviceStatus.GetTable(STATUS_TABLE_NAME);
            if (statusTable != null)
            {
                // The array follows the table's own enumeration order and is not sorted by
                // priority; ranking is left to Most.
                foreach (var pair in statusTable.Table)
                {

                    // データが無い項目はデータ項目が無いので，無視します．
                    if (pair.Value == null)
                    {
                        // A null entry is only traced; it is treated neither as false nor as an
                        // error.
                        System.Diagnostics.Trace.WriteLine(string.Format("KeyName={0} の値が null なので無視します。", pair.Key.Name));
                        continue;
                    }

                    // ブール値でかつ，true の値のみを取得

                    Type t = pair.Value.GetType();
                    // The type check must come first, because unboxing a non-bool value to bool
                    // would throw InvalidCastException; the && stops before the cast for any other
                    // type.
                    if (t == typeof(bool) && ((bool)pair.Value))
                    {
                        bool canConvert = true;
                        ActiveStatusKeyType value = ActiveStatusKeyType.None;
                        try
                        {
                            // Enum.Parse is case-sensitive here, so a key named "printing" does
                            // not match Printing. An unknown name throws, and the catch turns that
                            // into a skip.
                            value = (ActiveStatusKeyType)Enum.Parse(typeof(ActiveStatusKeyType), pair.Key.Name);
                        }
                        catch (Exception)
                        {
                            canConvert = false;
                        }
                        if (canConvert)
                        {
                            types.Add(value);
                        }
                    }
                }
            }
            return types.ToArray();
        }

        /// <summary>
        /// Returns None for a null status or when no flag is set; otherwise returns the set flag
        /// with the lowest value.
        /// </summary>
        public static ActiveStatusKeyType GetMostPriorityStatus(DeviceStatus deviceStatus)
        {
            return Most(GetActiveStatus(deviceStatus));
        }


        /// <summary>
        /// Keeps the member with the smallest underlying value, because CompareTo on an enum
        /// compares those values and the ternary keeps the current key only when it is strictly
        /// smaller. Example: [Printing(14), Error(0), Pause(11)] gives Error. None sits at -1, so
        /// it wins whenever it is in the array.
        /// </summary>
        private static ActiveStatusKeyType Most(ActiveStatusKeyType[] types)
        {
            // An empty array, which comes from a missing table or from no set flags, maps to None.
            if (types.Length == 0)
            {
                return ActiveStatusKeyType.None;
            }

            // Seeding with the first element means that element is compared with itself once,
            // which leaves the result unchanged.
            ActiveStatusKeyType key = types[0];
            foreach (ActiveStatusKeyType type in types)
            {
                key = key.CompareTo(type) < 0 ? key : type;
            }
            return key;
        }

        /// <summary>
        /// This enum defines the possible statuses of a device. The order the entries are declared in is the order by which they
        /// are determined to be "most important".
        /// </summary>
        public enum ActiveStatusKeyType
        {
            /// <summary>
            /// ステータスが存在しない場合
            /// </summary>
            None = -1,
            /// <summary>
            /// エラーにより動作停止中
            /// </summary>
            Error = 0,
            /// <summary>
            /// 非常停止
            /// </summary>
            EmergencyStop = 1,
            /// <summary>
            /// At value 2 this outranks every state from MediaEmpty down, so it is shown whenever
            /// it is set alongside anything but Error or EmergencyStop.
            /// </summary>
            SecondaryPowerOff = 2,
            /// <summary>
            /// ロールもしくは枚葉がセットされていない
            /// </summary>
            MediaEmpty = 3,
            InkFilling = 4,
            /// <summary>
            /// カートリッチ未装着のため動作停止中
            /// </summary>
            Stop_CartridgeUninstalled = 5,
            /// <summary>
            /// インク切れで動作停止中
            /// </summary>
            Stop_InkEmpty = 6,
            /// <summary>
            /// ヘッド高さ調整のため停止中
            /// </summary>
            Stop_HeadHeightAdjustment = 7,
            /// <summary>
            /// 印刷停止中
            /// </summary>
            Canceling = 8,
            /// <summary>
            /// クリーニング中
            /// </summary>
            Cleaning = 9,
            /// <summary>
            /// 起動中
            /// </summary>
            WarmingUp = 10,
            /// <summary>
            /// 停止中
            /// </summary>
            Pause = 11,
            /// <summary>
            /// 乾燥中
            /// </summary>
            Drying = 12,
            /// <summary>
            /// カット動作中
            /// </summary>
            Cutting = 13,
            /// <summary>
            /// 印刷中
            /// </summary>
            Printing = 14,
            /// <summary>
            /// ウォームアップ中. 温度に達していない
            /// </summary>
            Ready = 15,
            /// <summary>
            /// 準備中
            /// </summary>
            NotReady = 16,
            /// <summary>
            /// (メニュー領域に移行時): 印刷、クリーニングなどすべての動作の停止中
            /// </summary>
            MenuState = 17,
            /// <summary>
            /// Only RDI0 and RDII0 map Sleeping to a string; the other device types show an empty
            /// label for it.
            /// </summary>
            Sleeping = 18,
            /// <summary>
            /// ヒーター設定温度に達した
            /// </summary>
            HeaterReady = 19,
            // The states of other device kinds that event mail's operating state machine tells
            // apart; the status reading here does not produce them.
            Idle = 20,
            /// <summary>
            /// Like Idle, SceneClear and the members after it have no case in GetActiveString, so
            /// they give an empty string for every device type. Their values also rank them below
            /// HeaterReady.
            /// </summary>
            SceneClear = 21,
            SceneChanging = 22,
            AutoOpData = 23,
            AutoOpPause = 24,
            AutoOpNozzleCheck = 25,
            PrinterInitializing = 26,
            ErrorStop = 27,
            IllegalOpError = 28,
            InterlockStop = 29,
            SceneConvertingError = 30,
            SceneConvertingStop = 31,
        }

    }
}
