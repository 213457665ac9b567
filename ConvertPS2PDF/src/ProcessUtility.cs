/*
 * Wraps Win32 process-creation calls from kernel32, advapi32 and shell32 through P/Invoke, along
 * with the structs and enums they marshal. RunProcess takes the token of the current Windows
 * identity and impersonates it. It then duplicates that token into a primary token, passes the
 * duplicate to CreateProcessAsUser, and closes the returned process, thread and duplicate token
 * handles. StartIE calls CreateProcess directly with a fixed program path and command line. RunIE
 * hands a file and its parameter string to ShellExecute with the open verb.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Diagnostics;

namespace ConvertPS2PDF
{
	/// <summary>
	/// Summary description for ProcessUtility.
	/// </summary>
	public class ProcessUtility
	{
		/// <summary>
		/// Desired access mask passed to DuplicateTokenEx in RunProcess; it is the Win32
		/// GENERIC_ALL bit.
		/// </summary>
		public const int GENERIC_ALL_ACCESS = (0x10000000);

		/// <summary>
		/// Http://pinvoke.net
		/// </summary>
		[DllImport( "kernel32.dll", SetLastError = true, CharSet = CharSet.Auto )]
		[ return: MarshalAs( UnmanagedType.Bool )]
		public static extern bool CloseHandle( IntPtr handle );

		/// <summary>
		/// Http://pinvoke.net
		/// </summary>
		[DllImport( "advapi32.dll", SetLastError = true, CharSet = CharSet.Ansi )]
		[ return: MarshalAs( UnmanagedType.Bool )]
		public static extern bool CreateProcessAsUser( 
			IntPtr hToken, 
			string lpApplicationName, 
			string lpCommandLine, 
			ref SECURITY_ATTRIBUTES lpProcessAttributes, 
			ref SECURITY_ATTRIBUTES lpThreadAttributes, 
			bool bInheritHandle, 
			Int32 dwCreationFlags, 
			IntPtr lpEnvrionment, 
			string lpCurrentDirectory, 
			ref STARTUPINFO lpStartupInfo, 
			ref PROCESS_INFORMATION lpProcessInformation );

		/// <summary>
		/// Http://pinvoke.net
		/// </summary>
		[DllImport("advapi32.dll")]
		[ return: MarshalAs( UnmanagedType.Bool )]
		public static extern bool DuplicateTokenEx(
			IntPtr ExistingTokenHandle,
			uint dwDesiredAccess,
			ref SECURITY_ATTRIBUTES lpThreadAttributes,
			int TokenType,
			int ImpersonationLevel,
			ref IntPtr DuplicateTokenHandle);

		/// <summary>
		/// Http://pinvoke.net
		/// </summary>
		[DllImport("advapi32.dll")]
		public static extern long ImpersonateLoggedOnUser(IntPtr hToken);



		/// <summary>
		/// CreateProcess and CreateProcessAsUser fill this with the handles and ids of the new
		/// process and its main thread; the caller owns both handles and closes them, as RunProcess
		/// and StartIE do.
		/// </summary>
		[StructLayout( LayoutKind.Sequential )]
		public  struct PROCESS_INFORMATION 
		{
			public IntPtr hProcess;
			public IntPtr hThread;
			public int    dwProcessID;
			public int    dwThreadID;
		}

		/// <summary>
		/// Sequential layout mirrors the Win32 SECURITY_ATTRIBUTES; Length must hold the marshaled
		/// size before use, and a zero descriptor pointer means default security.
		/// </summary>
		[StructLayout( LayoutKind.Sequential )]
		public struct SECURITY_ATTRIBUTES
		{
			public int Length;
			public IntPtr lpSecurityDescriptor;
			public bool bInheritHandle;
		}

		/// <summary>
		/// Values run from 0 to 3 in Win32 order and are cast to int for DuplicateTokenEx.
		/// </summary>
		public enum SECURITY_IMPERSONATION_LEVEL 
		{
			SecurityAnonymous,
			SecurityIdentification,
			SecurityImpersonation,
			SecurityDelegation 
		}

		/// <summary>
		/// Sequential layout must match the Win32 STARTUPINFO field for field; cb must hold the
		/// marshaled size, and the strings marshal according to the CharSet of the importing call.
		/// </summary>
		[StructLayout( LayoutKind.Sequential )]
		public  struct STARTUPINFO
		{
			public int    cb;
			public string lpReserved;
			public string lpDesktop;
			public string lpTitle;
			public int    dwX;
			public int    dwY;
			public int    dwXSize;
			public int    dwYSize;
			public int    dwXCountChars;
			public int    dwYCountChars;
			public int    dwFillAttribute;
			public int    dwFlags;
			public Int16  wShowWindow;
			public Int16  cbReserved2;
			public IntPtr lpReserved2;
			public IntPtr hStdInput;
			public IntPtr hStdOutput;
			public IntPtr hStdError;
		}

		/// <summary>
		/// CreateProcessAsUser needs a TokenPrimary token, which is why RunProcess asks for this
		/// type.
		/// </summary>
		public enum TOKEN_TYPE
		{
			TokenPrimary = 1,
			TokenImpersonation = 2 
		}

		
		[DllImport( "kernel32.dll" )]
		[ return: MarshalAs( UnmanagedType.Bool )]
		private static extern bool CreateProcess(
			string lpApplicationName,
			string lpCommandLine,
			IntPtr lpProcessAttributes,
			IntPtr lpThreadAttributes,
			bool bInheritHandles,
			uint dwCreationFlags,
			IntPtr lpEnvironment,
			string lpCurrentDirectory,
			[In] ref STARTUPINFO lpStartupInfo,
			out PROCESS_INFORMATION lpProcessInformation);

		[DllImport( "shell32.dll" )]
		private static extern IntPtr ShellExecute(
			IntPtr hwnd,
			string lpOperation,
			string lpFile,
			string lpParameters,
			string lpDirectory,
			ShowCommands nShowCmd);

		/// <summary>
		/// Values of the Win32 SW_ constants; the aliases share a value, for example SW_NORMAL and
		/// SW_SHOWNORMAL are both 1.
		/// </summary>
		public enum ShowCommands : int
		{
			SW_HIDE = 0,
			SW_SHOWNORMAL = 1,
			SW_NORMAL = 1,
			SW_SHOWMINIMIZED = 2,
			SW_SHOWMAXIMIZED = 3,
			SW_MAXIMIZE = 3,
			SW_SHOWNOACTIVATE = 4,
			SW_SHOW = 5,
			SW_MINIMIZE = 6,
			SW_SHOWMINNOACTIVE = 7,
			SW_SHOWNA = 8,
			SW_RESTORE = 9,
			SW_SHOWDEFAULT = 10,
			SW_FORCEMINIMIZE = 11,
			SW_MAX = 11
		}

		/// <summary>
		/// Starts stProcessName under a primary token duplicated from the current process, on the
		/// interactive desktop, with c:\ as working directory, and args after its name on the command
		/// line. Every failure is traced, and false tells the caller that no process started.
		/// </summary>
		public bool RunProcess(String stProcessName,
			                    String args)
		{
			Trace.WriteLine("ProcessUtility::RunProcess");
			IntPtr hUserTokenDup = new IntPtr(0);
			IntPtr hPToken = new IntPtr(0);
			bool retVal = false;
			try
			{
				WindowsIdentity originalIdentity = WindowsIdentity.GetCurrent(); 
				String name = originalIdentity.Name.ToString();

				SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();
				sa.bInheritHandle = false; 
				// Win32 reads Length to learn the struct size, so it is set from Marshal.SizeOf
				// once the struct exists.
				sa.Length = Marshal.SizeOf(sa); 
				sa.lpSecurityDescriptor = (IntPtr)0;

				// Impersonating this token before duplicating it keeps the thread running as the
				// same identity the token came from.
				hPToken = WindowsIdentity.GetCurrent().Token;
				ImpersonateLoggedOnUser(hPToken);
				// The duplicate is requested as a primary token, which CreateProcessAsUser
				// requires; the identification level fills the impersonation-level argument.
				retVal = DuplicateTokenEx(hPToken,	
					GENERIC_ALL_ACCESS,
					ref sa,
					(int)SECURITY_IMPERSONATION_LEVEL.SecurityIdentification,
					(int)TOKEN_TYPE.TokenPrimary,
					ref hUserTokenDup);

				if (!retVal)
				{
					throw new Exception("DuplicateTokenEx Failed");
				}

				STARTUPINFO si = new STARTUPINFO();
				si.cb = Marshal.SizeOf(si);
				// Targets the default desktop of the interactive window station, so windows the
				// child creates appear there.
				si.lpDesktop = @"winsta0\default";


				PROCESS_INFORMATION pi = new PROCESS_INFORMATION();

				// The command line starts with the quoted program name because the child reads it
				// as its first argument; for example, app.exe with args -q gives "app.exe" -q.
				retVal = CreateProcessAsUser(hUserTokenDup,	
					stProcessName, 
					"\"" + stProcessName + "\" " + args,
					ref sa,
					ref sa, 
					false,
					0,
					IntPtr.Zero,
					@"c:\", 
					ref si,
					ref pi);

				if (!retVal) 
				{
					int Error = Marshal.GetLastWin32Error();
					CloseHandle(hUserTokenDup);

					throw new Exception("CreateProcessAsUser Failed");
				}

				// Closing these handles does not end the child; it only releases this process's
				// references.
				CloseHandle(pi.hProcess);
				CloseHandle(pi.hThread);
				retVal = CloseHandle(hUserTokenDup);
			}
			catch (Exception ex)
			{
				// Both thrown failures and any exception from the calls end here.
				Trace.WriteLine(ex.Message);
				return false;
			}
			return true;
		}
		
		public void StartIE(String stProcessName,
							String link)
		{
			String Command = @"c:\Program Files\Internet Explorer\IEXPLORE.EXE";
			String CommandLine = "http://www.google.com";

			
			PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
			STARTUPINFO si = new STARTUPINFO();
			si.cb = Marshal.SizeOf(si);
			// Null attributes: default security for the process and its thread.
			IntPtr ptrProcessAttributes  = new IntPtr(0);
			IntPtr ptrThreadAttributes = new IntPtr(0);
			// Win32 priority class flag, passed as dwCreationFlags.
			const int NORMAL_PRIORITY_CLASS = 0x00000020;

			CreateProcess(Command,CommandLine,ptrProcessAttributes,ptrThreadAttributes,false,
									NORMAL_PRIORITY_CLASS, IntPtr.Zero,null,ref si,out pi); 
			CloseHandle(pi.hProcess);
			CloseHandle(pi.hThread);

			
			
		}

		public void RunIE(String stProcessName,
						String link)
		{
			// ShellExecute resolves stProcessName by path or file association and passes link as
			// the parameter string, with an empty working directory.
			ShellExecute(
					IntPtr.Zero,
					"open",
					stProcessName,
					link,
					"",
					ShowCommands.SW_SHOWNORMAL);
		}
	}
}
