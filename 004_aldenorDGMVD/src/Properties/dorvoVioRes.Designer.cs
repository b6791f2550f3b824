namespace aldenor.DGM_VD.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class dorvoVioRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal dorvoVioRes()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("aldenor.DGM_VD.Properties.dorvoVioRes", typeof(dorvoVioRes).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to Ungültiger Layername..</summary>
        internal static string ERR_IllegalLayerName => ResourceManager.GetString("ERR_IllegalLayerName", resourceCulture);

        /// <summary>Looks up a localized string similar to Ungültiger Maßstab..</summary>
        internal static string ERR_IllegalMasstab => ResourceManager.GetString("ERR_IllegalMasstab", resourceCulture);

        /// <summary>Looks up a localized string similar to Ungültige Schrittweite..</summary>
        internal static string ERR_IllegalStep => ResourceManager.GetString("ERR_IllegalStep", resourceCulture);

        /// <summary>Looks up a localized string similar to Ungültige Texthöhe..</summary>
        internal static string ERR_IllegalTextHeight => ResourceManager.GetString("ERR_IllegalTextHeight", resourceCulture);

        /// <summary>Looks up a localized string similar to Keine Achse gewählt..</summary>
        internal static string ERR_NoAxisPicked => ResourceManager.GetString("ERR_NoAxisPicked", resourceCulture);

        /// <summary>Looks up a localized string similar to Kein Dateiname angegeben..</summary>
        internal static string ERR_NoFilenameGiven => ResourceManager.GetString("ERR_NoFilenameGiven", resourceCulture);

        /// <summary>Looks up a localized string similar to Die gewählte Achse ist keine Werteachse..</summary>
        internal static string ERR_NoValueAxis => ResourceManager.GetString("ERR_NoValueAxis", resourceCulture);

        /// <summary>Looks up a localized string similar to Die DG1-Datei {0} kann nicht geöffnet werden.|Soll eine andere Datei gewählt werden?.</summary>
        internal static string ERR_OpenDG1File1 => ResourceManager.GetString("ERR_OpenDG1File1", resourceCulture);

        /// <summary>Looks up a localized string similar to Die gewählte Achse ist ungültig..</summary>
        internal static string ERR_PickedAxis => ResourceManager.GetString("ERR_PickedAxis", resourceCulture);

        /// <summary>Looks up a localized string similar to Fehler beim Wählen der Achsen: .</summary>
        internal static string ERR_PickingAxes => ResourceManager.GetString("ERR_PickingAxes", resourceCulture);

        /// <summary>Looks up a localized string similar to Fehler beim Wählen des DGM: .</summary>
        internal static string ERR_PickingDGM => ResourceManager.GetString("ERR_PickingDGM", resourceCulture);

        /// <summary>Looks up a localized string similar to Unbekanntes Punktsymbol..</summary>
        internal static string ERR_UnknownSymbol => ResourceManager.GetString("ERR_UnknownSymbol", resourceCulture);

        /// <summary>Looks up a localized string similar to .cut.</summary>
        internal static string FileExt_cut => ResourceManager.GetString("FileExt_cut", resourceCulture);

        /// <summary>Looks up a localized string similar to .koo.</summary>
        internal static string FileExt_koo => ResourceManager.GetString("FileExt_koo", resourceCulture);

        /// <summary>Looks up a localized string similar to Profilschnitt-Dateien (*.cut)|*.cut.</summary>
        internal static string FileFilter_cut => ResourceManager.GetString("FileFilter_cut", resourceCulture);

        /// <summary>Looks up a localized string similar to Abfrage.</summary>
        internal static string FrmHeader_Query => ResourceManager.GetString("FrmHeader_Query", resourceCulture);

        /// <summary>Looks up a localized string similar to DGM_Befehlsuebersicht.htm.</summary>
        internal static string HELP_BefehleUeberblick => ResourceManager.GetString("HELP_BefehleUeberblick", resourceCulture);

        /// <summary>Looks up a localized string similar to DGM_Import3DFace.htm.</summary>
        internal static string HELP_Import3DFace => ResourceManager.GetString("HELP_Import3DFace", resourceCulture);

        /// <summary>Looks up a localized string similar to 33509.</summary>
        internal static string IDH_HLP_33509 => ResourceManager.GetString("IDH_HLP_33509", resourceCulture);

        /// <summary>Looks up a localized string similar to 33510.</summary>
        internal static string IDH_HLP_33510 => ResourceManager.GetString("IDH_HLP_33510", resourceCulture);

        /// <summary>Looks up a localized string similar to 33511.</summary>
        internal static string IDH_HLP_33511 => ResourceManager.GetString("IDH_HLP_33511", resourceCulture);

        /// <summary>Looks up a localized string similar to 33512.</summary>
        internal static string IDH_HLP_33512 => ResourceManager.GetString("IDH_HLP_33512", resourceCulture);

        /// <summary>Looks up a localized string similar to 33515.</summary>
        internal static string IDH_HLP_33515 => ResourceManager.GetString("IDH_HLP_33515", resourceCulture);

        /// <summary>Looks up a localized string similar to 33518.</summary>
        internal static string IDH_HLP_33518 => ResourceManager.GetString("IDH_HLP_33518", resourceCulture);

        /// <summary>Looks up a localized string similar to Ungültige Eingabe..</summary>
        internal static string IDS_DGMLIB_34180 => ResourceManager.GetString("IDS_DGMLIB_34180", resourceCulture);

        /// <summary>Looks up a localized string similar to Digitales Geländemodell.</summary>
        internal static string IDS_DGM_30100 => ResourceManager.GetString("IDS_DGM_30100", resourceCulture);

        /// <summary>Looks up a localized string similar to Höhenlinien.</summary>
        internal static string IDS_DGM_30102 => ResourceManager.GetString("IDS_DGM_30102", resourceCulture);

        /// <summary>Looks up a localized string similar to Das Datenverzeichnis der Umgebung existiert nicht..</summary>
        internal static string IDS_DGM_30200 => ResourceManager.GetString("IDS_DGM_30200", resourceCulture);

        /// <summary>Looks up a localized string similar to Diese Umgebung gibt es schon..</summary>
        internal static string IDS_DGM_30201 => ResourceManager.GetString("IDS_DGM_30201", resourceCulture);

        /// <summary>Looks up a localized string similar to Befehl abgebrochen..</summary>
        internal static string IDS_DGM_30203 => ResourceManager.GetString("IDS_DGM_30203", resourceCulture);

        /// <summary>Looks up a localized string similar to Ungültiger Fangradius..</summary>
        internal static string IDS_DGM_30216 => ResourceManager.GetString("IDS_DGM_30216", resourceCulture);

        /// <summary>Looks up a localized string similar to Die Texthöhe muss größer als 0 sein..</summary>
        internal static string IDS_DGM_30806 => ResourceManager.GetString("IDS_DGM_30806", resourceCulture);

        /// <summary>Looks up a localized string similar to DGM laden.</summary>
        internal static string IDS_DGM_30900 => ResourceManager.GetString("IDS_DGM_30900", resourceCulture);

        /// <summary>Looks up a localized string similar to Koordinatendatei laden.</summary>
        internal static string IDS_DGM_30901 => ResourceManager.GetString("IDS_DGM_30901", resourceCulture);

        /// <summary>Looks up a localized string similar to DGM wählen.</summary>
        internal static string IDS_DGM_30902 => ResourceManager.GetString("IDS_DGM_30902", resourceCulture);

        /// <summary>Looks up a localized string similar to Punktsymbol wählen.</summary>
        internal static string IDS_DGM_30909 => ResourceManager.GetString("IDS_DGM_30909", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: {1}DGM wählen.</summary>
        internal static string IDS_DGM_30911 => ResourceManager.GetString("IDS_DGM_30911", resourceCulture);

        /// <summary>Looks up a localized string similar to Erstes DGM (Urgelände) wählen.</summary>
        internal static string IDS_DGM_30912 => ResourceManager.GetString("IDS_DGM_30912", resourceCulture);

        /// <summary>Looks up a localized string similar to Zweites DGM (Planung) wählen.</summary>
        internal static string IDS_DGM_30913 => ResourceManager.GetString("IDS_DGM_30913", resourceCulture);

        /// <summary>Looks up a localized string similar to Datei mit Schätzpunkten laden.</summary>
        internal static string IDS_DGM_30917 => ResourceManager.GetString("IDS_DGM_30917", resourceCulture);

        /// <summary>Looks up a localized string similar to Profilschnitt laden.</summary>
        internal static string IDS_DGM_30920 => ResourceManager.GetString("IDS_DGM_30920", resourceCulture);

        /// <summary>Looks up a localized string similar to Geändertes DGM speichern.</summary>
        internal static string IDS_DGM_30950 => ResourceManager.GetString("IDS_DGM_30950", resourceCulture);

        /// <summary>Looks up a localized string similar to DGM speichern.</summary>
        internal static string IDS_DGM_30951 => ResourceManager.GetString("IDS_DGM_30951", resourceCulture);

        /// <summary>Looks up a localized string similar to Ausgewählte Elemente speichern.</summary>
        internal static string IDS_DGM_30954 => ResourceManager.GetString("IDS_DGM_30954", resourceCulture);

        /// <summary>Looks up a localized string similar to Profilschnitt speichern.</summary>
        internal static string IDS_DGM_30956 => ResourceManager.GetString("IDS_DGM_30956", resourceCulture);

        /// <summary>Looks up a localized string similar to Polylinie wählen: .</summary>
        internal static string IDS_DGM_32117 => ResourceManager.GetString("IDS_DGM_32117", resourceCulture);

        /// <summary>Looks up a localized string similar to Startpunkt oder [Neigung/Winkel]: .</summary>
        internal static string IDS_DGM_32123 => ResourceManager.GetString("IDS_DGM_32123", resourceCulture);

        /// <summary>Looks up a localized string similar to Neigung 1:n &lt;{0}&gt;: .</summary>
        internal static string IDS_DGM_32124 => ResourceManager.GetString("IDS_DGM_32124", resourceCulture);

        /// <summary>Looks up a localized string similar to Winkel in gon &lt;{0}&gt;: .</summary>
        internal static string IDS_DGM_32125 => ResourceManager.GetString("IDS_DGM_32125", resourceCulture);

        /// <summary>Looks up a localized string similar to Endpunkt: .</summary>
        internal static string IDS_DGM_32126 => ResourceManager.GetString("IDS_DGM_32126", resourceCulture);

        /// <summary>Looks up a localized string similar to Seite der Polylinie zeigen: .</summary>
        internal static string IDS_DGM_32127 => ResourceManager.GetString("IDS_DGM_32127", resourceCulture);

        /// <summary>Looks up a localized string similar to Erstes DGM: {0}.</summary>
        internal static string IDS_DGM_32145 => ResourceManager.GetString("IDS_DGM_32145", resourceCulture);

        /// <summary>Looks up a localized string similar to Eingefügtes DGM: {0}.</summary>
        internal static string IDS_DGM_32146 => ResourceManager.GetString("IDS_DGM_32146", resourceCulture);

        /// <summary>Looks up a localized string similar to Digitalisieren [PUnkt/POlygon/Kpoly/Verbinde/eXit]: .</summary>
        internal static string IDS_DGM_32148 => ResourceManager.GetString("IDS_DGM_32148", resourceCulture);

        /// <summary>Looks up a localized string similar to Punkt oder [Symbol/Hoehe/XYein/XYaus]: .</summary>
        internal static string IDS_DGM_32151 => ResourceManager.GetString("IDS_DGM_32151", resourceCulture);

        /// <summary>Looks up a localized string similar to Punkt oder [Symbol/Hoehe/XYein/XYaus] (Höhe nach jedem Punkt): .</summary>
        internal static string IDS_DGM_32152 => ResourceManager.GetString("IDS_DGM_32152", resourceCulture);

        /// <summary>Looks up a localized string similar to Höhe &lt;{0}&gt;: .</summary>
        internal static string IDS_DGM_32153 => ResourceManager.GetString("IDS_DGM_32153", resourceCulture);

        /// <summary>Looks up a localized string similar to Erster Punkt oder [Hoehe]: .</summary>
        internal static string IDS_DGM_32154 => ResourceManager.GetString("IDS_DGM_32154", resourceCulture);

        /// <summary>Looks up a localized string similar to Höhe &lt;{0}&gt;: .</summary>
        internal static string IDS_DGM_32155 => ResourceManager.GetString("IDS_DGM_32155", resourceCulture);

        /// <summary>Looks up a localized string similar to Nächster Punkt oder [Hoehe/Schliessen/Zurueck]: .</summary>
        internal static string IDS_DGM_32156 => ResourceManager.GetString("IDS_DGM_32156", resourceCulture);

        /// <summary>Looks up a localized string similar to Erstes Polygon wählen: .</summary>
        internal static string IDS_DGM_32159 => ResourceManager.GetString("IDS_DGM_32159", resourceCulture);

        /// <summary>Looks up a localized string similar to Zweites Polygon wählen: .</summary>
        internal static string IDS_DGM_32160 => ResourceManager.GetString("IDS_DGM_32160", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Höhe oder [Text] &lt;{1}&gt;: .</summary>
        internal static string IDS_DGM_32165 => ResourceManager.GetString("IDS_DGM_32165", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Höhentext wählen: .</summary>
        internal static string IDS_DGM_32167 => ResourceManager.GetString("IDS_DGM_32167", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Kein Text gewählt..</summary>
        internal static string IDS_DGM_32168 => ResourceManager.GetString("IDS_DGM_32168", resourceCulture);

        /// <summary>Looks up a localized string similar to Kleinste Höhe: .</summary>
        internal static string IDS_DGM_32169 => ResourceManager.GetString("IDS_DGM_32169", resourceCulture);

        /// <summary>Looks up a localized string similar to Größte Höhe: .</summary>
        internal static string IDS_DGM_32170 => ResourceManager.GetString("IDS_DGM_32170", resourceCulture);

        /// <summary>Looks up a localized string similar to Polygon digitalisieren.</summary>
        internal static string IDS_DGM_32171 => ResourceManager.GetString("IDS_DGM_32171", resourceCulture);

        /// <summary>Looks up a localized string similar to Ersten Punkt wählen: .</summary>
        internal static string IDS_DGM_32173 => ResourceManager.GetString("IDS_DGM_32173", resourceCulture);

        /// <summary>Looks up a localized string similar to Nächster Punkt oder [Hoehe/Schliessen/Zurueck] (Z={0}): .</summary>
        internal static string IDS_DGM_32174 => ResourceManager.GetString("IDS_DGM_32174", resourceCulture);

        /// <summary>Looks up a localized string similar to Höhe des ersten Punktes: {0}.</summary>
        internal static string IDS_DGM_32175 => ResourceManager.GetString("IDS_DGM_32175", resourceCulture);

        /// <summary>Looks up a localized string similar to Höhe des letzten Punktes: {0}.</summary>
        internal static string IDS_DGM_32176 => ResourceManager.GetString("IDS_DGM_32176", resourceCulture);

        /// <summary>Looks up a localized string similar to Erster Punkt.</summary>
        internal static string IDS_DGM_32179 => ResourceManager.GetString("IDS_DGM_32179", resourceCulture);

        /// <summary>Looks up a localized string similar to Letzter Punkt.</summary>
        internal static string IDS_DGM_32180 => ResourceManager.GetString("IDS_DGM_32180", resourceCulture);

        /// <summary>Looks up a localized string similar to Endpunkt.</summary>
        internal static string IDS_DGM_32181 => ResourceManager.GetString("IDS_DGM_32181", resourceCulture);

        /// <summary>Looks up a localized string similar to Weiteres Polygon digitalisieren?.</summary>
        internal static string IDS_DGM_32182 => ResourceManager.GetString("IDS_DGM_32182", resourceCulture);

        /// <summary>Looks up a localized string similar to Keine Höhenlinie für Z = {0}..</summary>
        internal static string IDS_DGM_32223 => ResourceManager.GetString("IDS_DGM_32223", resourceCulture);

        /// <summary>Looks up a localized string similar to {0} Zeilen gelesen, {1} Symbole eingefügt..</summary>
        internal static string IDS_DGM_32263 => ResourceManager.GetString("IDS_DGM_32263", resourceCulture);

        /// <summary>Looks up a localized string similar to Auftrag: {0:F3} m³   Abtrag: {1:F3} m³.</summary>
        internal static string IDS_DGM_32282 => ResourceManager.GetString("IDS_DGM_32282", resourceCulture);

        /// <summary>Looks up a localized string similar to Summe Raster: Auftrag {0:F3} m³   Abtrag {1:F3} m³.</summary>
        internal static string IDS_DGM_32283 => ResourceManager.GetString("IDS_DGM_32283", resourceCulture);

        /// <summary>Looks up a localized string similar to Fläche Auftrag: {0:F3} m²   Abtrag: {1:F3} m²   Summe: {2:F3} m².</summary>
        internal static string IDS_DGM_32284 => ResourceManager.GetString("IDS_DGM_32284", resourceCulture);

        /// <summary>Looks up a localized string similar to Einfügepunkt wählen: .</summary>
        internal static string IDS_DGM_32285 => ResourceManager.GetString("IDS_DGM_32285", resourceCulture);

        /// <summary>Looks up a localized string similar to Bezugspunkt wählen: .</summary>
        internal static string IDS_DGM_32286 => ResourceManager.GetString("IDS_DGM_32286", resourceCulture);

        /// <summary>Looks up a localized string similar to Raster bearbeiten: .</summary>
        internal static string IDS_DGM_32287 => ResourceManager.GetString("IDS_DGM_32287", resourceCulture);

        /// <summary>Looks up a localized string similar to Zu viele Rasterpunkte, bitte die Rasterweite vergrößern..</summary>
        internal static string IDS_DGM_32297 => ResourceManager.GetString("IDS_DGM_32297", resourceCulture);

        /// <summary>Looks up a localized string similar to Elemente wählen: .</summary>
        internal static string IDS_DGM_32301 => ResourceManager.GetString("IDS_DGM_32301", resourceCulture);

        /// <summary>Looks up a localized string similar to Bruchkante wählen: .</summary>
        internal static string IDS_DGM_32302 => ResourceManager.GetString("IDS_DGM_32302", resourceCulture);

        /// <summary>Looks up a localized string similar to Außenrand wählen: .</summary>
        internal static string IDS_DGM_32303 => ResourceManager.GetString("IDS_DGM_32303", resourceCulture);

        /// <summary>Looks up a localized string similar to Kante wählen: .</summary>
        internal static string IDS_DGM_32304 => ResourceManager.GetString("IDS_DGM_32304", resourceCulture);

        /// <summary>Looks up a localized string similar to Auswahl [Bruchkante/Rand/CPoly/WPoly/SOnstige/Del/PSmuster/SIchern/Neu/eXit] &lt;SOnstige&gt;: .</summary>
        internal static string IDS_DGM_32320 => ResourceManager.GetString("IDS_DGM_32320", resourceCulture);

        /// <summary>Looks up a localized string similar to Das gewählte Element ist keine Polylinie..</summary>
        internal static string IDS_DGM_32323 => ResourceManager.GetString("IDS_DGM_32323", resourceCulture);

        /// <summary>Looks up a localized string similar to {0} Elemente gewählt, davon {1} Bruchkanten und {2} Randelemente..</summary>
        internal static string IDS_DGM_32324 => ResourceManager.GetString("IDS_DGM_32324", resourceCulture);

        /// <summary>Looks up a localized string similar to DGM wird geladen.</summary>
        internal static string IDS_DGM_32330 => ResourceManager.GetString("IDS_DGM_32330", resourceCulture);

        /// <summary>Looks up a localized string similar to Einfügepunkt des Profils: .</summary>
        internal static string IDS_DGM_32335 => ResourceManager.GetString("IDS_DGM_32335", resourceCulture);

        /// <summary>Looks up a localized string similar to Profil konnte nicht interpoliert werden..</summary>
        internal static string IDS_DGM_32336 => ResourceManager.GetString("IDS_DGM_32336", resourceCulture);

        /// <summary>Looks up a localized string similar to Achse wählen: .</summary>
        internal static string IDS_DGM_32340 => ResourceManager.GetString("IDS_DGM_32340", resourceCulture);

        /// <summary>Looks up a localized string similar to Höhe [m].</summary>
        internal static string IDS_DGM_32342 => ResourceManager.GetString("IDS_DGM_32342", resourceCulture);

        /// <summary>Looks up a localized string similar to Höhe über Bezug [m].</summary>
        internal static string IDS_DGM_32343 => ResourceManager.GetString("IDS_DGM_32343", resourceCulture);

        /// <summary>Looks up a localized string similar to Polygon wird mit Radius verlängert..</summary>
        internal static string IDS_DGM_32344 => ResourceManager.GetString("IDS_DGM_32344", resourceCulture);

        /// <summary>Looks up a localized string similar to Das Profil wurde gezeichnet..</summary>
        internal static string IDS_DGM_32345 => ResourceManager.GetString("IDS_DGM_32345", resourceCulture);

        /// <summary>Looks up a localized string similar to Soll der Schnitt als CUT-Datei gespeichert werden?.</summary>
        internal static string IDS_DGM_32346 => ResourceManager.GetString("IDS_DGM_32346", resourceCulture);

        /// <summary>Looks up a localized string similar to Die Polylinie hat weniger als 2 Punkte..</summary>
        internal static string IDS_DGM_32363 => ResourceManager.GetString("IDS_DGM_32363", resourceCulture);

        /// <summary>Looks up a localized string similar to {0} {1} Punkte geladen..</summary>
        internal static string IDS_DGM_32366 => ResourceManager.GetString("IDS_DGM_32366", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Fangradius {1}.</summary>
        internal static string IDS_DGM_32367 => ResourceManager.GetString("IDS_DGM_32367", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Triangulation wird gestartet..</summary>
        internal static string IDS_DGM_32368 => ResourceManager.GetString("IDS_DGM_32368", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: mit Bruchkanten.</summary>
        internal static string IDS_DGM_32369 => ResourceManager.GetString("IDS_DGM_32369", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: ohne Bruchkanten.</summary>
        internal static string IDS_DGM_32370 => ResourceManager.GetString("IDS_DGM_32370", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: mit Außenrand.</summary>
        internal static string IDS_DGM_32371 => ResourceManager.GetString("IDS_DGM_32371", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: ohne Außenrand.</summary>
        internal static string IDS_DGM_32372 => ResourceManager.GetString("IDS_DGM_32372", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: mit Datencheck.</summary>
        internal static string IDS_DGM_32373 => ResourceManager.GetString("IDS_DGM_32373", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: ohne Datencheck.</summary>
        internal static string IDS_DGM_32374 => ResourceManager.GetString("IDS_DGM_32374", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Triangulation im Benutzerkoordinatensystem.</summary>
        internal static string IDS_DGM_32375 => ResourceManager.GetString("IDS_DGM_32375", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}DGM {1}, Bezugshöhe {2:F3} m.</summary>
        internal static string IDS_DGM_32378 => ResourceManager.GetString("IDS_DGM_32378", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}Volumen: {1:F3} m³.</summary>
        internal static string IDS_DGM_32379 => ResourceManager.GetString("IDS_DGM_32379", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}DGM {1}.</summary>
        internal static string IDS_DGM_32380 => ResourceManager.GetString("IDS_DGM_32380", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}Fläche 2D: {1:F3} m².</summary>
        internal static string IDS_DGM_32381 => ResourceManager.GetString("IDS_DGM_32381", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}Schräge Fläche: {1:F3} m².</summary>
        internal static string IDS_DGM_32382 => ResourceManager.GetString("IDS_DGM_32382", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Datencheck wird gestartet..</summary>
        internal static string IDS_DGM_32384 => ResourceManager.GetString("IDS_DGM_32384", resourceCulture);

        /// <summary>Looks up a localized string similar to Das gewählte Element gehört zu keinem DGM..</summary>
        internal static string IDS_DGM_32390 => ResourceManager.GetString("IDS_DGM_32390", resourceCulture);

        /// <summary>Looks up a localized string similar to Die DG1-Datei {0} wird benötigt..</summary>
        internal static string IDS_DGM_32391 => ResourceManager.GetString("IDS_DGM_32391", resourceCulture);

        /// <summary>Looks up a localized string similar to DGM-Element wählen: .</summary>
        internal static string IDS_DGM_32392 => ResourceManager.GetString("IDS_DGM_32392", resourceCulture);

        /// <summary>Looks up a localized string similar to Punkt wählen: .</summary>
        internal static string IDS_DGM_32393 => ResourceManager.GetString("IDS_DGM_32393", resourceCulture);

        /// <summary>Looks up a localized string similar to Erstes Dreieck wählen oder [eXit]: .</summary>
        internal static string IDS_DGM_32395 => ResourceManager.GetString("IDS_DGM_32395", resourceCulture);

        /// <summary>Looks up a localized string similar to Zweites Dreieck wählen oder [First/eXit]: .</summary>
        internal static string IDS_DGM_32398 => ResourceManager.GetString("IDS_DGM_32398", resourceCulture);

        /// <summary>Looks up a localized string similar to Beide Dreiecke sind gleich..</summary>
        internal static string IDS_DGM_32399 => ResourceManager.GetString("IDS_DGM_32399", resourceCulture);

        /// <summary>Looks up a localized string similar to Die Dreiecke sind keine Nachbarn..</summary>
        internal static string IDS_DGM_32400 => ResourceManager.GetString("IDS_DGM_32400", resourceCulture);

        /// <summary>Looks up a localized string similar to Das Dreieckspaar ist nicht konvex..</summary>
        internal static string IDS_DGM_32401 => ResourceManager.GetString("IDS_DGM_32401", resourceCulture);

        /// <summary>Looks up a localized string similar to Die gemeinsame Kante ist eine Bruch- oder Randkante..</summary>
        internal static string IDS_DGM_32402 => ResourceManager.GetString("IDS_DGM_32402", resourceCulture);

        /// <summary>Looks up a localized string similar to Faktor für Z &lt;{0}&gt;: .</summary>
        internal static string IDS_DGM_32403 => ResourceManager.GetString("IDS_DGM_32403", resourceCulture);

        /// <summary>Looks up a localized string similar to Verschiebung in Z &lt;{0}&gt;: .</summary>
        internal static string IDS_DGM_32404 => ResourceManager.GetString("IDS_DGM_32404", resourceCulture);

        /// <summary>Looks up a localized string similar to Faktor für Z: {0}.</summary>
        internal static string IDS_DGM_32405 => ResourceManager.GetString("IDS_DGM_32405", resourceCulture);

        /// <summary>Looks up a localized string similar to Bearbeiten [Hoehe/MoveZ/ScaleZ/Tauschen/Delete/Point/AutoRedraw/Redraw/Cancel/Save/eXit]: .</summary>
        internal static string IDS_DGM_32406 => ResourceManager.GetString("IDS_DGM_32406", resourceCulture);

        /// <summary>Looks up a localized string similar to Soll das Dreieckspaar getauscht werden?.</summary>
        internal static string IDS_DGM_32416 => ResourceManager.GetString("IDS_DGM_32416", resourceCulture);

        /// <summary>Looks up a localized string similar to Dreieckspunkt zeigen oder [Line/eXit]: .</summary>
        internal static string IDS_DGM_32417 => ResourceManager.GetString("IDS_DGM_32417", resourceCulture);

        /// <summary>Looks up a localized string similar to Dreieckspunkt zeigen oder [eXit]: .</summary>
        internal static string IDS_DGM_32417a => ResourceManager.GetString("IDS_DGM_32417a", resourceCulture);

        /// <summary>Looks up a localized string similar to Soll das gewählte Dreieck gelöscht werden?.</summary>
        internal static string IDS_DGM_32418 => ResourceManager.GetString("IDS_DGM_32418", resourceCulture);

        /// <summary>Looks up a localized string similar to Punkt wählen oder [eXit]: .</summary>
        internal static string IDS_DGM_32419 => ResourceManager.GetString("IDS_DGM_32419", resourceCulture);

        /// <summary>Looks up a localized string similar to Punkt liegt außerhalb des DGM. Hinzufügen?.</summary>
        internal static string IDS_DGM_32420 => ResourceManager.GetString("IDS_DGM_32420", resourceCulture);

        /// <summary>Looks up a localized string similar to Höhe des Punktes &lt;{0}&gt;: .</summary>
        internal static string IDS_DGM_32421 => ResourceManager.GetString("IDS_DGM_32421", resourceCulture);

        /// <summary>Looks up a localized string similar to Automatisches Neuzeichnen ein..</summary>
        internal static string IDS_DGM_32422 => ResourceManager.GetString("IDS_DGM_32422", resourceCulture);

        /// <summary>Looks up a localized string similar to Automatisches Neuzeichnen aus..</summary>
        internal static string IDS_DGM_32423 => ResourceManager.GetString("IDS_DGM_32423", resourceCulture);

        /// <summary>Looks up a localized string similar to Zweiten Linienpunkt zeigen oder [eXit]: .</summary>
        internal static string IDS_DGM_32424 => ResourceManager.GetString("IDS_DGM_32424", resourceCulture);

        /// <summary>Looks up a localized string similar to [eXit] zum Beenden: .</summary>
        internal static string IDS_DGM_32424a => ResourceManager.GetString("IDS_DGM_32424a", resourceCulture);

        /// <summary>Looks up a localized string similar to Zweiten Linienpunkt zeigen: .</summary>
        internal static string IDS_DGM_32425 => ResourceManager.GetString("IDS_DGM_32425", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Es sind Warnungen aufgetreten..</summary>
        internal static string IDS_DGM_32432 => ResourceManager.GetString("IDS_DGM_32432", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Befehl mit Fehlern beendet..</summary>
        internal static string IDS_DGM_32433 => ResourceManager.GetString("IDS_DGM_32433", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}Details in der Fehlerdatei {1}.</summary>
        internal static string IDS_DGM_32434 => ResourceManager.GetString("IDS_DGM_32434", resourceCulture);

        /// <summary>Looks up a localized string similar to Aktuelles Punktsymbol-Muster: .</summary>
        internal static string IDS_DGM_32440 => ResourceManager.GetString("IDS_DGM_32440", resourceCulture);

        /// <summary>Looks up a localized string similar to Neues Punktsymbol-Muster: .</summary>
        internal static string IDS_DGM_32441 => ResourceManager.GetString("IDS_DGM_32441", resourceCulture);

        /// <summary>Looks up a localized string similar to Weitere Höhenlinien berechnen?.</summary>
        internal static string IDS_DGM_32460 => ResourceManager.GetString("IDS_DGM_32460", resourceCulture);

        /// <summary>Looks up a localized string similar to {0}: Kein Durchstoßpunkt gefunden..</summary>
        internal static string IDS_DGM_32470 => ResourceManager.GetString("IDS_DGM_32470", resourceCulture);

        /// <summary>Looks up a localized string similar to Neigung.</summary>
        internal static string IDS_DLG_31453 => ResourceManager.GetString("IDS_DLG_31453", resourceCulture);

        /// <summary>Looks up a localized string similar to Winkel [gon].</summary>
        internal static string IDS_DLG_31454 => ResourceManager.GetString("IDS_DLG_31454", resourceCulture);

        /// <summary>Looks up a localized string similar to Breite [m].</summary>
        internal static string IDS_DLG_31455 => ResourceManager.GetString("IDS_DLG_31455", resourceCulture);

        /// <summary>Looks up a localized string similar to Niveau [m].</summary>
        internal static string IDS_DLG_31456 => ResourceManager.GetString("IDS_DLG_31456", resourceCulture);

        /// <summary>Looks up a localized string similar to Horizont [m].</summary>
        internal static string IDS_DLG_31457 => ResourceManager.GetString("IDS_DLG_31457", resourceCulture);

        /// <summary>Looks up a localized string similar to Schrittweite [m].</summary>
        internal static string IDS_DLG_31458 => ResourceManager.GetString("IDS_DLG_31458", resourceCulture);

        /// <summary>Looks up a localized string similar to Ungültiger Wert für Alpha..</summary>
        internal static string IDS_DLG_31588 => ResourceManager.GetString("IDS_DLG_31588", resourceCulture);

        /// <summary>Looks up a localized string similar to Die Trendoptimierung ist fehlgeschlagen..</summary>
        internal static string IDS_DLG_31589 => ResourceManager.GetString("IDS_DLG_31589", resourceCulture);

        /// <summary>Looks up a localized string similar to Ungültige Parameter..</summary>
        internal static string IDS_DLG_31590 => ResourceManager.GetString("IDS_DLG_31590", resourceCulture);

        /// <summary>Looks up a localized string similar to Zuerst Messpunkte laden..</summary>
        internal static string IDS_DLG_31609 => ResourceManager.GetString("IDS_DLG_31609", resourceCulture);

        /// <summary>Looks up a localized string similar to Zuerst den Trend berechnen..</summary>
        internal static string IDS_DLG_31610 => ResourceManager.GetString("IDS_DLG_31610", resourceCulture);

        /// <summary>Looks up a localized string similar to Zuerst das Variogramm berechnen..</summary>
        internal static string IDS_DLG_31611 => ResourceManager.GetString("IDS_DLG_31611", resourceCulture);

        /// <summary>Looks up a localized string similar to Zuerst Schätzpunkte laden..</summary>
        internal static string IDS_DLG_31612 => ResourceManager.GetString("IDS_DLG_31612", resourceCulture);

        /// <summary>Looks up a localized string similar to Zuerst die Berechnung ausführen..</summary>
        internal static string IDS_DLG_31613 => ResourceManager.GetString("IDS_DLG_31613", resourceCulture);

        /// <summary>Looks up a localized string similar to Die Berechnung ist fehlgeschlagen..</summary>
        internal static string IDS_DLG_31614 => ResourceManager.GetString("IDS_DLG_31614", resourceCulture);

        /// <summary>Looks up a localized string similar to .enx.</summary>
        internal static string IDS_EXT_31002_ENX => ResourceManager.GetString("IDS_EXT_31002_ENX", resourceCulture);

        /// <summary>Looks up a localized string similar to Punktsymbole (*.vdf)|*.vdf|Alle Dateien (*.*)|*.*.</summary>
        internal static string IDS_EXT_31004 => ResourceManager.GetString("IDS_EXT_31004", resourceCulture);

        /// <summary>Looks up a localized string similar to koo.</summary>
        internal static string IDS_EXT_31007 => ResourceManager.GetString("IDS_EXT_31007", resourceCulture);

        /// <summary>Looks up a localized string similar to Koordinatendateien (*.koo)|*.koo|Alle Dateien (*.*)|*.*.</summary>
        internal static string IDS_EXT_31008 => ResourceManager.GetString("IDS_EXT_31008", resourceCulture);

        /// <summary>Looks up a localized string similar to tin.</summary>
        internal static string IDS_EXT_31015 => ResourceManager.GetString("IDS_EXT_31015", resourceCulture);

        /// <summary>Looks up a localized string similar to TIN-Dateien (*.tin)|*.tin|Alle Dateien (*.*)|*.*.</summary>
        internal static string IDS_EXT_31016 => ResourceManager.GetString("IDS_EXT_31016", resourceCulture);

        /// <summary>Looks up a localized string similar to ucd.</summary>
        internal static string IDS_EXT_31017 => ResourceManager.GetString("IDS_EXT_31017", resourceCulture);

        /// <summary>Looks up a localized string similar to UCD-Dateien (*.ucd)|*.ucd|Alle Dateien (*.*)|*.*.</summary>
        internal static string IDS_EXT_31018 => ResourceManager.GetString("IDS_EXT_31018", resourceCulture);

        /// <summary>Looks up a localized string similar to PUNKT.</summary>
        internal static string IDS_FIL_31102 => ResourceManager.GetString("IDS_FIL_31102", resourceCulture);

        /// <summary>Looks up a localized string similar to ISO_.</summary>
        internal static string IDS_LAY_31207 => ResourceManager.GetString("IDS_LAY_31207", resourceCulture);

        /// <summary>Looks up a localized string similar to Befehl beendet..</summary>
        internal static string IDS_MSG_10005 => ResourceManager.GetString("IDS_MSG_10005", resourceCulture);

        /// <summary>Looks up a localized string similar to Kein gültiges Element gewählt..</summary>
        internal static string IDS_MSG_10113 => ResourceManager.GetString("IDS_MSG_10113", resourceCulture);

        /// <summary>Looks up a localized string similar to AutoRedraw.</summary>
        internal static string KeyWord_AutoRedraw => ResourceManager.GetString("KeyWord_AutoRedraw", resourceCulture);

        /// <summary>Looks up a localized string similar to Bruchkante.</summary>
        internal static string KeyWord_Bruchkante => ResourceManager.GetString("KeyWord_Bruchkante", resourceCulture);

        /// <summary>Looks up a localized string similar to CPoly.</summary>
        internal static string KeyWord_CPoly => ResourceManager.GetString("KeyWord_CPoly", resourceCulture);

        /// <summary>Looks up a localized string similar to Cancel.</summary>
        internal static string KeyWord_Cancel => ResourceManager.GetString("KeyWord_Cancel", resourceCulture);

        /// <summary>Looks up a localized string similar to Del.</summary>
        internal static string KeyWord_Del => ResourceManager.GetString("KeyWord_Del", resourceCulture);

        /// <summary>Looks up a localized string similar to Delete.</summary>
        internal static string KeyWord_Delete => ResourceManager.GetString("KeyWord_Delete", resourceCulture);

        /// <summary>Looks up a localized string similar to First.</summary>
        internal static string KeyWord_First => ResourceManager.GetString("KeyWord_First", resourceCulture);

        /// <summary>Looks up a localized string similar to Hoehe.</summary>
        internal static string KeyWord_Hoehe => ResourceManager.GetString("KeyWord_Hoehe", resourceCulture);

        /// <summary>Looks up a localized string similar to Kpoly.</summary>
        internal static string KeyWord_Kpoly => ResourceManager.GetString("KeyWord_Kpoly", resourceCulture);

        /// <summary>Looks up a localized string similar to Line.</summary>
        internal static string KeyWord_Line => ResourceManager.GetString("KeyWord_Line", resourceCulture);

        /// <summary>Looks up a localized string similar to MoveZ.</summary>
        internal static string KeyWord_MoveZ => ResourceManager.GetString("KeyWord_MoveZ", resourceCulture);

        /// <summary>Looks up a localized string similar to Neigung.</summary>
        internal static string KeyWord_Neigung => ResourceManager.GetString("KeyWord_Neigung", resourceCulture);

        /// <summary>Looks up a localized string similar to Neu.</summary>
        internal static string KeyWord_Neu => ResourceManager.GetString("KeyWord_Neu", resourceCulture);

        /// <summary>Looks up a localized string similar to POlygon.</summary>
        internal static string KeyWord_POlygon => ResourceManager.GetString("KeyWord_POlygon", resourceCulture);

        /// <summary>Looks up a localized string similar to PSmuster.</summary>
        internal static string KeyWord_PSmuster => ResourceManager.GetString("KeyWord_PSmuster", resourceCulture);

        /// <summary>Looks up a localized string similar to PUnkt.</summary>
        internal static string KeyWord_PUnkt => ResourceManager.GetString("KeyWord_PUnkt", resourceCulture);

        /// <summary>Looks up a localized string similar to Point.</summary>
        internal static string KeyWord_Point => ResourceManager.GetString("KeyWord_Point", resourceCulture);

        /// <summary>Looks up a localized string similar to Rand.</summary>
        internal static string KeyWord_Rand => ResourceManager.GetString("KeyWord_Rand", resourceCulture);

        /// <summary>Looks up a localized string similar to Redraw.</summary>
        internal static string KeyWord_Redraw => ResourceManager.GetString("KeyWord_Redraw", resourceCulture);

        /// <summary>Looks up a localized string similar to SIchern.</summary>
        internal static string KeyWord_SIchern => ResourceManager.GetString("KeyWord_SIchern", resourceCulture);

        /// <summary>Looks up a localized string similar to SOnstige.</summary>
        internal static string KeyWord_SOnstige => ResourceManager.GetString("KeyWord_SOnstige", resourceCulture);

        /// <summary>Looks up a localized string similar to Save.</summary>
        internal static string KeyWord_Save => ResourceManager.GetString("KeyWord_Save", resourceCulture);

        /// <summary>Looks up a localized string similar to ScaleZ.</summary>
        internal static string KeyWord_ScaleZ => ResourceManager.GetString("KeyWord_ScaleZ", resourceCulture);

        /// <summary>Looks up a localized string similar to Schliessen.</summary>
        internal static string KeyWord_Schliessen => ResourceManager.GetString("KeyWord_Schliessen", resourceCulture);

        /// <summary>Looks up a localized string similar to Symbol.</summary>
        internal static string KeyWord_Symbol => ResourceManager.GetString("KeyWord_Symbol", resourceCulture);

        /// <summary>Looks up a localized string similar to Tauschen.</summary>
        internal static string KeyWord_Tauschen => ResourceManager.GetString("KeyWord_Tauschen", resourceCulture);

        /// <summary>Looks up a localized string similar to Text.</summary>
        internal static string KeyWord_Text => ResourceManager.GetString("KeyWord_Text", resourceCulture);

        /// <summary>Looks up a localized string similar to Verbinde.</summary>
        internal static string KeyWord_Verbinde => ResourceManager.GetString("KeyWord_Verbinde", resourceCulture);

        /// <summary>Looks up a localized string similar to WPoly.</summary>
        internal static string KeyWord_WPoly => ResourceManager.GetString("KeyWord_WPoly", resourceCulture);

        /// <summary>Looks up a localized string similar to Winkel.</summary>
        internal static string KeyWord_Winkel => ResourceManager.GetString("KeyWord_Winkel", resourceCulture);

        /// <summary>Looks up a localized string similar to XYaus.</summary>
        internal static string KeyWord_XYaus => ResourceManager.GetString("KeyWord_XYaus", resourceCulture);

        /// <summary>Looks up a localized string similar to XYein.</summary>
        internal static string KeyWord_XYein => ResourceManager.GetString("KeyWord_XYein", resourceCulture);

        /// <summary>Looks up a localized string similar to Zurueck.</summary>
        internal static string KeyWord_Zurueck => ResourceManager.GetString("KeyWord_Zurueck", resourceCulture);

        /// <summary>Looks up a localized string similar to eXit.</summary>
        internal static string KeyWord_eXit => ResourceManager.GetString("KeyWord_eXit", resourceCulture);

        /// <summary>Looks up a localized string similar to Fehler.</summary>
        internal static string MSG_Titel_Error => ResourceManager.GetString("MSG_Titel_Error", resourceCulture);

        /// <summary>Looks up a localized string similar to Warnung.</summary>
        internal static string MSG_Titel_Warning => ResourceManager.GetString("MSG_Titel_Warning", resourceCulture);

        /// <summary>Looks up a localized string similar to Name.</summary>
        internal static string Name => ResourceManager.GetString("Name", resourceCulture);

        /// <summary>Looks up a localized string similar to Achse wählen: .</summary>
        internal static string PROMPT_Achse => ResourceManager.GetString("PROMPT_Achse", resourceCulture);

        /// <summary>Looks up a localized string similar to Basispunkt der Achse: .</summary>
        internal static string PROMPT_BasePointAchse => ResourceManager.GetString("PROMPT_BasePointAchse", resourceCulture);

        /// <summary>Looks up a localized string similar to Layer ({0}...).</summary>
        internal static string PROMPT_Layer => ResourceManager.GetString("PROMPT_Layer", resourceCulture);

        /// <summary>Looks up a localized string similar to Pfad.</summary>
        internal static string Path => ResourceManager.GetString("Path", resourceCulture);

        /// <summary>Looks up a localized string similar to Punkt.</summary>
        internal static string TXT_Digi_Punkt => ResourceManager.GetString("TXT_Digi_Punkt", resourceCulture);
    }
}
