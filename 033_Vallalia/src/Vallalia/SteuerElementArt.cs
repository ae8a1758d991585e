/*
 * Kind of tax element: none (0), document (1) or text attachment (2).
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum SteuerElementArt
    {
        None = 0,
        Dokument = 1,
        Textanlage = 2
    }
}
