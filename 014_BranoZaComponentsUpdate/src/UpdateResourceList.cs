/*
 * Collects update resources parsed from an XML list into one list, choosing the resource class by
 * element name. Load appends firmware, application, driver and device elements in that fixed
 * order, sets each one's location before it reads its element, and raises Loaded once afterwards.
 * The finders then look up a firmware resource by model name, with "*" wildcards, and the first
 * device resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace BranoZa.Components.Update
{
    public class UpdateResourceList : List<UpdateResource>
    {
        public event EventHandler Loaded;
        public void Load(string filePath, UpdateResource.ResourceLocation location)
        {
            // XElement.Load throws on a missing or malformed file; nothing is caught here.
            XElement list = XElement.Load(filePath);
            this.Load(list, location);
        }
        /// <summary>
        /// Appends without clearing, so a second Load keeps the earlier resources too.
        /// </summary>
        public void Load(XElement listElement, UpdateResource.ResourceLocation location)
        {
            // A null element returns at once, without raising Loaded.
            if (listElement == null) return;

            foreach (XElement res in listElement.Elements("FirmwareResource"))
            {
                UpdateResource newRes = new FirmwareReosurce(UpdateResource.ResourceType.Firmware);
                newRes.Location = location;
                newRes.Load(res);
                this.Add(newRes);
            }

            foreach (XElement res in listElement.Elements("ApplicationResource"))
            {
                UpdateResource newRes = new ExecutableResource(UpdateResource.ResourceType.Application);
                newRes.Location = location;
                newRes.Load(res);
                this.Add(newRes);
            }

            foreach (XElement res in listElement.Elements("DriverResource"))
            {
                UpdateResource newRes = new ExecutableResource(UpdateResource.ResourceType.Driver);
                newRes.Location = location;
                newRes.Load(res);
                this.Add(newRes);
            }

            foreach (XElement res in listElement.Elements("DeviceResource"))
            {
                UpdateResource newRes = new DeviceResource(UpdateResource.ResourceType.Device);
                newRes.Location = location;
                newRes.Load(res);
                this.Add(newRes);
            }

            // Raised only after all four element kinds have been added.
            if (Loaded != null)
            {
                Loaded.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Skips every ExecutableResource, including DeviceResource, and returns the first match in
        /// list order, or null.
        /// </summary>
        internal UpdateResource FindByMibModelName(string name)
        {
            foreach(UpdateResource res in this)
            {
                if(res is ExecutableResource) continue;

                // Entries are split on commas and used untrimmed.
                foreach(string mn in (res as FirmwareReosurce).MibNameList.Split(','))
                {
                    if (mn.Contains("*"))
                    {
                        // "*" becomes ".+" in an unanchored pattern: "AB-*" matches "AB-100" and
                        // also "XAB-100", and other regex characters in the entry keep their regex
                        // meaning.
                        Regex reg = new Regex(mn.Replace("*", ".+"));
                        Match m = reg.Match(name);
                        // Groups.Count is always 1 for this pattern, so the non-empty match
                        // decides.
                        if (m.Groups.Count == 1 && (m.Groups[0].Value != ""))
                        {
                            return res;
                        }
                    }
                    else if(mn == name)
                    {
                        // Without a wildcard, the entry must equal the name exactly, case
                        // included.
                        return res;
                    }
                }
            }

            return null;
        }

        internal DeviceResource FindDeviceResource()
        {
            // The first DeviceResource in list order, or null if there is none.
            return (from res in this
                    where res is DeviceResource
                    select (DeviceResource)res).FirstOrDefault();
        }
    }
}
