/*
 * Parses a text control, flagged as base document or not, and exposes CurrentTextControl.
 */
namespace Vallalia.Beratung {
    public interface ITxParser {
        void ParseTxTextControl(InternalTextControl textControl, bool isBaseDoc);
        InternalTextControl CurrentTextControl { get; }
    }
}
