/*
 * Carries data between this program and a remote workflow service. WorkflowPrivilege is a flat set
 * of boolean members that the serializer reads and writes by member name. It raises
 * PropertyChanged only when a value really changes, so bound views can follow edits.
 * WorkflowServiceClient keeps no fields of its own: each operation passes its arguments unchanged
 * to the ClientBase channel and returns the channel's reply. LoadMandantPrivileges is where the
 * two types meet, handing back a WorkflowPrivilege. Connection state lives in ClientBase, which
 * opens its channel on the first call.
 */
namespace vallalia.workflow3online.Web {

    /// <summary>
    /// Makes the debugger step over these accessors, so breakpoints inside them are the only way to
    /// stop here while stepping.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WorkflowPrivilege", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Web.Workflow.Web")]
    [global::System.SerializableAttribute()]
    public class WorkflowPrivilege : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Used only by the data contract serializer's round trip. Field-based formatters skip it,
        /// so extension data is lost when the object goes through them.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Like every flag here, this field starts as false and stays false when a field-based
        /// stream does not contain it.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleBearbeitenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleDokumenteField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleDokumenteAendernField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleDokumenteArchivField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleDokumenteInsPostbuchField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleDokumenteStornierenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleRechnungenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleRechnungenAendernField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleRechnungenArchivField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleRechnungenBezahlenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleRechnungenBuchenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AlleRechnungenStornierenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DokumenteField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditCentralStammField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditPersonenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneBearbeitenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneDokumenteField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneDokumenteAendernField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneDokumentePruefenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneDokumenteStornierenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneRechnungenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneRechnungenAendernField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneRechnungenPruefenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EigeneRechnungenStornierenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ErfassenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool GutschriftenField;

        /// <summary>
        /// The wire element is named after the property, so the Is prefix here is part of the
        /// contract exactly as written.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsOnlineFibuAllowedField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RechnungenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StartField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StartGiroField;
        
        /// <summary>
        /// Declared before StartKontoblatt, but with no Order on the DataMember the serializer
        /// sorts members alphabetically, so declaration order has no effect on the wire.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StartVallaliaSearchField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StartKontoblattField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WeiterberechnungField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WorkflowOpenDocField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WorkflowProgrammeStartenGiroField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WorkflowProgrammeStartenVallaliaSearchField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WorkflowPrueferGruppenBearbeitenField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WorkflowSaveAsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WorkflowSendField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WorkflowVerwaltenField;
        
        /// <summary>
        /// Filled by the serializer with any incoming members that have no matching DataMember, and
        /// written back out on the next serialization. Replacing or clearing it drops them.
        /// Browsable(false) keeps it out of property grids.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// The serializer reads and writes this value through the getter and setter, not the field
        /// directly.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleBearbeiten {
            get {
                return this.AlleBearbeitenField;
            }
            set {
                // For a bool this amounts to an inequality check. Example: false to true assigns
                // and raises one event, and a second true to true does nothing, so repeated
                // assignments never send duplicate notifications.
                if ((this.AlleBearbeitenField.Equals(value) != true)) {
                    this.AlleBearbeitenField = value;
                    // The string must match the property name exactly, because listeners such as
                    // bindings filter on it. A renamed property with a stale string compiles but
                    // leaves those listeners silent.
                    this.RaisePropertyChanged("AlleBearbeiten");
                }
            }
        }
        
        /// <summary>
        /// IsRequired is not set, so a message that omits this member leaves it false instead of
        /// failing deserialization.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleDokumente {
            get {
                return this.AlleDokumenteField;
            }
            set {
                if ((this.AlleDokumenteField.Equals(value) != true)) {
                    this.AlleDokumenteField = value;
                    this.RaisePropertyChanged("AlleDokumente");
                }
            }
        }
        
        /// <summary>
        /// EmitDefaultValue is left at its default, so a false value is still written out and the
        /// receiver sees an explicit false rather than a missing element.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleDokumenteAendern {
            get {
                return this.AlleDokumenteAendernField;
            }
            set {
                if ((this.AlleDokumenteAendernField.Equals(value) != true)) {
                    this.AlleDokumenteAendernField = value;
                    this.RaisePropertyChanged("AlleDokumenteAendern");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleDokumenteArchiv {
            get {
                return this.AlleDokumenteArchivField;
            }
            set {
                if ((this.AlleDokumenteArchivField.Equals(value) != true)) {
                    this.AlleDokumenteArchivField = value;
                    this.RaisePropertyChanged("AlleDokumenteArchiv");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleDokumenteInsPostbuch {
            get {
                return this.AlleDokumenteInsPostbuchField;
            }
            set {
                if ((this.AlleDokumenteInsPostbuchField.Equals(value) != true)) {
                    this.AlleDokumenteInsPostbuchField = value;
                    this.RaisePropertyChanged("AlleDokumenteInsPostbuch");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleDokumenteStornieren {
            get {
                return this.AlleDokumenteStornierenField;
            }
            set {
                if ((this.AlleDokumenteStornierenField.Equals(value) != true)) {
                    this.AlleDokumenteStornierenField = value;
                    this.RaisePropertyChanged("AlleDokumenteStornieren");
                }
            }
        }
        
        /// <summary>
        /// This member and the Rechnungen variants around it are independent. No setter in this
        /// class changes any other member, so the type keeps no relation between related flags.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleRechnungen {
            get {
                return this.AlleRechnungenField;
            }
            set {
                if ((this.AlleRechnungenField.Equals(value) != true)) {
                    this.AlleRechnungenField = value;
                    this.RaisePropertyChanged("AlleRechnungen");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleRechnungenAendern {
            get {
                return this.AlleRechnungenAendernField;
            }
            set {
                if ((this.AlleRechnungenAendernField.Equals(value) != true)) {
                    this.AlleRechnungenAendernField = value;
                    this.RaisePropertyChanged("AlleRechnungenAendern");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleRechnungenArchiv {
            get {
                return this.AlleRechnungenArchivField;
            }
            set {
                if ((this.AlleRechnungenArchivField.Equals(value) != true)) {
                    this.AlleRechnungenArchivField = value;
                    this.RaisePropertyChanged("AlleRechnungenArchiv");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleRechnungenBezahlen {
            get {
                return this.AlleRechnungenBezahlenField;
            }
            set {
                if ((this.AlleRechnungenBezahlenField.Equals(value) != true)) {
                    this.AlleRechnungenBezahlenField = value;
                    this.RaisePropertyChanged("AlleRechnungenBezahlen");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleRechnungenBuchen {
            get {
                return this.AlleRechnungenBuchenField;
            }
            set {
                if ((this.AlleRechnungenBuchenField.Equals(value) != true)) {
                    this.AlleRechnungenBuchenField = value;
                    this.RaisePropertyChanged("AlleRechnungenBuchen");
                }
            }
        }
        
        /// <summary>
        /// The guard on Equals holds here as everywhere: only a real change reaches
        /// RaisePropertyChanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AlleRechnungenStornieren {
            get {
                return this.AlleRechnungenStornierenField;
            }
            set {
                if ((this.AlleRechnungenStornierenField.Equals(value) != true)) {
                    this.AlleRechnungenStornierenField = value;
                    this.RaisePropertyChanged("AlleRechnungenStornieren");
                }
            }
        }
        
        /// <summary>
        /// Setting AlleDokumente or EigeneDokumente leaves this value as it is. Any combination of
        /// the three can arrive from the service and is kept unchanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Dokumente {
            get {
                return this.DokumenteField;
            }
            set {
                if ((this.DokumenteField.Equals(value) != true)) {
                    this.DokumenteField = value;
                    this.RaisePropertyChanged("Dokumente");
                }
            }
        }
        
        /// <summary>
        /// Same change-guarded pattern. The event argument is "EditCentralStamm", which matches the
        /// wire name.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditCentralStamm {
            get {
                return this.EditCentralStammField;
            }
            set {
                if ((this.EditCentralStammField.Equals(value) != true)) {
                    this.EditCentralStammField = value;
                    this.RaisePropertyChanged("EditCentralStamm");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditPersonen {
            get {
                return this.EditPersonenField;
            }
            set {
                if ((this.EditPersonenField.Equals(value) != true)) {
                    this.EditPersonenField = value;
                    this.RaisePropertyChanged("EditPersonen");
                }
            }
        }
        
        /// <summary>
        /// Independent of AlleBearbeiten. Both can be true, both false, or one of each.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneBearbeiten {
            get {
                return this.EigeneBearbeitenField;
            }
            set {
                if ((this.EigeneBearbeitenField.Equals(value) != true)) {
                    this.EigeneBearbeitenField = value;
                    this.RaisePropertyChanged("EigeneBearbeiten");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneDokumente {
            get {
                return this.EigeneDokumenteField;
            }
            set {
                if ((this.EigeneDokumenteField.Equals(value) != true)) {
                    this.EigeneDokumenteField = value;
                    this.RaisePropertyChanged("EigeneDokumente");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneDokumenteAendern {
            get {
                return this.EigeneDokumenteAendernField;
            }
            set {
                if ((this.EigeneDokumenteAendernField.Equals(value) != true)) {
                    this.EigeneDokumenteAendernField = value;
                    this.RaisePropertyChanged("EigeneDokumenteAendern");
                }
            }
        }
        
        /// <summary>
        /// An incoming message lacking this member leaves the flag false, just as a new instance
        /// has it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneDokumentePruefen {
            get {
                return this.EigeneDokumentePruefenField;
            }
            set {
                if ((this.EigeneDokumentePruefenField.Equals(value) != true)) {
                    this.EigeneDokumentePruefenField = value;
                    this.RaisePropertyChanged("EigeneDokumentePruefen");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneDokumenteStornieren {
            get {
                return this.EigeneDokumenteStornierenField;
            }
            set {
                if ((this.EigeneDokumenteStornierenField.Equals(value) != true)) {
                    this.EigeneDokumenteStornierenField = value;
                    this.RaisePropertyChanged("EigeneDokumenteStornieren");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneRechnungen {
            get {
                return this.EigeneRechnungenField;
            }
            set {
                if ((this.EigeneRechnungenField.Equals(value) != true)) {
                    this.EigeneRechnungenField = value;
                    this.RaisePropertyChanged("EigeneRechnungen");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneRechnungenAendern {
            get {
                return this.EigeneRechnungenAendernField;
            }
            set {
                if ((this.EigeneRechnungenAendernField.Equals(value) != true)) {
                    this.EigeneRechnungenAendernField = value;
                    this.RaisePropertyChanged("EigeneRechnungenAendern");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneRechnungenPruefen {
            get {
                return this.EigeneRechnungenPruefenField;
            }
            set {
                if ((this.EigeneRechnungenPruefenField.Equals(value) != true)) {
                    this.EigeneRechnungenPruefenField = value;
                    this.RaisePropertyChanged("EigeneRechnungenPruefen");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EigeneRechnungenStornieren {
            get {
                return this.EigeneRechnungenStornierenField;
            }
            set {
                if ((this.EigeneRechnungenStornierenField.Equals(value) != true)) {
                    this.EigeneRechnungenStornierenField = value;
                    this.RaisePropertyChanged("EigeneRechnungenStornieren");
                }
            }
        }
        
        /// <summary>
        /// Like every setter here, this raises at most one event per assignment, named exactly
        /// after the property.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Erfassen {
            get {
                return this.ErfassenField;
            }
            set {
                if ((this.ErfassenField.Equals(value) != true)) {
                    this.ErfassenField = value;
                    this.RaisePropertyChanged("Erfassen");
                }
            }
        }
        
        /// <summary>
        /// Adding a flag means copying this whole shape: an OptionalField backing field, a
        /// DataMember property, and a matching name string in RaisePropertyChanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Gutschriften {
            get {
                return this.GutschriftenField;
            }
            set {
                if ((this.GutschriftenField.Equals(value) != true)) {
                    this.GutschriftenField = value;
                    this.RaisePropertyChanged("Gutschriften");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsOnlineFibuAllowed {
            get {
                return this.IsOnlineFibuAllowedField;
            }
            set {
                if ((this.IsOnlineFibuAllowedField.Equals(value) != true)) {
                    this.IsOnlineFibuAllowedField = value;
                    this.RaisePropertyChanged("IsOnlineFibuAllowed");
                }
            }
        }

        /// <summary>
        /// The serializer writes this member under its property name and sorts it alphabetically
        /// among the others.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Rechnungen {
            get {
                return this.RechnungenField;
            }
            set {
                if ((this.RechnungenField.Equals(value) != true)) {
                    this.RechnungenField = value;
                    this.RaisePropertyChanged("Rechnungen");
                }
            }
        }
        
        /// <summary>
        /// Start and the other Start members are separate wire members. Setting one does not touch
        /// the others.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Start {
            get {
                return this.StartField;
            }
            set {
                if ((this.StartField.Equals(value) != true)) {
                    this.StartField = value;
                    this.RaisePropertyChanged("Start");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartGiro {
            get {
                return this.StartGiroField;
            }
            set {
                if ((this.StartGiroField.Equals(value) != true)) {
                    this.StartGiroField = value;
                    this.RaisePropertyChanged("StartGiro");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartVallaliaSearch {
            get {
                return this.StartVallaliaSearchField;
            }
            set {
                if ((this.StartVallaliaSearchField.Equals(value) != true)) {
                    this.StartVallaliaSearchField = value;
                    this.RaisePropertyChanged("StartVallaliaSearch");
                }
            }
        }
        
        /// <summary>
        /// Even though its declaration comes last among the Start members, the serializer still
        /// places this member alphabetically before StartVallaliaSearch.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartKontoblatt {
            get {
                return this.StartKontoblattField;
            }
            set {
                if ((this.StartKontoblattField.Equals(value) != true)) {
                    this.StartKontoblattField = value;
                    this.RaisePropertyChanged("StartKontoblatt");
                }
            }
        }
        
        /// <summary>
        /// Defaults to false on a new instance and when the service omits it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Weiterberechnung {
            get {
                return this.WeiterberechnungField;
            }
            set {
                if ((this.WeiterberechnungField.Equals(value) != true)) {
                    this.WeiterberechnungField = value;
                    this.RaisePropertyChanged("Weiterberechnung");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool WorkflowOpenDoc {
            get {
                return this.WorkflowOpenDocField;
            }
            set {
                if ((this.WorkflowOpenDocField.Equals(value) != true)) {
                    this.WorkflowOpenDocField = value;
                    this.RaisePropertyChanged("WorkflowOpenDoc");
                }
            }
        }
        
        /// <summary>
        /// A separate member from StartGiro. Nothing here keeps the two in step.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool WorkflowProgrammeStartenGiro {
            get {
                return this.WorkflowProgrammeStartenGiroField;
            }
            set {
                if ((this.WorkflowProgrammeStartenGiroField.Equals(value) != true)) {
                    this.WorkflowProgrammeStartenGiroField = value;
                    this.RaisePropertyChanged("WorkflowProgrammeStartenGiro");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool WorkflowProgrammeStartenVallaliaSearch {
            get {
                return this.WorkflowProgrammeStartenVallaliaSearchField;
            }
            set {
                if ((this.WorkflowProgrammeStartenVallaliaSearchField.Equals(value) != true)) {
                    this.WorkflowProgrammeStartenVallaliaSearchField = value;
                    this.RaisePropertyChanged("WorkflowProgrammeStartenVallaliaSearch");
                }
            }
        }
        
        /// <summary>
        /// Same change-guarded setter. The notification name matches the property.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool WorkflowPrueferGruppenBearbeiten {
            get {
                return this.WorkflowPrueferGruppenBearbeitenField;
            }
            set {
                if ((this.WorkflowPrueferGruppenBearbeitenField.Equals(value) != true)) {
                    this.WorkflowPrueferGruppenBearbeitenField = value;
                    this.RaisePropertyChanged("WorkflowPrueferGruppenBearbeiten");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool WorkflowSaveAs {
            get {
                return this.WorkflowSaveAsField;
            }
            set {
                if ((this.WorkflowSaveAsField.Equals(value) != true)) {
                    this.WorkflowSaveAsField = value;
                    this.RaisePropertyChanged("WorkflowSaveAs");
                }
            }
        }
        
        /// <summary>
        /// Only a real value change raises PropertyChanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool WorkflowSend {
            get {
                return this.WorkflowSendField;
            }
            set {
                if ((this.WorkflowSendField.Equals(value) != true)) {
                    this.WorkflowSendField = value;
                    this.RaisePropertyChanged("WorkflowSend");
                }
            }
        }
        
        /// <summary>
        /// This is the last data member. The event and raiser below serve every property above.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool WorkflowVerwalten {
            get {
                return this.WorkflowVerwaltenField;
            }
            set {
                if ((this.WorkflowVerwaltenField.Equals(value) != true)) {
                    this.WorkflowVerwaltenField = value;
                    this.RaisePropertyChanged("WorkflowVerwalten");
                }
            }
        }
        
        /// <summary>
        /// Handlers run synchronously on whatever thread calls a setter, including the serializer's
        /// thread while a reply is being read.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected so derived types can raise notifications for their own members through the
        /// same path.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The delegate is copied to a local first, so a handler unsubscribing between the null
            // check and the call cannot turn the invocation into a null dereference.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers, a change is stored silently.
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// The debugger steps over these forwarding methods as well.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WorkflowServiceClient : global::System.ServiceModel.ClientBase<IWorkflowService>, IWorkflowService {
        
        /// <summary>
        /// Takes binding and address from the application configuration. ClientBase expects exactly
        /// one endpoint for IWorkflowService there and throws when it finds none or several.
        /// </summary>
        public WorkflowServiceClient() {
        }
        
        /// <summary>
        /// Selects a named endpoint entry from configuration when several exist for the contract.
        /// </summary>
        public WorkflowServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Uses the named endpoint's binding and behaviours, but the address from this string.
        /// </summary>
        public WorkflowServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Same as the string overload, but the EndpointAddress can also carry identity and
        /// headers.
        /// </summary>
        public WorkflowServiceClient(string endpointConfigurationName, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Needs no configuration at all, because binding and address are both supplied in code.
        /// </summary>
        public WorkflowServiceClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// The proxy stores no session id. The caller has to keep the Guid and pass the same value
        /// to KeepAlive and DestroySession. The bool is the service's answer, passed through.
        /// </summary>
        public bool RegisterSession(global::System.Guid sessionId) {
            return this.Channel.RegisterSession(sessionId);
        }
        
        /// <summary>
        /// No result comes back. How often to call this is left entirely to the caller, since the
        /// proxy runs no timer.
        /// </summary>
        public void KeepAlive(global::System.Guid sessionId) {
            this.Channel.KeepAlive(sessionId);
        }
        
        /// <summary>
        /// Nothing is cleared locally: the proxy and its channel stay open after this call.
        /// </summary>
        public void DestroySession(global::System.Guid sessionId) {
            this.Channel.DestroySession(sessionId);
        }
        
        /// <summary>
        /// Takes no id, so whatever it ends is chosen by the service. The client object itself
        /// remains usable afterwards.
        /// </summary>
        public void Logout() {
            this.Channel.Logout();
        }
        
        /// <summary>
        /// Returns the service's pair as is. The proxy neither checks Item1 nor remembers the lock,
        /// so the caller must keep fileName to pass later to RemoveLock.
        /// </summary>
        public global::System.Tuple<bool, string> CreateLock(string fileName, string programName) {
            return this.Channel.CreateLock(fileName, programName);
        }
        
        /// <summary>
        /// Only the file name identifies the lock. programName from CreateLock is not sent again.
        /// </summary>
        public void RemoveLock(string fileName) {
            this.Channel.RemoveLock(fileName);
        }
        
        /// <summary>
        /// A direct pass-through: the collection is whatever the reply deserializes to.
        /// </summary>
        public global::Vallalia.Lizenzen.UserLizenzCollection GetLizenzen() {
            return this.Channel.GetLizenzen();
        }
        
        public global::Vallalia.Data.TransportBox GetLoginInfo() {
            return this.Channel.GetLoginInfo();
        }
        
        /// <summary>
        /// The id is not cached here, so later calls on this proxy carry no company context of
        /// their own. Any effect is held by the service.
        /// </summary>
        public void SetActiveFirma(long id) {
            this.Channel.SetActiveFirma(id);
        }
        
        public global::Vallalia.Data.TransportBox LoadAllowedFirmen() {
            return this.Channel.LoadAllowedFirmen();
        }
        
        public global::Vallalia.Data.TransportBox LoadAllowedMandanten() {
            return this.Channel.LoadAllowedMandanten();
        }
        
        /// <summary>
        /// The one operation returning WorkflowPrivilege. Flags absent from the reply arrive as
        /// false.
        /// </summary>
        public WorkflowPrivilege LoadMandantPrivileges(long mandantId) {
            return this.Channel.LoadMandantPrivileges(mandantId);
        }
        
        /// <summary>
        /// The array is forwarded without checks. Null or empty arrays reach the service as they
        /// are.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadLaender(long[] landIds) {
            return this.Channel.LoadLaender(landIds);
        }
        
        /// <summary>
        /// Same as LoadLaender: the id array goes out unvalidated.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadMandantenDict(long[] mandantIds) {
            return this.Channel.LoadMandantenDict(mandantIds);
        }
        
        public global::Vallalia.Data.TransportBox LoadMandantWirtschaftsjahre(long mandantId) {
            return this.Channel.LoadMandantWirtschaftsjahre(mandantId);
        }
        
        public global::Vallalia.Data.TransportBox LoadMandantAndWirtschaftsjahr(long mandantId) {
            return this.Channel.LoadMandantAndWirtschaftsjahr(mandantId);
        }
        
        public global::Vallalia.Data.TransportBox LoadMandantKostenstellenTraegerNrBez(long mandantId) {
            return this.Channel.LoadMandantKostenstellenTraegerNrBez(mandantId);
        }
        
        /// <summary>
        /// searchFromNumber, count and forward go out unchanged. A zero or negative count is not
        /// rejected here.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadMandantPersonenkontenSimple(long mandantId, global::Vallalia.KontenTypen kontotyp, System.DateTime stichtag, string searchFromNumber, int count, bool forward) {
            return this.Channel.LoadMandantPersonenkontenSimple(mandantId, kontotyp, stichtag, searchFromNumber, count, forward);
        }
        
        /// <summary>
        /// The enum value is serialized by its member name, so both sides need the same member
        /// names.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadSteuerschluessels(global::Vallalia.ArchivKennzeichnen archiv) {
            return this.Channel.LoadSteuerschluessels(archiv);
        }
        
        /// <summary>
        /// Same paging arguments as the Personenkonten call, plus kontenplanNr. The proxy checks
        /// none of them.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadMandantSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward) {
            return this.Channel.LoadMandantSachkontenSimple(mandantId, kontenplanNr, stichtag, searchFromNumber, count, forward);
        }
        
        public global::Vallalia.Data.TransportBox LoadKonten(long[] kontenIds, bool loadSachkontenKtoNrZuordnungen) {
            return this.Channel.LoadKonten(kontenIds, loadSachkontenKtoNrZuordnungen);
        }
        
        /// <summary>
        /// Null or empty kuerzel is sent as is. The returned string may be null if the service
        /// sends none.
        /// </summary>
        public string UserNameFrom(string kuerzel) {
            return this.Channel.UserNameFrom(kuerzel);
        }
        
        /// <summary>
        /// defaultValue is sent to the service rather than applied here, so whatever string comes
        /// back is returned even when the key is missing.
        /// </summary>
        public string ReadIni(long mandantId, string anwender, string appName, string section, string key, string defaultValue) {
            return this.Channel.ReadIni(mandantId, anwender, appName, section, key, defaultValue);
        }
        
        /// <summary>
        /// Takes the same leading arguments as ReadIni, so a value written here is addressed by the
        /// same mandantId, anwender, appName, section and key.
        /// </summary>
        public void WriteIni(long mandantId, string anwender, string appName, string section, string key, string value) {
            this.Channel.WriteIni(mandantId, anwender, appName, section, key, value);
        }
        
        /// <summary>
        /// The user argument is typed object, so its runtime type must be one the channel's
        /// serializer can handle, or the call fails before reaching the service.
        /// </summary>
        public bool CheckPermission(object user, global::Vallalia.Security.PrivilegeId mandantPrivilegeId, long mandantId) {
            return this.Channel.CheckPermission(user, mandantPrivilegeId, mandantId);
        }
        
        /// <summary>
        /// The out array is filled from the same reply as the return value. Both reflect one
        /// service call, and the caller receives them together.
        /// </summary>
        public long[] FilterByPermission(out long[] permittedWebUserIds, global::Vallalia.Security.PrivilegeId mandantPrivilegeId, long mandantId, long[] sbIds, long[] webUserIds) {
            return this.Channel.FilterByPermission(out permittedWebUserIds, mandantPrivilegeId, mandantId, sbIds, webUserIds);
        }
        
        public global::Vallalia.Data.TransportBox LoadZisHauptGruppen() {
            return this.Channel.LoadZisHauptGruppen();
        }
        
        /// <summary>
        /// Ids travel packed in a TransportBox rather than as a long array.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadZisVorlageWerte(global::Vallalia.Data.TransportBox ids) {
            return this.Channel.LoadZisVorlageWerte(ids);
        }
        
        /// <summary>
        /// The bool is the service's verdict. No check on belegNummer happens locally.
        /// </summary>
        public bool CheckBelegnummer(long mandantId, long lieferantId, string belegNummer) {
            return this.Channel.CheckBelegnummer(mandantId, lieferantId, belegNummer);
        }
        
        public global::Vallalia.Data.TransportBox LoadKostenstellenMandant(long mandantId) {
            return this.Channel.LoadKostenstellenMandant(mandantId);
        }
        
        public global::Vallalia.Data.TransportBox LoadKostentraegerMandant(long mandantId) {
            return this.Channel.LoadKostentraegerMandant(mandantId);
        }
        
        /// <summary>
        /// Takes a TransportBox instead of a mandant id, unlike the neighbouring Kostenstellen and
        /// Kostentraeger calls.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadSachkontenMandant(global::Vallalia.Data.TransportBox wirtschaftsjahr) {
            return this.Channel.LoadSachkontenMandant(wirtschaftsjahr);
        }
        
        /// <summary>
        /// stichtag is sent as a DateTime value, so its Kind travels with it.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadKreditoren(long mandantId, System.DateTime stichtag) {
            return this.Channel.LoadKreditoren(mandantId, stichtag);
        }
        
        public global::Vallalia.Data.TransportBox LoadDebitoren(long mandantId, System.DateTime stichtag) {
            return this.Channel.LoadDebitoren(mandantId, stichtag);
        }
        
        /// <summary>
        /// Returns a box, not a year number. The caller unpacks it.
        /// </summary>
        public global::Vallalia.Data.TransportBox AktuellesWirtschaftsJahrFibu(long mandantId) {
            return this.Channel.AktuellesWirtschaftsJahrFibu(mandantId);
        }
        
        public global::Vallalia.Data.TransportBox LoadBanken() {
            return this.Channel.LoadBanken();
        }
        
        public global::Vallalia.Data.TransportBox LoadKostenstelle(long kostenStellenId) {
            return this.Channel.LoadKostenstelle(kostenStellenId);
        }
        
        public global::Vallalia.Data.TransportBox LoadKostentraeger(long kostenTraegerId) {
            return this.Channel.LoadKostentraeger(kostenTraegerId);
        }
        
        /// <summary>
        /// Both strings are forwarded unchecked.
        /// </summary>
        public global::Vallalia.Data.TransportBox GetCities(string laenderKennung, string postleitzahl) {
            return this.Channel.GetCities(laenderKennung, postleitzahl);
        }
        
        /// <summary>
        /// typ is a plain int that the proxy passes through without any range check.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadTextzeilen(long workflowObjektId, int typ) {
            return this.Channel.LoadTextzeilen(workflowObjektId, typ);
        }
        
        /// <summary>
        /// The range bounds are sent in the given order. Nothing here checks that the start
        /// precedes the end.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadMandantenMitAktuellemFibuWirtschaftsjahrZumStichtag(System.DateTime suchzeitraumstart, System.DateTime suchzeitraumende) {
            return this.Channel.LoadMandantenMitAktuellemFibuWirtschaftsjahrZumStichtag(suchzeitraumstart, suchzeitraumende);
        }
        
        public global::Vallalia.Data.TransportBox LoadPrueferGruppen(long workflowPrueferGruppeId) {
            return this.Channel.LoadPrueferGruppen(workflowPrueferGruppeId);
        }
        
        public global::Vallalia.Data.TransportBox LoadPrueferGruppenPruefer(long workflowPrueferGruppeId) {
            return this.Channel.LoadPrueferGruppenPruefer(workflowPrueferGruppeId);
        }
        
        /// <summary>
        /// Saved items and deleted ids go out in one message. The proxy does not check whether an
        /// id appears in both boxes.
        /// </summary>
        public global::Vallalia.Data.TransportBox SavePruefungen(long workflowObjektId, global::Vallalia.Data.TransportBox workflowPruefungs, global::Vallalia.Data.TransportBox deletedPruefungsIds) {
            return this.Channel.SavePruefungen(workflowObjektId, workflowPruefungs, deletedPruefungsIds);
        }
        
        /// <summary>
        /// Sends the group id and the member ids together. The call returns nothing, so failure
        /// shows only as an exception.
        /// </summary>
        public void DeletePrueferGruppe(long workflowPrueferGruppeId, global::Vallalia.Data.TransportBox workflowPrueferGruppenPruefersIds) {
            this.Channel.DeletePrueferGruppe(workflowPrueferGruppeId, workflowPrueferGruppenPruefersIds);
        }
        
        /// <summary>
        /// buchenArgs is forwarded unchanged, and the reply box is returned as is.
        /// </summary>
        public global::Vallalia.Data.TransportBox Transfer(long mandantId, global::Vallalia.Data.TransportBox buchenArgs) {
            return this.Channel.Transfer(mandantId, buchenArgs);
        }
        
        /// <summary>
        /// The caller owns the returned Stream and should read it to the end and dispose it. Until
        /// then the reply it belongs to is not finished on the client side.
        /// </summary>
        public global::System.IO.Stream CreateTorderelExtfZip(long mandantId, int TorderelBeraterNummer, int TorderelMandantenNummer, global::Vallalia.Data.TransportBox buchenArgs) {
            return this.Channel.CreateTorderelExtfZip(mandantId, TorderelBeraterNummer, TorderelMandantenNummer, buchenArgs);
        }
        
        /// <summary>
        /// Pairs with SavePruefungen: a load for one workflowObjektId.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadPruefungen(long workflowObjektId) {
            return this.Channel.LoadPruefungen(workflowObjektId);
        }
        
        /// <summary>
        /// Parameterless: the whole result arrives in a single reply, so its size is bounded only
        /// by the binding's message limits.
        /// </summary>
        public global::Vallalia.Data.TransportBox AlleSachbearbeiter() {
            return this.Channel.AlleSachbearbeiter();
        }
        
        public global::Vallalia.Data.TransportBox AlleWebUser() {
            return this.Channel.AlleWebUser();
        }
        
        public global::Vallalia.Data.TransportBox LoadPersonen(System.DateTime stichtag) {
            return this.Channel.LoadPersonen(stichtag);
        }
        
        /// <summary>
        /// The person box and stichtag go out unchanged. LoadNatPersonDaten below has the same
        /// shape.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadJurPersonDaten(global::Vallalia.Data.TransportBox person, System.DateTime stichtag) {
            return this.Channel.LoadJurPersonDaten(person, stichtag);
        }
        
        public global::Vallalia.Data.TransportBox LoadNatPersonDaten(global::Vallalia.Data.TransportBox person, System.DateTime stichtag) {
            return this.Channel.LoadNatPersonDaten(person, stichtag);
        }
        
        public global::Vallalia.Data.TransportBox LoadPerson(global::Vallalia.Data.TransportBox personenKontoDaten) {
            return this.Channel.LoadPerson(personenKontoDaten);
        }
        
        /// <summary>
        /// The returned box is the service's reply. Any ids it assigns come back only through it.
        /// </summary>
        public global::Vallalia.Data.TransportBox SaveTextzeilen(long workflowObjektId, global::Vallalia.Data.TransportBox workflowTextzeilen) {
            return this.Channel.SaveTextzeilen(workflowObjektId, workflowTextzeilen);
        }
        
        public void DeleteTextzeilen(global::Vallalia.Data.TransportBox workflowTextzeilenIds) {
            this.Channel.DeleteTextzeilen(workflowTextzeilenIds);
        }
        
        /// <summary>
        /// Three boxes in one call: the group, its members, and the removed member ids.
        /// </summary>
        public global::Vallalia.Data.TransportBox SavePrueferGruppe(global::Vallalia.Data.TransportBox workflowPrueferGruppe, global::Vallalia.Data.TransportBox workflowPrueferGruppenPruefers, global::Vallalia.Data.TransportBox workflowPrueferGruppenPruefersDeletedIds) {
            return this.Channel.SavePrueferGruppe(workflowPrueferGruppe, workflowPrueferGruppenPruefers, workflowPrueferGruppenPruefersDeletedIds);
        }
        
        /// <summary>
        /// status is a raw int and maxAge a DateTime. Both are sent without interpretation.
        /// </summary>
        public global::Vallalia.Data.TransportBox LoadAll(int status, System.DateTime maxAge) {
            return this.Channel.LoadAll(status, maxAge);
        }
        
        public global::Vallalia.Data.TransportBox Load(long workflowObjektId) {
            return this.Channel.Load(workflowObjektId);
        }
        
        /// <summary>
        /// The returned box is what the service sends back after inserting, not the argument echoed
        /// locally.
        /// </summary>
        public global::Vallalia.Data.TransportBox Insert(global::Vallalia.Data.TransportBox workflowObjekt) {
            return this.Channel.Insert(workflowObjekt);
        }
        
        /// <summary>
        /// Same shape as Insert. The caller should use the returned box rather than the one passed
        /// in.
        /// </summary>
        public global::Vallalia.Data.TransportBox Update(global::Vallalia.Data.TransportBox workflowObjekt) {
            return this.Channel.Update(workflowObjekt);
        }
        
        public long FindMandantProzess(long mandantId) {
            return this.Channel.FindMandantProzess(mandantId);
        }
        
        /// <summary>
        /// The licence type is sent as an enum value, and the check result is deserialized as
        /// returned.
        /// </summary>
        public global::Vallalia.Lizenzen.LicenseCheckResult CheckWebLicence(long mandantId, Vallalia.Workflow.WorkflowLicence workflowLicenceType) {
            return this.Channel.CheckWebLicence(mandantId, workflowLicenceType);
        }
        
        /// <summary>
        /// Returns nothing. Success is only the absence of an exception.
        /// </summary>
        public void SavePositions(global::Vallalia.Data.TransportBox positions) {
            this.Channel.SavePositions(positions);
        }
        
        /// <summary>
        /// Same parameter shape as SavePositions, so the same box type can be passed to either
        /// call.
        /// </summary>
        public void DeletePositions(global::Vallalia.Data.TransportBox positions) {
            this.Channel.DeletePositions(positions);
        }
    }
}
