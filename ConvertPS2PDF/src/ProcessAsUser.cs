/*
 * Starts a command line in the logged-on user's desktop session from a process running under
 * another account. Launch borrows the access token of the first explorer process found, duplicates
 * it as a primary token, and passes that token to CreateProcessAsUser along with the interactive
 * desktop name. The structs and enums mirror the native layouts those calls marshal. Token handles
 * are closed in finally on every path, and the new process's handles are closed right after
 * creation without waiting for it.
 */
namespace ConvertPS2PDF
{
  using System;
  using System.Diagnostics;
  using System.Runtime.InteropServices;
  using System.Security.Principal;



  /// <summary>
  /// Filled in by CreateProcessAsUser; the fields stay in this order to match the native layout.
  /// </summary>
  internal struct PROCESS_INFORMATION
  {
      public IntPtr hProcess;
      public IntPtr hThread;
      public uint dwProcessId;
      public uint dwThreadId;
  }

  internal struct SECURITY_ATTRIBUTES
  {
      /// <summary>
      /// nLength must hold the struct's size; a zero lpSecurityDescriptor gives default security.
      /// </summary>
      public uint nLength;
      public IntPtr lpSecurityDescriptor;
      public bool bInheritHandle;
  }

  internal enum SECURITY_IMPERSONATION_LEVEL
  {
      /// <summary>
      /// Values start at 0 to match the native enumeration, which DuplicateTokenEx receives as an
      /// int.
      /// </summary>
      SecurityAnonymous, SecurityIdentification, SecurityImpersonation, SecurityDelegation
  }

  internal enum TOKEN_TYPE
  {
      /// <summary>
      /// TokenPrimary is 1 as in the native enumeration; CreateProcessAsUser accepts only a primary
      /// token.
      /// </summary>
      TokenPrimary = 1, TokenImpersonation
  }

  public struct STARTUPINFO
  {
      /// <summary>
      /// cb must be set to the marshalled size; the strings marshal as ANSI, matching the ANSI
      /// entry point that CreateProcessAsUser's CharSet.Ansi import binds to.
      /// </summary>
      public uint cb;
      public string lpReserved;
      public string lpDesktop;
      public string lpTitle;
      public uint dwX;
      public uint dwY;
      public uint dwXSize;
      public uint dwYSize;
      public uint dwXCountChars;
      public uint dwYCountChars;
      public uint dwFillAttribute;
      public uint dwFlags;
      public short wShowWindow;
      public short cbReserved2;
      public IntPtr lpReserved2;
      public IntPtr hStdInput;
      public IntPtr hStdOutput;
      public IntPtr hStdError;
  }

  /// <summary>
  /// Starts a program in the interactive user's session from a service (the printer port runs
  /// this program as the system): with the token of the user's shell, on winsta0\default.
  /// </summary>
  internal static class ProcessAsUser
  {
      /// <summary>
      /// Access right needed before DuplicateTokenEx can copy the opened token.
      /// </summary>
      private const uint TOKEN_DUPLICATE = 0x0002;
      /// <summary>
      /// Requests every access right the caller is allowed on the duplicate.
      /// </summary>
      private const uint MAXIMUM_ALLOWED = 0x2000000;
      /// <summary>
      /// The started program gets its own console rather than sharing this one.
      /// </summary>
      private const uint CREATE_NEW_CONSOLE = 0x00000010;
      private const uint NORMAL_PRIORITY_CLASS = 0x00000020;

      [DllImport("advapi32.dll", SetLastError = true)]
      private static extern bool OpenProcessToken(IntPtr ProcessHandle, uint DesiredAccess, ref IntPtr TokenHandle);

      [DllImport("advapi32.dll", SetLastError = true)]
      private static extern bool DuplicateTokenEx(IntPtr hExistingToken, uint dwDesiredAccess, ref SECURITY_ATTRIBUTES lpThreadAttributes,
          int ImpersonationLevel, int dwTokenType, ref IntPtr phNewToken);

      [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
      private static extern bool CreateProcessAsUser(IntPtr hToken, string lpApplicationName, string lpCommandLine,
          ref SECURITY_ATTRIBUTES lpProcessAttributes, ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandle,
          uint dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo,
          out PROCESS_INFORMATION lpProcessInformation);

      [DllImport("kernel32.dll", SetLastError = true)]
      private static extern bool CloseHandle(IntPtr hHandle);

      /// <summary>
      /// Starts cmdLine as the user who runs the shell (explorer); false, with the reason traced,
      /// when any step fails.
      /// </summary>
      public static bool Launch(string cmdLine)
      {
          IntPtr hToken = IntPtr.Zero;
          IntPtr hTokenDup = IntPtr.Zero;
          try
          {
              // With several users signed in, the first explorer in the returned array decides
              // whose session and rights the program gets.
              Process[] shells = Process.GetProcessesByName("explorer");
              if (shells.Length == 0)
              {
                  Trace.WriteLine("ProcessAsUser: no user shell (explorer) found");
                  return false;
              }
              // Reading Handle on another user's process can throw, and the catch below turns that
              // into false.
              if (!OpenProcessToken(shells[0].Handle, TOKEN_DUPLICATE, ref hToken))
              {
                  Trace.WriteLine("ProcessAsUser: OpenProcessToken failed: " + Marshal.GetLastWin32Error());
                  return false;
              }

              SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();
              sa.nLength = (uint)Marshal.SizeOf(sa);
              // The shell's token is copied as TokenPrimary because CreateProcessAsUser cannot
              // take the original handle's impersonation-style use.
              if (!DuplicateTokenEx(hToken, MAXIMUM_ALLOWED, ref sa, (int)SECURITY_IMPERSONATION_LEVEL.SecurityIdentification,
                  (int)TOKEN_TYPE.TokenPrimary, ref hTokenDup))
              {
                  Trace.WriteLine("ProcessAsUser: DuplicateTokenEx failed: " + Marshal.GetLastWin32Error());
                  return false;
              }

              STARTUPINFO si = new STARTUPINFO();
              si.cb = (uint)Marshal.SizeOf(si);
              // Names the interactive desktop; a null name would inherit this process's own window
              // station and desktop.
              si.lpDesktop = @"winsta0\default";
              PROCESS_INFORMATION pi;
              // A null application name makes Windows take the program from the first quoted token
              // of cmdLine; sa serves as both process and thread attributes, no handles are
              // inherited, and the environment and current directory are this process's.
              if (!CreateProcessAsUser(hTokenDup, null, cmdLine, ref sa, ref sa, false, NORMAL_PRIORITY_CLASS | CREATE_NEW_CONSOLE,
                  IntPtr.Zero, null, ref si, out pi))
              {
                  Trace.WriteLine("ProcessAsUser: CreateProcessAsUser failed: " + Marshal.GetLastWin32Error());
                  return false;
              }
              // Closing these handles does not stop the new process, which keeps running
              // unwatched.
              CloseHandle(pi.hThread);
              CloseHandle(pi.hProcess);
              return true;
          }
          catch (Exception ex)
          {
              Trace.WriteLine("ProcessAsUser: " + ex.Message);
              return false;
          }
          finally
          {
              // Runs on success, failure and exception alike, so neither token handle outlives the
              // call.
              if (hTokenDup != IntPtr.Zero) CloseHandle(hTokenDup);
              if (hToken != IntPtr.Zero) CloseHandle(hToken);
          }
      }
  }
}
