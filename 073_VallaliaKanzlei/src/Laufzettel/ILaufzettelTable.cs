/*
 * Read-only contract for a table entry's id, its Laufzettel id and label.
 */
namespace Vallalia.Kanzlei.Laufzettel
{
public interface ILaufzettelTable
{
    long TableId { get; }

    long LaufzettelId { get; }

    string Bezeichnung { get; }
}
}
