// Stand-in for the outside library WelveVo.PELRITOContrast: ColorAdjust.IdealContrastColor, the colour
// the marching ants draw over a given background colour.
using System;
using System.Drawing;

namespace WelveVo.PELRITOContrast
{
    public static class ColorAdjust
    {
        /// <summary>
        /// Black or white, whichever contrasts more with the given colour (WCAG contrast ratio of the
        /// relative luminances).
        /// </summary>
        public static Color IdealContrastColor(Color color)
        {
            double l = RelativeLuminance(color);
            double contrastBlack = (l + 0.05) / 0.05;
            double contrastWhite = 1.05 / (l + 0.05);
            return contrastBlack >= contrastWhite ? Color.Black : Color.White;
        }

        private static double RelativeLuminance(Color color)
        {
            return 0.2126 * Linear(color.R) + 0.7152 * Linear(color.G) + 0.0722 * Linear(color.B);
        }

        private static double Linear(byte channel)
        {
            double c = channel / 255.0;
            return c <= 0.03928 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4);
        }
    }
}
