using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace BranoZa.Common
{
    /// <summary>
    /// Maps the user's Windows nation setting to an AreaCode through its two-letter ISO code.
    /// </summary>
    public class GeographicUtility
    {
        /// <summary>
        /// CharSet.Auto binds the Unicode entry points on Windows NT. PtrToStringAuto in
        /// GetIso2Code reads with the same character width, so the two must stay in step.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetUserGeoID( SYSGEOCLASS geoClass );

        [DllImport( "Kernel32.dll", CharSet = CharSet.Auto )]
        public static extern int GetGeoInfo( int Location, SYSGEOTYPE GeoType, IntPtr lpGeoData, int cchData, ushort LangId);

       
        private Dictionary<string, AreaCode> iso2ToAreaCodeTable;
        
        /// <summary>
        /// The table is built once per instance; a bad table entry fails here in the constructor.
        /// </summary>
        public GeographicUtility()
        {
            this.iso2ToAreaCodeTable = this.CreateIso2ToAreaCodeTable();
        }

        protected string[][] GetIso2ToAreaConvertTable()
        {
            // Each row holds an ISO code and an AreaCode member name. Rows with a "  " code or
            // "OPEN" are dropped. Names must match AreaCode members exactly in case, or they are
            // silently dropped. A repeated code that is not dropped makes the constructor throw.
            return new string[][]{
			new string[] { "IS", "DGN" },	// Iceland
			new string[] { "IE", "DGB" },	// Ireland
			new string[] { "  ", "OPEN"} ,
			new string[] { "AZ", "ALF" },	// Azerbaidjan
			new string[] { "AC", "OPEN" },
			new string[] { "AF", "OPEN" },	// Afghanistan
			new string[] { "AE", "EMI" },	// United Arab Emirates
			new string[] { "DZ", "DIB" },	// Algeria
			new string[] { "AR", "DGA" },	// Argentina
			new string[]  { "AW", "DGA" },	// Aruba
			new string[]  { "AL", "ATL" },	// Albania
			new string[]  { "AM", "OPEN" },	// Armenia
			new string[] { "AI", "DGA" },	// Anguilla
			new string[] { "AO", "TEL" },	// Angola
			new string[]  { "AG", "DGA" },	// Antigua and Barbuda
			new string[]  { "AD", "DIB" },	// Andorra
			new string[] { "YE", "ZOO" },	// Yemen
			new string[] { "IL", "BRL" },	// Israel
			new string[] { "IT", "DME" },	// Italy
			new string[] { "IQ", "KEM" },	// Iraq
			new string[] { "IR", "EMI" },	// Iran
			new string[] { "IN", "APS" },	// India
			new string[] { "ID", "BHI" },	// Indonesia
			new string[]  { "  ", "OPEN"} ,
			new string[] { "UG", "TEL" },	// Uganda
			new string[] { "UA", "DGN" },	// Ukraine
			new string[]  { "UZ", "DGN" },	// Uzbekistan
			new string[] { "UY", "DGA" },	// Uruguay
			new string[] { "EC", "DGA" },	// Ecuador
			new string[] { "EG", "KEM" },	// Egypt
			new string[] { "EE", "DGN" },	// Estonia
			new string[]  { "ET", "TEL" },	// Ethiopia
			new string[]  { "ER", "TEL" },	// Eritrea
			new string[] { "SV", "DGA" },	// El Salvador
			new string[]  { "AU", "DAS" },	// Australia
			new string[] { "AT", "DBX" },	// Austria
			new string[] { "OM", "EMI" },	// Oman
			new string[]  { "NL", "DBX" },	// Netherlands
			new string[]  { "AN", "DGA" },	// Netherlands Antilles
			new string[]  { "GH", "TEL" },	// Ghana
			new string[]  { "CV", "TEL" },	// Cape Verde
			new string[] { "GG", "OPEN" },	// Guernsey
			new string[] { "GY", "DGA" },	// Guyana
			new string[]  { "KZ", "DGN" },	// Kazakhstan
			new string[]  { "QA", "EMI" },	// Qatar
			new string[]  { "CA", "DGA" },	// Canada
			new string[] { "GA", "TEL" },	// Gabon
			new string[] { "CM", "TEL" },	// Cameroon
			new string[] { "GM", "TEL" },	// Gambia
			new string[] { "KH", "SVO" },	// Cambodia
			new string[]  { "GN", "TEL" },	// Guinea
			new string[]  { "GW", "TEL" },	// Guinea - Bissau
			new string[]  { "CY", "ATL" },	// Cyprus
			new string[] { "CU", "DGA" },	// Cuba
			new string[] { "GR", "ATL" },	// Greece
			new string[] { "KI", "OPEN" },	// Kiribati
			new string[]  { "KG", "DGN" },	// Kyrgyzstan
			new string[] { "  ", "OPEN"} ,
			new string[] { "GT", "DGA" },	// Guatemala
			new string[] { "GP", "DGA" },	// Guadeloupe
			new string[] { "GU", "DGA" },	// Guam
			new string[]  { "  ", "DGA" },

			new string[]  { "KW", "EMI" },	// Kuwait
			new string[]  { "CK", "DAS" },	// Cook Islands
			new string[]  { "GL", "DGN" },	// Greenland
			new string[]  { "CX", "OPEN" },	// Christmas ? (Australia)
			new string[] { "  ", "OPEN"} ,
			new string[] { "GE", "ALF" },	// Georgia
			new string[]  { "GD", "DGA" },	// Grenada
			new string[]  { "HR", "DME" },	// Croatia
			new string[]  { "KY", "DGA" },	// Cayman Islands
			new string[] { "KE", "TEL" },	// Kenya
			new string[] { "CI", "TEL" },	// Cote d'Ivoire
			new string[] { "CC", "OPEN" },	// Cocos( Keeling) Islands
			new string[] { "CR", "DGA" },	// Costa Rica
			new string[] { "KM", "TEL" },	// Comoros
			new string[] { "CO", "DGA" },	// Colombia
			new string[] { "CD", "TEL" },	// Congo
			new string[] { "ZR", "TEL" },	// Democratic Rep of the Congo
			new string[] { "  ", "DGA" },
	
			new string[] { "SA", "ZOO" },	// Saudi Arabia
			new string[] { "  ", "DAS" },
			new string[]  { "ST", "TEL" },	// Sao Tome and Principe
			new string[] { "ZM", "TEL" },	// Zambia
			new string[] { "PM", "DAS" },
			new string[] { "SM", "OPEN" },	// San Marino
			new string[] { "SL", "TEL" },	// Sierra Leone
			new string[] { "DJ", "TEL" },	// Djibouti
			new string[] { "GI", "DGB" },	// Gibraltar
			new string[] { "JE", "DGB" },
			new string[] { "  ", "OPEN"},
			new string[]  { "JM", "DGA" },	// Jamaica
			new string[] { "  ", "OPEN"},
			new string[] { "SY", "KEM" },	// Syria
			new string[]  { "SG", "AVS" },	// Singapore
			new string[] { "ZW", "TEL" },	// Zimbabwe
			new string[] { "CH", "DBX" },	// Switzerland
			new string[] { "SE", "DGN" },	// Sweden
			new string[] { "SD", "KEM" },	// Sudan
			new string[] { "SJ", "OPEN" },
			new string[] { "ES", "DIB" },	// Spain
			new string[] { "SR", "DGA" },	// Suriname
			new string[] { "LK", "APS" },	// Sri Lanka
			new string[] { "SK", "DBX" },	// Slovakia
			new string[]  { "SI", "DME" },	// Slovenia
			new string[] { "SZ", "TEL" },	// Swaziland
			new string[] { "SC", "TEL" },	// Seychelles
			new string[] { "SN", "TEL" },	// Senegal
			new string[]  { "RS", "DME" },	// Serbia
			new string[] { "KN", "DGA" },	// Saint Kitts and Nevis
			new string[] { "VC", "DGA" },	// Saint Vincent and the Grenadines
			new string[] { "SH", "OPEN" },
			new string[] { "LC", "DGA" },	// Saint Lucia
			new string[] { "SO", "TEL" },	// Somalia
			new string[] { "SB", "DAS" },	// Solomon Islands
			new string[] { "TC", "DGA" },	// Turks and Caicos Islands
			new string[] { "TH", "SVO" },	// Thailand
			new string[] { "TJ", "DGN" },	// Tajikistan
			new string[]  { "TZ", "TEL" },	// United Republic of Tanzania
			new string[] { "CZ", "DBX" },	// Czech Republic
			new string[] { "TD", "TEL" },	// Chad
			new string[] { "  ", "OPEN" },
			new string[] { "TN", "DIB" },	// Tunisia
			new string[]  { "CL", "DGA" },	// Chile
			new string[] { "TV", "OPEN" },	// Tuvalu
			new string[] { "  ", "OPEN" },
			new string[] { "  ", "OPEN" },
			new string[] { "DK", "DGN" },	// Denmark
			new string[]  { "DE", "DBX" },	// Germany
			new string[] { "TG", "TEL" },	// Togo
			new string[] { "TK", "OPEN" },	// Tokelau
			new string[] { "DO", "DGA" },	// Dominican Republic
			new string[] { "DM", "DGA" },	// Dominica
			new string[] { "  ", "OPEN" },
			new string[] { "TT", "DGA" },	// Trinidad and Tobago
			new string[] { "  ", "DGN" },
			new string[]  { "TR", "ALF" },	// Turkey

			new string[] { "TO", "DAS" },	// Tonga
		    new string[] { "NG", "TEL" },	// Nigeria
			new string[] { "NR", "DAS" },	// Nauru
			new string[] { "NA", "TEL" },	// Namibia
			new string[] { "NU", "OPEN" },	// Niue
			new string[] { "NI", "DGA" },	// Nicaragua
			new string[] { "NE", "TEL" },	// Niger
			new string[] { "NC", "DAS" },	// New Caledonia
			new string[] { "NZ", "DAS" },	// New Zealand
			new string[] { "NP", "APS" },	// Nepal
			new string[] { "  ", "OPEN" },
			new string[] { "NO", "DGN" },	// Norway
			new string[] { "  ", "OPEN" },
			new string[] { "HM", "OPEN" },	// Heard Island and McDonald Islands
			new string[] { "BH", "EMI" },	// Bahrain
			new string[] { "HT", "DGA" },	// Haiti
			new string[] { "  ", "OPEN" },
			new string[] { "PK", "EMI" },	// Pakistan
			new string[] { "VA", "DME" },	// Vatican City State
			new string[] { "PA", "DGA" },	// Panama
			new string[] { "VU", "DAS" },	// Vanuatu
			new string[] { "BS", "DGA" },	// Bahamas
			new string[] { "PG", "DAS" },	// Papua New Guinea
			new string[] { "BM", "DGA" },	// Bermuda
			new string[] { "PW", "OPEN" },	// Palau
			new string[] { "PY", "DGA" },	// Paraguay
			new string[] { "BB", "DGA" },	// Barbados
			new string[] { "  ", "OPEN" },
			new string[] { "PS", "KEM" },	// Palestine
			new string[] { "HU", "REE" },	// Hungary
			new string[] { "BD", "SVO" },	// Bangladesh
			new string[] { "PN", "OPEN" },	// Pitcairn
			new string[] { "FJ", "DAS" },	// Fiji
			new string[] { "PH", "ATI" },	// Philippines
			new string[] { "FI", "DGN" },	// Finland
			new string[] { "BT", "OPEN" },	// Bhutan
			new string[] { "BV", "OPEN" },
			new string[] { "PR", "DGA" },	// Puerto Rico
			new string[] { "  ", "OPEN" },
			new string[] { "FK", "DGA" },	// Falkland Islands (Malvinas)
			new string[]  { "BR", "RBZ" },	// Brazil
			new string[] { "FR", "DME" },	// France
			new string[] { "GF", "DGA" },	// French Guiana
			new string[] { "PF", "DAS" },	// French Polynesia
			new string[] { "  ", "OPEN" },
			new string[] { "BG", "ATL" },	// Bulgaria
			new string[] { "BF", "TEL" },	// Burkina Faso
			new string[] { "BN", "AVS" },	// Brunei Darussalam
			new string[]   { "BI", "TEL" },	// Burundi
			new string[] { "  ", "OPEN" },
			new string[] { "VN", "SVO" },	// Viet Nam
			new string[] { "BJ", "TEL" },	// Benin
			new string[] { "VE", "DGA" },	// Venezuela
			new string[] { "BY", "DGN" },	// Belarus
			new string[] { "BZ", "DGA" },	// Belize
			new string[] { "PE", "DGA" },	// Peru
			new string[] { "BE", "DBX" },	// Belgium
			new string[] { "PL", "DGN" },	// Poland
			new string[] { "BA", "DME" },	// Bosnia and Herzegovina
			new string[]   { "BW", "TEL" },	// Botswana
			new string[] { "BO", "DGA" },	// Bolivia
			new string[] { "PT", "DIB" },	// Portugal
			new string[] { "HN", "DGA" },	// Honduras
			new string[] { "MH", "OPEN" },	// Marshall Islands
			new string[] { "YT", "OPEN" },	// Mayotte (France)
			new string[] { "MK", "DME" },	// Macedonia
			new string[] { "MG", "TEL" },	// Madagascar
			new string[] { "MW", "TEL" },	// Malawi
			new string[] { "ML", "TEL" },	// Mali
			new string[] { "MT", "DME" },	// Malta
			new string[] { "MQ", "DGA" },	// Martnique
			new string[]  { "MY", "AVS" },	// Malaysia
			new string[] { "IM", "DGB" },
			new string[] { "FM", "OPEN" }, 	// Micronesia, Federated States of
			new string[] { "  ", "OPEN" }, 	
			new string[] { "MM", "SVO" },	// Myanmar
			new string[] { "MX", "DGA" },	// Mexico
			new string[] { "MU", "TEL" },	// Mauritius
			new string[] { "MR", "TEL" },	// Mauritania
			new string[] { "MZ", "TEL" },	// Mozambique
			new string[] { "MC", "DME" },	// Monaco
			new string[] { "MV", "APS" },	// Maldives
			new string[]   { "MD", "REE" },	// Republic of Moldova
			new string[] { "MA", "DIB" },	// Morocco
			new string[] { "MN", "OPEN" },	// Mongolia
			new string[] { "MS", "DGA" },	// Montserrat
			new string[] { "  ", "OPEN" },	
			new string[]   { "JO", "KEM" },	// Jordan
			new string[] { "LA", "SVO" },	// Lao People's Democratic Republic
			new string[] { "LV", "DGN" },	// Latvia
			new string[]  { "LT", "DGN" },	// Lithuania
			new string[]   { "LY", "KEM" },	// Libya
			new string[]  { "LI", "DBX" },	// Liechtenstein
			new string[]     { "LR", "TEL" },	// Liberia
			new string[] { "RO", "REE" },	// Romania
			new string[]    { "LU", "DBX" },	// Luxembourg
			new string[]       { "RW", "TEL" },	// Rwanda
			new string[] { "LS", "TEL" },	// Lesotho
			new string[]   { "LB", "KEM" },	// Lebanon
			new string[] { "RE", "TEL" },	// Reunion
			new string[]  { "RU", "DGN" },	// Russian Federation

			new string[] { "  ", "OPEN" },

			new string[] { "WF", "OPEN" },	// Wallis and Futuna
			new string[] { "GB", "DGB" },	// United Kindom
			new string[] { "IO", "OPEN" },	// British Indian Ocean Territory
			new string[]   { "VG", "DGA" },	// British Virgin Islands
			new string[] { "KR", "GEN" },	// Korea, Republic of
			new string[] { "  ", "OPEN" },
			new string[] { "GQ", "TEL" },	// Equatorial Guinea
			new string[]  { "TW", "RTW" },	// Taiwan
			new string[]     { "CF", "TEL" },	// Central African Republic
			new string[] { "MO", "SYN" },	// Macao
			new string[] { "HK", "SYN" },	// Hongkong
			new string[] { "CN", "SYN" },	// China
			new string[]   { "TP", "OPEN" },	// East Timor
			new string[]      { "ZA", "TEL" },	// South Africa
			new string[] { "  ", "OPEN" },
			new string[] { "  ", "OPEN" },

			new string[]  { "JP", "DGJ" },	// Japan
			new string[] { "US", "DGA" },	// United States
			new string[] { "  ", "OPEN" },
			new string[]   { "MP", "OPEN" },	// Northern Mariana Islands
			new string[]   { "KP", "OPEN" }	// Korea, Democratic Peoples Republic of
		};
        }

        protected Dictionary<string, AreaCode> CreateIso2ToAreaCodeTable()
        {
            var table = new Dictionary<string, AreaCode>();
            foreach (var v in this.GetIso2ToAreaConvertTable())
            {
                var iso2 = v[0];
                var areaCode = v[1];
                // Enum.IsDefined with a string is case-sensitive, so "dga" would be skipped, not
                // mapped.
                if (iso2 == "  " || areaCode == "OPEN" || !Enum.IsDefined(typeof(AreaCode), areaCode))
                {
                    continue;
                }

                // IsDefined has already passed, so this parse cannot fail.
                AreaCode area = (AreaCode)Enum.Parse(typeof(AreaCode), areaCode);
                // Dictionary.Add throws ArgumentException if the same ISO code appears twice among
                // the kept rows.
                table.Add(iso2, area);
            }
            return table;
        }

        public AreaCode GetCurrentAreaCode()
        {
            // The value 16 is passed as the nation class; whatever GeoID comes back goes on to the
            // lookup.
            int geoId = GeographicUtility.GetUserGeoID(SYSGEOCLASS.GEOCLASS_NATION);
            return GetAreaCode( geoId );
        }

        public AreaCode GetAreaCode(int geoId)
        {
            string iso2Code = GetIso2Code(geoId);
            AreaCode area;
            // The key match is case-sensitive and exact. A code that is missing, skipped as "OPEN"
            // or not an AreaCode name gets the fallback below.
            if (this.iso2ToAreaCodeTable.TryGetValue(iso2Code, out area))
            {
                return area;
            }
            else
            {
                // Unmatched codes fall back to DGJ, the same code that "JP" maps to.
                return AreaCode.DGJ; 
            }
        }

        public string GetIso2Code( int geoId )
        {
            IntPtr buffer = IntPtr.Zero;
            string result = "";
            try
            {
                // 128 is the byte size of the allocation and is also passed as the size argument.
                int bufferSize = 128;
                buffer = Marshal.AllocHGlobal(bufferSize);
                // The string is read from the buffer only when GetGeoInfo reports success.
                if (GetGeoInfo(geoId, SYSGEOTYPE.GEO_ISO2, buffer, bufferSize, 0) > 0)
                {
                    result = Marshal.PtrToStringAuto(buffer);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                // The exception is traced and rethrown; the finally block still frees the buffer.
                throw;
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            return result;
        }

        /// <summary>
        /// Only GEOCLASS_NATION is declared; its value 16 is passed to GetUserGeoID.
        /// </summary>
        public enum SYSGEOCLASS : uint
        {
            GEOCLASS_NATION = 16,
        }

        /// <summary>
        /// Of these values, this class passes only GEO_ISO2.
        /// </summary>
        public enum SYSGEOTYPE : uint
        {
            GEO_NATION = 0x0001,
            GEO_LATITUDE = 0x0002,
            GEO_LONGITUDE = 0x0003,
            GEO_ISO2 = 0x0004,
            GEO_ISO3 = 0x0005,
            GEO_RFC1766 = 0x0006,
            GEO_LCID = 0x0007,
            GEO_FRIENDLYNAME = 0x0008,
            GEO_OFFICIALNAME = 0x0009,
        }
    }

}
