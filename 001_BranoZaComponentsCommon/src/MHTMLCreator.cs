/*
 * Saves a web page as one MHTML archive file: a CDO message builds an MHTML body from the URL, and
 * its ADODB stream is written to mhtPath. Errors are swallowed, so the caller only gets a true or
 * false result.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using BranoZa.Components.Core;

namespace BranoZa.Components.Common {
    public static class MHTMLCreator {

        public static bool SaveToMht(string url, string mhtPath) {
            bool result = false;

            CDO.Message msg = new CDO.MessageClass();
            try {
                msg.CreateMHTMLBody(url, CDO.CdoMHTMLFlags.cdoSuppressNone, "", "");
                ADODB.Stream stream = (ADODB.Stream)msg.GetStream();
                // adSaveCreateOverWrite replaces any file already at mhtPath.
                stream.SaveToFile(mhtPath, ADODB.SaveOptionsEnum.adSaveCreateOverWrite);
                stream.Close();

                // This is reached only when every step above ran without throwing; any exception
                // leaves the result false.
                result = true;
            } catch (COMException) {

            } catch (FileNotFoundException) {

            } catch (Exception ) {


            }


            return result;

        }



    }

}
