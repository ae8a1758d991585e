/*
 * Page roles within a stack, each with a German Description and fixed values from 0 to 2.
 */
namespace Vallalia.AspClient.Stacks;

using System.ComponentModel;
using Vallalia.ComponentModel;

[TypeConverter(typeof(DescriptiveEnumConverter))]
internal enum DocumentTyp
{
    [Description("Dokument")]
    Document = 0,
    [Description("Rückseite")]
    Backside = 1,

    [Description("Separator")]
    Seperator = 2,
}
