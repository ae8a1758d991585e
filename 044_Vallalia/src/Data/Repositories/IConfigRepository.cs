/*
 * Typed reads and writes of settings addressed by mandantId, programm, abschnitt and schluessel.
 * Each comes in three overloads: without a user, with an explicit anwender, or for the
 * authenticated user. Every read also takes a defaultValue of the same type T.
 */
using System;

namespace Vallalia.Data.Repositories {
    public interface IConfigRepository : IRepository, IDisposable {
        T Read<T>(long mandantId, string programm, string abschnitt, string schluessel, T defaultValue);
        T Read<T>(long mandantId, string anwender, string programm, string abschnitt, string schluessel, T defaultValue);
        T ReadAuthenticatedUser<T>(long mandantId, string programm, string abschnitt, string schluessel, T defaultValue);

        void Write<T>(long mandantId, string programm, string abschnitt, string schluessel, T value);
        void Write<T>(long mandantId, string anwender, string programm, string abschnitt, string schluessel, T value);
        void WriteAuthenticatedUser<T>(long mandantId, string programm, string abschnitt, string schluessel, T value);
    }
}
