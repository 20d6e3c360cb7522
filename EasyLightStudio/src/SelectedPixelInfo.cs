/*
 * Holds one selected map cell. GetFromPixel fills it from the project's LED map at a point, Clear
 * resets it, and Clone copies another selection's fields. GetFromPixel and Clear also set the
 * project's controller highlight, so the highlight follows the selection.
 */
using System.Drawing;

namespace EasyLightStudio
{
    public class SelectedPixelInfo
    {
        public bool IsPixel;
        public bool IsLED;              // if true, Controller, Channel, X and Y have info
        public Controller Controller;
        public Channel Channel;
        public int X, Y, iLED;
        Project m_project;

        public SelectedPixelInfo(Project project)
        {
            // This must come before Clear, because Clear calls HighlightController on the project.
            m_project = project;
            Clear();
        }

        public void GetFromPixel(Point p)
        {
            Pixel pixel = m_project.MapLED[p.X, p.Y];

            IsPixel = true;
            Controller = pixel.Controller;
            Channel = pixel.Channel;
            X = p.X;
            Y = p.Y;
            iLED = pixel.iLED;
            // An iLED of -1 marks a cell without an LED: the highlight is cleared and IsLED is
            // false, though Controller and Channel are still copied from the pixel.
            if (iLED != -1)
            {
                m_project.HighlightController(this.Controller);
                IsLED = true;
            }
            else
            {
                m_project.HighlightController(null);
                IsLED = false;
            }
        }

        /// <summary>
        /// Copies the selection fields only; it leaves m_project and the controller highlight
        /// unchanged.
        /// </summary>
        public void Clone(SelectedPixelInfo pi)
        {
            IsPixel = pi.IsPixel;
            IsLED = pi.IsLED;
            Controller = pi.Controller;
            Channel = pi.Channel;
            X = pi.X;
            Y = pi.Y;
            iLED = pi.iLED;
        }

        public void Clear()
        {
            IsPixel = IsLED = false;
            Controller = null;
            Channel = null;
            X = Y = iLED = -1;
            m_project.HighlightController(null);
        }
    }
}
