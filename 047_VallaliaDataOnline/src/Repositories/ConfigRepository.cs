/*
 * Reads and writes per-mandant configuration entries through the Fibu web service; every method
 * accepts only bool values and throws NotImplementedException for any other T before calling the
 * service. The overloads without an anwender forward with a null anwender, while the
 * AuthenticatedUser variants call separate service operations that take no anwender at all.
 */
using System;
using Vallalia.Data.Repositories;
using WebFibu = Vallalia.Data.Online.WebFibu;

namespace Vallalia.Data.Online.Repositories
{
    /// <summary>Repository class for accessing the program configuration from the online system.</summary>
    public sealed class ConfigRepository : OnlineRepositoryBase, IConfigRepository
    {
        public ConfigRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        public T Read<T>(long mandantId, string programm, string abschnitt, string schluessel, T defaultValue) =>
            Read(mandantId, null, programm, abschnitt, schluessel, defaultValue);

        public T Read<T>(long mandantId, string anwender, string programm, string abschnitt, string schluessel, T defaultValue)
        {
            // Checked first so that the cast below and Convert.ToBoolean only ever see bool;
            // Read<int>(...) throws here without touching the service.
            if (typeof(T) != typeof(bool))
            {
                throw new NotImplementedException("In der Onlinversion können nur Bool-Einträge geladen werden.");
            }

            var service = ResolveWebservice<WebFibu.FibuServiceClient>();
            // Boxing to object and unboxing to T is valid only because T is bool here; a direct
            // cast from bool to T would not compile.
            return (T)(object)service.LoadConfig(mandantId, anwender, programm, abschnitt, schluessel, Convert.ToBoolean(defaultValue));
        }

        public T ReadAuthenticatedUser<T>(long mandantId, string programm, string abschnitt, string schluessel, T defaultValue)
        {
            if (typeof(T) != typeof(bool))
            {
                throw new NotImplementedException("In der Onlinversion können nur Bool-Einträge geladen werden.");
            }

            var service = ResolveWebservice<WebFibu.FibuServiceClient>();
            // Same check-then-unbox pattern as Read, but this service operation takes no anwender
            // argument.
            return (T)(object)service.LoadConfigAuthenticatedUser(mandantId, programm, abschnitt, schluessel, Convert.ToBoolean(defaultValue));
        }

        public void Write<T>(long mandantId, string programm, string abschnitt, string schluessel, T value) =>
            Write(mandantId, null, programm, abschnitt, schluessel, value);

        public void Write<T>(long mandantId, string anwender, string programm, string abschnitt, string schluessel, T value)
        {
            if (typeof(T) != typeof(bool))
            {
                throw new NotImplementedException("In der Onlinversion können nur Bool-Einträge gespeichert werden.");
            }

            var service = ResolveWebservice<WebFibu.FibuServiceClient>();
            // Convert.ToBoolean on the already-bool value passes it through unchanged.
            service.SaveConfig(mandantId, anwender, programm, abschnitt, schluessel, Convert.ToBoolean(value));
        }

        public void WriteAuthenticatedUser<T>(long mandantId, string programm, string abschnitt, string schluessel, T value)
        {
            if (typeof(T) != typeof(bool))
            {
                throw new NotImplementedException("In der Onlinversion können nur Bool-Einträge gespeichert werden.");
            }

            var service = ResolveWebservice<WebFibu.FibuServiceClient>();
            service.SaveConfigAuthenticatedUser(mandantId, programm, abschnitt, schluessel, Convert.ToBoolean(value));
        }
    }
}
