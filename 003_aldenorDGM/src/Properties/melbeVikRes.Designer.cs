namespace aldenor.DGM.Properties
{
  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class melbeVikRes
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal melbeVikRes()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
          resourceMan = new global::System.Resources.ResourceManager("aldenor.DGM.Properties.melbeVikRes", typeof(melbeVikRes).Assembly);
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get { return resourceCulture; }
      set { resourceCulture = value; }
    }

    internal static string DGM_XINI
    {
      get { return ResourceManager.GetString("DGM_XINI", resourceCulture); }
    }

    internal static string DgmDGXversion
    {
      get { return ResourceManager.GetString("DgmDGXversion", resourceCulture); }
    }

    internal static string DgmDGXversion_3
    {
      get { return ResourceManager.GetString("DgmDGXversion_3", resourceCulture); }
    }

    internal static string DgmDGXversion_5
    {
      get { return ResourceManager.GetString("DgmDGXversion_5", resourceCulture); }
    }

    internal static string DgmDGXversion_6
    {
      get { return ResourceManager.GetString("DgmDGXversion_6", resourceCulture); }
    }

    internal static string ERR_IllegalValue
    {
      get { return ResourceManager.GetString("ERR_IllegalValue", resourceCulture); }
    }

    internal static string ERR_KommaSpacing
    {
      get { return ResourceManager.GetString("ERR_KommaSpacing", resourceCulture); }
    }

    internal static string ERR_NoBlockSelected
    {
      get { return ResourceManager.GetString("ERR_NoBlockSelected", resourceCulture); }
    }

    internal static string FileExt_brk
    {
      get { return ResourceManager.GetString("FileExt_brk", resourceCulture); }
    }

    internal static string FileExt_brkb
    {
      get { return ResourceManager.GetString("FileExt_brkb", resourceCulture); }
    }

    internal static string FileExt_cut
    {
      get { return ResourceManager.GetString("FileExt_cut", resourceCulture); }
    }

    internal static string FileExt_dg0
    {
      get { return ResourceManager.GetString("FileExt_dg0", resourceCulture); }
    }

    internal static string FileExt_dg1
    {
      get { return ResourceManager.GetString("FileExt_dg1", resourceCulture); }
    }

    internal static string FileExt_dg2
    {
      get { return ResourceManager.GetString("FileExt_dg2", resourceCulture); }
    }

    internal static string FileExt_dg3
    {
      get { return ResourceManager.GetString("FileExt_dg3", resourceCulture); }
    }

    internal static string FileExt_dg4x
    {
      get { return ResourceManager.GetString("FileExt_dg4x", resourceCulture); }
    }

    internal static string FileExt_dge
    {
      get { return ResourceManager.GetString("FileExt_dge", resourceCulture); }
    }

    internal static string FileExt_dgr
    {
      get { return ResourceManager.GetString("FileExt_dgr", resourceCulture); }
    }

    internal static string FileExt_koo
    {
      get { return ResourceManager.GetString("FileExt_koo", resourceCulture); }
    }

    internal static string FileExt_koob
    {
      get { return ResourceManager.GetString("FileExt_koob", resourceCulture); }
    }

    internal static string FileExt_mtq
    {
      get { return ResourceManager.GetString("FileExt_mtq", resourceCulture); }
    }

    internal static string FileExt_rnd
    {
      get { return ResourceManager.GetString("FileExt_rnd", resourceCulture); }
    }

    internal static string FileExt_rndb
    {
      get { return ResourceManager.GetString("FileExt_rndb", resourceCulture); }
    }

    internal static string FileExt_ucs
    {
      get { return ResourceManager.GetString("FileExt_ucs", resourceCulture); }
    }

    internal static string FileExt_ucsb
    {
      get { return ResourceManager.GetString("FileExt_ucsb", resourceCulture); }
    }

    internal static string FileFilter_cut
    {
      get { return ResourceManager.GetString("FileFilter_cut", resourceCulture); }
    }

    internal static string FileFilter_mtq
    {
      get { return ResourceManager.GetString("FileFilter_mtq", resourceCulture); }
    }

    internal static string File_ALDENOR_INI
    {
      get { return ResourceManager.GetString("File_ALDENOR_INI", resourceCulture); }
    }

    internal static string File_Filter_KooXls
    {
      get { return ResourceManager.GetString("File_Filter_KooXls", resourceCulture); }
    }

    internal static string File_aldenorSymSyt
    {
      get { return ResourceManager.GetString("File_aldenorSymSyt", resourceCulture); }
    }

    internal static string File_melbeVik_FMTX
    {
      get { return ResourceManager.GetString("File_melbeVik_FMTX", resourceCulture); }
    }

    internal static string FrmHeader_DefineFileFormat
    {
      get { return ResourceManager.GetString("FrmHeader_DefineFileFormat", resourceCulture); }
    }

    internal static string FrmHeader_Error
    {
      get { return ResourceManager.GetString("FrmHeader_Error", resourceCulture); }
    }

    internal static string FrmHeader_LdPktSym
    {
      get { return ResourceManager.GetString("FrmHeader_LdPktSym", resourceCulture); }
    }

    internal static string HELP_FileFormat
    {
      get { return ResourceManager.GetString("HELP_FileFormat", resourceCulture); }
    }

    internal static string HELP_ImportLandXML
    {
      get { return ResourceManager.GetString("HELP_ImportLandXML", resourceCulture); }
    }

    internal static string HELP_ImportREB
    {
      get { return ResourceManager.GetString("HELP_ImportREB", resourceCulture); }
    }

    internal static string HELP_IntpolKooFile
    {
      get { return ResourceManager.GetString("HELP_IntpolKooFile", resourceCulture); }
    }

    internal static string HELP_LdPktSymbols
    {
      get { return ResourceManager.GetString("HELP_LdPktSymbols", resourceCulture); }
    }

    internal static string HELP_ShowBlockmodell
    {
      get { return ResourceManager.GetString("HELP_ShowBlockmodell", resourceCulture); }
    }

    internal static string IDH_HLP_33522
    {
      get { return ResourceManager.GetString("IDH_HLP_33522", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34000
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34000", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34001
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34001", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34002
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34002", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34004
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34004", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34034
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34034", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34035
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34035", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34036
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34036", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34039
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34039", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34041
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34041", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34044
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34044", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34046
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34046", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34047
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34047", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34048
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34048", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34050
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34050", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34051
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34051", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34052
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34052", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34053
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34053", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34054
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34054", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34055
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34055", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34056
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34056", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34058
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34058", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34059
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34059", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34060
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34060", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34061
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34061", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34062
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34062", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34063
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34063", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34064
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34064", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34065
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34065", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34066
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34066", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34067
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34067", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34068
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34068", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34100
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34100", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34101
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34101", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34102
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34102", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34103
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34103", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34104
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34104", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34105
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34105", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34106
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34106", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34107
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34107", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34108
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34108", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34109
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34109", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34110
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34110", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34112
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34112", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34113
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34113", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34114
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34114", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34115
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34115", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34116
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34116", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34117
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34117", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34118
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34118", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34119
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34119", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34120
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34120", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34121
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34121", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34122
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34122", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34123
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34123", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34124
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34124", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34125
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34125", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34126
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34126", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34127
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34127", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34128
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34128", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34129
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34129", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34130
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34130", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34131
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34131", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34132
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34132", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34133
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34133", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34134
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34134", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34135
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34135", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34136
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34136", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34137
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34137", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34138
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34138", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34139
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34139", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34140
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34140", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34141
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34141", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34142
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34142", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34143
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34143", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34144
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34144", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34145
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34145", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34146
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34146", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34147
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34147", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34148
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34148", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34149
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34149", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34150
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34150", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34151
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34151", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34152
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34152", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34153
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34153", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34154
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34154", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34155
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34155", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34156
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34156", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34157
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34157", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34158
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34158", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34159
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34159", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34160
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34160", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34161
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34161", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34162
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34162", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34163
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34163", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34164
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34164", resourceCulture); }
    }

    internal static string IDS_DGMLIB_34165
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_34165", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34250
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34250", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34251
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34251", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34252
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34252", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34300
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34300", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34301
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34301", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34302
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34302", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34303
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34303", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34305
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34305", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34306
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34306", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34307
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34307", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34308
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34308", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34309
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34309", resourceCulture); }
    }

    internal static string IDS_DGMLIB_INI_34311
    {
      get { return ResourceManager.GetString("IDS_DGMLIB_INI_34311", resourceCulture); }
    }

    internal static string IDS_DGM_30900
    {
      get { return ResourceManager.GetString("IDS_DGM_30900", resourceCulture); }
    }

    internal static string IDS_DGM_309011
    {
      get { return ResourceManager.GetString("IDS_DGM_309011", resourceCulture); }
    }

    internal static string IDS_DGM_309012
    {
      get { return ResourceManager.GetString("IDS_DGM_309012", resourceCulture); }
    }

    internal static string IDS_DGM_309013
    {
      get { return ResourceManager.GetString("IDS_DGM_309013", resourceCulture); }
    }

    internal static string IDS_DGM_309014
    {
      get { return ResourceManager.GetString("IDS_DGM_309014", resourceCulture); }
    }

    internal static string IDS_DGM_30904
    {
      get { return ResourceManager.GetString("IDS_DGM_30904", resourceCulture); }
    }

    internal static string IDS_DGM_30905
    {
      get { return ResourceManager.GetString("IDS_DGM_30905", resourceCulture); }
    }

    internal static string IDS_DGM_30914
    {
      get { return ResourceManager.GetString("IDS_DGM_30914", resourceCulture); }
    }

    internal static string IDS_DGM_30951
    {
      get { return ResourceManager.GetString("IDS_DGM_30951", resourceCulture); }
    }

    internal static string IDS_DGM_30955
    {
      get { return ResourceManager.GetString("IDS_DGM_30955", resourceCulture); }
    }

    internal static string IDS_DGM_30956
    {
      get { return ResourceManager.GetString("IDS_DGM_30956", resourceCulture); }
    }

    internal static string IDS_DGM_30956a
    {
      get { return ResourceManager.GetString("IDS_DGM_30956a", resourceCulture); }
    }

    internal static string IDS_DGM_32190
    {
      get { return ResourceManager.GetString("IDS_DGM_32190", resourceCulture); }
    }

    internal static string IDS_DGM_32238
    {
      get { return ResourceManager.GetString("IDS_DGM_32238", resourceCulture); }
    }

    internal static string IDS_DGM_32246
    {
      get { return ResourceManager.GetString("IDS_DGM_32246", resourceCulture); }
    }

    internal static string IDS_DGM_32270
    {
      get { return ResourceManager.GetString("IDS_DGM_32270", resourceCulture); }
    }

    internal static string IDS_DGM_32271
    {
      get { return ResourceManager.GetString("IDS_DGM_32271", resourceCulture); }
    }

    internal static string IDS_DGM_32272
    {
      get { return ResourceManager.GetString("IDS_DGM_32272", resourceCulture); }
    }

    internal static string IDS_DGM_32273
    {
      get { return ResourceManager.GetString("IDS_DGM_32273", resourceCulture); }
    }

    internal static string IDS_DGM_32274
    {
      get { return ResourceManager.GetString("IDS_DGM_32274", resourceCulture); }
    }

    internal static string IDS_DGM_32275
    {
      get { return ResourceManager.GetString("IDS_DGM_32275", resourceCulture); }
    }

    internal static string IDS_DLG_31314
    {
      get { return ResourceManager.GetString("IDS_DLG_31314", resourceCulture); }
    }

    internal static string IDS_DLG_31315
    {
      get { return ResourceManager.GetString("IDS_DLG_31315", resourceCulture); }
    }

    internal static string IDS_DLG_31316
    {
      get { return ResourceManager.GetString("IDS_DLG_31316", resourceCulture); }
    }

    internal static string IDS_DLG_31317
    {
      get { return ResourceManager.GetString("IDS_DLG_31317", resourceCulture); }
    }

    internal static string IDS_DLG_31318
    {
      get { return ResourceManager.GetString("IDS_DLG_31318", resourceCulture); }
    }

    internal static string IDS_DLG_31319
    {
      get { return ResourceManager.GetString("IDS_DLG_31319", resourceCulture); }
    }

    internal static string IDS_DLG_31320
    {
      get { return ResourceManager.GetString("IDS_DLG_31320", resourceCulture); }
    }

    internal static string IDS_DLG_31321
    {
      get { return ResourceManager.GetString("IDS_DLG_31321", resourceCulture); }
    }

    internal static string IDS_DLG_31322
    {
      get { return ResourceManager.GetString("IDS_DLG_31322", resourceCulture); }
    }

    internal static string IDS_DLG_31323
    {
      get { return ResourceManager.GetString("IDS_DLG_31323", resourceCulture); }
    }

    internal static string IDS_EXT_31000
    {
      get { return ResourceManager.GetString("IDS_EXT_31000", resourceCulture); }
    }

    internal static string IDS_EXT_31001
    {
      get { return ResourceManager.GetString("IDS_EXT_31001", resourceCulture); }
    }

    internal static string IDS_EXT_31002_ENX
    {
      get { return ResourceManager.GetString("IDS_EXT_31002_ENX", resourceCulture); }
    }

    internal static string IDS_EXT_31005
    {
      get { return ResourceManager.GetString("IDS_EXT_31005", resourceCulture); }
    }

    internal static string IDS_EXT_31007
    {
      get { return ResourceManager.GetString("IDS_EXT_31007", resourceCulture); }
    }

    internal static string IDS_EXT_31008_XML
    {
      get { return ResourceManager.GetString("IDS_EXT_31008_XML", resourceCulture); }
    }

    internal static string IDS_EXT_31009
    {
      get { return ResourceManager.GetString("IDS_EXT_31009", resourceCulture); }
    }

    internal static string IDS_EXT_31011_ISX
    {
      get { return ResourceManager.GetString("IDS_EXT_31011_ISX", resourceCulture); }
    }

    internal static string IDS_EXT_31012
    {
      get { return ResourceManager.GetString("IDS_EXT_31012", resourceCulture); }
    }

    internal static string IDS_EXT_31013
    {
      get { return ResourceManager.GetString("IDS_EXT_31013", resourceCulture); }
    }

    internal static string IDS_EXT_31014
    {
      get { return ResourceManager.GetString("IDS_EXT_31014", resourceCulture); }
    }

    internal static string IDS_EXT_31018
    {
      get { return ResourceManager.GetString("IDS_EXT_31018", resourceCulture); }
    }

    internal static string IDS_EXT_31025
    {
      get { return ResourceManager.GetString("IDS_EXT_31025", resourceCulture); }
    }

    internal static string IDS_EXT_31026
    {
      get { return ResourceManager.GetString("IDS_EXT_31026", resourceCulture); }
    }

    internal static string IDS_EXT_31027
    {
      get { return ResourceManager.GetString("IDS_EXT_31027", resourceCulture); }
    }

    internal static string IDS_EXT_31028
    {
      get { return ResourceManager.GetString("IDS_EXT_31028", resourceCulture); }
    }

    internal static string IDS_LAY_31200
    {
      get { return ResourceManager.GetString("IDS_LAY_31200", resourceCulture); }
    }

    internal static string IDS_LAY_31201
    {
      get { return ResourceManager.GetString("IDS_LAY_31201", resourceCulture); }
    }

    internal static string IDS_LAY_31202
    {
      get { return ResourceManager.GetString("IDS_LAY_31202", resourceCulture); }
    }

    internal static string IDS_LAY_31203
    {
      get { return ResourceManager.GetString("IDS_LAY_31203", resourceCulture); }
    }

    internal static string IDS_LAY_31204
    {
      get { return ResourceManager.GetString("IDS_LAY_31204", resourceCulture); }
    }

    internal static string IDS_LAY_31205
    {
      get { return ResourceManager.GetString("IDS_LAY_31205", resourceCulture); }
    }

    internal static string IDS_LAY_31206
    {
      get { return ResourceManager.GetString("IDS_LAY_31206", resourceCulture); }
    }

    internal static string IDS_LAY_31207
    {
      get { return ResourceManager.GetString("IDS_LAY_31207", resourceCulture); }
    }

    internal static string IDS_LAY_31208
    {
      get { return ResourceManager.GetString("IDS_LAY_31208", resourceCulture); }
    }

    internal static string IDS_LAY_31210
    {
      get { return ResourceManager.GetString("IDS_LAY_31210", resourceCulture); }
    }

    internal static string IDS_LAY_31211
    {
      get { return ResourceManager.GetString("IDS_LAY_31211", resourceCulture); }
    }

    internal static string IDS_LAY_31212
    {
      get { return ResourceManager.GetString("IDS_LAY_31212", resourceCulture); }
    }

    internal static string IDS_LAY_31213
    {
      get { return ResourceManager.GetString("IDS_LAY_31213", resourceCulture); }
    }

    internal static string IDS_LAY_31214
    {
      get { return ResourceManager.GetString("IDS_LAY_31214", resourceCulture); }
    }

    internal static string IDS_LAY_31215
    {
      get { return ResourceManager.GetString("IDS_LAY_31215", resourceCulture); }
    }

    internal static string IDS_LAY_31216
    {
      get { return ResourceManager.GetString("IDS_LAY_31216", resourceCulture); }
    }

    internal static string IDS_LAY_31217
    {
      get { return ResourceManager.GetString("IDS_LAY_31217", resourceCulture); }
    }

    internal static string IDS_LAY_31218
    {
      get { return ResourceManager.GetString("IDS_LAY_31218", resourceCulture); }
    }

    internal static string IDS_LAY_31219
    {
      get { return ResourceManager.GetString("IDS_LAY_31219", resourceCulture); }
    }

    internal static string IDS_LAY_31220
    {
      get { return ResourceManager.GetString("IDS_LAY_31220", resourceCulture); }
    }

    internal static string KooFileType_ColumnLength
    {
      get { return ResourceManager.GetString("KooFileType_ColumnLength", resourceCulture); }
    }

    internal static string KooFileType_csv
    {
      get { return ResourceManager.GetString("KooFileType_csv", resourceCulture); }
    }

    internal static string KooFileType_xls
    {
      get { return ResourceManager.GetString("KooFileType_xls", resourceCulture); }
    }

    internal static string TXT_Blockmodelle
    {
      get { return ResourceManager.GetString("TXT_Blockmodelle", resourceCulture); }
    }

    internal static string TXT_ID
    {
      get { return ResourceManager.GetString("TXT_ID", resourceCulture); }
    }
  }
}
