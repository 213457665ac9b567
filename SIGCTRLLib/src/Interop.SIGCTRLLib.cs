/*
 * Declares the managed view of a COM signature control so .NET code can create it, read and set
 * its properties, call its methods and receive its two events. SigctrlClass is the creatable
 * class. Its members are extern, and each call is dispatched through IDispatch by the DispId on
 * that member, so these IDs must match the control's own. Events flow the other way: the control
 * calls SignatureComplete or Click on a _DSigctrlEvents sink. _DSigctrlEvents_SinkHelper forwards
 * each such call to the delegate in its matching field, and a null field means the event is
 * dropped.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;

namespace SIGCTRLLib
{
	/// <summary>
	/// Managed implementation of the event dispinterface. ClassInterfaceType.None means COM sees
	/// only _DSigctrlEvents on it, not a generated class interface. The constructor is internal, so
	/// only code in this assembly can create one.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DSigctrlEvents_SinkHelper : _DSigctrlEvents
	{
		/// <summary>
		/// Target for SignatureComplete callbacks; null makes the callback do nothing. Being a
		/// public field, any holder of the sink can replace or clear it.
		/// </summary>
		public _DSigctrlEvents_SignatureCompleteEventHandler m_SignatureCompleteDelegate;

		public _DSigctrlEvents_ClickEventHandler m_ClickDelegate;

		/// <summary>
		/// Set to 0 by the constructor; nothing in this file gives it another value.
		/// </summary>
		public int m_dwCookie;

		public void SignatureComplete()
		{
			// Copying the field into a local before the null check means a handler cleared on
			// another thread between the check and the call cannot cause a NullReferenceException.
			_DSigctrlEvents_SignatureCompleteEventHandler signatureCompleteDelegate = m_SignatureCompleteDelegate;
			if (signatureCompleteDelegate != null)
			{
				signatureCompleteDelegate();
			}
		}

		public void Click()
		{
			// Same local-copy pattern as SignatureComplete, for the same reason.
			_DSigctrlEvents_ClickEventHandler clickDelegate = m_ClickDelegate;
			if (clickDelegate != null)
			{
				clickDelegate();
			}
		}

		/// <summary>
		/// Starts with no cookie and no handlers, so both callbacks are no-ops until a delegate is
		/// assigned.
		/// </summary>
		internal _DSigctrlEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_SignatureCompleteDelegate = null;
			m_ClickDelegate = null;
		}
	}

	/// <summary>
	/// Outgoing interface the control fires. Because it is InterfaceIsIDispatch, calls arrive by
	/// DispId, so the values 1 and -600 below select which method runs, not the method names.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[Guid("2447A8D9-2C78-11D3-BB6C-00500404CA04")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DSigctrlEvents
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void SignatureComplete();

		[DispId(-600)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void Click();
	}

	/// <summary>
	/// Dispatch interface for the control's properties and methods. DispId 0 is the default-value
	/// ID, matching DefaultMember("_Signature"), so a late-bound default-property access reaches
	/// _Signature.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
	[DefaultMember("_Signature")]
	[Guid("2447A8D8-2C78-11D3-BB6C-00500404CA04")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DSigctrl
	{
		[DispId(7)]
		object Signature
		{
			// UnmanagedType.Struct marshals the object as a VARIANT, so the value may be any
			// VARIANT-compatible type; the same holds for Signature and ObjPellerenSignature.
			[return: MarshalAs(UnmanagedType.Struct)] get;
			[param: MarshalAs(UnmanagedType.Struct)] set;
		}

		[DispId(0)]
		object _Signature
		{
			[return: MarshalAs(UnmanagedType.Struct)] get;
			[param: MarshalAs(UnmanagedType.Struct)] set;
		}

		[DispId(1)]
		int CompleteMsg
		{
			get;
			set;
		}

		[DispId(2)]
		uint backcolor
		{
			get;
			set;
		}

		[DispId(3)]
		bool Fullscreen
		{
			get;
			set;
		}

		[DispId(4)]
		int Timeout
		{
			get;
			set;
		}

		/// <summary>
		/// Marshalled as a BSTR in both directions.
		/// </summary>
		[DispId(8)]
		string SignatureString
		{
			[return: MarshalAs(UnmanagedType.BStr)] get;
			[param: MarshalAs(UnmanagedType.BStr)] set;
		}

		/// <summary>
		/// The negative DispIds here and on AboutBox are standard OLE stock IDs for the window
		/// handle and the About box, not control-specific ones.
		/// </summary>
		[DispId(-515)]
		int hWnd
		{
			get;
			set;
		}

		[DispId(5)]
		bool Transparent
		{
			get;
			set;
		}

		[DispId(6)]
		uint ForeColor
		{
			get;
			set;
		}

		[DispId(11)]
		int SignatureCompleteTimeout
		{
			get;
			set;
		}

		[DispId(13)]
		object ObjPellerenSignature
		{
			[return: MarshalAs(UnmanagedType.Struct)] get;
			[param: MarshalAs(UnmanagedType.Struct)] set;
		}

		/// <summary>
		/// The declaration fixes only the DispId and parameter types; the int results of this and
		/// the next two methods are defined by the control.
		/// </summary>
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		int CollectSignature();

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		int SetSignatureMode(int mode);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		int GetOutofbounds();

		/// <summary>
		/// The path goes to the control as a BSTR and is marked input-only, so nothing is copied
		/// back.
		/// </summary>
		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void SetLCDImage([MarshalAs(UnmanagedType.BStr)] [In] string ImagePath);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void ClearLCD();

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void SetSignatureCompleteKey(int nChar, int alt, int ctrl);

		[DispId(-552)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void AboutBox();
	}

	/// <summary>
	/// Creatable COM class; FControl marks it as an ActiveX control. ComSourceInterfaces takes a
	/// null-separated list of source interface names ended by a double null, here naming only
	/// _DSigctrlEvents. Every member is extern with InternalCall, so the runtime supplies the
	/// bodies and each call goes to the COM object.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("SIGCTRLLib._DSigctrlEvents\0\0")]
	[DefaultMember("_Signature")]
	[Guid("2447A8DA-2C78-11D3-BB6C-00500404CA04")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[ComImport]
	public class SigctrlClass : _DSigctrl, Sigctrl, _DSigctrlEvents_Event
	{
		/// <summary>
		/// Each member repeats the DispId and marshalling of _DSigctrl and must stay in step with
		/// it.
		/// </summary>
		[DispId(7)]
		public virtual extern object Signature
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)] get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.Struct)] set;
		}

		[DispId(0)]
		public virtual extern object _Signature
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)] get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.Struct)] set;
		}

		[DispId(1)]
		public virtual extern int CompleteMsg
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(2)]
		public virtual extern uint backcolor
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(3)]
		public virtual extern bool Fullscreen
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(4)]
		public virtual extern int Timeout
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(8)]
		public virtual extern string SignatureString
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)] get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)] set;
		}

		[DispId(-515)]
		public virtual extern int hWnd
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(5)]
		public virtual extern bool Transparent
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(6)]
		public virtual extern uint ForeColor
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(11)]
		public virtual extern int SignatureCompleteTimeout
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(13)]
		public virtual extern object ObjPellerenSignature
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Struct)] get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.Struct)] set;
		}

		/// <summary>
		/// Add and remove are supplied by the runtime through the _DSigctrlEvents_Event mapping; a
		/// handler added here runs when the control fires the event method of the same name.
		/// </summary>
		public virtual extern event _DSigctrlEvents_SignatureCompleteEventHandler SignatureComplete;

		public virtual extern event _DSigctrlEvents_ClickEventHandler Click;

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		public virtual extern int CollectSignature();

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		public virtual extern int SetSignatureMode(int mode);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		public virtual extern int GetOutofbounds();

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		public virtual extern void SetLCDImage([MarshalAs(UnmanagedType.BStr)] [In] string ImagePath);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		public virtual extern void ClearLCD();

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		public virtual extern void SetSignatureCompleteKey(int nChar, int alt, int ctrl);

		[DispId(-552)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		public virtual extern void AboutBox();
	}

	/// <summary>
	/// The coclass interface of the pad control.
	/// </summary>
	[ComImport]
	[Guid("2447A8D8-2C78-11D3-BB6C-00500404CA04")]
	[CoClass(typeof(SigctrlClass))]
	public interface Sigctrl : _DSigctrl, _DSigctrlEvents_Event
	{
	}

	/// <summary>
	/// The control's events as .NET events, served by _DSigctrlEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_DSigctrlEvents), typeof(_DSigctrlEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _DSigctrlEvents_Event
	{
		/// <summary>
		/// Each event pairs with the _DSigctrlEvents method of the same name.
		/// </summary>
		event _DSigctrlEvents_SignatureCompleteEventHandler SignatureComplete;

		event _DSigctrlEvents_ClickEventHandler Click;
	}

	/// <summary>
	/// Takes no arguments and returns nothing, matching the parameterless SignatureComplete method
	/// of the event interface; Click's delegate below follows the same shape.
	/// </summary>
	[ComVisible(false)]
	public delegate void _DSigctrlEvents_SignatureCompleteEventHandler();

	[ComVisible(false)]
	public delegate void _DSigctrlEvents_ClickEventHandler();
}
