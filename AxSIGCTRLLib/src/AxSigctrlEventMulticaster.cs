/*
 * Receives the signature control's COM events through _DSigctrlEvents and forwards each one to the
 * owning AxSigctrl, which raises it as a .NET event with itself as sender.
 */
namespace AxSIGCTRLLib
{
    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented event interface, not a generated
    /// class interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxSigctrlEventMulticaster : SIGCTRLLib._DSigctrlEvents 
    {
        private AxSIGCTRLLib.AxSigctrl parent;
        
        public AxSigctrlEventMulticaster(AxSIGCTRLLib.AxSigctrl parent)
        {
            this.parent = parent;
        }
        
        public virtual void SignatureComplete()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnSignatureComplete(this.parent, e);
        }
        
        public virtual void Click()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnClickEvent(this.parent, e);
        }
    }
}
