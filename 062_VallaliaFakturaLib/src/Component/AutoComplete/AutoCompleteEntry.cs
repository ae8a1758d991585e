namespace Vallalia.FakturaLib.Component.AutoComplete
{
    /// <summary>One suggestion of an auto-complete box: the text shown in the list and the value put into the box.</summary>
    public class AutoCompleteEntry
    {
        public AutoCompleteEntry(string displayName, string value, object tag)
        {
            DisplayName = displayName;
            Value = value;
            Tag = tag;
        }

        public string DisplayName { get; }
        public string Value { get; }
        public object Tag { get; }

        public override string ToString() => DisplayName;
    }
}
