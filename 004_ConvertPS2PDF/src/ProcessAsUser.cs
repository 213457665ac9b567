namespace ConvertPS2PDF
{
  using System;
  using System.Security.Principal;



  /// <summary>
  /// Mirrors the Win32 PROCESS_INFORMATION layout; field order and types must match the native
  /// struct.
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
      public uint nLength;
      public IntPtr lpSecurityDescriptor;
      public bool bInheritHandle;
  }

  /// <summary>
  /// Values follow declaration order from 0, matching the native enum.
  /// </summary>
  internal enum SECURITY_IMPERSONATION_LEVEL
  {
      SecurityAnonymous, SecurityIdentification, SecurityImpersonation, SecurityDelegation
  }

  internal enum TOKEN_TYPE
  {
      /// <summary>
      /// TokenPrimary starts at 1 as in the native TOKEN_TYPE.
      /// </summary>
      TokenPrimary = 1, TokenImpersonation
  }

  /// <summary>
  /// Field order must match native STARTUPINFO; cb is expected to hold the struct's marshaled size.
  /// </summary>
  public struct STARTUPINFO
  {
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
}
