/*
 * Page orientation, with Portrait as the zero default.
 */
namespace Shared.Pdf.Enums
{
    public enum PageOrientation
    {
        Portrait = 0,
        Landscape = 1,
    }
}
