namespace Vallalia.Bilanz.Tools
{
    using C1.C1Preview;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Internal Text Renderer Class
    /// </summary>
    internal static class InternalTextRenderer
    {
        /// <summary>
        /// Die Erstellung eines C1PrintDocument gibt beim ersten Aufruf eine Exception
        /// </summary>
        private static C1PrintDocument renderer;

        /// <summary>
        /// Misst die Ausgabe eines Textes.
        /// </summary>
        /// <param name="text">Der Text</param>
        /// <param name="font">Der Font</param>
        /// <returns>Die Größe des Textes in Pixel</returns>
        public static Size MeasureText(string text, Font font)
        {            
            // Only the Size instance is used; both Width and Height are replaced by the
            // measurement from the print document.
            Size ret = TextRenderer.MeasureText(text,font);

            RenderText renderText = new RenderText(text);
            C1PrintDocument cc = Renderer;
            // The element is attached to the shared document so it is measured with that
            // document's settings. Each call adds one child, which the Renderer property later
            // clears.
            cc.Body.Children.Add(renderText);
            renderText.Style.Font = font;
            SizeD size = renderText.CalcSize(Unit.Auto, Unit.Auto);
            // CalcSize returns document units; they are converted to pixels at 96 dpi and rounded
            // to whole pixels.
            ret.Height = (int)Math.Round(new Unit(size.Height, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f));
            ret.Width = (int)Math.Round(new Unit(size.Width, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f));
            
            return ret;
        }

        /// <summary>
        /// Misst die Ausgabe eines Textes.
        /// </summary>
        /// <param name="text">Der Text</param>
        /// <param name="font">Der Font</param>
        /// <returns>Die Größe des Textes in Pixel</returns>
        public static SizeD MeasureTextD(string text, Font font)
        {
            Size ret = TextRenderer.MeasureText(text, font);

            RenderText renderText = new RenderText(text);
            C1PrintDocument cc = Renderer;
            cc.Body.Children.Add(renderText);
            renderText.Style.Font = font;
            SizeD size = renderText.CalcSize(Unit.Auto, Unit.Auto);
            size.Height = new Unit(size.Height, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f);
            size.Width = new Unit(size.Width, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f);
            int height = (int)Math.Round(new Unit(size.Height, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f));
            int width = (int)Math.Round(new Unit(size.Width, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f));
            ret.Height = height;
            ret.Width = width;


            return size;
        }

        /// <summary>
        /// Measures the text wrapped to the width of proposedSize and returns the size in pixels,
        /// not rounded.
        /// </summary>
        public static SizeD MeasureText(string text, Font font, Size proposedSize, TextFormatFlags flags)
        {
            // Der Breitenwert für einen angezeigt zu texenden Text ist in Pixel mit einer Auflösung von 96dpi
            // Um den mit der Renderklasse zu ermittelnden Wert mit diesem zu vergleichen,
            // muss der Wert von Pixel (96dpi) nach dpi 300 umgerechnet werden,
            // da der Renderer mit dpi 300 arbeitet.
            Size ret = TextRenderer.MeasureText(text, font , proposedSize, flags);

            Unit width = new Unit(proposedSize.Width, UnitTypeEnum.Pixel);
            // The available width is converted from pixels at 96 dpi to points, for example 96 px
            // to 72 pt.
            width = new Unit(width.ConvertUnit(96f, UnitTypeEnum.Point, 0f), UnitTypeEnum.Point);

            RenderText renderText = new RenderText(text);
            C1PrintDocument cc = Renderer;
            cc.Body.Children.Add(renderText);
            renderText.Style.Font = font;
            // The width is fixed and the height is left at Auto, so long text wraps and the height
            // grows.
            SizeD size = renderText.CalcSize(width, Unit.Auto);
            size.Height = new Unit(size.Height, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f);
            size.Width = new Unit(size.Width, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f);
            int height = (int)Math.Round(new Unit(size.Height, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f));
            int w = (int)Math.Round(new Unit(size.Width, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Pixel, 96f));
            ret.Height = height;
            ret.Width = w;

            return size;
        }

        /// <summary>
        /// Gets the renderer.
        /// </summary>
        /// <value>The renderer.</value>
        internal static C1PrintDocument Renderer
        {
            get
            {
                if (renderer == null)
                {
                    // The document is created only on first use and then reused for every
                    // measurement. The tag delimiters are set to "#:" and ":#" so that only text
                    // enclosed in them is read as a tag.
                    renderer = new C1PrintDocument();
                    renderer.TagOpenParen = "#:";
                    renderer.TagCloseParen = ":#";
                }

                // Every measurement adds one child, so the body is emptied once it holds more than
                // 50, keeping the reused document from growing without bound.
                if (renderer.Body.Children.Count > 50)
                    renderer.Clear();

                return renderer;
            }
        }
    }
}
