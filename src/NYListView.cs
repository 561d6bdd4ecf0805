using System.Windows.Forms;

namespace MelleLor
{
    /// <summary>
    /// A ListView that paints through a double buffer, so large lists don't flicker.
    /// </summary>
    class NYListView : ListView
    {
        public NYListView()
        {
            this.DoubleBuffered = true;
        }
    }
}
