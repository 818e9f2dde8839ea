using System.Windows.Media;

namespace Shared.MvvmHelpers.Tools
{
    public static class ColorTool
    {
        /// <summary>
        /// True for the unset colour, new Color(), that models keep when no colour was chosen.
        /// </summary>
        public static bool IsDefaultColor(Color color)
        {
            return color == default(Color);
        }
    }
}
