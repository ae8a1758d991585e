/*
 * Undefined is -1, so a default-initialised value reads as Extern, not Undefined.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Postbuch
{
[Serializable]
[TypeConverter(typeof(PostbuecherConverter))]
public enum Postbuecher
{
    Undefined = -1,
    Extern = 0,
    Intern = 1,
    Vorlaeufig = 2,
}
}
