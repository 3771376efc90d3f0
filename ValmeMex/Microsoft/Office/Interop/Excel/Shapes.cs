/*
 * Declares a minimal COM dispatch interface for an Excel shapes collection that exposes only
 * AddPicture. AddPicture inserts an image file at a given position and size, with tri-state flags
 * for linking to the file and saving it with the document.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, DefaultMember("_Default"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0002443A-0000-0000-C000-000000000046"), TypeIdentifier()]
    public interface Shapes
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x6bb)]
        Shape AddPicture([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In] Microsoft.Office.Core.MsoTriState LinkToFile, [In] Microsoft.Office.Core.MsoTriState SaveWithDocument, [In] float Left, [In] float Top, [In] float Width, [In] float Height);
    }
}
