namespace Bridelor.Project.Model.Types;

/// <summary>
/// The languages of the localization, valued by their Windows LCID (1033 is en-US). Default is the
/// project's base language, en-US, whose texts are the entries' default localizations; None marks
/// no language.
/// </summary>
public enum LanguageCodeIdentifier
{
    None = 0,
    CS_CZ = 1029,
    DA_DK = 1030,
    DE_DE = 1031,
    EL_GR = 1032,
    EN_US = 1033,
    Default = EN_US,
    FI_FI = 1035,
    FR_FR = 1036,
    HU_HU = 1038,
    IT_IT = 1040,
    JA_JP = 1041,
    KO_KR = 1042,
    NL_NL = 1043,
    NB_NO = 1044,
    PL_PL = 1045,
    PT_BR = 1046,
    RO_RO = 1048,
    RU_RU = 1049,
    SV_SE = 1053,
    TR_TR = 1055,
    ZH_CN = 2052,
    EN_GB = 2057,
    PT_PT = 2070,
    ES_ES = 3082
}
