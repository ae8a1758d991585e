/*
 * Wraps a regular expression so matching can optionally run on a background thread under a 2000 ms
 * limit. With InThread false, calls go straight to the prebuilt Regex. With it true, each call
 * starts a thread that runs the static Regex method with the stored pattern and options, while the
 * caller spins until the result appears. If no result arrives in time, the caller aborts the
 * thread and throws. Matches adds a second timed step that counts the lazily evaluated
 * MatchCollection, because enumeration is where the scanning happens.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;

namespace Vallalia.Beratung
{
    internal class BausteinRegex : IDisposable
    {
        /// <summary>
        /// Lock shared by the worker threads, so at most one threaded match or count runs at a time
        /// per instance.
        /// </summary>
        private object objekt = new object();

        private string regexPattern;
        private RegexOptions regexOptions;
        private Regex regex;

        private const string InvalidBausteinExceptionText = "Zeitüberschreitung, bitte überprüfen Sie die Bausteine.";
        /// <summary>
        /// Limit in milliseconds for each threaded step; Matches has two such steps and can
        /// therefore wait up to about twice this.
        /// </summary>
        private const int threadTimeOut = 2000;

        bool inThread = false;

        internal BausteinRegex(string pattern, RegexOptions regexOptions)
        {
            this.regexPattern = pattern;
            this.regexOptions = regexOptions;

            this.regex = new Regex(pattern, regexOptions);
        }

        #region public Methods

        public bool InThread
        {
            get { return inThread; }
            set { inThread = value; }
        }

        public MatchCollection Matches(string input)
        {
            if (!InThread)
                return regex.Matches(input);

            MatchCollection matchCollection = null;
            Thread thread = new Thread(
                delegate()
                {
                    lock (objekt)
                    {
                        matchCollection = Regex.Matches(input, this.regexPattern, this.regexOptions);
                    }
                });

            thread.IsBackground = true;
            thread.Name = "BausteinRegex.Matches";
            thread.Start();

            DateTime startTime = DateTime.Now;
            while (matchCollection == null && (DateTime.Now - startTime).TotalMilliseconds < threadTimeOut) ;

            if (matchCollection == null)
            {
                thread.Abort();
                throw new Exception(InvalidBausteinExceptionText);
            }

            // -1 means not yet counted; a real count is never negative, so the loop below can tell
            // when the worker has finished.
            int count = -1;
            // Reading Count forces the whole collection to be evaluated, and that is where the
            // input is actually scanned, so this step needs its own timeout.
            thread = new Thread(
                delegate()
                {
                    lock (objekt)
                    {
                        count = matchCollection.Count;
                    }
                });

            thread.IsBackground = true;
            thread.Name = "BausteinRegex.Matches.Collection";
            thread.Start();

            startTime = DateTime.Now;
            while (count < 0 && (DateTime.Now - startTime).TotalMilliseconds < threadTimeOut) ;

            if (count < 0)
            {
                thread.Abort();
                throw new Exception(InvalidBausteinExceptionText);
            }

            return matchCollection;
        }

        public Match Match(string input)
        {
            if (!InThread)
                return regex.Match(input);

            Match match = null;
            Thread thread = new Thread(
                delegate()
                {
                    lock (objekt)
                    {
                        // Regex.Match returns Match.Empty rather than null when nothing matches,
                        // so null here only means the worker has not finished.
                        match = Regex.Match(input, this.regexPattern, this.regexOptions);
                    }
                });

            thread.IsBackground = true;
            thread.Name = "BausteinRegex.Match";
            thread.Start();

            DateTime startTime = DateTime.Now;
            while (match == null && (DateTime.Now - startTime).TotalMilliseconds < threadTimeOut) ;

            if (match == null)
            {
                thread.Abort();
                throw new Exception(InvalidBausteinExceptionText);
            }

            return match;
        }
        #endregion


        #region IDisposable Members

        public void Dispose()
        {
            regex = null;
        }

        #endregion
    }
}
