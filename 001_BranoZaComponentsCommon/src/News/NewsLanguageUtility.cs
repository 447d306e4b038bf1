/*
 * Detects whether the set of news cultures has grown since the last snapshot. The current set
 * comes from LanguageSettings' added cultures, falling back to its single culture, or to the
 * application's current culture when no settings are assigned. Sync stores a copy of that set; it
 * runs at construction and whenever the LanguageSettings property is assigned.
 * IsNewCultureInfoAdded compares the current set with the snapshot by LCID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BranoZa.Components.Core;

using System.Windows.Forms;

using System.Globalization;

namespace BranoZa.Components.Common.News {


    public class NewsLanguageUtility {

        /// <summary>
        /// Assigning this public field directly does not call Sync, unlike assigning the property.
        /// </summary>
        public LanguageSettings languageSettings = null;


        /// <summary>
        /// Snapshot taken by the last Sync; IsNewCultureInfoAdded compares the current set against
        /// it.
        /// </summary>
        CultureInfo[] previousInfoArray = new CultureInfo[]{};

        public NewsLanguageUtility() {
            Sync();
        
        }


        public LanguageSettings LanguageSettings {
            get {
                return languageSettings;
            }

            set {
                languageSettings = value;
                Sync();
            }
        }

        private List<CultureInfo> CurrentSupportedCultureInfos {
            get {
                List<CultureInfo> tmpInfos = null;

                if (LanguageSettings != null) {
                    tmpInfos = LanguageSettings.AddedCultureInfos.ToList();
                } else {
                    tmpInfos = new List<CultureInfo>();
                }

                // The list is never empty: with no added cultures, a single fallback culture
                // stands in.
                if (tmpInfos.Count == 0) {
                    if (LanguageSettings != null) {
                        tmpInfos.Add(LanguageSettings.CultureInfo);

                    } else {
                        tmpInfos.Add(Application.CurrentCulture);
                    }
                }
            
               return tmpInfos;
            }
        }

        public void Sync() {
            List<CultureInfo> infos = CurrentSupportedCultureInfos;

            previousInfoArray = new CultureInfo[infos.Count];
            infos.CopyTo(previousInfoArray);
        }
                

        public Boolean IsNewCultureInfoAdded() {
            List<CultureInfo> infos = CurrentSupportedCultureInfos;
            List<CultureInfo> previousInfos = previousInfoArray.ToList();

            // Each matched snapshot entry is removed so it pairs with only one current culture, so
            // snapshot [en] and current [en, en] reports true. Removing a culture never reports
            // true; only a current culture with no match does.
            foreach (var item in infos) {

                Boolean hasItem = false;

                for (int i = 0; i < previousInfos.Count; i++) {
                    
                    if (previousInfos[i].CompareInfo.LCID == item.CompareInfo.LCID) {
                        hasItem = true;

                        previousInfos.RemoveAt(i);
                        break;
                    }
                }

                if (! hasItem) {
                    return true;
                }
            }

            return false;
        }
    }
}
