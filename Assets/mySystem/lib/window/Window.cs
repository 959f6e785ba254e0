/*
 * Declares an empty window class whose constructor performs no work.
 */
using bririlin.unity.ui;
using java.lang;

using mySystem.ui;

namespace mySystem.lib.window
{
    public class Window
    {
        public Window()
        {

        }
    }
}
