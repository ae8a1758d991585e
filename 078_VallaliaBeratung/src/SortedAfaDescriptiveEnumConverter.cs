/*
 * Orders enum values for a descriptive enum converter, putting AfaNetWgWerte.None first and
 * sorting the rest by their display text. The comparer is created on first use of Comparer and
 * then reused.
 */
using System;
using System.Collections;
using Vallalia.ComponentModel;


namespace Vallalia.Beratung
{
    internal class SortedAfaDescriptiveEnumConverter : DescriptiveEnumConverter
    {
        private EnumComparer comparer;

        public SortedAfaDescriptiveEnumConverter(Type type) : base(type) { }

        protected override IComparer Comparer
        {
            get
            {
                if (comparer == null)
                    comparer = new EnumComparer(this.EnumType);

                return comparer;
            }
        }

        #region class EnumComparer
        class EnumComparer : IComparer
        {
            internal EnumComparer(Type enumType)
            {
                this.desc = new DescriptiveEnumConverter(enumType);
            }

            DescriptiveEnumConverter desc;
            /// <summary>
            /// Both arguments must be boxed AfaNetWgWerte values, or the casts throw.
            /// </summary>
            public int Compare(object x, object y)
            {
                AfaNetWgWerte value1 = (AfaNetWgWerte)x;
                AfaNetWgWerte value2 = (AfaNetWgWerte)y;

                // Comparing None with any other value gives -1 (or 1 when reversed), so None
                // always sorts first. Two equal values give 0 from the string compare.
                if (value1 != value2 && value1 == AfaNetWgWerte.None)
                    return -1;
                else if (value1 != value2 && value2 == AfaNetWgWerte.None)
                    return 1;
                else
                    return System.String.Compare(desc.ConvertToString(x), desc.ConvertToString(y));
            }
        }
        #endregion
    }
}
