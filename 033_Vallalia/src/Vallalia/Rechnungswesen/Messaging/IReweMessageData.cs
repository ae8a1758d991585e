/*
 * Message payload with a type that can be optimized and merged with another.
 */
namespace Vallalia.Rechnungswesen.Messaging
{
    public interface IReweMessageData
    {
        ReweMessageType Typ { get; }
        void Optimize();
        void Merge(IReweMessageData mergeDatas);
    }
}
