namespace BranoZaInit.Properties {
    /// <summary>
    ///   The messages in Japanese, read by ResourceManager.GetString when the culture is "ja".
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource_ja {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resource_ja() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BranoZaInit.Properties.Resource_ja", typeof(Resource_ja).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    }
}
