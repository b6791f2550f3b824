using System.Xml.Serialization;

namespace OBMENO_LanguageManager
{
    /// <summary>
    /// Interface language. The callers write it in three ways (German, DE, De ...); each short spelling is an
    /// alias of the full name, so all of them are one value. Settings files hold the full name: the aliases are
    /// marked XmlIgnore, so the XML serializer writes and reads only the full names.
    /// </summary>
    public enum Language
    {
        German = 0,
        English = 1,
        French = 2,
        Polish = 3,
        Czech = 4,
        Italian = 5,

        [XmlIgnore] DE = German,
        [XmlIgnore] EN = English,
        [XmlIgnore] FR = French,
        [XmlIgnore] PL = Polish,
        [XmlIgnore] CZ = Czech,

        [XmlIgnore] De = German,
        [XmlIgnore] En = English,
        [XmlIgnore] Fr = French,
        [XmlIgnore] Pl = Polish,
        [XmlIgnore] Cz = Czech,
        [XmlIgnore] It = Italian
    }
}
