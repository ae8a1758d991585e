/*
 * Wraps an ActiveX control, created from a fixed class id, as a Windows Forms control so managed
 * code can read and write its message fields and call its operations. AxHost creates the native
 * instance, and the AttachInterfaces override then casts it to the private dispatch interface
 * _DMailMessage and stores it in ocx, the single piece of state that every forwarding member
 * reads. Every forwarding property and method except Text checks ocx first. While ocx is null it
 * throws InvalidActiveXStateException; otherwise it passes arguments and results through
 * unchanged. Text instead falls back to the base control's text. The bool constructor can restore
 * an embedded state blob and force creation straight away.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Vallalia.Net.Mail
{
    /// <summary>
    /// DesignTimeVisible(false) keeps the wrapper from being offered in design-time tooling. The
    /// ClsidAttribute names the class id of the native control, and the default constructor passes
    /// the same id as a string to AxHost, so the two values must be kept identical whenever either
    /// one changes.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{b92844a3-9a8b-11d0-9586-0000e8c0dc7f}")]
    internal class AxMailMessage : System.Windows.Forms.AxHost
    {
        
        /// <summary>
        /// Base64 text of a serialized AxHost.State. Only the bool constructor reads it, and only
        /// when createControl is true. Its contents are opaque at this level and should be replaced
        /// whole rather than edited by hand. The embedded carriage return and line feed pairs are
        /// whitespace, which Convert.FromBase64String skips while decoding, so the concatenation
        /// decodes as one continuous block.
        /// </summary>
        private const string ocxstate = "AAEAAAD/////AQAAAAAAAAAMAgAAAFdTeXN0ZW0uV2luZG93cy5Gb3JtcywgVmVyc2lvbj0yLjAuMC4w\r\n" +
    "LCBDdWx0dXJlPW5ldXRyYWwsIFB1YmxpY0tleVRva2VuPWI3N2E1YzU2MTkzNGUwODkFAQAAACFTeXN0\r\n" +
    "ZW0uV2luZG93cy5Gb3Jtcy5BeEhvc3QrU3RhdGUBAAAABERhdGEHAgIAAAAJAwAAAA8DAAAARQAAAAIB\r\n" +
    "AAAAAQAAAAAQAAAAU0xKTExGRVZJU0pCTk9XVAAAAAAgAAAAAAABAOUCAADlAgAAEAAAAA1heE1haWxN\r\n" +
    "ZXNzYWdlAAAL";
        /// <summary>
        /// Typed reference to the live native control. It is null from construction until
        /// AttachInterfaces succeeds, and it stays null if the cast there throws. Every forwarding
        /// member tests it before use. Text is the exception: it reads the base value instead of
        /// throwing.
        /// </summary>
        private _DMailMessage ocx;
        
        /// <summary>
        /// Hands the class id to AxHost, which uses it when the native instance is eventually
        /// created. The other two constructors chain to this one, so the about-box hookup below
        /// runs for every instance whichever constructor is used.
        /// </summary>
        public AxMailMessage() :
        base("b92844a3-9a8b-11d0-9586-0000e8c0dc7f")
        {
            // Registers a callback that AxHost uses when an about box is requested and routes it
            // to AboutBox below. Because the anonymous delegate only calls the method when
            // invoked, ocx is read at that moment rather than at construction, when it is still
            // null.
            this.SetAboutBoxDelegate(delegate { AboutBox(); });
        }
        
        /// <summary>
        /// Lets an IContainer own the wrapper, so the container's disposal also reaches this
        /// control. A null container is accepted, and the wrapper is then simply not added
        /// anywhere.
        /// </summary>
        public AxMailMessage(IContainer container) :
        this()
        {
            if ((container != null))
            {
                // Adding the control to the container happens after the default constructor has
                // run, so the about-box delegate is already registered when the container takes
                // ownership.
                container.Add(this);
            }
        }

        /// <summary>
        /// With createControl false this constructor does nothing beyond the default one, and
        /// creation waits until AxHost needs the control. With true it loads the embedded state and
        /// creates the control immediately. ocx can therefore already be attached when the
        /// constructor returns, instead of only after the control is sited or shown.
        /// </summary>
        public AxMailMessage(bool createControl) :
        this()
        {
            if ((createControl == true))
            {
                // Decodes the embedded Base64 text into bytes and wraps them in a memory stream.
                // The using block disposes the stream as soon as deserialization has read from it.
                using (MemoryStream memStream = new MemoryStream(System.Convert.FromBase64String(ocxstate)))
                {
                    // A fresh BinaryFormatter is built for this single read. The constructor keeps
                    // no reference to it.
                    BinaryFormatter fmt = new BinaryFormatter();
                    // The deserialized object must be an AxHost.State, or the cast throws and the
                    // constructor fails. OcxState is assigned before CreateControl so the saved
                    // state is already in place when creation happens.
                    OcxState = (AxHost.State)fmt.Deserialize(memStream);
                }
                // Creating the control is what drives AxHost to instantiate the native object and
                // call AttachInterfaces. Only after this can ocx become non-null and the
                // forwarding members stop throwing.
                CreateControl();
            }
        }

        /// <summary>
        /// Asks the native control to show its about box. The method can be called directly, and it
        /// is also the target of the delegate registered in the default constructor. Like the other
        /// forwarding members, it throws rather than doing nothing when no control is attached.
        /// </summary>
        public virtual void AboutBox()
        {
            if ((ocx == null))
            {
                // The exception carries the member name and marks the access as a method
                // invocation. Callers can therefore tell which call was made before the control
                // existed, and that it was not a property read or write.
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AboutBox();
        }
        
        /// <summary>
        /// Passes fileName to the native control unchanged and returns its short result unchanged.
        /// No check is made here on the path or on the result value, so interpreting the returned
        /// number is up to the caller.
        /// </summary>
        public virtual short AttachFile(string fileName)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AttachFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.AttachFile(fileName);
        }
        
        /// <summary>
        /// Works like AttachFile, but also sends an int options value straight through. Which
        /// option values the native control accepts, and what the short it returns means, is
        /// decided entirely on the native side.
        /// </summary>
        public virtual short AttachFileEx(string fileName, int options)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AttachFileEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.AttachFileEx(fileName, options);
        }

        /// <summary>
        /// AxHost calls this once the native instance exists. GetOcx returns the raw COM object,
        /// and the cast succeeds only if that object exposes the _DMailMessage dispatch interface
        /// declared at the bottom of the class.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // Any exception from GetOcx or from the cast is caught and discarded, leaving ocx
                // null. The failure then surfaces later, as an InvalidActiveXStateException from
                // whichever forwarding member is used first.
                this.ocx = ((AxMailMessage._DMailMessage)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Forwards a call with no arguments and returns the native short result untouched. The
        /// effect on the message fields is defined by the native control, not by this wrapper.
        /// </summary>
        public virtual short Clear()
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Clear", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.Clear();
        }
        
        /// <summary>
        /// No-argument forward that returns the native short result. The wrapper does not adjust
        /// Part or PartCount afterwards, so a caller that needs the new values must read those
        /// properties again from the control.
        /// </summary>
        public virtual short CreatePart()
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CreatePart", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.CreatePart();
        }

        /// <summary>
        /// Left empty, so no event sink is connected and no events raised by the native control
        /// reach managed handlers. Any member that relies on control events would need a sink set
        /// up here.
        /// </summary>
        protected override void CreateSink()
        {
        }

        /// <summary>
        /// No-argument forward. Which part it acts on is left to the native control; no index is
        /// passed from this side.
        /// </summary>
        public virtual short DeletePart()
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeletePart", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.DeletePart();
        }

        /// <summary>
        /// Also empty, since CreateSink connected nothing that would need to be released.
        /// </summary>
        protected override void DetachSink()
        {
        }

        /// <summary>
        /// Sends the file name as given and returns the native short result. Relative paths are
        /// resolved by the native code, not by the wrapper.
        /// </summary>
        public virtual short ExportFile(string fileName)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExportFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.ExportFile(fileName);
        }
        
        /// <summary>
        /// Same shape as ExportFile: one string in, one short out, with no validation or
        /// translation on the managed side.
        /// </summary>
        public virtual short ExtractFile(string fileName)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExtractFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.ExtractFile(fileName);
        }
        
        /// <summary>
        /// Both arguments are passed by reference. Whatever the caller puts in them is sent to the
        /// control, and whatever the control writes back replaces the caller's variables. Callers
        /// must therefore read the updated variables after the call, not the values they passed in.
        /// </summary>
        public virtual short GetFirstHeader(ref string headerField, ref string headerValue)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetFirstHeader", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The ref arguments are forwarded straight to the interface method. The wrapper itself
            // never touches the strings, so any update comes only from the native side.
            return ocx.GetFirstHeader(ref headerField, ref headerValue);
        }
        
        /// <summary>
        /// headerField is passed by value and only headerValue is a ref. A call such as
        /// GetHeader(name, ref v) leaves name as it was and may overwrite v with the value returned
        /// by the control.
        /// </summary>
        public virtual short GetHeader(string headerField, ref string headerValue)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetHeader", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetHeader(headerField, ref headerValue);
        }
        
        /// <summary>
        /// Has the same by-reference shape as GetFirstHeader, with both strings sent in and
        /// possibly overwritten. Any link between the two calls is kept inside the native control;
        /// the wrapper holds no iteration state of its own.
        /// </summary>
        public virtual short GetNextHeader(ref string headerField, ref string headerValue)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetNextHeader", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetNextHeader(ref headerField, ref headerValue);
        }
        
        /// <summary>
        /// Forwards a file name and returns the native short result. Reading the message fields
        /// afterwards goes through the properties below, which query the control again on each
        /// access rather than caching values.
        /// </summary>
        public virtual short ImportFile(string fileName)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ImportFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.ImportFile(fileName);
        }
        
        /// <summary>
        /// No-argument forward returning the native short result. The wrapper keeps no copies of
        /// field values, so nothing on the managed side needs resetting alongside it.
        /// </summary>
        public virtual short Reset()
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Reset", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.Reset();
        }
        
        /// <summary>
        /// Both strings are passed by value, so unlike GetHeader this call never writes back to the
        /// caller's variables. The short result is returned unchanged.
        /// </summary>
        public virtual short SetHeader(string headerField, string headerValue)
        {
            if ((ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetHeader", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.SetHeader(headerField, headerValue);
        }
        
        /// <summary>
        /// Short property with the same dispatch id as its interface member, and the two ids must
        /// stay equal. Hidden designer serialization means the forms designer writes no code for
        /// it, so the value is never restored from generated code and must be set at run time once
        /// the control is attached.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual short Action
        {
            get
            {
                if ((this.ocx == null))
                {
                    // The PropertyGet kind distinguishes a failed read from a failed write. For
                    // example, reading Action on an uncreated instance reports Action with
                    // PropertyGet, while assigning it reports PropertySet.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Action", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Action;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Action", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Action = value;
            }
        }
        
        /// <summary>
        /// String property forwarded unchanged in both directions. Like the other hidden
        /// properties, it is not written by the designer, so any value must be set in code after
        /// attachment.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Attachment
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Attachment", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Attachment;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Attachment", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Attachment = value;
            }
        }
        
        /// <summary>
        /// Get and set both go straight to the native control. A null string is passed through as
        /// is, and how it is treated is up to the native side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Boundary
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Boundary", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Boundary;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Boundary", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Boundary = value;
            }
        }
        
        /// <summary>
        /// Forwarding follows the same pattern as the other string properties: the value is checked
        /// for an attached control and nothing else. Read and write throw with the member name Cc
        /// and the matching invoke kind.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Cc
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Cc", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Cc;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Cc", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Cc = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways. The wrapper never caches it, so each read returns whatever
        /// the control holds at that moment, even if it changed through a native operation.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string ContentID
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ContentID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ContentID;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ContentID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ContentID = value;
            }
        }
        
        /// <summary>
        /// An int on both sides, so it covers values up to 2,147,483,647, including negatives. No
        /// range is enforced here before the value reaches the native control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ContentLength
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ContentLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ContentLength;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ContentLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ContentLength = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways with the usual attached-control check. Any validation of the
        /// text happens in native code, if at all.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string ContentType
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ContentType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ContentType;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ContentType", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ContentType = value;
            }
        }
        
        /// <summary>
        /// Declared as a string rather than DateTime, so no parsing or formatting happens in the
        /// wrapper. The text goes to and from the control exactly as given.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Date
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Date", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Date;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Date", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Date = value;
            }
        }
        
        /// <summary>
        /// A string, passed through without any mapping to System.Text.Encoding. The wrapper makes
        /// no interpretation of its content.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Encoding
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Encoding", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Encoding;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Encoding", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Encoding = value;
            }
        }
        
        /// <summary>
        /// An int at dispatch id 46. The wrapper properties are ordered by name rather than by id,
        /// so it sits here among the low ids, while the interface lists it near the end.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(46)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ExportOptions
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExportOptions", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ExportOptions;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExportOptions", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ExportOptions = value;
            }
        }
        
        /// <summary>
        /// String property forwarded both ways. It is separate from the fileName arguments of the
        /// file methods, and the wrapper does not copy one into the other.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string FileName
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.FileName;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.FileName = value;
            }
        }
        
        /// <summary>
        /// String at dispatch id 41, read and written through the control each time. It and
        /// NextHeader exist alongside the ref-based header methods, and the wrapper does not
        /// synchronise the two forms.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string FirstHeader
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FirstHeader", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.FirstHeader;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FirstHeader", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.FirstHeader = value;
            }
        }
        
        /// <summary>
        /// String forwarded in both directions. The wrapper performs no address parsing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string From
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("From", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.From;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("From", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.From = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways. The attribute order differs from most neighbours, which has
        /// no effect on behaviour.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual string HeaderField
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HeaderField", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.HeaderField;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HeaderField", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.HeaderField = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways, with the same null-check-then-forward rule as HeaderField.
        /// Each value is sent on its own; setting one does not imply setting the other on the
        /// managed side.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual string HeaderValue
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HeaderValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.HeaderValue;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HeaderValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.HeaderValue = value;
            }
        }
        
        /// <summary>
        /// A short that can also be written, so a caller can overwrite whatever the control last
        /// stored. The wrapper neither reads it after other calls nor resets it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual short LastError
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LastError", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LastError;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LastError", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.LastError = value;
            }
        }
        
        /// <summary>
        /// The only bool property. It crosses to the native control as whatever COM type interop
        /// uses for bool in a dispatch call, and no conversion code is written here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool Localize
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Localize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Localize;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Localize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Localize = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways, with no caching, trimming or default on the managed side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Mailer
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Mailer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Mailer;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Mailer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Mailer = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways. The wrapper does not generate or check any identifier
        /// format.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string MessageID
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MessageID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.MessageID;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MessageID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.MessageID = value;
            }
        }
        
        /// <summary>
        /// String forwarded unchanged. The wrapper holds no version constant of its own.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string MimeVersion
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MimeVersion", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.MimeVersion;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MimeVersion", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.MimeVersion = value;
            }
        }
        
        /// <summary>
        /// String at dispatch id 42, read and written like FirstHeader. Each read is a fresh
        /// dispatch call, so reading it twice may yield different values if the control changes
        /// state between reads.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        public virtual string NextHeader
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("NextHeader", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.NextHeader;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("NextHeader", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.NextHeader = value;
            }
        }
        
        /// <summary>
        /// String forwarded unchanged in both directions, with the standard exception when no
        /// control is attached.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Organization
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Organization", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Organization;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Organization", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Organization = value;
            }
        }
        
        /// <summary>
        /// Exposed as a read/write string property even though the name reads like an action. The
        /// wrapper simply gets and sets whatever string the control stores under dispatch id 21's
        /// neighbour, id 20.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Parse
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Parse", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Parse;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Parse", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Parse = value;
            }
        }
        
        /// <summary>
        /// A short, so values range from -32768 to 32767. Whether an index is zero-based, and what
        /// an out-of-range value does, is left to the native control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual short Part
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Part", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Part;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Part", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Part = value;
            }
        }
        
        /// <summary>
        /// Also a short and also settable from managed code. The wrapper does not keep it
        /// consistent with CreatePart or DeletePart on its own; any such link lives in the native
        /// control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual short PartCount
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PartCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.PartCount;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PartCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.PartCount = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways. No enumeration or mapping of values is applied in the
        /// wrapper.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Priority
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Priority", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Priority;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Priority", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Priority = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways, with the same attached-control rule as From and Sender.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string ReplyTo
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReplyTo", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ReplyTo;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReplyTo", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ReplyTo = value;
            }
        }
        
        /// <summary>
        /// An int at dispatch id 26, forwarded unchanged. It is independent of SelStart in the
        /// wrapper, so setting one never touches the other on the managed side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int SelLength
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SelLength;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SelLength = value;
            }
        }
        
        /// <summary>
        /// An int at dispatch id 27. The wrapper checks no bounds, so a negative or oversized start
        /// value goes straight to the control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int SelStart
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelStart", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SelStart;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelStart", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SelStart = value;
            }
        }
        
        /// <summary>
        /// String at dispatch id 28, forwarded both ways. The wrapper does not derive it from
        /// SelStart and SelLength; the control supplies it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string SelText
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelText", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SelText;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelText", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SelText = value;
            }
        }
        
        /// <summary>
        /// String at dispatch id 25, listed between SelText and Subject by name. The wrapper
        /// performs no validation on it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Sender
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Sender", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Sender;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Sender", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Sender = value;
            }
        }
        
        /// <summary>
        /// String forwarded both ways. Each access is a separate dispatch call to the native
        /// control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string Subject
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Subject", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Subject;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Subject", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Subject = value;
            }
        }
        
        /// <summary>
        /// Unlike the other properties, Text overrides Control.Text instead of adding a new member,
        /// and it never throws. Browsable(true) keeps it in the property grid, and its dispatch id
        /// must equal the one on the interface's Text.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(-517)]
        public override string Text
        {
            get
            {
                // Both conditions are needed. A null ocx means nothing is attached, and PropsValid
                // is AxHost's own test for whether the native properties can be read at this
                // point. If either fails, the base text is returned instead of throwing.
                if (((this.ocx != null) 
                            && this.PropsValid()))
                {
                    return this.ocx.Text;
                }
                return base.Text;
            }
            set
            {
                // The base value is written first and unconditionally, so it survives even when no
                // control exists. Example: setting Text to "a" before creation stores "a" in base
                // and skips forwarding. A later read after attachment returns the control's own
                // text, which need not be "a".
                base.Text = value;
                if ((this.ocx != null))
                {
                    // Forwarded only when a control is attached. Unlike the getter, the setter
                    // does not consult PropsValid before writing.
                    this.ocx.Text = value;
                }
            }
        }
        
        /// <summary>
        /// String at dispatch id 30, forwarded both ways. Reading or writing it on an uncreated
        /// instance throws with the member name To.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual string To
        {
            get
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("To", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.To;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("To", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.To = value;
            }
        }
        
        /// <summary>
        /// Dispatch interface through which ocx is used. With ComImport and InterfaceIsIDispatch,
        /// each call goes through IDispatch by the DispId on the member. Names and declaration
        /// order here therefore do not affect routing, but every DispId must match the native
        /// control. The Guid identifies this interface and differs from the class id used to create
        /// the control.
        /// </summary>
        [System.Runtime.InteropServices.ComImport()]
        [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
        [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4112)))]
        [System.Runtime.InteropServices.GuidAttribute("B92844A1-9A8B-11D0-9586-0000E8C0DC7F")]
        private interface _DMailMessage
        {
            
            /// <summary>
            /// Each property carries its DispId on the declaration and on both accessors, and all
            /// three numbers must stay equal when edited.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            short Action
            {
                // MethodImpl with InternalCall leaves the body to the runtime's COM interop, which
                // turns the access into a dispatch call. No managed code runs for it.
                [System.Runtime.InteropServices.DispIdAttribute(1)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                // The setter uses the same id as the getter; only the invoke kind differs when the
                // runtime dispatches it.
                [System.Runtime.InteropServices.DispIdAttribute(1)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// String properties cross the dispatch boundary through interop's standard string
            /// marshalling. No MarshalAs is declared on the properties, unlike on the method
            /// parameters below.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            string Attachment
            {
                [System.Runtime.InteropServices.DispIdAttribute(2)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(2)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            string FileName
            {
                [System.Runtime.InteropServices.DispIdAttribute(3)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(3)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            short LastError
            {
                [System.Runtime.InteropServices.DispIdAttribute(4)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(4)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// The bool property relies on default interop conversion for the dispatch call.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            bool Localize
            {
                [System.Runtime.InteropServices.DispIdAttribute(5)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(5)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            string Boundary
            {
                [System.Runtime.InteropServices.DispIdAttribute(6)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(6)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            string Cc
            {
                [System.Runtime.InteropServices.DispIdAttribute(7)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(7)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            string ContentID
            {
                [System.Runtime.InteropServices.DispIdAttribute(8)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(8)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// Declared int, matching the wrapper's ContentLength. Changing the type here without
            /// changing the wrapper would break the forwarding assignment at compile time.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(9)]
            int ContentLength
            {
                [System.Runtime.InteropServices.DispIdAttribute(9)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(9)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(10)]
            string ContentType
            {
                [System.Runtime.InteropServices.DispIdAttribute(10)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(10)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            string Date
            {
                [System.Runtime.InteropServices.DispIdAttribute(11)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(11)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(12)]
            string Encoding
            {
                [System.Runtime.InteropServices.DispIdAttribute(12)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(12)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(13)]
            string From
            {
                [System.Runtime.InteropServices.DispIdAttribute(13)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(13)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(14)]
            string HeaderField
            {
                [System.Runtime.InteropServices.DispIdAttribute(14)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(14)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(15)]
            string HeaderValue
            {
                [System.Runtime.InteropServices.DispIdAttribute(15)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(15)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(16)]
            string Mailer
            {
                [System.Runtime.InteropServices.DispIdAttribute(16)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(16)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(17)]
            string MessageID
            {
                [System.Runtime.InteropServices.DispIdAttribute(17)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(17)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(18)]
            string MimeVersion
            {
                [System.Runtime.InteropServices.DispIdAttribute(18)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(18)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(19)]
            string Organization
            {
                [System.Runtime.InteropServices.DispIdAttribute(19)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(19)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(20)]
            string Parse
            {
                [System.Runtime.InteropServices.DispIdAttribute(20)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(20)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// Declared short, like PartCount, Action and LastError. The wrapper properties use the
            /// same type, so no conversion happens in between.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(21)]
            short Part
            {
                [System.Runtime.InteropServices.DispIdAttribute(21)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(21)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(22)]
            short PartCount
            {
                [System.Runtime.InteropServices.DispIdAttribute(22)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(22)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(23)]
            string Priority
            {
                [System.Runtime.InteropServices.DispIdAttribute(23)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(23)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(24)]
            string ReplyTo
            {
                [System.Runtime.InteropServices.DispIdAttribute(24)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(24)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(25)]
            string Sender
            {
                [System.Runtime.InteropServices.DispIdAttribute(25)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(25)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// SelLength, SelStart and ExportOptions are the int properties besides ContentLength.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(26)]
            int SelLength
            {
                [System.Runtime.InteropServices.DispIdAttribute(26)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(26)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(27)]
            int SelStart
            {
                [System.Runtime.InteropServices.DispIdAttribute(27)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(27)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(28)]
            string SelText
            {
                [System.Runtime.InteropServices.DispIdAttribute(28)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(28)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(29)]
            string Subject
            {
                [System.Runtime.InteropServices.DispIdAttribute(29)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(29)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(30)]
            string To
            {
                [System.Runtime.InteropServices.DispIdAttribute(30)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(30)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// Dispatch ids jump from 30 to 41 here. The ids 31 to 40 are taken by the methods
            /// declared further down.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(41)]
            string FirstHeader
            {
                [System.Runtime.InteropServices.DispIdAttribute(41)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(41)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            [System.Runtime.InteropServices.DispIdAttribute(42)]
            string NextHeader
            {
                [System.Runtime.InteropServices.DispIdAttribute(42)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(42)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// Id 46 is the highest positive id in the interface. It sits after GetNextHeader's id
            /// 44 and AttachFileEx's id 45, which appear among the methods.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(46)]
            int ExportOptions
            {
                [System.Runtime.InteropServices.DispIdAttribute(46)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(46)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// Its dispatch id must equal the one on the wrapper's Text override. The wrapper
            /// reaches it only after ocx is set and, for reads, only when PropsValid allows it.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(-517)]
            string Text
            {
                [System.Runtime.InteropServices.DispIdAttribute(-517)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                get;
                [System.Runtime.InteropServices.DispIdAttribute(-517)]
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
                set;
            }
            
            /// <summary>
            /// In marks the file name as input only, and BStr marshalling converts the managed
            /// string to a COM BSTR for the call. PreserveSig keeps the short as the method's
            /// declared return value.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(31)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short AttachFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
            
            /// <summary>
            /// Takes no arguments. Its short return value is passed by the wrapper straight to the
            /// caller.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(32)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short Clear();
            
            /// <summary>
            /// CreatePart and DeletePart take no part number. Any position they act on is held by
            /// the native control.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(33)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short CreatePart();
            
            [System.Runtime.InteropServices.DispIdAttribute(34)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short DeletePart();
            
            /// <summary>
            /// ExportFile, ExtractFile and ImportFile share this signature: one input-only BStr and
            /// a short result.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(35)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short ExportFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
            
            [System.Runtime.InteropServices.DispIdAttribute(36)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short ExtractFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
            
            /// <summary>
            /// HeaderField is input only, while HeaderValue is both In and Out. Its current value
            /// is sent, and the value the control produces is copied back into the managed ref
            /// argument.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(37)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short GetHeader([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string HeaderField, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string HeaderValue);
            
            [System.Runtime.InteropServices.DispIdAttribute(38)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short ImportFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
            
            /// <summary>
            /// Both strings are input only, so nothing is copied back after the call. This is why
            /// the wrapper passes them by value.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(39)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short SetHeader([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string HeaderField, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string HeaderValue);
            
            [System.Runtime.InteropServices.DispIdAttribute(40)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short Reset();
            
            /// <summary>
            /// Both arguments are In and Out references. The wrapper's GetFirstHeader forwards its
            /// own ref parameters here, so updates reach the original caller's variables.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(43)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short GetFirstHeader([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string HeaderField, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string HeaderValue);
            
            /// <summary>
            /// Has the same in-and-out signature as GetFirstHeader, under its own dispatch id.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(44)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short GetNextHeader([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string HeaderField, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string HeaderValue);
            
            /// <summary>
            /// The second argument is a plain input int with no MarshalAs, sent unchanged from the
            /// wrapper's options parameter.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(45)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            short AttachFileEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.In()] int Options);
            
            /// <summary>
            /// Declared void, unlike the other methods, so the wrapper's AboutBox returns nothing.
            /// The wrapper's AboutBox is its only caller.
            /// </summary>
            [System.Runtime.InteropServices.DispIdAttribute(-552)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.PreserveSigAttribute()]
            void AboutBox();
        }
    }
}
