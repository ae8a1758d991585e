/*
 * Receives messages sent to this process over .NET Remoting and hands them to the creator's
 * synchronization context. The constructor records the creating Windows user, the process ID and
 * an AsyncOperation bound to the current context. Each incoming call checks that the current
 * identity's name matches that user, signals the shared wait handle and posts the payload to the
 * supplied callback. Calls from other users are dropped without any reply.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Threading;
using System.Security.Principal;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using System.Security;
using Vallalia.Serialization;

namespace Vallalia.ApplicationServices
{
    /// <summary>
    /// Empfängt an das System übergebene Nachrichten und reicht sie über eine AsyncOperation
    /// an den Kontext des Erstellers durch, sofern sie vom selben Windows-Benutzer stammen.
    /// </summary>
    internal class RemoteCommunicator : MarshalByRefObject
    {
        readonly AsyncOperation/*!*/ m_AsyncOp;
        readonly System.Threading.EventWaitHandle/*!*/ messageGotWaitHandle;
        readonly WindowsIdentity/*!*/ originalUser;
        readonly SendOrPostCallback/*!*/ asyncOpCallback;
        readonly int remoteProcessId;

        /// <summary>
        /// Erstellt eine Instanz der RemoteCommunicator-Klasse.
        /// </summary>        
        internal RemoteCommunicator(SendOrPostCallback/*!*/ sendCallback, System.Threading.EventWaitHandle/*!*/ messageGotWaitHandle)
        {
            // The ControlPrincipal assertion covers only the identity lookup and is reverted right
            // after it.
            new SecurityPermission(SecurityPermissionFlag.ControlPrincipal).Assert();
            this.originalUser = WindowsIdentity.GetCurrent();
            CodeAccessPermission.RevertAssert();

            // The operation is created on the constructing thread, so later Post calls run the
            // callback in that thread's synchronization context.
            this.m_AsyncOp = AsyncOperationManager.CreateOperation(null);
            this.asyncOpCallback = sendCallback;
            this.messageGotWaitHandle = messageGotWaitHandle;

            using (Process p = Process.GetCurrentProcess()) {
                remoteProcessId = p.Id;
            }
        }
           
        /// <summary>
        /// Returning null gives the remoting object an unlimited lease, so it is not disconnected
        /// after a period without calls.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        [OneWay]
        public void SendApplicationMessage(byte[]/*!*/ serializedMessage)
        {
            new SecurityPermission(SecurityPermissionFlag.ControlPrincipal).Assert();
            bool sameUser = this.originalUser.Name == WindowsIdentity.GetCurrent().Name;
            CodeAccessPermission.RevertAssert();
            
            if (sameUser) {
                // The handle is set before deserialization, so a waiting thread is released even
                // if the payload then fails; being OneWay, such a failure is not reported back to
                // the sender.
                this.messageGotWaitHandle.Set();

                // The binder is constructed with ReadOnlyCollection<> as an allowed type, and a
                // payload that is not an ApplicationMessage throws at the cast.
                BinaryFormatter formatter = new BinaryFormatter { Binder = new AllowedTypesBinder(typeof(ReadOnlyCollection<>)) };
                ApplicationMessage message;

                using (MemoryStream ms = new MemoryStream(serializedMessage)) {
                    message = (ApplicationMessage)formatter.Deserialize(ms);
                }

                this.m_AsyncOp.Post(this.asyncOpCallback, message);
            }
        }

        [OneWay]
        public void SendObject(object/*!*/ o)
        {
            new SecurityPermission(SecurityPermissionFlag.ControlPrincipal).Assert();
            bool sameUser = this.originalUser.Name == WindowsIdentity.GetCurrent().Name;
            CodeAccessPermission.RevertAssert();
            
            if (sameUser) {
                this.messageGotWaitHandle.Set();
                // Unlike SendApplicationMessage, the object is posted exactly as received, with no
                // deserialization or type check.
                this.m_AsyncOp.Post(this.asyncOpCallback, o);
            }
        }

        /// <summary>
        /// This is the ID of the process that constructed the instance, so a caller holding a
        /// remoting proxy learns the receiving process.
        /// </summary>
        public int RemoteProcessId
        {
            get { return remoteProcessId; }
        }   
    }
}
