// Stand-in for ComponentOne C1PrintDocument (C1.C1Preview): units, sizes, offsets and line definitions, written from the callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace C1.C1Preview
{
    public enum UnitTypeEnum
    {
        Auto, Document, Point, Pixel, Inch, Cm, Mm, Millimeter = Mm, HundredthMillimeter, Twip, Twips = Twip, Pica, Daxel, InHs, World, Percent
    }

    public enum AlignHorzEnum { Left, Center, Right, Justify }
    public enum AlignVertEnum { Top, Center, Bottom, Justify }

    /// <summary>A length with its unit; "Auto" and "Empty" stand for the size taken from the content.</summary>
    public struct Unit : IEquatable<Unit>
    {
        public Unit(double value, UnitTypeEnum unitType) { Value = value; UnitType = unitType; IsEmpty = false; }

        /// <summary>Parses "12mm", "1.5cm", "10pt", "2in", "100%", "40%parent" (a share of the parent), "auto"; a bare number is in document units.</summary>
        public Unit(string text) : this(Parse(text)) { }

        Unit(Unit u) { this = u; }

        /// <summary>A length in document units.</summary>
        public Unit(double value) : this(value, UnitTypeEnum.Document) { }

        public double Value { get; }
        public UnitTypeEnum UnitType { get; }
        public UnitTypeEnum Units => UnitType;
        public bool IsEmpty { get; private set; }
        public bool IsAuto => UnitType == UnitTypeEnum.Auto && !IsEmpty;

        public static readonly Unit Auto = new Unit(0, UnitTypeEnum.Auto);
        public static readonly Unit Empty = new Unit { IsEmpty = true };

        static Unit Parse(string text)
        {
            var s = (text ?? "").Trim().ToLowerInvariant();
            if (s.Length == 0) return Empty;
            if (s == "auto") return Auto;
            if (s.EndsWith("%parent", StringComparison.Ordinal)) s = s.Substring(0, s.Length - "parent".Length);
            var suffixes = new (string, UnitTypeEnum)[] { ("mm", UnitTypeEnum.Mm), ("cm", UnitTypeEnum.Cm), ("in", UnitTypeEnum.Inch), ("pt", UnitTypeEnum.Point), ("px", UnitTypeEnum.Pixel), ("tw", UnitTypeEnum.Twip), ("pc", UnitTypeEnum.Pica), ("%", UnitTypeEnum.Percent) };
            foreach (var (suffix, type) in suffixes)
                if (s.EndsWith(suffix, StringComparison.Ordinal))
                    return new Unit(double.Parse(s.Substring(0, s.Length - suffix.Length), NumberStyles.Float, CultureInfo.InvariantCulture), type);
            return new Unit(double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), UnitTypeEnum.Document);
        }

        /// <summary>The length in the given unit (document units are taken as inches/100, the default of a print document).</summary>
        public double ConvertUnit(UnitTypeEnum to) => Utils.ConvertUnits(Value, UnitType, to, 96, 96);

        /// <summary>The length in the given unit, pixels taken at the given resolution.</summary>
        public double ConvertUnit(UnitTypeEnum to, float dpi) => Utils.ConvertUnits(Value, UnitType, to, dpi, dpi);

        /// <summary>The length in the given unit, pixels of this unit at dpi and of the target at targetDpi (0: the same).</summary>
        public double ConvertUnit(float dpi, UnitTypeEnum to, float targetDpi = 0) => Utils.ConvertUnits(Value, UnitType, to, dpi, targetDpi);

        public static implicit operator Unit(string text) => new Unit(text);
        public static implicit operator Unit(double value) => new Unit(value, UnitTypeEnum.Document);
        public static explicit operator double(Unit u) => u.Value;

        public static bool operator ==(Unit a, Unit b) => a.Equals(b);
        public static bool operator !=(Unit a, Unit b) => !a.Equals(b);
        public bool Equals(Unit other) => IsEmpty == other.IsEmpty && UnitType == other.UnitType && Value.Equals(other.Value);
        public override bool Equals(object obj) => obj is Unit u && Equals(u);
        public override int GetHashCode() => Value.GetHashCode() ^ (int)UnitType;

        public override string ToString()
        {
            if (IsEmpty) return "";
            if (IsAuto) return "auto";
            string v = Value.ToString(CultureInfo.InvariantCulture);
            switch (UnitType)
            {
                case UnitTypeEnum.Mm: return v + "mm";
                case UnitTypeEnum.Cm: return v + "cm";
                case UnitTypeEnum.Inch: return v + "in";
                case UnitTypeEnum.Point: return v + "pt";
                case UnitTypeEnum.Pixel: return v + "px";
                case UnitTypeEnum.Twip: return v + "tw";
                case UnitTypeEnum.Percent: return v + "%";
                default: return v;
            }
        }
    }

    /// <summary>Unit conversions through inches.</summary>
    public static class Utils
    {
        static double PerInch(UnitTypeEnum u, double dpi)
        {
            switch (u)
            {
                case UnitTypeEnum.Inch: return 1;
                case UnitTypeEnum.Cm: return 2.54;
                case UnitTypeEnum.Mm: return 25.4;
                case UnitTypeEnum.HundredthMillimeter: return 2540;
                case UnitTypeEnum.Point: return 72;
                case UnitTypeEnum.Pica: return 6;
                case UnitTypeEnum.Twip: return 1440;
                case UnitTypeEnum.Daxel: return 576;
                case UnitTypeEnum.InHs: return 100;
                case UnitTypeEnum.Document: return 100;
                case UnitTypeEnum.World: return 100;
                case UnitTypeEnum.Pixel: return dpi;
                default: return 1;
            }
        }

        public static double ConvertUnits(double value, UnitTypeEnum from, UnitTypeEnum to, double fromDpi = 96, double toDpi = 0)
            => value / PerInch(from, fromDpi) * PerInch(to, toDpi <= 0 ? fromDpi : toDpi);
    }

    public struct SizeD
    {
        public SizeD(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool IsEmpty => Width == 0 && Height == 0;
        public static readonly SizeD Empty = new SizeD(0, 0);
    }

    public class Offsets
    {
        public Offsets() : this(Unit.Empty) { }
        public Offsets(Unit all) : this(all, all, all, all) { }
        public Offsets(Unit left, Unit top, Unit right, Unit bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public Unit Left { get; set; }
        public Unit Top { get; set; }
        public Unit Right { get; set; }
        public Unit Bottom { get; set; }
        public Unit All { set { Left = Top = Right = Bottom = value; } }
        public static Offsets Empty => new Offsets();
    }

    public class LineDef
    {
        public LineDef() : this(new Unit(1, UnitTypeEnum.Point), Color.Black, DashStyle.Solid) { }
        public LineDef(Color color) : this(new Unit(1, UnitTypeEnum.Point), color, DashStyle.Solid) { }
        public LineDef(Unit width, Color color) : this(width, color, DashStyle.Solid) { }
        public LineDef(Unit width, Color color, DashStyle dashStyle) { Width = width; Color = color; DashStyle = dashStyle; }
        public Unit Width { get; }
        public Color Color { get; }
        public DashStyle DashStyle { get; }
        public static LineDef Default => new LineDef();
        public static LineDef Empty => new LineDef(new Unit(0, UnitTypeEnum.Point), Color.Transparent);
    }
}
