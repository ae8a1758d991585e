/*
 * Republishes the generated resource class's company strings, logo bitmap and icon as public
 * static properties. Each property reads through that class on every access, so results follow
 * whatever culture is set on its Culture property; a missing resource name yields null.
 */
using System.Drawing;
using Vallalia.Common.Properties;

namespace Vallalia.Common;
using vallalia = Vallalia.Common.Properties.vallalia;

public static class VallaliaResources
{
    public static string CompanyTitle => vallalia.CompanyTitle;
    public static string CompanyName => vallalia.CompanyName;
    public static string CompanyForm => vallalia.CompanyForm;
    public static string CompanyAddress => vallalia.CompanyAddress;
    public static string Phone => vallalia.Phone;
    public static string Fax => vallalia.Fax;
    public static string Hotline => vallalia.Hotline;
    public static Bitmap Logo => vallalia.vallaliaLogo;
    public static string Homepage => vallalia.Homepage;
    public static string EMail => vallalia.EMail;
    public static Icon Icon => vallalia.vallaliaIcon;
    public static string InfoSystemName => vallalia.InfoSystemName;
    public static string CockpitName => vallalia.CockpitName;
}
