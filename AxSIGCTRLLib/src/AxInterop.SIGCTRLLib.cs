/*
 * Hosts a COM signature-capture control on a Windows Forms surface by deriving from AxHost, which
 * creates the COM object from the class ID passed to the base constructor. Once the object exists,
 * AxHost calls AttachInterfaces, which stores the typed _DSigctrl interface in ocx, and
 * CreateSink, which connects an event multicaster to the control's _DSigctrlEvents connection
 * point. Each property and method forwards to ocx and throws InvalidActiveXStateException while
 * ocx is null. The color properties convert between OLE colors and System.Drawing.Color. The two
 * events keep their subscribers in private delegate fields that the internal Raise methods invoke.
 */
#pragma warning disable 1591

namespace AxSIGCTRLLib {
    
    
    /// <summary>
    /// The designer treats _Signature as the default property, and DefaultEvent makes
    /// SignatureComplete the event it wires up when the control is double-clicked on a form.
    /// </summary>
    [System.ComponentModel.DefaultProperty("_Signature")]
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.ComponentModel.DefaultEvent("SignatureComplete")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{2447a8da-2c78-11d3-bb6c-00500404ca04}")]
    public class AxSigctrl : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Typed COM interface set in AttachInterfaces; it is null until the control has been
        /// created, or if the cast there fails, and every member below checks it before use.
        /// </summary>
        private SIGCTRLLib._DSigctrl ocx;
        
        /// <summary>
        /// Sink object handed to the connection point in CreateSink, built with a reference back to
        /// this instance.
        /// </summary>
        private AxSigctrlEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Connection handle from attaching the sink; DetachSink disconnects through it, and it
        /// remains null if CreateSink threw before assigning it.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Multicast delegate holding the SignatureComplete subscribers; it is null when there are
        /// none, which is why RaiseOnSignatureComplete checks it first.
        /// </summary>
        private System.EventHandler onSignatureComplete;

        /// <summary>
        /// Multicast delegate for ClickEvent subscribers, null when empty, checked in
        /// RaiseOnClickEvent.
        /// </summary>
        private System.EventHandler onClickEvent;

        /// <summary>
        /// The base constructor receives the class ID without braces, and the AboutBox registration
        /// lets AxHost call the control's own About command.
        /// </summary>
        public AxSigctrl() : 
                base("2447a8da-2c78-11d3-bb6c-00500404ca04") {
            SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
        }
        
        /// <summary>
        /// Hidden keeps the designer from writing this value into the form's initialization code;
        /// the value crosses to the COM object as an untyped object under dispatch ID 7.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual object Signature {
            get {
                // With no interface there is nothing to call, so the accessor throws, naming the
                // property and whether it was a get or a set.
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Signature", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Signature;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Signature", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Signature = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        public virtual object _Signature {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("_Signature", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx._Signature;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("_Signature", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx._Signature = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual int CompleteMsg {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CompleteMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CompleteMsg;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CompleteMsg", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CompleteMsg = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color Ctlbackcolor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Ctlbackcolor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The COM member is backcolor in lower case, while the wrapper exposes it as
                // Ctlbackcolor.
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.backcolor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Ctlbackcolor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.backcolor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual bool Fullscreen {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Fullscreen", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Fullscreen;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Fullscreen", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Fullscreen = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int Timeout {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Timeout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Timeout;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Timeout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Timeout = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual string SignatureString {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SignatureString", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SignatureString;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SignatureString", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SignatureString = value;
            }
        }
        
        /// <summary>
        /// -515 is the standard automation dispatch ID for a window handle, and Browsable(false)
        /// keeps it out of the Properties window; the handle is the COM object's own, carried as a
        /// 32-bit integer.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.Int32")]
        [System.ComponentModel.Browsable(false)]
        [System.Runtime.InteropServices.DispIdAttribute(-515)]
        public virtual int hWnd {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("hWnd", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.hWnd;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("hWnd", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.hWnd = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool Transparent {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Transparent", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Transparent;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Transparent", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Transparent = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color CtlForeColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlForeColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.ForeColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlForeColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ForeColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual int SignatureCompleteTimeout {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SignatureCompleteTimeout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SignatureCompleteTimeout;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SignatureCompleteTimeout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SignatureCompleteTimeout = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual object ObjPellerenSignature {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjPellerenSignature", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ObjPellerenSignature;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ObjPellerenSignature", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ObjPellerenSignature = value;
            }
        }
        
        /// <summary>
        /// Synchronized accessors lock on this instance, so concurrent subscribe and unsubscribe
        /// calls cannot lose a handler between reading the field and writing the combined delegate
        /// back.
        /// </summary>
        public event System.EventHandler SignatureComplete {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Combine with a null field yields just the new handler; removing the last handler
                // sets the field back to null.
                this.onSignatureComplete = ((System.EventHandler)(System.Delegate.Combine(this.onSignatureComplete, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onSignatureComplete = ((System.EventHandler)(System.Delegate.Remove(this.onSignatureComplete, value)));
            }
        }
        
        /// <summary>
        /// Same pattern as SignatureComplete, backed by onClickEvent, and named apart from the
        /// inherited Control.Click event.
        /// </summary>
        public event System.EventHandler ClickEvent {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onClickEvent = ((System.EventHandler)(System.Delegate.Combine(this.onClickEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onClickEvent = ((System.EventHandler)(System.Delegate.Remove(this.onClickEvent, value)));
            }
        }
        
        /// <summary>
        /// Forwards to the COM method and returns its integer result unchanged; the wrapper gives
        /// that number no meaning of its own.
        /// </summary>
        public virtual int CollectSignature() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CollectSignature", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.CollectSignature();
            return returnValue;
        }
        
        /// <summary>
        /// The mode is passed through without any range check here, and the COM result is returned
        /// as is.
        /// </summary>
        public virtual int SetSignatureMode(int mode) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetSignatureMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.SetSignatureMode(mode);
            return returnValue;
        }
        
        /// <summary>
        /// Returns the COM object's integer result directly, with the same null-interface check as
        /// every other member.
        /// </summary>
        public virtual int GetOutofbounds() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetOutofbounds", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetOutofbounds();
            return returnValue;
        }
        
        /// <summary>
        /// The path string goes to the COM object unchanged; this method neither checks nor
        /// resolves it.
        /// </summary>
        public virtual void SetLCDImage(string imagePath) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetLCDImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetLCDImage(imagePath);
        }
        
        public virtual void ClearLCD() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearLCD", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearLCD();
        }
        
        /// <summary>
        /// Reached directly or through the delegate registered in the constructor, and it throws
        /// like the other members if the control has not been created.
        /// </summary>
        public virtual void AboutBox() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }
        
        /// <summary>
        /// The multicaster must exist before the cookie is made, since the cookie connects it to
        /// the COM object's event interface; any exception is swallowed, leaving cookie null and no
        /// sink connected.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxSigctrlEventMulticaster(this);
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(SIGCTRLLib._DSigctrlEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// If CreateSink failed, cookie is null and the resulting exception is caught, so this
        /// method never lets an exception escape.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// GetOcx returns the underlying COM object; if it does not implement _DSigctrl the cast
        /// throws, the exception is caught, and ocx stays null, so later member calls throw
        /// InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((SIGCTRLLib._DSigctrl)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Invokes the SignatureComplete subscribers with the given sender and arguments, doing
        /// nothing when there are none; being internal, other types in this assembly can call it
        /// but users of the control cannot.
        /// </summary>
        internal void RaiseOnSignatureComplete(object sender, System.EventArgs e) {
            if ((this.onSignatureComplete != null)) {
                this.onSignatureComplete(sender, e);
            }
        }
        
        /// <summary>
        /// Invokes the ClickEvent subscribers in the same way, skipping the call when onClickEvent
        /// is null.
        /// </summary>
        internal void RaiseOnClickEvent(object sender, System.EventArgs e) {
            if ((this.onClickEvent != null)) {
                this.onClickEvent(sender, e);
            }
        }
    }
}
#pragma warning restore 1591
