namespace Vallalia.Kanzlei.Text
{
    /// <summary>
    /// Der Text eines Kürzels, wie ihn der Parser eines Textsteuerelements beim Einsetzen braucht.
    /// </summary>
    public interface IBausteintext
    {
        bool IsStop { get; }

        bool IsStopDateTime { get; }

        bool IsStopBoolean { get; }

        string StopTitle { get; }

        bool IsRtf { get; }

        bool RtfFlowable { get; }
    }
}
