/*
 * Statistics report file kinds; Invalid is 0, so an unset value reads as Invalid.
 */
using System.Collections.Generic;
using System.IO;

using System.Xml.Serialization;


namespace BranoZa.Common.Statistics
{
    public enum ReportFileType
    {
        Invalid, List, File
    }
}
