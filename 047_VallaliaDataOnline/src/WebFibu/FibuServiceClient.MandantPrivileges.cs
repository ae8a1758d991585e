#pragma warning disable 1591

namespace Vallalia.Data.Online.WebFibu {
    using System;
    using Vallalia.Rechnungswesen;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        public void SetActiveFirmaAsync(long id, object userState) {
            if ((this.onBeginSetActiveFirmaDelegate == null)) {
                this.onBeginSetActiveFirmaDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSetActiveFirma);
            }
            if ((this.onEndSetActiveFirmaDelegate == null)) {
                this.onEndSetActiveFirmaDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSetActiveFirma);
            }
            if ((this.onSetActiveFirmaCompletedDelegate == null)) {
                this.onSetActiveFirmaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetActiveFirmaCompleted);
            }
            base.InvokeAsync(this.onBeginSetActiveFirmaDelegate, new object[] {
                        id}, this.onEndSetActiveFirmaDelegate, this.onSetActiveFirmaCompletedDelegate, userState);
        }
        
        public TransportBox LoadAllowedFirmen() {
            return base.Channel.LoadAllowedFirmen();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadAllowedFirmen(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadAllowedFirmen(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadAllowedFirmen(System.IAsyncResult result) {
            return base.Channel.EndLoadAllowedFirmen(result);
        }
        
        private System.IAsyncResult OnBeginLoadAllowedFirmen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLoadAllowedFirmen(callback, asyncState);
        }
        
        private object[] OnEndLoadAllowedFirmen(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadAllowedFirmen(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadAllowedFirmenCompleted(object state) {
            if ((this.LoadAllowedFirmenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadAllowedFirmenCompleted(this, new LoadAllowedFirmenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadAllowedFirmenAsync() {
            this.LoadAllowedFirmenAsync(null);
        }
        
        public void LoadAllowedFirmenAsync(object userState) {
            if ((this.onBeginLoadAllowedFirmenDelegate == null)) {
                this.onBeginLoadAllowedFirmenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadAllowedFirmen);
            }
            if ((this.onEndLoadAllowedFirmenDelegate == null)) {
                this.onEndLoadAllowedFirmenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadAllowedFirmen);
            }
            if ((this.onLoadAllowedFirmenCompletedDelegate == null)) {
                this.onLoadAllowedFirmenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadAllowedFirmenCompleted);
            }
            base.InvokeAsync(this.onBeginLoadAllowedFirmenDelegate, null, this.onEndLoadAllowedFirmenDelegate, this.onLoadAllowedFirmenCompletedDelegate, userState);
        }
        
        public TransportBox LoadAllowedMandanten() {
            return base.Channel.LoadAllowedMandanten();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadAllowedMandanten(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadAllowedMandanten(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadAllowedMandanten(System.IAsyncResult result) {
            return base.Channel.EndLoadAllowedMandanten(result);
        }
        
        private System.IAsyncResult OnBeginLoadAllowedMandanten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLoadAllowedMandanten(callback, asyncState);
        }
        
        private object[] OnEndLoadAllowedMandanten(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadAllowedMandanten(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadAllowedMandantenCompleted(object state) {
            if ((this.LoadAllowedMandantenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadAllowedMandantenCompleted(this, new LoadAllowedMandantenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadAllowedMandantenAsync() {
            this.LoadAllowedMandantenAsync(null);
        }
        
        public void LoadAllowedMandantenAsync(object userState) {
            if ((this.onBeginLoadAllowedMandantenDelegate == null)) {
                this.onBeginLoadAllowedMandantenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadAllowedMandanten);
            }
            if ((this.onEndLoadAllowedMandantenDelegate == null)) {
                this.onEndLoadAllowedMandantenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadAllowedMandanten);
            }
            if ((this.onLoadAllowedMandantenCompletedDelegate == null)) {
                this.onLoadAllowedMandantenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadAllowedMandantenCompleted);
            }
            base.InvokeAsync(this.onBeginLoadAllowedMandantenDelegate, null, this.onEndLoadAllowedMandantenDelegate, this.onLoadAllowedMandantenCompletedDelegate, userState);
        }
        
        public FibuPrivilege LoadMandantPrivileges(long mandantId) {
            return base.Channel.LoadMandantPrivileges(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantPrivileges(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMandantPrivileges(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public FibuPrivilege EndLoadMandantPrivileges(System.IAsyncResult result) {
            return base.Channel.EndLoadMandantPrivileges(result);
        }
        
        private System.IAsyncResult OnBeginLoadMandantPrivileges(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadMandantPrivileges(mandantId, callback, asyncState);
        }
        
        private object[] OnEndLoadMandantPrivileges(System.IAsyncResult result) {
            FibuPrivilege retVal = this.EndLoadMandantPrivileges(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadMandantPrivilegesCompleted(object state) {
            if ((this.LoadMandantPrivilegesCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMandantPrivilegesCompleted(this, new LoadMandantPrivilegesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadMandantPrivilegesAsync(long mandantId) {
            this.LoadMandantPrivilegesAsync(mandantId, null);
        }
        
        public void LoadMandantPrivilegesAsync(long mandantId, object userState) {
            if ((this.onBeginLoadMandantPrivilegesDelegate == null)) {
                this.onBeginLoadMandantPrivilegesDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMandantPrivileges);
            }
            if ((this.onEndLoadMandantPrivilegesDelegate == null)) {
                this.onEndLoadMandantPrivilegesDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMandantPrivileges);
            }
            if ((this.onLoadMandantPrivilegesCompletedDelegate == null)) {
                this.onLoadMandantPrivilegesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantPrivilegesCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMandantPrivilegesDelegate, new object[] {
                        mandantId}, this.onEndLoadMandantPrivilegesDelegate, this.onLoadMandantPrivilegesCompletedDelegate, userState);
        }
        
        public bool CheckPermissionRewe(out string deniedText, long mandantId, RewePermissionTypes permission) {
            return base.Channel.CheckPermissionRewe(out deniedText, mandantId, permission);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckPermissionRewe(long mandantId, RewePermissionTypes permission, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckPermissionRewe(mandantId, permission, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCheckPermissionRewe(out string deniedText, System.IAsyncResult result) {
            return base.Channel.EndCheckPermissionRewe(out deniedText, result);
        }
        
        private System.IAsyncResult OnBeginCheckPermissionRewe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            RewePermissionTypes permission = ((RewePermissionTypes)(inValues[1]));
            return this.BeginCheckPermissionRewe(mandantId, permission, callback, asyncState);
        }
        
        private object[] OnEndCheckPermissionRewe(System.IAsyncResult result) {
            string deniedText = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndCheckPermissionRewe(out deniedText, result);
            return new object[] {
                    deniedText,
                    retVal};
        }
        
        private void OnCheckPermissionReweCompleted(object state) {
            if ((this.CheckPermissionReweCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckPermissionReweCompleted(this, new CheckPermissionReweCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckPermissionReweAsync(long mandantId, RewePermissionTypes permission) {
            this.CheckPermissionReweAsync(mandantId, permission, null);
        }
        
        public void CheckPermissionReweAsync(long mandantId, RewePermissionTypes permission, object userState) {
            if ((this.onBeginCheckPermissionReweDelegate == null)) {
                this.onBeginCheckPermissionReweDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCheckPermissionRewe);
            }
            if ((this.onEndCheckPermissionReweDelegate == null)) {
                this.onEndCheckPermissionReweDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCheckPermissionRewe);
            }
            if ((this.onCheckPermissionReweCompletedDelegate == null)) {
                this.onCheckPermissionReweCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckPermissionReweCompleted);
            }
            base.InvokeAsync(this.onBeginCheckPermissionReweDelegate, new object[] {
                        mandantId,
                        permission}, this.onEndCheckPermissionReweDelegate, this.onCheckPermissionReweCompletedDelegate, userState);
        }
        
        public TransportBox LoadLaender(long[] landIds) {
            return base.Channel.LoadLaender(landIds);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadLaender(long[] landIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadLaender(landIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadLaender(System.IAsyncResult result) {
            return base.Channel.EndLoadLaender(result);
        }
        
        private System.IAsyncResult OnBeginLoadLaender(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] landIds = ((long[])(inValues[0]));
            return this.BeginLoadLaender(landIds, callback, asyncState);
        }
        
        private object[] OnEndLoadLaender(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadLaender(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadLaenderCompleted(object state) {
            if ((this.LoadLaenderCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadLaenderCompleted(this, new LoadLaenderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadLaenderAsync(long[] landIds) {
            this.LoadLaenderAsync(landIds, null);
        }
        
        public void LoadLaenderAsync(long[] landIds, object userState) {
            if ((this.onBeginLoadLaenderDelegate == null)) {
                this.onBeginLoadLaenderDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadLaender);
            }
            if ((this.onEndLoadLaenderDelegate == null)) {
                this.onEndLoadLaenderDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadLaender);
            }
            if ((this.onLoadLaenderCompletedDelegate == null)) {
                this.onLoadLaenderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadLaenderCompleted);
            }
            base.InvokeAsync(this.onBeginLoadLaenderDelegate, new object[] {
                        landIds}, this.onEndLoadLaenderDelegate, this.onLoadLaenderCompletedDelegate, userState);
        }
        
        public TransportBox LoadSteuerschluessel(long[] stsIds) {
            return base.Channel.LoadSteuerschluessel(stsIds);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadSteuerschluessel(long[] stsIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSteuerschluessel(stsIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadSteuerschluessel(System.IAsyncResult result) {
            return base.Channel.EndLoadSteuerschluessel(result);
        }
        
        private System.IAsyncResult OnBeginLoadSteuerschluessel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] stsIds = ((long[])(inValues[0]));
            return this.BeginLoadSteuerschluessel(stsIds, callback, asyncState);
        }
        
        private object[] OnEndLoadSteuerschluessel(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadSteuerschluessel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadSteuerschluesselCompleted(object state) {
            if ((this.LoadSteuerschluesselCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadSteuerschluesselCompleted(this, new LoadSteuerschluesselCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadSteuerschluesselAsync(long[] stsIds) {
            this.LoadSteuerschluesselAsync(stsIds, null);
        }
        
        public void LoadSteuerschluesselAsync(long[] stsIds, object userState) {
            if ((this.onBeginLoadSteuerschluesselDelegate == null)) {
                this.onBeginLoadSteuerschluesselDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadSteuerschluessel);
            }
            if ((this.onEndLoadSteuerschluesselDelegate == null)) {
                this.onEndLoadSteuerschluesselDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadSteuerschluessel);
            }
            if ((this.onLoadSteuerschluesselCompletedDelegate == null)) {
                this.onLoadSteuerschluesselCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadSteuerschluesselCompleted);
            }
            base.InvokeAsync(this.onBeginLoadSteuerschluesselDelegate, new object[] {
                        stsIds}, this.onEndLoadSteuerschluesselDelegate, this.onLoadSteuerschluesselCompletedDelegate, userState);
        }
        
        public bool IsFibuMaskeAktiv(long wirtschaftsjahrid) {
            return base.Channel.IsFibuMaskeAktiv(wirtschaftsjahrid);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsFibuMaskeAktiv(long wirtschaftsjahrid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsFibuMaskeAktiv(wirtschaftsjahrid, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsFibuMaskeAktiv(System.IAsyncResult result) {
            return base.Channel.EndIsFibuMaskeAktiv(result);
        }
        
        private System.IAsyncResult OnBeginIsFibuMaskeAktiv(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            return this.BeginIsFibuMaskeAktiv(wirtschaftsjahrid, callback, asyncState);
        }
        
        private object[] OnEndIsFibuMaskeAktiv(System.IAsyncResult result) {
            bool retVal = this.EndIsFibuMaskeAktiv(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsFibuMaskeAktivCompleted(object state) {
            if ((this.IsFibuMaskeAktivCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsFibuMaskeAktivCompleted(this, new IsFibuMaskeAktivCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsFibuMaskeAktivAsync(long wirtschaftsjahrid) {
            this.IsFibuMaskeAktivAsync(wirtschaftsjahrid, null);
        }
        
        public void IsFibuMaskeAktivAsync(long wirtschaftsjahrid, object userState) {
            if ((this.onBeginIsFibuMaskeAktivDelegate == null)) {
                this.onBeginIsFibuMaskeAktivDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIsFibuMaskeAktiv);
            }
            if ((this.onEndIsFibuMaskeAktivDelegate == null)) {
                this.onEndIsFibuMaskeAktivDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIsFibuMaskeAktiv);
            }
            if ((this.onIsFibuMaskeAktivCompletedDelegate == null)) {
                this.onIsFibuMaskeAktivCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsFibuMaskeAktivCompleted);
            }
            base.InvokeAsync(this.onBeginIsFibuMaskeAktivDelegate, new object[] {
                        wirtschaftsjahrid}, this.onEndIsFibuMaskeAktivDelegate, this.onIsFibuMaskeAktivCompletedDelegate, userState);
        }
        
        public bool IsFibuMaskeAktiv2(long mandantId, System.DateTime stichtag) {
            return base.Channel.IsFibuMaskeAktiv2(mandantId, stichtag);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsFibuMaskeAktiv2(long mandantId, System.DateTime stichtag, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsFibuMaskeAktiv2(mandantId, stichtag, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsFibuMaskeAktiv2(System.IAsyncResult result) {
            return base.Channel.EndIsFibuMaskeAktiv2(result);
        }
        
        private System.IAsyncResult OnBeginIsFibuMaskeAktiv2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            return this.BeginIsFibuMaskeAktiv2(mandantId, stichtag, callback, asyncState);
        }
        
        private object[] OnEndIsFibuMaskeAktiv2(System.IAsyncResult result) {
            bool retVal = this.EndIsFibuMaskeAktiv2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsFibuMaskeAktiv2Completed(object state) {
            if ((this.IsFibuMaskeAktiv2Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsFibuMaskeAktiv2Completed(this, new IsFibuMaskeAktiv2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsFibuMaskeAktiv2Async(long mandantId, System.DateTime stichtag) {
            this.IsFibuMaskeAktiv2Async(mandantId, stichtag, null);
        }
        
        public void IsFibuMaskeAktiv2Async(long mandantId, System.DateTime stichtag, object userState) {
            if ((this.onBeginIsFibuMaskeAktiv2Delegate == null)) {
                this.onBeginIsFibuMaskeAktiv2Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIsFibuMaskeAktiv2);
            }
            if ((this.onEndIsFibuMaskeAktiv2Delegate == null)) {
                this.onEndIsFibuMaskeAktiv2Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIsFibuMaskeAktiv2);
            }
            if ((this.onIsFibuMaskeAktiv2CompletedDelegate == null)) {
                this.onIsFibuMaskeAktiv2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsFibuMaskeAktiv2Completed);
            }
            base.InvokeAsync(this.onBeginIsFibuMaskeAktiv2Delegate, new object[] {
                        mandantId,
                        stichtag}, this.onEndIsFibuMaskeAktiv2Delegate, this.onIsFibuMaskeAktiv2CompletedDelegate, userState);
        }
        
        public bool IsFibuMaskeAktivActiveVersion(out string whyNot, long mandantId, int version) {
            return base.Channel.IsFibuMaskeAktivActiveVersion(out whyNot, mandantId, version);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsFibuMaskeAktivActiveVersion(long mandantId, int version, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsFibuMaskeAktivActiveVersion(mandantId, version, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndIsFibuMaskeAktivActiveVersion(out string whyNot, System.IAsyncResult result) {
            return base.Channel.EndIsFibuMaskeAktivActiveVersion(out whyNot, result);
        }
        
        private System.IAsyncResult OnBeginIsFibuMaskeAktivActiveVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            int version = ((int)(inValues[1]));
            return this.BeginIsFibuMaskeAktivActiveVersion(mandantId, version, callback, asyncState);
        }
        
        private object[] OnEndIsFibuMaskeAktivActiveVersion(System.IAsyncResult result) {
            string whyNot = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndIsFibuMaskeAktivActiveVersion(out whyNot, result);
            return new object[] {
                    whyNot,
                    retVal};
        }
        
        private void OnIsFibuMaskeAktivActiveVersionCompleted(object state) {
            if ((this.IsFibuMaskeAktivActiveVersionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsFibuMaskeAktivActiveVersionCompleted(this, new IsFibuMaskeAktivActiveVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsFibuMaskeAktivActiveVersionAsync(long mandantId, int version) {
            this.IsFibuMaskeAktivActiveVersionAsync(mandantId, version, null);
        }
        
        public void IsFibuMaskeAktivActiveVersionAsync(long mandantId, int version, object userState) {
            if ((this.onBeginIsFibuMaskeAktivActiveVersionDelegate == null)) {
                this.onBeginIsFibuMaskeAktivActiveVersionDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginIsFibuMaskeAktivActiveVersion);
            }
            if ((this.onEndIsFibuMaskeAktivActiveVersionDelegate == null)) {
                this.onEndIsFibuMaskeAktivActiveVersionDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndIsFibuMaskeAktivActiveVersion);
            }
            if ((this.onIsFibuMaskeAktivActiveVersionCompletedDelegate == null)) {
                this.onIsFibuMaskeAktivActiveVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsFibuMaskeAktivActiveVersionCompleted);
            }
            base.InvokeAsync(this.onBeginIsFibuMaskeAktivActiveVersionDelegate, new object[] {
                        mandantId,
                        version}, this.onEndIsFibuMaskeAktivActiveVersionDelegate, this.onIsFibuMaskeAktivActiveVersionCompletedDelegate, userState);
        }
        
        public void SetStatusAktuell(long mandantId, long wjIdForFibu, long wjIdForBilanz) {
            base.Channel.SetStatusAktuell(mandantId, wjIdForFibu, wjIdForBilanz);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetStatusAktuell(long mandantId, long wjIdForFibu, long wjIdForBilanz, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetStatusAktuell(mandantId, wjIdForFibu, wjIdForBilanz, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetStatusAktuell(System.IAsyncResult result) {
            base.Channel.EndSetStatusAktuell(result);
        }
        
        private System.IAsyncResult OnBeginSetStatusAktuell(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long wjIdForFibu = ((long)(inValues[1]));
            long wjIdForBilanz = ((long)(inValues[2]));
            return this.BeginSetStatusAktuell(mandantId, wjIdForFibu, wjIdForBilanz, callback, asyncState);
        }
        
        private object[] OnEndSetStatusAktuell(System.IAsyncResult result) {
            this.EndSetStatusAktuell(result);
            return null;
        }
        
        private void OnSetStatusAktuellCompleted(object state) {
            if ((this.SetStatusAktuellCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetStatusAktuellCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetStatusAktuellAsync(long mandantId, long wjIdForFibu, long wjIdForBilanz) {
            this.SetStatusAktuellAsync(mandantId, wjIdForFibu, wjIdForBilanz, null);
        }
        
        public void SetStatusAktuellAsync(long mandantId, long wjIdForFibu, long wjIdForBilanz, object userState) {
            if ((this.onBeginSetStatusAktuellDelegate == null)) {
                this.onBeginSetStatusAktuellDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSetStatusAktuell);
            }
            if ((this.onEndSetStatusAktuellDelegate == null)) {
                this.onEndSetStatusAktuellDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSetStatusAktuell);
            }
            if ((this.onSetStatusAktuellCompletedDelegate == null)) {
                this.onSetStatusAktuellCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetStatusAktuellCompleted);
            }
            base.InvokeAsync(this.onBeginSetStatusAktuellDelegate, new object[] {
                        mandantId,
                        wjIdForFibu,
                        wjIdForBilanz}, this.onEndSetStatusAktuellDelegate, this.onSetStatusAktuellCompletedDelegate, userState);
        }
        
        public bool LoadFibuJahreswechselInfos(out TransportBox box, long wirtschaftsjahrId) {
            return base.Channel.LoadFibuJahreswechselInfos(out box, wirtschaftsjahrId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadFibuJahreswechselInfos(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadFibuJahreswechselInfos(wirtschaftsjahrId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndLoadFibuJahreswechselInfos(out TransportBox box, System.IAsyncResult result) {
            return base.Channel.EndLoadFibuJahreswechselInfos(out box, result);
        }
        
        private System.IAsyncResult OnBeginLoadFibuJahreswechselInfos(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            return this.BeginLoadFibuJahreswechselInfos(wirtschaftsjahrId, callback, asyncState);
        }
        
        private object[] OnEndLoadFibuJahreswechselInfos(System.IAsyncResult result) {
            TransportBox box = this.GetDefaultValueForInitialization<TransportBox>();
            bool retVal = this.EndLoadFibuJahreswechselInfos(out box, result);
            return new object[] {
                    box,
                    retVal};
        }
    }
}
#pragma warning restore 1591
