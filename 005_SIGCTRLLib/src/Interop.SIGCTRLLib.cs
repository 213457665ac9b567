using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;

namespace SIGCTRLLib
{
	/// <summary>
	/// Managed sink that receives the control's event calls. m_dwCookie is set to 0 here and is not
	/// assigned anywhere else in this file.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DSigctrlEvents_SinkHelper : _DSigctrlEvents
	{
		public _DSigctrlEvents_SignatureCompleteEventHandler m_SignatureCompleteDelegate;

		public _DSigctrlEvents_ClickEventHandler m_ClickDelegate;

		public int m_dwCookie;

		public void SignatureComplete()
		{
			// Copy the delegate to a local first so a handler removed on another thread between
			// the null check and the call cannot cause a NullReferenceException.
			_DSigctrlEvents_SignatureCompleteEventHandler signatureCompleteDelegate = m_SignatureCompleteDelegate;
			// With no handler attached, the event is dropped silently.
			if (signatureCompleteDelegate != null)
			{
				signatureCompleteDelegate();
			}
		}

		public void Click()
		{
			_DSigctrlEvents_ClickEventHandler clickDelegate = m_ClickDelegate;
			if (clickDelegate != null)
			{
				clickDelegate();
			}
		}

		internal _DSigctrlEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_SignatureCompleteDelegate = null;
			m_ClickDelegate = null;
		}
	}

	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[Guid("2447A8D9-2C78-11D3-BB6C-00500404CA04")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DSigctrlEvents
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void SignatureComplete();

		/// <summary>
		/// DispId -600 is the standard OLE Click event, so containers can recognise it without
		/// reading the type library.
		/// </summary>
		[DispId(-600)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void Click();
	}

	/// <summary>
	/// DispIds 11 and 13 are not declared on this interface.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
	[DefaultMember("_Signature")]
	[Guid("2447A8D8-2C78-11D3-BB6C-00500404CA04")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DSigctrl
	{
		/// <summary>
		/// PreserveSig means the int returned is passed through as is, and no COM exception is
		/// raised.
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
		/// The path is marshalled as a BSTR and passed in only. The control reads the image file
		/// from this path.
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

		/// <summary>
		/// DispId -552 is the standard OLE AboutBox method.
		/// </summary>
		[DispId(-552)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void AboutBox();
	}

	/// <summary>
	/// The coclass for the pad control. Its methods map to the same DispIds as _DSigctrl, so a call
	/// through either one reaches the same dispatch entry.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("SIGCTRLLib._DSigctrlEvents\0\0")]
	[DefaultMember("_Signature")]
	[Guid("2447A8DA-2C78-11D3-BB6C-00500404CA04")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[ComImport]
	public class SigctrlClass : _DSigctrl, Sigctrl, _DSigctrlEvents_Event
	{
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

	[ComVisible(false)]
	public delegate void _DSigctrlEvents_SignatureCompleteEventHandler();

	[ComVisible(false)]
	public delegate void _DSigctrlEvents_ClickEventHandler();
}
