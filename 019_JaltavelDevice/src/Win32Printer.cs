/*
 * Lists the printers that Windows Management Instrumentation reports by querying the Win32_Printer
 * class. GetPrinters returns name and driver pairs as PrinterInfo objects, and the private
 * GetPrinterNames returns names only. Both catch query errors, write them to debug output and
 * return whatever they collected up to that point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;

namespace Jaltavel.Device {
    public class Win32Printer {
        /// <summary>
        /// Name and driver of each printer WMI reports; a failing query gives the ones read
        /// before it, possibly none.
        /// </summary>
        static public PrinterInfo[] GetPrinters() {
            var printers = new List<PrinterInfo>();
            try {
                // Only the two needed properties are selected, and Convert.ToString turns a null
                // property value into an empty string rather than null.
                var searcher = new ManagementObjectSearcher("SELECT Name, DriverName FROM Win32_Printer");
                foreach (ManagementObject managementObject in searcher.Get()) {
                    printers.Add(new PrinterInfo(
                        Convert.ToString(managementObject["Name"]),
                        Convert.ToString(managementObject["DriverName"])));
                }
            } catch (Exception e) {
                Debug.WriteLine(e);
            }
            return printers.ToArray();
        }

        static private string[] GetPrinterNames() {
            var printerNames = new List<string>();
            var managementObject = default(ManagementObject);
            var query = ("SELECT * FROM Win32_Printer");
            try {
                var searcher = new ManagementObjectSearcher(query);
                using (var collectionEnumerator = searcher.Get().GetEnumerator()) {
                    while (collectionEnumerator.MoveNext()) {
                        managementObject = (ManagementObject)collectionEnumerator.Current;
                        var managementProperty = (PropertyData)null;
                        // If looking up the property throws, the error is logged and the property
                        // is treated as absent, so only that printer is skipped and the loop goes
                        // on.
                        try {
                            managementProperty = managementObject.Properties["Name"];
                        } catch (Exception e) {
                            managementProperty = null;
                            Debug.WriteLine(e);
                        }
                        // A Name whose Value is null would throw on ToString here; the outer
                        // handler catches it, ending the listing with the names read so far.
                        if (managementProperty != null) {
                            printerNames.Add(managementProperty.Value.ToString());
                        }
                    }
                }
            } catch (Exception e) {
                Debug.WriteLine(e);
            }
            return printerNames.ToArray();
        }
    }

    /// <summary>
    /// A Windows printer and the driver it uses.
    /// </summary>
    public class PrinterInfo {
        /// <summary>
        /// Both values are stored as given, nulls included, and the private setters keep them fixed
        /// after construction.
        /// </summary>
        public PrinterInfo(string printerName, string driverName) {
            this.PrinterName = printerName;
            this.DriverName = driverName;
        }

        public string PrinterName { get; private set; }

        public string DriverName { get; private set; }
    }
}
