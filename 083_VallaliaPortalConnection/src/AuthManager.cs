using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Net;

namespace Vallalia.Portal.Connection
{
    /// <summary>
    /// Runs the app-password update of a signed-in user on a background thread and reports
    /// progress only through the status delegate passed in by the caller.
    /// </summary>
    internal class AuthManager
    {
        private Thread _anotherThread;
        private AuthenticationStautsChanged _statusDelegate;

        /// <summary>
        /// Returns at once without any status call if an update is already running.
        /// </summary>
        public void UpdateAppPasswordHash(AuthInfo authInfo, AuthenticationStautsChanged statusChangedDelegate)
        {
            if (_anotherThread != null)
                return;

            _statusDelegate = statusChangedDelegate;
            _anotherThread = new Thread(Working2)
            {
                CurrentCulture = Application.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                Priority = ThreadPriority.BelowNormal,
                IsBackground = true
            };
            _anotherThread.Start(authInfo);
        }

        private void Working2(object state)
        {
            var authInfo = state as AuthInfo;
            if (authInfo == null)
                return;

            try
            {
                _statusDelegate?.Invoke(AuthenticationStatusEnum.QueryServer, ServerInformation.ScriptSetAppPw);

                var request = (HttpWebRequest)WebRequest.Create(ServerInformation.ScriptSetAppPw);
                var postOptions = new Collection<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("portal", authInfo.Kanzlei),
                    new KeyValuePair<string, string>("userid", authInfo.User),
                    new KeyValuePair<string, string>("passwd", authInfo.Password),
                    new KeyValuePair<string, string>("version", 3.ToString()),
                    new KeyValuePair<string, string>("lang", Thread.CurrentThread.CurrentUICulture.IetfLanguageTag),
                    new KeyValuePair<string, string>("session", authInfo.SessionId)
                };
                PostDataHelper.SetPostData(request, postOptions);

                using (var response = request.GetResponse())
                using (var dataStream = response.GetResponseStream())
                using (var reader = new StreamReader(dataStream, Encoding.UTF8))
                {
                    var data = reader.ReadToEnd();
                    if (data.StartsWith("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _statusDelegate?.Invoke(AuthenticationStatusEnum.Error, data.Substring("FEHLER:".Length).TrimStart(' '));
                        return;
                    }
                }

                _statusDelegate?.Invoke(AuthenticationStatusEnum.FinishLogin, "OK");
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                _statusDelegate?.Invoke(AuthenticationStatusEnum.Error, ex.Message);
            }
            finally
            {
                _anotherThread = null;
            }
        }
    }
}
