using Xamarin.Forms;

namespace PelveBex.Helpers
{
    public static class ScreenCoords
    {
        /// <summary>
        /// The element's place on the screen: its own position plus that of every parent.
        /// </summary>
        public static (double X, double Y) GetScreenCoordinates(this VisualElement view)
        {
            double x = 0, y = 0;
            for (Element element = view; element is VisualElement visual; element = visual.Parent)
            {
                x += visual.X;
                y += visual.Y;
            }
            return (x, y);
        }
    }
}
