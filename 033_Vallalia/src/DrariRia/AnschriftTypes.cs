/*
 * Flag set of address kinds: each kind has its own power-of-two bit, so one address can carry
 * several kinds at once, and the AnschriftValidOn attributes tie each kind to the entity types
 * that may use it.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia.ComponentModel;

namespace DrariRia
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Flags()]
    public enum AnschriftTypes
    {
        /// <summary>
        /// Zero means no kind; a delivery and billing address together would be 2 | 16 = 18.
        /// </summary>
        None = 0,
        [AnschriftValidOn(typeof(Person)), AnschriftValidOn(typeof(OeffEinrichtung))] Postfachanschrift = 1,
        [AnschriftValidOn(typeof(Person))] Lieferanschrift = 2,
        [AnschriftValidOn(typeof(Person))] Abholanschrift = 4,
        [AnschriftValidOn(typeof(Person))] Korrespondenzanschrift = 8,
        [AnschriftValidOn(typeof(Person))] Rechnungsanschrift = 16,
        [AnschriftValidOn(typeof(NatuerlichePerson)), AnschriftValidOn(typeof(JuristischePerson))] Unternehmensanschrift = 32,
        [AnschriftValidOn(typeof(NatuerlichePerson))] Urlaubsanschrift = 64,
        [AnschriftValidOn(typeof(NatuerlichePerson))] Wohnanschrift = 128,
        /// <summary>
        /// The Description gives the spelling with ß, which the identifier writes as ss.
        /// </summary>
        [Description("Straßenanschrift"), AnschriftValidOn(typeof(OeffEinrichtung))] Strassenanschrift = 256,
        [Description("Großkundenanschrift"), AnschriftValidOn(typeof(Finanzamt))] GrosskundenAnschrift = 512
    }
}
