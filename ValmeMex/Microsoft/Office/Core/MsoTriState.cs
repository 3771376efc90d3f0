/*
 * Tri-state flag values passed to Office COM calls, where msoTrue is -1 and msoCTrue is a separate
 * value of 1.
 */
namespace Microsoft.Office.Core
{
    [System.Runtime.InteropServices.TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState
    {
        msoTrue = -1, // 0xFFFFFFFF
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateToggle = -3, // 0xFFFFFFFD
        msoTriStateMixed = -2, // 0xFFFFFFFE
    }

}
