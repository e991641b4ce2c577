/*
 * Holds a native function's name and pointer, and turns the pointer into a typed managed delegate
 * on request, writing failures to the console instead of throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace PRISAVEX
{
  public class FunctionWrapperMapItem
  {
    public IntPtr FunctionPointer = IntPtr.Zero;
    public string FunctionName = "";

    public FunctionWrapperMapItem(string functionName, IntPtr functionPointer)
    {
      this.FunctionName = functionName;
      this.FunctionPointer = functionPointer;
    }

    /// <summary>
    /// Yields null, the default for a delegate type, when the pointer is zero or marshaling throws,
    /// so callers must check the result before invoking it.
    /// </summary>
    public TFuncPtrDelegate GetFunctionDelegate<TFuncPtrDelegate>() where TFuncPtrDelegate : Delegate
    {
      TFuncPtrDelegate functionDelegate = default (TFuncPtrDelegate);
      if (this.FunctionPointer != IntPtr.Zero)
      {
        try
        {
          functionDelegate = (TFuncPtrDelegate) Marshal.GetDelegateForFunctionPointer(this.FunctionPointer, typeof (TFuncPtrDelegate));
        }
        catch (Exception ex)
        {
          // The exception is swallowed here; only its message reaches the console.
          Console.WriteLine(string.Format("GetDelegateForFunctionPointer(...): Failed to get delegate for {0} function from library. Exception: {1}", this.FunctionName, ex.Message));
        }
      }
      else
        Console.WriteLine(string.Format("GetProcAddress(...) Failed to get function pointer for {0} function from library.", this.FunctionName));
      return functionDelegate;
    }
  }
}
