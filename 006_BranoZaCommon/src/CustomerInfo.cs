/*
 * Holds an installation ID and five contact strings, compares all six by value, and writes or
 * reads them as a CustomerInfo element with one child per field.
 */
using System;
using System.Xml.Linq;
using System.Diagnostics;

namespace BranoZa.Common
{
    /// <summary>
    /// お客様情報のクラスです。
    /// </summary>
    public class CustomerInfo
    {
        /// <summary>
        /// エラーな設置IDの値。
        /// </summary>
        public const uint ErrorInstallationIDValue = 0xffffffff;

        /// <summary>
        /// 設置IDを取得、設定します。
        /// </summary>
        public uint InstallationID { get; set; }

        /// <summary>
        /// 名前を取得、設定します。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 会社名を取得、設定します。
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// 部署名を取得、設定します。
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 電話番号を取得、設定します。
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// メールアドレスを取得、設定します。
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// An overload, not an override of Equals(object), so collections and object-typed calls
        /// still compare by reference. Strings compare by value with ==, so null and "" count as
        /// different.
        /// </summary>
        public bool Equals( CustomerInfo value )
        {
            if( this.InstallationID != value.InstallationID
                || this.Name != value.Name
                || this.Company != value.Company 
                || this.Department != value.Department
                || this.Phone != value.Phone
                || this.Email != value.Email )

            {
                return false;
            }
            return true;
        }

        public XElement ToXElement()
        {
            var element = new XElement( "CustomerInfo" );

            // The ID is written as decimal text, which Create reads back with uint.Parse.
            element.Add( new XElement("InstallationID",this.InstallationID ) );
            // A null string produces an empty element, whose Value reads back as "", so a round
            // trip turns null fields into "".
            element.Add( new XElement("Name",this.Name ) );
            element.Add( new XElement("Company",this.Company));
            element.Add( new XElement("Department",this.Department));
            element.Add( new XElement("Phone",this.Phone));
            element.Add( new XElement("Email",this.Email ) );
            return element;
        }

        public static CustomerInfo Create( XElement element )
        {
            CustomerInfo info = new CustomerInfo();
            try
            {
                // A missing child makes Element return null and the Value read throw; that, or an
                // ID that fails uint.Parse, is caught below.
                info.InstallationID = uint.Parse( element.Element( "InstallationID" ).Value );
                info.Name = element.Element( "Name" ).Value;
                info.Company = element.Element( "Company" ).Value;
                info.Department = element.Element( "Department" ).Value;
                info.Phone = element.Element( "Phone" ).Value;
                info.Email = element.Element( "Email" ).Value;
            }
            catch( Exception ex )
            {
                Trace.WriteLine( ex );
                // On any failure the partly filled object is dropped and null is returned, so
                // callers must check for null.
                info = null;
            }
            return info;
        }
    }
}
