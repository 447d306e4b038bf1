/*
 * Maps each CombinedDeviceInfo in a list to a per-device value, and rebuilds the map when the list
 * is replaced, carrying values across by device ID. Keys compare by object identity, because
 * CombinedDeviceInfo declares no Equals override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    public class CombinedDeviceInfoDictionary<TValue> : Dictionary<CombinedDeviceInfo, TValue>
    {
        public void Initialize(CombinedDeviceInfoList combDevInfoList, Func<CombinedDeviceInfo, TValue> creator)
        {
            Clear();

            foreach (var combDevInfo in combDevInfoList)
                this[combDevInfo] = creator(combDevInfo);
        }

        public void Initialize(CombinedDeviceInfoList combDevInfoList)
        {
            this.Initialize(combDevInfoList, CreateDefaultValue);
        }

        public void Displace(CombinedDeviceInfoList combDevInfoList, Func<CombinedDeviceInfo, TValue> creator)
        {
            // The snapshot is taken first because Initialize clears the dictionary.
            var temp = this.ToArray();

            this.Initialize(combDevInfoList, creator);

            foreach (var keyValue_Org in temp)
            {
                var ci = keyValue_Org.Key;
                var ci_new = combDevInfoList.FindByID(ci.ID);
                // Old entries whose ID is gone from the new list are dropped; matched entries keep
                // their old value instead of the creator's.
                if (null == ci_new)
                    continue;

                this[ci_new] = keyValue_Org.Value;
            }
        }

        public void Displace(CombinedDeviceInfoList combDevInfoList)
        {
            this.Displace(combDevInfoList, CreateDefaultValue);
        }

        protected TValue CreateDefaultValue(CombinedDeviceInfo combDevInfo)
        {
            return default(TValue);
        }
    }
}
