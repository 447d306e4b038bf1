/*
 * Holds a named page's content path and up to three server base URLs at indexes 0 to 2, and builds
 * each full URL as base plus path. The setters normalise both halves so they join with one slash:
 * bases lose trailing slashes and the path gets exactly one leading slash. The same data is
 * written to and read from an XML element named after the page, with a Path child and Server1 to
 * Server3 children for indexes 0 to 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BranoZa.Common
{
    /// <summary>
    /// コンテンツを配布するクラスです。
    /// サーバのリストパスを管理します。
    /// </summary>
    public class ContentPage
    {
        /// <summary>
        /// サーバの最大数。
        /// </summary>
        public const int MaxServerCount = 3;

        /// <summary>
        /// コンテンツのパス。
        /// </summary>
        protected string path;
        
        /// <summary>
        /// サーバのリスト。
        /// </summary>
        private Dictionary<int, string> serverList;

        /// <summary>
        /// コンテンツを配布するクラスのコンストラクタです。
        /// </summary>
        /// <param name="pageName">搭載ページの名前。</param>
        /// 頁名。
        public ContentPage( string pageName )
        {
            this.PageName = pageName;
            // Assigned directly, bypassing the Path setter, so a new page has an empty Path until
            // one is set, and ToXElement returns null in that state.
            this.path = string.Empty;
            this.serverList = new Dictionary<int, string>();
        }

        /// <summary>
        /// 文字列表現を取得します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.GetServerUrl( 0 );
        }

        /// <summary>
        /// 搭載ページの名前を取得します。
        /// </summary>
        public string PageName { get; private set; }

        /// <summary>
        /// 指定したインデックスに対するサーバURLを取得します。
        /// </summary>
        /// <param name="index">インデックス。</param>
        /// <returns>サーバURL。</returns>
        /// <exception cref="ArgumentOutOfRangeException">パラメータが無効です。</exception>
        public string this[ int index ]
        {
            get { return this.GetServerUrl( index ); }
        }

        /// <summary>
        /// サーバの対応表を取得します。
        /// </summary>
        public Dictionary<int, string> Servers 
        {
            // Returns the internal dictionary itself, so entries added through it skip the
            // trailing-slash trimming that SetServer does.
            get { return this.serverList; }
        }

        /// <summary>
        /// コンテンツのパスを取得または設定します。
        /// 省略された場合は "/"で補うことで、空白にはなりません。
        /// </summary>
        public string Path 
        {
            get { return this.path; }
            set 
            {
                if( !string.IsNullOrEmpty( value ) )
                {
                    // Every leading slash collapses to one, e.g. "//docs" becomes "/docs"; null or
                    // empty input becomes "/", so after any assignment Path is never empty.
                    this.path = "/" + value.TrimStart( '/');
                    return;
                }
                this.path = "/";
            }
        }

        /// <summary>
        /// サーバURLを省略して取得します。
        /// </summary>
        public string ServerUrl 
        {
            get 
            {
                return this.GetServerUrl( 0 );      
            }        
        }

        /// <summary>
        /// サーバURLの配列を取得します。
        /// </summary>
        public string[] ServerUrls
        {
            get
            {
                var list = new List<string>();
                for( int i = 0; i < MaxServerCount; i++ )
                {
                    // Only indexes 0 to 2 are read, and an index whose composed URL is empty is
                    // left out, so the array can be shorter than MaxServerCount.
                    if( this.serverList.ContainsKey(i)  )
                    {
                        var s = this.GetServerUrl( i );
                        if( !string.IsNullOrEmpty( s ) )
                        {
                            list.Add( s ); 
                        }
                    }
                }
                return list.ToArray();
            }        
        }

        /// <summary>
        /// 指定されたインデックスに対するサーバのURLを取得します。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetServerUrl( int index )
        {
            // Out-of-range indexes throw, while an in-range index with no server gives an empty
            // string instead of an exception.
            if( 0 > index || MaxServerCount <= index )
            {
                throw new ArgumentOutOfRangeException( "index" );
            }
                
            if( this.serverList.ContainsKey( index ) )
            {
                // E.g. server "srv//" is stored as "srv", path "//docs" becomes "/docs", and the
                // result is "srv/docs".
                return this.serverList[ index] + this.Path;
            }

            return string.Empty;
        }

        /// <summary>
        /// サーバリストへサーバを設定する。
        /// </summary>
        /// <param name="index">リスト番号。</param>
        /// <param name="server">サーバ。</param>
        public void SetServer( int index, string server )
        {
            // The index is not range-checked here; keys outside 0 to 2 are kept but ignored by
            // ServerUrls and ToXElement, and GetServerUrl throws for them. Null or empty server
            // text is stored as "".
            this.serverList[ index ] = this.RemoveEndSlash( server );
        }

        public void SetServerUrl( int index, string server, string path )
        {
            this.SetServer( index, server );
            // Set through the setter after the server, so the path is normalised and then shared
            // by every server on the page, not just this index.
            this.Path = path;
        }

        public void SetServerUrl( string server1, string path )
        {
            this.SetServerUrl( 0, server1, path );
        }

        private string RemoveEndSlash( string value )
        {
            if ( string.IsNullOrEmpty( value ) )
            {
                return string.Empty;
            }

            return value.TrimEnd( '/' );
        }

        /// <summary>
        /// XElementに変換します。
        /// </summary>
        /// <returns></returns>
        public XElement ToXElement()
        {
            return this.ToXElement( this.PageName );
        }

        protected XElement ToXElement( string pageName )
        {
            if( string.IsNullOrEmpty( Path ) )
            {
                return null;
            }

            var element = new XElement( pageName );
            XmlLinqHelper.AddElement( element, "Path", Path );

            for( int i = 0; i < MaxServerCount; i++ )
            {
                if( this.serverList.ContainsKey(i) )
                {
                    // Index 0 is written as Server1, the same names Load reads back.
                    var key = string.Format( "Server{0}", i + 1 );
                    var server = this.serverList[i];
                    XmlLinqHelper.AddElement( element, key, server );
                }
            }
            return element;
        }

        /// <summary>
        /// XElementからデータを読み込みます。
        /// </summary>
        /// <param name="element"></param>
        public void Load( XElement element )
        {
            // The server list is not cleared, so a server whose child is missing or empty keeps
            // its earlier value; an empty Path value becomes "/".
            this.Path = XmlLinqHelper.GetElementStringValue( element, "Path" );
            for( int i = 0; i < MaxServerCount; i++ )
            {
                var key = string.Format( "Server{0}", i + 1 );
                var server = XmlLinqHelper.GetElementStringValue( element, key );
                if( !string.IsNullOrEmpty( server ) )
                {
                    this.SetServer( i, server );
                }
            }
        }

        /// <summary>
        /// XElementから親のMyPageタグの中の自身を読み込みます。
        /// </summary>
        /// <param name="parentElement"></param>
        public void LoadMyPage( XElement parentElement )
        {
            // Looks up a direct child named after PageName; if there is none the page is left
            // unchanged.
            var myElement = parentElement.Element( this.PageName );
            if( myElement != null )
            {
                this.Load( myElement );
            }
        }

        public static ContentPage Create( XElement element )
        {
            // The element's local name becomes PageName, so ToXElement writes the same name back.
            var obj = new ContentPage( element.Name.LocalName );
            obj.Load( element );
            return obj;
        }


        public void CloneFrom(ContentPage srcPage)
        {
            // Goes through the setter, so an empty source Path arrives here as "/". PageName is
            // not copied, and the list is cleared first so Add meets no existing keys.
            this.Path = srcPage.Path;
            this.serverList.Clear();
            foreach (var pair in srcPage.serverList)
            {
                this.serverList.Add(pair.Key, pair.Value);
            }

        }



    }   // class ContentPage 
    
}   // namespace BranoZa.Common
