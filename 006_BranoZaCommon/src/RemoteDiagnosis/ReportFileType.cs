/*
 * Kinds of remote diagnosis report file; Invalid is 0, the default value.
 */
using System.Xml.Serialization;


using BranoZa.Common;


namespace BranoZa.Common.RemoteDiagnosis
{
    public enum ReportFileType
    {
        Invalid, DiagnosisReport, DeviceInfoLayout
    }
}
