// Stand-in for Microsoft Office's shared type library (office.dll, namespace Microsoft.Office.Core),
// which can't be had here: only the MsoTriState values that ExportExcel and ReadPPT pass.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
    }
}
