using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Late-bound dispatch interface returned by Shapes.AddPicture; no member is called.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00024439-0000-0000-C000-000000000046"), TypeIdentifier()]
    public interface Shape
    {
    }
}
